using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Platform.ViewModels.ViewModels.Management.AdminPanel.Crypto
{
    /// <summary>
    /// The routes editor of the crypto admin panel.
    /// </summary>
    public interface IEditCryptoRoutesViewModel
    {
        event EventHandler<List<string>> OnApply;

        event Action OnClose;

        void SetRoutesList(ObservableCollection<string> routes);
    }
}
