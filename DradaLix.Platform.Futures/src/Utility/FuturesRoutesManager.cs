/*
 * Acts as a single shared MEF part that builds the list of order routes offered for the current
 * account. Three inputs feed it: the routes configuration, the account's own routes with a
 * smart-route flag, and the user's admin permissions. Each update method stores its input and then
 * rebuilds the observable list from scratch, so the result never depends on the order in which
 * updates arrive.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using DynamicData;
using DradaLix.Framework.Messages;
using DradaLix.Shared;

namespace DradaLix.Platform.Futures.Utility
{
    [Export(typeof(FuturesRoutesManager))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class FuturesRoutesManager
    {
        private readonly SourceList<string> _currentAccountAvailableRoutes;
        private readonly IList<string> _accountAvailableRoutes;
        private bool _adminPermissionsEnabled;

        [ImportingConstructor]
        public FuturesRoutesManager()
        {
            _accountAvailableRoutes = new List<string>();
            _currentAccountAvailableRoutes = new SourceList<string>();
            // Starts with empty lists so that ManageRoutes can run before any configuration has
            // been received.
            CurrentRoutesConfiguration = new RoutesConfiguration
            {
                DefaultRoutes = new List<string>(),
                StocksSupportedRoutes = new List<StockSupportedRoutes>()
            };
        }

        /// <summary>
        /// Assigning this property directly does not rebuild the list; only
        /// UpdateCurrentRoutesConfiguration does.
        /// </summary>
        public RoutesConfiguration CurrentRoutesConfiguration { get; set; }

        public IObservableList<string> CurrentAccountAvailableRoutes => _currentAccountAvailableRoutes;

        public bool SmartRouteEnabled { get; private set; }

        public void UpdateCurrentRoutesConfiguration(RoutesConfiguration routesConfiguration)
        {
            CurrentRoutesConfiguration = routesConfiguration;
            ManageRoutes();
        }

        public void UpdateCurrentAccountAvailableRoutes(IList<string> routes, bool smartRouteEnabled)
        {
            SmartRouteEnabled = smartRouteEnabled;
            // The account routes are replaced, not merged, and a null list leaves them empty.
            _accountAvailableRoutes.Clear();

            if(routes != null)
                _accountAvailableRoutes.AddRange(routes);

            ManageRoutes();
        }

        public void UpdateUserAdminPermissions(AdminType adminType, bool isManager)
        {
            // Any admin type other than NotAdmin, or the manager flag, switches on the full route
            // set.
            _adminPermissionsEnabled = adminType != AdminType.NotAdmin || isManager;
            ManageRoutes();
        }

        private void ManageRoutes()
        {
            // The list is cleared and then refilled, so observers see a removal followed by
            // additions rather than a diff.
            _currentAccountAvailableRoutes.Clear();

            // Admins get the configured defaults plus the smart route; the account's own routes
            // and SmartRouteEnabled are ignored here.
            if (_adminPermissionsEnabled)
            {
                _currentAccountAvailableRoutes.AddRange(CurrentRoutesConfiguration.DefaultRoutes);
                _currentAccountAvailableRoutes.Add(CurrentRoutesConfiguration.SmartRouteName);
                return;
            }

            // When the smart route is enabled, it is listed ahead of the account routes.
            if (SmartRouteEnabled)
            {
                _currentAccountAvailableRoutes.Add(CurrentRoutesConfiguration.SmartRouteName);
                _currentAccountAvailableRoutes.AddRange(_accountAvailableRoutes);
            }
            else
                _currentAccountAvailableRoutes.AddRange(_accountAvailableRoutes);
        }
    }
}
