using System;
using System.Net;

namespace Syveren.Blogging
{
    public enum BlogTool { MetaWeblog };

    public abstract class BlogClient
    {
        protected string endPoint;
        protected string userName = string.Empty;
        protected string password = string.Empty;
        private static BlogClient current;

        public BlogClient()
        {
        }

        /// <summary>
        /// blogUrl is stored as the endpoint. new Uri throws on a null or relative URL.
        /// </summary>
        public BlogClient(string userName, string password, string blogUrl)
        {
            this.userName = userName;
            this.password = password;
            endPoint = blogUrl;

            Uri uri = new Uri(blogUrl);
            // For https, this replaces the certificate policy of the whole process, affecting
            // every later request, not only this client.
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
        /// These defaults say the client supports categories and editing the last post but not
        /// image uploads. Derived clients override them to advertise other support.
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
}
