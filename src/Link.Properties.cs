/*
 * Holds a link's title, URL and kind as plain read-write properties. The empty constructor leaves
 * both strings null and LinkType at its type's default value.
 */
namespace Syveren.Blogging
{
    partial class Link
    {
        #region Private Variables
        private string title;
        private string url;
        private LinkType linkType;
        #endregion

        #region Public Properties
        public Link()
        {

        }

        public string Title
        {
            get { return this.title; }
            set { this.title = value; }
        }

        public string Url
        {
            get { return this.url; }
            set { this.url = value; }
        }

        public LinkType LinkType
        {
            get { return this.linkType; }
            set { this.linkType = value; }
        }
        #endregion
    }
}
