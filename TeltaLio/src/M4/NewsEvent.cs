using System;

namespace M4
{
    /// <summary>
    /// A news item of a feed, with what the user did with it; NewsListForm keeps them in an XML cache.
    /// </summary>
    public class NewsEvent
    {
        public string Id = string.Empty;
        public DateTime? Date;
        public string Title = string.Empty;
        public string Summary = string.Empty;
        public string Link = string.Empty;
        public bool Active = true;
        public bool Read;
        public bool Flagged;
        public bool Match;

        /// <summary>
        /// The identity of the item: its link, or its title and date when it has none.
        /// </summary>
        public string MakeId()
        {
            // Without a link, two items with the same title and date share an id. A null Date
            // gives "Title|".
            return string.IsNullOrEmpty(Link) ? Title + "|" + Date : Link;
        }
    }
}
