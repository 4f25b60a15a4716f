using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Numerics;
using System.Reactive;
using System.Reactive.Linq;

using DradaLix.Chart.Common.Alerts;

using DynamicData;

using Platform.Shared.Services;
using Platform.ViewModels.Chart.Models;
using Platform.ViewModels.Chart.Services;

using ReactiveUI;
using ReactiveUI.Fody.Helpers;

using Notification = DradaLix.Platform.Models.Notification;

namespace Platform.ViewModels.Chart.ViewModels.Alerts
{
    /// <summary>
    /// The form of a new alert. An alert needs a symbol and a price above zero, and one that sends
    /// an order also needs shares and a destination; a refused alert is told to the user.
    /// </summary>
    /// <typeparam name="TAlertService">The market's alert service.</typeparam>
    /// <typeparam name="TPrice">The market's price type.</typeparam>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class AddAlertViewModel<TAlertService, TPrice> : ReactiveObject
        where TAlertService : ChartAlertServiceBase<TPrice>
        where TPrice : struct, INumber<TPrice>
    {
        #region Fields

        private readonly ReadOnlyObservableCollection<string> _destinations;

        #endregion

        #region Constructors

        [ImportingConstructor]
        public AddAlertViewModel(TAlertService alertService, INotificationService notificationService)
        {
            AlertService = alertService;
            NotificationService = notificationService;
            Alert = new AlertModel<TPrice>();

            AlertService.Destinations.Connect()
                        .ObserveOn(RxApp.MainThreadScheduler)
                        .Bind(out _destinations)
                        .Subscribe();
            AddAlertCommand = ReactiveCommand.Create(AddAlert);
        }

        #endregion

        #region Events

        /// <summary>
        /// Asks the view to close once the alert was added.
        /// </summary>
        public event Action CloseView;

        #endregion

        #region Properties

        [Reactive]
        public AlertModel<TPrice> Alert { get; private set; }

        public IReadOnlyList<AlertType> AlertTypes { get; } = Enum.GetValues<AlertType>();

        public ReadOnlyObservableCollection<string> Destinations => _destinations;

        public ReactiveCommand<Unit, Unit> AddAlertCommand { get; }

        private TAlertService AlertService { get; }

        private INotificationService NotificationService { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Adds the alert of the form and starts a new one on the same symbol.
        /// </summary>
        public void AddAlert()
        {
            var refusal = GetRefusal(Alert);
            if (refusal != null)
            {
                NotificationService.ShowNotification(new Notification("Alert", refusal));
                return;
            }

            var alert = Alert;
            alert.Symbol = alert.Symbol.Trim().ToUpperInvariant();
            AlertService.AddAlert(alert);
            Alert = new AlertModel<TPrice> { Symbol = alert.Symbol, AlertType = alert.AlertType, Destination = alert.Destination };

            CloseView?.Invoke();
        }

        private static string GetRefusal(AlertModel<TPrice> alert)
        {
            if (string.IsNullOrWhiteSpace(alert.Symbol))
            {
                return "The alert has no symbol.";
            }

            if (alert.Price <= TPrice.Zero)
            {
                return "The alert's price must be above zero.";
            }

            if (alert.AlertType != AlertType.Intangible && (alert.Shares <= 0 || string.IsNullOrEmpty(alert.Destination)))
            {
                return "An alert that sends an order needs shares and a destination.";
            }

            return null;
        }

        #endregion
    }
}
