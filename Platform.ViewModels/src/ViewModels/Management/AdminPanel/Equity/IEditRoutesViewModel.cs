using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Platform.ViewModels.ViewModels.Management.AdminPanel.Equity
{
    /// <summary>
    /// The routes editor of the equity admin panel.
    /// </summary>
    public interface IEditRoutesViewModel
    {
        event EventHandler<List<string>> OnApply;

        event Action OnClose;

        void SetRoutesList(ObservableCollection<string> routes);
    }
}
