/*
 * Adapts the BlogClient operations to a SOAP editing service. Each operation that talks to the
 * service builds a fresh BlogXEditingService proxy on endPoint and sends userName and password
 * with every request. Results start from NewResult as Success. They turn to Failed with an Error
 * text on a failed credential check, on an update answered with "not found", or, through
 * NotSupported, for any operation the service lacks. ToEntry maps a BlogEntry to the service's
 * Entry shape. BlogXEditingService is a SoapHttpClientProtocol proxy whose three methods each
 * Invoke one wrapped document-literal SOAP action and cast the first returned value.
 */
using System;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;

namespace Syveren.Blogging
{
    /// <summary>
    /// Posts to a BlogX blog through its editing web service. The service keeps no categories,
    /// posts to read back or uploads.
    /// </summary>
    public class BlogXClient : BlogClient
    {
        /// <summary>
        /// The shared Error text of every result built by NotSupported. RuleTests checks this exact
        /// text, and the image upload test sees the same text in a message box.
        /// </summary>
        private const string notSupported = "所选的站点不支持此选项";

        /// <summary>
        /// Hands all three values to BlogClient; the members below read the inherited endPoint,
        /// userName and password fields.
        /// </summary>
        public BlogXClient(string userName, string password, string blogUrl)
            : base(userName, password, blogUrl)
        {
        }

        public override bool CanRetrieveCategories
        {
            // The getter returns false; GetCategories still answers on its own with the
            // not-supported result. ServerJobTests shows the main window opening a category dialog
            // for such a client instead of loading a menu.
            get { return false; }
        }

        /// <summary>
        /// The service edits one blog, named here after the site's host.
        /// </summary>
        public override BlogResult GetBlogList()
        {
            BlogResult result = NewResult(Operation.GetBlogList);
            // CanEdit reports bad credentials as false, which takes the else branch. A network
            // error or SOAP fault comes out of Invoke as an exception instead of a Failed result.
            if (new BlogXEditingService(endPoint).CanEdit(userName, password))
            {
                string host = new Uri(endPoint).Host;
                result.BlogList[host] = host;
            }
            else
            {
                result.Status = OperationStatus.Failed;
                result.Error = "用户名或密码不正确";
            }
            return result;
        }

        public override BlogResult InsertNewPost(string blogId, BlogEntry blogEntry)
        {
            BlogResult result = NewResult(Operation.InsertNewPost);
            // PostId is the string CreateEntry returns; the Id already on the entry goes along
            // through ToEntry.
            result.PostId = new BlogXEditingService(endPoint).CreateEntry(ToEntry(blogEntry), userName, password);
            return result;
        }

        public override BlogResult EditPost(BlogEntry blogEntry)
        {
            BlogResult result = NewResult(Operation.EditPost);
            result.PostId = new BlogXEditingService(endPoint).UpdateEntry(ToEntry(blogEntry), userName, password);
            // The service signals a missing entry by returning the literal text "not found" in
            // place of an id. Any other reply counts as success, and PostId keeps the reply either
            // way.
            if (result.PostId == "not found")
            {
                result.Status = OperationStatus.Failed;
                result.Error = "在站点上找不到此项目";
            }
            return result;
        }

        public override BlogResult GetCategories(string blogId)
        {
            // This method and the three below fail at once without building a proxy, so no request
            // reaches the endpoint. RuleTests relies on this, using a closed port.
            return NotSupported(Operation.GetCategories);
        }

        public override BlogResult GetPost(string postId)
        {
            return NotSupported(Operation.GetPost);
        }

        public override BlogResult GetRecentPosts(string blogId, int numberOfPosts)
        {
            return NotSupported(Operation.GetRecentPosts);
        }

        public override BlogResult UploadImage(string blogId, string name, byte[] bits, string imageType)
        {
            return NotSupported(Operation.UploadImage);
        }

        /// <summary>
        /// The service finds the entry to update by its Created date, so the same date goes with
        /// the create and every edit.
        /// </summary>
        private static Entry ToEntry(BlogEntry blogEntry)
        {
            Entry entry = new Entry();
            entry.EntryId = blogEntry.Id;
            // DateTime.MinValue counts as "not published", so the creation date is used then. For
            // example, an entry created on 1 Jan and published on 3 Jan sends 3 Jan.
            entry.Created = blogEntry.DatePublished != DateTime.MinValue ? blogEntry.DatePublished : blogEntry.DateCreated;
            entry.Title = blogEntry.Title;
            // Content goes as HTML from ContentToHtml, so markup such as [b] arrives as <strong>.
            // Description is left unset.
            entry.Content = blogEntry.ContentToHtml();
            // Names are joined in list order, e.g. a list of "a" and "b" gives "a;b", and an empty
            // list gives an empty string.
            entry.Categories = string.Join(";", blogEntry.Categories.ToArray());
            return entry;
        }

        private static BlogResult NewResult(Operation operation)
        {
            BlogResult result = new BlogResult();
            result.Operation = operation;
            // Each result starts as Success; the callers above only ever lower it to Failed.
            result.Status = OperationStatus.Success;
            return result;
        }

        private static BlogResult NotSupported(Operation operation)
        {
            BlogResult result = NewResult(operation);
            result.Status = OperationStatus.Failed;
            result.Error = notSupported;
            return result;
        }
    }

    /// <summary>
    /// An entry as the BlogX editing service takes it. Categories are one string, ';' between
    /// names.
    /// </summary>
    public class Entry
    {
        public string EntryId;
        public DateTime Created;
        public string Title;
        public string Description;
        public string Content;
        public string Categories;
    }

    /// <summary>
    /// SOAP 1.1 proxy for the BlogX editing web service.
    /// </summary>
    [WebServiceBinding(Name = "BlogXEditingSoap", Namespace = BlogXEditingService.ServiceNamespace)]
    public class BlogXEditingService : SoapHttpClientProtocol
    {
        /// <summary>
        /// Serves as the prefix of each SOAP action and as the request and response XML namespace.
        /// The server matches calls on these, so they must agree with its service description.
        /// </summary>
        public const string ServiceNamespace = "http://www.simplegeek.com";

        public BlogXEditingService(string url)
        {
            // Url is the address every Invoke below posts to.
            this.Url = url;
        }

        [SoapDocumentMethod(ServiceNamespace + "/CanEdit", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool CanEdit(string username, string password)
        {
            // Invoke returns the response's out values in order; element 0 is the method's return
            // value, cast to the declared type. CreateEntry and UpdateEntry below do the same with
            // a string result.
            return (bool)this.Invoke("CanEdit", new object[] { username, password })[0];
        }

        [SoapDocumentMethod(ServiceNamespace + "/CreateEntry", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string CreateEntry(Entry entry, string username, string password)
        {
            return (string)this.Invoke("CreateEntry", new object[] { entry, username, password })[0];
        }

        [SoapDocumentMethod(ServiceNamespace + "/UpdateEntry", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string UpdateEntry(Entry entry, string username, string password)
        {
            return (string)this.Invoke("UpdateEntry", new object[] { entry, username, password })[0];
        }
    }
}
