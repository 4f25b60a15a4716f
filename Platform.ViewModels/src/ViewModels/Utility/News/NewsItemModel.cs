using System;

namespace Platform.ViewModels.ViewModels.Utility.News
{
    /// <summary>
    /// One item of a news or events feed: its title and the page it links to (null when the feed
    /// gives no absolute address).
    /// </summary>
    public class NewsItemModel
    {
        #region Constructors

        public NewsItemModel(string title, Uri link)
        {
            Title = title;
            Link = link;
        }

        #endregion

        #region Properties

        public string Title { get; }

        public Uri Link { get; }

        #endregion
    }
}
