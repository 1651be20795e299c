using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Globalization;

namespace Syveren.Blogging
{
    /// <summary>
    /// A blog account as persisted in Weblogs.xml by XmlSerializer, which needs the public
    /// parameterless constructor and public read/write properties.
    /// </summary>
    public class Weblog : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Every new instance gets a fresh Guid. On deserialization the stored UniqueId is assigned
        /// afterwards and overwrites it.
        /// </summary>
        public Weblog()
        {
            if (this.uniqueId == Guid.Empty)
            {
                this.uniqueId = Guid.NewGuid();
            }
        }

        string url;
        string blogUrl;
        /// <summary>
        /// Client application url for blog client to reside in.
        /// </summary>
        public string Url
        {
            get { return this.url; }
            // The PropertyChanged event is raised after the field is updated.
            set 
            {
                if (this.url != value)
                {
                    this.url = value;
                    this.NotifyPropertyChanged("Url");
                }
            }
        }

        /// <summary>
        /// Url which is part of the blog presentation.
        /// </summary>
        public string BlogUrl
        {
            get { return this.blogUrl; }
            set
            {
                if (this.blogUrl != value)
                {
                    this.blogUrl = value;
                    this.NotifyPropertyChanged("BlogUrl");
                }
            }
        }

        string displayName;
        /// <summary>
        /// Name used to refer to this blog in the interface.
        /// </summary>
        public string DisplayName
        {
            // Falls back to Name while no separate display name is set.
            get { return this.displayName ?? this.name; }
            set
            {
                // When DisplayName is still empty, assigning the same text as Name is ignored, so
                // the display name keeps following later changes to Name.
                if (this.displayName != value && (!string.IsNullOrEmpty(this.displayName) || value != this.name))
                {
                    this.displayName = value;
                    this.NotifyPropertyChanged("DisplayName");
                }
            }
        }

        string name;
        /// <summary>
        /// Name as maintained by the hosting blog site.
        /// </summary>
        public string Name
        {
            get { return this.name; }
            set
            {
                if (this.name != value)
                {
                    this.name = value;
                    this.NotifyPropertyChanged("Name");
                }
            }
        }

        string id;
        /// <summary>
        /// Id of blog on host blog site.
        /// </summary>
        public string Id
        {
            get { return this.id; }
            set
            {
                if (this.id != value)
                {
                    this.id = value;
                    this.NotifyPropertyChanged("Id");
                }
            }
        }

        BlogTool blogTool;
        /// <summary>
        /// Type of blog client to use.
        /// </summary>
        public BlogTool BlogTool
        {
            get { return this.blogTool; }
            set
            {
                if (this.blogTool != value)
                {
                    this.blogTool = value;
                    this.NotifyPropertyChanged("BlogTool");
                }
            }
        }

        string userName;
        /// <summary>
        /// The user's name used to access the blog host.
        /// </summary>
        public string UserName
        {
            get { return this.userName; }
            set 
            {
                if (this.userName != value)
                {
                    this.userName = value;
                    this.NotifyPropertyChanged("UserName");
                }
            }
        }

        string password;
        /// <summary>
        /// The password used to access the blog host.
        /// </summary>
        public string Password
        {
            get { return this.password; }
            set
            {
                if (this.password != value)
                {
                    this.password = value;
                    this.NotifyPropertyChanged("Password");
                }
            }
        }

        Guid uniqueId;
        /// <summary>
        /// Uniquely identifies this blog object.
        /// </summary>
        public Guid UniqueId
        {
            get { return this.uniqueId; }
            // Setting this does not raise PropertyChanged.
            set { this.uniqueId = value; }
        }

        /// <summary>
        /// Enumerates the blog entries associated with this blog.
        /// </summary>
        List<BlogEntry> entries = new List<BlogEntry>();
        public List<BlogEntry> Entries
        {
            get { return this.entries; }
            set { this.entries = value; }
        }
        
        /// <summary>
        /// The Current weblog is process-wide, shared static state. SaveSettings reads its UniqueId
        /// to record the user's selection.
        /// </summary>
        static Weblog current;
        /// <summary>
        /// The blog which is 'current' or selected by the user. 
        /// </summary>
        public static Weblog Current
        {
            get { return Weblog.current; }
            set { Weblog.current = value; }
        }

        /// <summary>
        /// Setting this does not raise PropertyChanged. Example: a value of -5 means five hours
        /// behind Greenwich.
        /// </summary>
        double hourOffset;
        /// <summary>
        /// Client's network hour offset from Greenwich time.
        /// </summary>
        public double HourOffset
        {
            get { return this.hourOffset; }
            set { this.hourOffset = value; }
        }

        /// <summary>
        /// Gets the display name.
        /// </summary>
        public override string ToString()
        {
            return this.DisplayName;
        }
        
