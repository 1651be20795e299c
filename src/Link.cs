using System;

namespace Syveren.Blogging
{
    public class Link
    {
        public Link(string url, string title, LINKTYPE type)
        {
            // Apostrophes are removed from both URL and title. A null url or title throws here.
            url = url.Replace("'", "");
            this.Url = url;
            this.Title = title.Replace("'", "");
            this.LinkType = type;
        }

        public enum LINKTYPE { HREF, SRC };

        /// <summary>
        /// ContentToHtml expects these values to carry their enclosing bracket characters, one at
        /// each end.
        /// </summary>
        public string Url;
        public string Title;
        public LINKTYPE LinkType;
    }
}
