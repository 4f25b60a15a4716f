using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;

using DradaLix.Framework.Messages;

using Platform.Shared.Models;

using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Platform.ViewModels.ViewModels.Management.AdminPanel
{
    /// <summary>
    /// The routes editor of an admin panel: the market's routes, ticked where the account may send
    /// to them. Apply hands the ticked routes to the risk info control, which puts them in the
    /// edited account.
    /// </summary>
    public abstract class EditRoutesViewModelBase : ReactiveObject
    {
        #region Constructors

        /// <param name="routesConfiguration">The market routes manager's current routes configuration.</param>
        protected EditRoutesViewModelBase(Func<RoutesConfiguration> routesConfiguration)
        {
            CurrentRoutesConfiguration = routesConfiguration;
            Routes = new List<RouteToIterate>();
            ApplyCommand = ReactiveCommand.Create(Apply);
            CancelCommand = ReactiveCommand.Create(Close);
        }

        #endregion

        #region Events

        /// <summary>
        /// Carries the ticked routes.
        /// </summary>
        public event EventHandler<List<string>> OnApply;

        /// <summary>
        /// Asks the view to close the editor.
        /// </summary>
        public event Action OnClose;

        #endregion

        #region Properties

        [Reactive]
        public List<RouteToIterate> Routes { get; private set; }

        public ReactiveCommand<Unit, Unit> ApplyCommand { get; }

        public ReactiveCommand<Unit, Unit> CancelCommand { get; }

        private Func<RoutesConfiguration> CurrentRoutesConfiguration { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Lists the market's routes and the account's own, ticking the account's.
        /// </summary>
        public void SetRoutesList(ObservableCollection<string> routes)
        {
            Routes = GetMarketRoutes().Union(routes)
                                      .Where(route => !string.IsNullOrEmpty(route))
                                      .Select(route => new RouteToIterate { Route = route, IsSelected = routes.Contains(route) })
                                      .ToList();
        }

        /// <summary>
        /// The routes the trading server supports for the market.
        /// </summary>
        private IEnumerable<string> GetMarketRoutes()
        {
            var configuration = CurrentRoutesConfiguration();

            return configuration.DefaultRoutes.Append(configuration.SmartRouteName);
        }

        private void Apply()
        {
            OnApply?.Invoke(this, Routes.Where(route => route.IsSelected).Select(route => route.Route).ToList());
            Close();
        }

        private void Close()
        {
            OnClose?.Invoke();
        }

        #endregion
    }
}