        /// <summary>
        /// Raises the PropertyChanged event.
        /// </summary>
        private void NotifyPropertyChanged(String propertyName)
        {
            if (null != PropertyChanged)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <summary>
    /// A post. It keeps its plain-text markup in Content and renders that markup to HTML in
    /// ContentToHtml.
    /// </summary>
    public class BlogEntry
    {
        /// <summary>
        /// Constructs a new blog entry.
        /// </summary>
        public BlogEntry()
        {
            this.uniqueId = Guid.NewGuid();
            // DateTime.MinValue marks a post that has not been published.
            this.datePublished = DateTime.MinValue;
            this.created = this.modified = DateTime.Now;
        }

        /// <summary>
        /// Constructs a new blog entry.
        /// </summary>
        /// <param name="content">HTML string containing post's content.</param>
        public BlogEntry(string title, string content, DateTime datePublished) : this(title, content)
        {
            this.datePublished = datePublished;
        }

        /// <summary>
        /// Constructs a new blog entry.
        /// </summary>
        /// <param name="content">HTML string containing post's content.</param>
        public BlogEntry(string title, string content) : this()
        {
            this.title = title;
            this.content = content;
        }

        /// <summary>
        /// Constructs a new blog entry.
        /// </summary>
        /// <param name="datePublishedAsString">String date in the format 5 May 2002 16:15:06.</param>
        public BlogEntry(string title, string content, string datePublishedAsString)
            : this(title, content, DateTime.Parse(datePublishedAsString, CultureInfo.InvariantCulture))
        {
        }

        #region methods

        /// <summary>
        /// Publish the entry to the host blog site.
        /// </summary>
        /// <param name="blogId">Identifies the blog residing at the host.</param>
        public BlogResult Publish(string blogId, BlogClient client)
        {
            // Sending the post is delegated entirely to the given client, which must not be null.
            return client.InsertNewPost(blogId, this);
        }

        /// <summary>
        /// Edits a post previously submitted to the host blog site.
        /// </summary>
        public BlogResult Publish(BlogClient client)
        {
            // This overload edits an existing post and relies on the entry's own Id, not on a blog
            // id.
            return client.EditPost(this);
        }

        #endregion

        #region overrides

        /// <summary>
        /// Presents as a single line summary of the blog entry instance.
        /// </summary>
        public override string ToString()
        {
            // A leading "*" flags an entry with no host Id, that is, one not yet published.
            // Example: "*05 May 16:15: Title".
            return string.Format("{0}{1:dd MMM HH:mm}: {2}", 
                                    (string.IsNullOrEmpty(this.id) ? "*" : string.Empty),
                                    this.created,
                                    this.title);
        }

        #endregion

        #region accessors

        string title = string.Empty;
        /// <summary>
        /// Gets or sets the blog entry's title.
        /// </summary>
        public string Title
        {
            get { return this.title; }
            set { title = value; }
        }
        
        DateTime datePublished;
        /// <summary>
        /// Gets or sets the date the blog entry was published.
        /// </summary>
        public DateTime DatePublished
        {
            get { return this.datePublished; }
            set { this.datePublished = value; }
        }

        DateTime modified;
        /// <summary>
        /// Gets or sets the last modification date of the blog entry.
        /// </summary>
        public DateTime DateModified
        {
            get { return this.modified; }
            set { this.modified = value; }
        }

        DateTime created;
        /// <summary>
        /// Gets or sets the date the blog entry was created.
        /// </summary>
        public DateTime DateCreated
        {
            get { return this.created; }
            set { this.created = value; }
        }

        List<Link> links = new List<Link>();
        string content;
        /// <summary>
        /// Gets or sets the blog entry's HTML.
        /// </summary>
        public string Content
        {
            get { return this.content; }

            // Assigning null throws, because Replace is called on it.
            set
            {
                // The replacements run in order on exact, case-sensitive text. For example, "<BR>"
                // is not converted.
                this.content = value          // helps handle support non-blog-entry-aware servers;
                                         .Replace("<br>", "\r\n")        //     <br/>, <br />, and <br> are treated as
                                         .Replace("<br/>", "\r\n")        //     just plain CRLF characters, just like
                                         .Replace("<br />", "\r\n");      //     the user would enter them.
            }
        }

        /// <summary>
        /// Reads the content as it currently exists and then creates its HTML equivelant.
        /// </summary>
        public string ContentToHtml()
        {
            // Throws if Content is null, which happens for an entry built with the parameterless
            // constructor whose Content was never set.
            string HTML;
            string technoratiTags = string.Empty;

            // Create the technorati portion of the content
            if(tags.Count > 0)
            {
                StringBuilder tagsBlock = new StringBuilder();
                tagsBlock.Append(@"<br /><br /><div>Technorati tags: ");

                for(int counter=0; counter<tags.Count; counter++)
                {
                    tagsBlock.AppendFormat(CultureInfo.InvariantCulture, 
                                            "<a href=\"http://technorati.com/tag/{0}\" rel=\"tag\">{1}</a>", 
                                            tags[counter].Replace("  ", "+").Replace(" ", "+").Replace("'", ""), tags[counter]);
                    if(tags.Count > 1 && counter < (tags.Count-1))
                    {
                        tagsBlock.Append(", ");
                    }
                }
                
                tagsBlock.Append(@"</div>");
                technoratiTags = tagsBlock.ToString();
            }
            
            // <  -->  &lt;
            // >  -->  &gt;
            // CRLF  -->  <br />
            // para  -->  <p />
            // [i]   -->  <em>
            // [/i]  -->  </em>
            // [b]   -->  <strong>
            // [/b]  -->  </strong>
            
            HTML = this.Content.Replace("<", "&lt;")
                                .Replace(">", "&gt;")
                                .Replace("\r\n\r\n", "<p />")
                                .Replace("\r\n", "<br />");

            // for each link in this blog entry replace the matching text
            // with the url and with the url text with the '[' and ']' replaced with '<' and '>'
            //
            foreach(Link link in links)
            {
                if(link.LinkType == LinkType.Hyperlink)
                {
                    // For a link, Title is the bracketed text as typed. The outer pair is stripped
                    // and inner brackets become angle brackets. Example: "[[b]x[/b]]" shows
                    // "<b>x</b>". A Title shorter than 2 characters makes Substring throw.
                    HTML = HTML.Replace(link.Title, string.Format("<a href=\"{0}\">{1}</a>", link.Url, link.Title.Substring(1, link.Title.Length-2).Replace("[", "<").Replace("]", ">")));
                }
                else // LinkType.Image
                {
                    // For an image, Url holds the bracketed text as typed, and the outer
                    // characters are stripped to get the src. A trailing space follows each img
                    // tag.
                    HTML = HTML.Replace(link.Url, string.Format("<img src=\"{0}\" style=\"border: 0 none inherit\" alt=\"{1}\" title=\"{1}\" /> ", link.Url.Substring(1, link.Url.Length-2), link.Title));
                }
            }

            // Bracket markup is converted last, so that links have already consumed their own
            // brackets. The tags block is appended after conversion and is never escaped.
            HTML = HTML .Replace("[i]", "<em>")
                        .Replace("[/i]", "</em>")
                        .Replace("[b]", "<strong>")
                        .Replace("[/b]", "</strong>")
                        .Replace("[u]", "<u>")
                        .Replace("[/u]", "</u>")
                        .Replace("[p]", "<p>")
                        .Replace("[/p]", "</p>")
                        .Replace("[p/]", "<p />") + technoratiTags;
            return HTML;
        }

        string id;
        /// <summary>
        /// Gets or sets the blog host's unique id for this blog entry.
        /// </summary>
        public string Id
        {
            get { return this.id; }
            set { this.id = value; }
        }

        List<string> categories = new List<string>();
        /// <summary>
        /// Gets or sets a list of vendor defined category strings this entry belongs to.
        /// </summary>
        public List<string> Categories
        {
            get { return this.categories; }
            set { this.categories = value; }
        }

        Guid uniqueId;
        /// <summary>
        /// Gets or sets the blog client's value identifying this entry.
        /// </summary>
        public Guid UniqueId
        {
            get { return this.uniqueId; }
            set { this.uniqueId = value; }
        }

        /// <summary>
        /// Gets or sets the blog client's value identifying the blog this entry belongs to.
        /// </summary>
        Guid weblogUniqueId;
        public Guid WeblogUniqueId
        {
            get { return this.weblogUniqueId; }
            set { this.weblogUniqueId = value; }
        }
        
        /// <summary>
        /// Stores information about the links in an entry.
        /// </summary>
        internal List<Link> Links
        {
	        // Links are internal, so XmlSerializer does not save them and they are lost across a
	        // save and load.
	        get { return this.links; }
	        set { this.links = value; }
        }

        /// <summary>
        /// Stores a custom type of category note.
        /// </summary>
        List<string> tags = new List<string>();
        
        /// <summary>
        /// Gets or sets the tags.
        /// </summary>
        /// <remarks>
        /// This application was designed to work with Technorati, so each tag is bracketed by
        /// the HTML tags &lt;a href="http://technorati.com/tag/tag name>" rel="tag">tag name&lt;/a>
        /// where tag is substituted with a value from the tags list.
        /// </remarks>
        public List<string> Tags
        {
	        get { return this.tags; }
	        set { this.tags = value; }
        }

        
        /// <summary>
        /// Static and process-wide. It starts as an empty entry, so Current is not null until code
        /// sets it to null.
        /// </summary>
        static BlogEntry current = new BlogEntry();
        /// <summary>
        /// Gets or sets the BlogEntry currently being viewed by the user.
        /// </summary>
        /// <remarks>
        /// Allows the state of the blog entity to be persisted and serialized.
        /// </remarks>
        public static BlogEntry Current
        {
            get { return BlogEntry.current; }
            set { BlogEntry.current = value; }
        }
	    #endregion
    }
}
