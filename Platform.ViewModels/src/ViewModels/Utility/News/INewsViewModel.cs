using System.Collections.Generic;

using Platform.ViewModels.ViewModels.Base;

namespace Platform.ViewModels.ViewModels.Utility.News
{
    /// <summary>
    /// The news widget: the items of the news feed and of the events feed.
    /// </summary>
    public interface INewsViewModel : IWidgetViewModel
    {
        IReadOnlyList<NewsItemModel> News { get; }

        IReadOnlyList<NewsItemModel> Events { get; }
    }
}
