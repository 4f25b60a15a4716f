/*
 * Shared service that works out which order routes the current account may pick, exposed as an
 * observable list. It stores three inputs: the routes configuration, the account's own routes with
 * its smart-route flag, and whether the user has admin or manager rights. Each update method
 * stores its input and rebuilds the list from scratch from the latest of all three, so the inputs
 * can arrive in any order.
 */
using DynamicData;
using DradaLix.Framework.Messages;
using DradaLix.Shared;
using System.Collections.Generic;
using System.ComponentModel.Composition;

namespace DradaLix.Platform.Equity.Utility
{
    [Export(typeof(RoutesManager))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class RoutesManager
    {
        /// <summary>
        /// A SourceList, so subscribers see the clear and the following adds of a rebuild as change
        /// sets.
        /// </summary>
        private readonly SourceList<string> _currentAccountAvailableRoutes;

        /// <summary>
        /// Plain copy of the account's own routes, replaced wholesale on each account update.
        /// </summary>
        private readonly IList<string> _accountAvailableRoutes;
        private bool _adminPermissionsEnabled;

        public RoutesManager()
        {
            _accountAvailableRoutes = new List<string>();
            _currentAccountAvailableRoutes = new SourceList<string>();
            // Starts with empty route lists so a rebuild before any configuration arrives still
            // finds lists to read.
            CurrentRoutesConfiguration = new RoutesConfiguration
            {
                DefaultRoutes = new List<string>(),
                StocksSupportedRoutes = new List<StockSupportedRoutes>()
            };
        }

        public RoutesConfiguration CurrentRoutesConfiguration { get; set; }

        public IObservableList<string> CurrentAccountAvailableRoutes =>
            _currentAccountAvailableRoutes;

        public bool SmartRouteEnabled { get; private set; }

        public void UpdateCurrentRoutesConfiguration(RoutesConfiguration routesConfiguration)
        {
            CurrentRoutesConfiguration = routesConfiguration;
            ManageRoutes();
        }

        public void UpdateCurrentAccountAvailableRoutes(IList<string> routes, bool smartRouteEnabled)
        {
            SmartRouteEnabled = smartRouteEnabled;

            // A null routes argument leaves the account with no routes of its own.
            _accountAvailableRoutes.Clear();
            if (routes != null)
                _accountAvailableRoutes.AddRange(routes);
            ManageRoutes();
        }

        public void UpdateUserAdminPermissions(AdminType adminType, bool isManager)
        {
            // Any admin type other than None, or manager status alone, switches the list to the
            // configuration's routes.
            _adminPermissionsEnabled = adminType != AdminType.None || isManager;
            ManageRoutes();
        }

        private void ManageRoutes()
        {
            // Cleared on every rebuild so the contents from an earlier rebuild never carry over.
            _currentAccountAvailableRoutes.Clear();

            // Admins get defaults then smart route, and never the account routes: defaults [X,Y]
            // with smart route S give [X,Y,S]. Otherwise account routes [A,B] give [S,A,B] with
            // the smart route enabled and [A,B] without it.
            if (_adminPermissionsEnabled)
            {
                _currentAccountAvailableRoutes.AddRange(CurrentRoutesConfiguration.DefaultRoutes);
                _currentAccountAvailableRoutes.Add(CurrentRoutesConfiguration.SmartRouteName);
            }
            else if (SmartRouteEnabled)
            {
                _currentAccountAvailableRoutes.Add(CurrentRoutesConfiguration.SmartRouteName);
                _currentAccountAvailableRoutes.AddRange(_accountAvailableRoutes);
            }
            else
            {
                _currentAccountAvailableRoutes.AddRange(_accountAvailableRoutes);
            }
        }
    }
}
