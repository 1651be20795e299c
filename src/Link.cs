using System;

namespace Syveren.Blogging
{
    public enum LinkType { Hyperlink, Image };

    /// <summary>
    /// ContentToHtml expects the bracketed marker (Title for a link, Url for an image) to carry
    /// its enclosing bracket characters, one at each end.
    /// </summary>
    public partial class Link
    {
        public Link(string title, string url, LinkType type)
        {
            // Apostrophes are removed from both URL and title. A null url or title throws here.
            url = url.Replace("'", "");
            this.Url = url;
            this.Title = title.Replace("'", "");
            this.LinkType = type;
        }
    }
}
