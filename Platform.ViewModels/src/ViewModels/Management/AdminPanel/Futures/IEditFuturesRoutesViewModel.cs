using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Platform.ViewModels.ViewModels.Management.AdminPanel.Futures
{
    /// <summary>
    /// The routes editor of the futures admin panel.
    /// </summary>
    public interface IEditFuturesRoutesViewModel
    {
        event EventHandler<List<string>> OnApply;

        event Action OnClose;

        void SetRoutesList(ObservableCollection<string> routes);
    }
}
