/*
 * Defines the operations a blog client offers and a MetaWeblog implementation that speaks XML-RPC.
 * Each public MetaWeblogClient operation builds its parameters and hands them to Call. Call writes
 * a methodCall document in the chosen encoding, POSTs it to the endpoint and parses the
 * methodResponse. ReadValue turns the answer into nested dictionaries, lists and strings, which
 * the operation then casts into a BlogResult. A fault in the response becomes a Failed status
 * carrying the server's message, while transport errors are thrown. The static Current property
 * holds one client shared by the program.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;

namespace Syveren.Blogging
{
    public enum BlogTool { MetaWeblog, DotText, CommunityServer, DasBlog, GenericMetaWeblog, BlogX, SpacesMetaWeblog };

    public abstract class BlogClient
    {
        protected string endPoint;
        protected string userName = string.Empty;
        protected string password = string.Empty;
        /// <summary>
        /// A single value for the whole process, read and set through Current.
        /// </summary>
        private static BlogClient current;

        public BlogClient()
        {
        }

        public BlogClient(string userName, string password, string blogUrl)
        {
            this.userName = userName;
            this.password = password;
            endPoint = blogUrl;

            Uri uri = new Uri(blogUrl);
            // ServicePointManager.CertificatePolicy is process-wide, so once any https client is
            // built, every later request in the process goes through TrustedCertificatePolicy.
            // That policy accepts a certificate only when no validation problem was reported.
            if (uri.Scheme == "https")
            {
                System.Net.ServicePointManager.CertificatePolicy = new TrustedCertificatePolicy();
            }
        }

        public abstract BlogResult GetBlogList();

        public abstract BlogResult GetRecentPosts(string blogId, int numberOfPosts);

        public abstract BlogResult GetCategories(string blogId);

        public abstract BlogResult InsertNewPost(string blogId, BlogEntry blogEntry);
        public abstract BlogResult EditPost(BlogEntry blogEntry);
        public abstract BlogResult UploadImage(string blogId, string name, byte[] bits, string imageType);

        public string EndPoint
        {
            get { return this.endPoint; }
            set { this.endPoint = value; }
        }

        /// <summary>
        /// By default, retrieving categories and editing the last post are on and image upload is
        /// off; subclasses override these, as MetaWeblogClient does for uploads.
        /// </summary>
        public virtual bool CanRetrieveCategories
        {
            get { return true; }
        }

        public virtual bool CanEditLastPost
        {
            get { return true; }
        }

        public virtual bool CanUploadImages
        {
            get { return false; }
        }

        public abstract BlogResult GetPost(string postId);

        public static BlogClient Current
        {
            get { return current; }
            set { current = value; }
        }
    }

    /// <summary>
    /// Talks the MetaWeblog API over XML-RPC: each call is an HTTP POST of a methodCall to the
    /// endpoint, written in the encoding the tool expects.
    /// </summary>
    public class MetaWeblogClient : BlogClient
    {
        /// <summary>
        /// Sent as the first parameter of blogger.getUsersBlogs, in the slot where the other calls
        /// put a blog or post id.
        /// </summary>
        private const string appKey = "0123456789ABCDEF";
        private Encoding encoding;
        /// <summary>
        /// On by default, so dated posts are shifted by the current weblog's HourOffset unless a
        /// caller turns this off.
        /// </summary>
        private bool useUniversalDate = true;
        private bool alwaysInsertCurrentDateTime;
        private bool useTitleAsCategoryKey;

        public MetaWeblogClient(string userName, string password, string blogUrl, Encoding encoding)
            : base(userName, password, blogUrl)
        {
            this.encoding = encoding;
        }

        /// <summary>
        /// Sends dateCreated as Greenwich time, by the current weblog's HourOffset.
        /// </summary>
        public bool UseUniversalDate
        {
            get { return this.useUniversalDate; }
            set { this.useUniversalDate = value; }
        }

        /// <summary>
        /// Sends the current time as dateCreated when the entry has no publish time.
        /// </summary>
        public bool AlwaysInsertCurrentDateTime
        {
            get { return this.alwaysInsertCurrentDateTime; }
            set { this.alwaysInsertCurrentDateTime = value; }
        }

        /// <summary>
        /// Names categories by their "title" rather than their "description".
        /// </summary>
        public bool UseTitleAsCategoryKey
        {
            get { return this.useTitleAsCategoryKey; }
            set { this.useTitleAsCategoryKey = value; }
        }

        public override bool CanUploadImages
        {
            get { return true; }
        }

        public override BlogResult GetBlogList()
        {
            object answer;
            // The answer must be an array of structs, each with string blogName and blogid
            // members, or the casts below throw.
            BlogResult result = Call(out answer, Operation.GetBlogList, "blogger.getUsersBlogs", appKey);
            if (result.Status == OperationStatus.Success)
            {
                foreach (Dictionary<string, object> blog in (List<object>)answer)
                {
                    result.BlogList[(string)blog["blogName"]] = (string)blog["blogid"];
                }
            }
            return result;
        }

        public override BlogResult GetCategories(string blogId)
        {
            object answer;
            BlogResult result = Call(out answer, Operation.GetCategories, "metaWeblog.getCategories", blogId);
            if (result.Status == OperationStatus.Success)
            {
                List<string> categories = new List<string>();
                foreach (Dictionary<string, object> category in (List<object>)answer)
                {
                    // The key is chosen for each category, so a category struct without the chosen
                    // member throws KeyNotFoundException.
                    categories.Add((string)category[this.useTitleAsCategoryKey ? "title" : "description"]);
                }
                result.Categories = categories.ToArray();
            }
            return result;
        }

        public override BlogResult InsertNewPost(string blogId, BlogEntry blogEntry)
        {
            object answer;
            // The final boolean is the MetaWeblog publish flag, sent as true; on success the
            // answer is the new post's id as a string.
            BlogResult result = Call(out answer, Operation.InsertNewPost, "metaWeblog.newPost", blogId, PostParameter(blogEntry), new BlogParameter("boolean", "1"));
            if (result.Status == OperationStatus.Success)
            {
                result.PostId = (string)answer;
            }
            return result;
        }

        public override BlogResult EditPost(BlogEntry blogEntry)
        {
            object answer;
            BlogResult result = Call(out answer, Operation.EditPost, "metaWeblog.editPost", blogEntry.Id, PostParameter(blogEntry), new BlogParameter("boolean", "1"));
            // PostId is copied from the entry even when the call failed, whereas InsertNewPost
            // sets it only on success.
            result.PostId = blogEntry.Id;
            return result;
        }

        public override BlogResult UploadImage(string blogId, string name, byte[] bits, string imageType)
        {
            object answer;
            // A struct parameter with Bits set makes WriteValue write a name, type and base64 bits
            // struct instead of a post struct.
            BlogResult result = Call(out answer, Operation.UploadImage, "metaWeblog.newMediaObject", blogId, new BlogParameter("struct", name, imageType, bits));
            if (result.Status == OperationStatus.Success)
            {
                result.Url = (string)((Dictionary<string, object>)answer)["url"];
            }
            return result;
        }

        public override BlogResult GetPost(string postId)
        {
            object answer;
            BlogResult result = Call(out answer, Operation.GetPost, "metaWeblog.getPost", postId);
            if (result.Status == OperationStatus.Success)
            {
                FillPost(result, (Dictionary<string, object>)answer);
            }
            return result;
        }

        /// <summary>
        /// The latest of the posts returned fills the result.
        /// </summary>
        public override BlogResult GetRecentPosts(string blogId, int numberOfPosts)
        {
            object answer;
            BlogResult result = Call(out answer, Operation.GetRecentPosts, "metaWeblog.getRecentPosts", blogId, new BlogParameter("int", numberOfPosts.ToString(CultureInfo.InvariantCulture)));
            // BlogId is set whatever the status; when the call succeeds but returns an empty
            // array, the post fields stay unset.
            result.BlogId = blogId;
            if (result.Status == OperationStatus.Success && ((List<object>)answer).Count > 0)
            {
                FillPost(result, (Dictionary<string, object>)((List<object>)answer)[0]);
            }
            return result;
        }

        /// <summary>
        /// Missing postid, title or description members become null, while a missing categories
        /// member leaves result.Categories as it was. Each value is cast to string, which works
        /// because ReadValue returns scalars as text.
        /// </summary>
        private static void FillPost(BlogResult result, Dictionary<string, object> post)
        {
            object value;
            result.PostId = post.TryGetValue("postid", out value) ? (string)value : null;
            result.Title = post.TryGetValue("title", out value) ? (string)value : null;
            result.Description = post.TryGetValue("description", out value) ? (string)value : null;
            if (post.TryGetValue("categories", out value))
            {
                result.Categories = ((List<object>)value).ConvertAll(category => (string)category).ToArray();
            }
        }

        /// <summary>
        /// Builds the post struct. DateCreated stays MinValue, and is left out, when the entry has
        /// no publish time and the current time is not wanted.
        /// </summary>
        private BlogParameter PostParameter(BlogEntry blogEntry)
        {
            // Example with AlwaysInsertCurrentDateTime off and UseUniversalDate on: a MinValue
            // DatePublished stays MinValue and no dateCreated is sent, while a publish time of
            // 14:00 with HourOffset 2 is sent as 12:00.
            DateTime dateCreated = blogEntry.DatePublished;
            if (dateCreated == DateTime.MinValue && this.alwaysInsertCurrentDateTime)
            {
                dateCreated = DateTime.Now;
            }
            if (dateCreated != DateTime.MinValue && this.useUniversalDate)
            {
                // Weblog.Current must be non-null here. Subtracting the offset turns local time
                // into Greenwich time, so a negative offset moves the time forward.
                dateCreated = dateCreated.AddHours(-Weblog.Current.HourOffset);
            }
            // The content goes through ContentToHtml, so bracket markup, links and line breaks are
            // converted to HTML before sending.
            return new BlogParameter("struct", blogEntry.Title, blogEntry.ContentToHtml(), dateCreated, blogEntry.Categories.ToArray());
        }

        /// <summary>
        /// Posts the call, whose first three parameters are the given id, the user name and the
        /// password, and reads the answer. A fault gives Failed with its faultString; a failed
        /// connection throws to the caller.
        /// </summary>
        private BlogResult Call(out object answer, Operation operation, string methodName, string id, params BlogParameter[] more)
        {
            List<BlogParameter> parameters = new List<BlogParameter>();
            parameters.Add(new BlogParameter("string", id));
            parameters.Add(new BlogParameter("string", userName));
            parameters.Add(new BlogParameter("string", password));
            parameters.AddRange(more);

            MemoryStream body = new MemoryStream();
            // The encoding governs both the bytes written and the encoding named in the
            // declaration that WriteStartDocument writes.
            XmlTextWriter writer = new XmlTextWriter(body, this.encoding);
            writer.WriteStartDocument();
            writer.WriteStartElement("methodCall");
            writer.WriteElementString("methodName", methodName);
            writer.WriteStartElement("params");
            foreach (BlogParameter parameter in parameters)
            {
                writer.WriteStartElement("param");
                WriteValue(writer, parameter);
                writer.WriteEndElement();
            }
            // WriteEndDocument closes the still-open params and methodCall elements, and Flush
            // pushes the buffered text into the stream before its length is read.
            writer.WriteEndDocument();
            writer.Flush();

            HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(endPoint);
            request.Method = "POST";
            request.ContentType = "text/xml";
            // ContentLength has to be set before GetRequestStream is called.
            request.ContentLength = body.Length;
            using (Stream stream = request.GetRequestStream())
            {
                // GetBuffer returns the stream's whole internal array, which can be longer than
                // the data, so only Length bytes are sent.
                stream.Write(body.GetBuffer(), 0, (int)body.Length);
            }

            XmlDocument response = new XmlDocument();
            // GetResponse throws WebException for connection failures and for HTTP error statuses;
            // nothing here catches it.
            using (HttpWebResponse webResponse = (HttpWebResponse)request.GetResponse())
            {
                using (Stream stream = webResponse.GetResponseStream())
                {
                    response.Load(stream);
                }
            }

            BlogResult result = new BlogResult();
            result.Operation = operation;
            answer = null;
            // The fault value is an XML-RPC struct; only its faultString is kept, and the
            // faultCode is read but dropped.
            XmlElement fault = (XmlElement)response.SelectSingleNode("/methodResponse/fault/value");
            if (fault != null)
            {
                result.Status = OperationStatus.Failed;
                result.Error = (string)((Dictionary<string, object>)ReadValue(fault))["faultString"];
            }
            else
            {
                result.Status = OperationStatus.Success;
                // An XML-RPC response carries a single param, so its one value is the whole
                // answer.
                answer = ReadValue((XmlElement)response.SelectSingleNode("/methodResponse/params/param/value"));
            }
            return result;
        }

        /// <summary>
        /// Chooses the output by the parameter's shape. Any type other than struct is written as
        /// one typed scalar element; a struct with Bits becomes a media object; any other struct
        /// becomes a post with title, description, categories and an optional dateCreated.
        /// </summary>
        private static void WriteValue(XmlWriter writer, BlogParameter parameter)
        {
            writer.WriteStartElement("value");
            if (parameter.Type != "struct")
            {
                writer.WriteElementString(parameter.Type, parameter.Value);
            }
            else if (parameter.Bits != null)
            {
                writer.WriteStartElement("struct");
                WriteMember(writer, "name", "string", parameter.Name);
                WriteMember(writer, "type", "string", parameter.MediaType);
                WriteMember(writer, "bits", "base64", Convert.ToBase64String(parameter.Bits));
                writer.WriteEndElement();
            }
            else
            {
                writer.WriteStartElement("struct");
                WriteMember(writer, "title", "string", parameter.Title);
                WriteMember(writer, "description", "string", parameter.Description);
                writer.WriteStartElement("member");
                writer.WriteElementString("name", "categories");
                writer.WriteStartElement("value");
                writer.WriteStartElement("array");
                writer.WriteStartElement("data");
                // Categories must not be null; an empty array still writes the array and data
                // elements, with no values inside.
                foreach (string category in parameter.Categories)
                {
                    writer.WriteStartElement("value");
                    writer.WriteElementString("string", category);
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndElement();
                // MinValue marks the absence of a date, so the member is left out entirely.
                if (parameter.DateCreated != DateTime.MinValue)
                {
                    // Compact ISO 8601 form used by XML-RPC: year, month and day digits run
                    // together, then T and the time, with no fraction or zone.
                    WriteMember(writer, "dateCreated", "dateTime.iso8601", parameter.DateCreated.ToString("yyyyMMdd'T'HH:mm:ss", CultureInfo.InvariantCulture));
                }
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        private static void WriteMember(XmlWriter writer, string name, string type, string value)
        {
            writer.WriteStartElement("member");
            writer.WriteElementString("name", name);
            writer.WriteStartElement("value");
            writer.WriteElementString(type, value);
            writer.WriteEndElement();
            writer.WriteEndElement();
        }

        /// <summary>
        /// A struct becomes a dictionary, an array a list, and any other value its text.
        /// </summary>
        private static object ReadValue(XmlElement value)
        {
            // The first child element names the type; a value holding bare text is an XML-RPC
            // string, so that text is returned.
            XmlElement typed = value.SelectSingleNode("*") as XmlElement;
            if (typed == null)
            {
                return value.InnerText;
            }
            switch (typed.Name)
            {
                case "struct":
                    Dictionary<string, object> members = new Dictionary<string, object>();
                    foreach (XmlElement member in typed.SelectNodes("member"))
                    {
                        // A repeated member name overwrites the earlier entry, so the last one
                        // wins.
                        members[member.SelectSingleNode("name").InnerText] = ReadValue((XmlElement)member.SelectSingleNode("value"));
                    }
                    return members;

                case "array":
                    List<object> items = new List<object>();
                    foreach (XmlElement item in typed.SelectNodes("data/value"))
                    {
                        items.Add(ReadValue(item));
                    }
                    return items;

                default:
                    // int, boolean, double, dateTime and base64 all come back as their raw text;
                    // for example, an int element holding 5 gives the string 5, and the callers
                    // here cast such values to string.
                    return typed.InnerText;
            }
        }
    }
}
