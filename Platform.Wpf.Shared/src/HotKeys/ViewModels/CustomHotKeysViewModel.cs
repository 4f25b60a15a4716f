/*
 * Edits the user's custom trading hot keys on a working copy of the list held by HotKeyManager.
 * Apply writes that copy back (Save, SaveAndClose, SaveToFile), and Revert reloads it (Close,
 * Dispose, LoadFromFile). HotKeyModel and HotKeyParameters form a draft: AddHotKey appends it to
 * the list, Edit fills it with clones of the selected entry, and ApplyEdit copies it back. Save,
 * Close, AddHotKey, Delete and DeleteAll are enabled only outside EditMode; ApplyEdit and
 * CancelEdit are enabled only inside it. Routes available to the account are bound from
 * RoutesManager, and they seed the draft's routes when it has none.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Forms;

using DynamicData;
using DynamicData.Binding;

using DradaLix.Framework.Wpf.Shared.Mvvm;
using DradaLix.Platform.Equity.Utility;
using DradaLix.Platform.Extensions;

using MoreLinq;

using DradaLix.Shared;

using Platform.Shared.Enums;
using Platform.Shared.Models;
using Platform.Wpf.Shared.HotKeys.Models;

using ReactiveUI;
using ReactiveUI.Fody.Helpers;

using IEnumerable = System.Collections.IEnumerable;
using OpenFileDialog = System.Windows.Forms.OpenFileDialog;
using SaveFileDialog = System.Windows.Forms.SaveFileDialog;

namespace Platform.Wpf.Shared.HotKeys.ViewModels
{
    [Export(typeof(CustomHotKeysViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class CustomHotKeysViewModel : Component
    {
        private readonly RoutesManager _routesManager;
        private ReadOnlyObservableCollection<string> _exchangeList;

        /// <summary>
        /// Holds the route binding and the route-seeding subscription, which are both ended in
        /// Dispose.
        /// </summary>
        private CompositeDisposable Subscriptions;

        [ImportingConstructor]
        public CustomHotKeysViewModel(RoutesManager routesManager)
        {
            _routesManager = routesManager;

            Initialize();
        }

        [Reactive]
        public TradingHotKeyParameters HotKeyParameters { get; set; }

        [Reactive]
        public CustomHotKeyModel HotKeyModel { get; set; }

        [Reactive]
        public CustomHotKeyModel SelectedHotKey { get; set; }

        [Reactive]
        public ObservableCollection<CustomHotKeyModel> HotKeys { get; private set; }

        [Reactive]
        public bool EditMode { get; set; }

        public ReadOnlyObservableCollection<string> ExchangeList => _exchangeList;

        public IReactiveCommand AddHotKey { get; set; }

        public IReactiveCommand Edit { get; set; }

        public IReactiveCommand ApplyEdit { get; set; }

        public IReactiveCommand CancelEdit { get; set; }

        public IReactiveCommand Delete { get; set; }

        public IReactiveCommand DeleteAll { get; set; }

        public IReactiveCommand Close { get; private set; }

        public IReactiveCommand Save { get; private set; }

        public IReactiveCommand SaveAndClose { get; private set; }

        public Action<string> SaveToFile { get; set; }

        public Action<string> LoadFromFile { get; set; }

        public event Action OnClosing;

        private void Initialize()
        {
            // Keeps ExchangeList in step with the account's available routes. Changes are
            // delivered on the main thread scheduler.
            var exchanges = _routesManager.CurrentAccountAvailableRoutes.Connect()
                .ObserveOn(RxApp.MainThreadScheduler)
                .Bind(out _exchangeList)
                .Subscribe();

            Subscriptions = new CompositeDisposable(exchanges);

            var exchangesInitializer = _exchangeList.ObserveCollectionChanges()
                .Subscribe(_ =>
                {
                    // Seeds routes only when routes exist and the draft has none, so later route
                    // changes do not overwrite a selection. Example: routes A and B arrive while
                    // the draft has no routes, which gives two RouteToIterate entries, both
                    // selected.
                    if (_exchangeList.Any() && (HotKeyParameters.RoutesToIterate == null || !HotKeyParameters.RoutesToIterate.Any()))
                    {
                        HotKeyParameters.RoutesToIterate = new ObservableCollection<RouteToIterate>();
                        _exchangeList.ForEach(route => HotKeyParameters.RoutesToIterate.Add(new RouteToIterate
                        {
                            Route = route,
                            IsSelected = true
                        }));

                        // The same collection is then handed to listed hot keys whose routes are
                        // null.
                        FillCustomHotKeysRoutesIfEmpty(HotKeyParameters.RoutesToIterate);
                    }
                });

            Subscriptions.Add(exchangesInitializer);

            // This is the working copy: adds, edits and deletes stay here until Apply passes the
            // list to HotKeyManager.
            HotKeys = new ObservableCollection<CustomHotKeyModel>(HotKeyManager.Instance.GetCustomHotKeys());

            HotKeyModel = GetDefaultCustomHotKeyModel();

            HotKeyParameters = GetDefaultTradingHotKeyParameters();

            var hotKeySelected = this.WhenAnyValue(x => x.SelectedHotKey)
                                     .Select(hokey => hokey != null);

            var editMode = this.WhenAnyValue(x => x.EditMode);

            var noEditMode = this.WhenAnyValue(x => x.EditMode)
                                 .Select(mode => !mode);

            // noEditMode keeps saving, closing and list changes disabled while a draft edit is
            // open.
            Save = ReactiveCommand.Create(Apply, noEditMode);

            SaveAndClose = ReactiveCommand.Create(() =>
            {
                Apply();
                DoOnClosing();
            }, noEditMode);

            Close = ReactiveCommand.Create(() =>
            {
                Revert();
                DoOnClosing();
            }, noEditMode);

            AddHotKey = ReactiveCommand.Create(() =>
            {
                if (EditMode)
                    return;

                // The draft model is cloned, but the parameters are attached by reference. Reset
                // then gives the draft new objects, so only the added entry keeps this instance.
                var model = HotKeyModel.CloneAndCast<CustomHotKeyModel>();
                model.HotKeyParameters = HotKeyParameters;
                // Copies the gesture into the parameters, so both hold the same key.
                model.HotKeyParameters.HotKeyGesture = model.Gesture;

                HotKeys.Add(model);

                Reset();
            }, noEditMode);

            Edit = ReactiveCommand.Create(() =>
            {
                EditMode = true;

                // Cloning keeps draft changes away from the list entry, so CancelEdit can drop
                // them and ApplyEdit decides what is copied.
                HotKeyParameters = SelectedHotKey.HotKeyParameters.CloneAndCast<TradingHotKeyParameters>();
                HotKeyModel = SelectedHotKey.CloneAndCast<CustomHotKeyModel>();
            }, hotKeySelected);

            ApplyEdit = ReactiveCommand.Create(() =>
            {
                if (EditMode)
                {
                    // Only the name, description and parameters are copied back. The parameters
                    // are cloned again, so the entry does not share an object with the draft.
                    SelectedHotKey.Name = HotKeyModel.Name;
                    SelectedHotKey.Description = HotKeyModel.Description;
                    SelectedHotKey.HotKeyParameters.HotKeyGesture = SelectedHotKey.Gesture;
                    SelectedHotKey.HotKeyParameters = HotKeyParameters.CloneAndCast<TradingHotKeyParameters>();
                }
                
                EditMode = false;
                Reset();
            }, editMode);

            CancelEdit = ReactiveCommand.Create(() =>
            {
                EditMode = false;

                Reset();
            }, editMode);

            Delete = ReactiveCommand.Create(() =>
            {
                if (SelectedHotKey == null)
                    return;

                // Removes the entry from the working list only. The stored hot keys change on the
                // next Apply.
                HotKeys.Remove(SelectedHotKey);
            }, noEditMode);

            DeleteAll = ReactiveCommand.Create(() =>
            {
                HotKeys.Clear();
            }, noEditMode);

            // Export and import use HotKeyManager's own file: the list shown here is applied, then
            // written with the built-in gestures; a loaded file is applied and shown.
            SaveToFile = path =>
            {
                Apply();
                HotKeyManager.Instance.SaveHotKeysToFile(path);
            };

            LoadFromFile = path =>
            {
                HotKeyManager.Instance.LoadHotKeysFromFile(path);
                Revert();
            };
        }

        /// <summary>
        /// Lets HotKeyManager fill the routes if they are empty. Then each listed hot key whose
        /// routes are null gets this same collection instance, so they all share it. Hot keys that
        /// have a collection, even an empty one, keep it.
        /// </summary>
        private void FillCustomHotKeysRoutesIfEmpty(ObservableCollection<RouteToIterate> routes)
        {
            HotKeyManager.Instance.FillRoutesIfEmpty(routes);

            HotKeys.ForEach(hotKey => hotKey.HotKeyParameters.RoutesToIterate = hotKey.HotKeyParameters.RoutesToIterate ?? routes);
        }

        private static CustomHotKeyModel GetDefaultCustomHotKeyModel()
        {
            return new CustomHotKeyModel
            {
                Name = string.Empty,
                Description = string.Empty,
                HotKeyParameters = GetDefaultTradingHotKeyParameters()
            };
        }

        /// <summary>
        /// Defaults for a new draft are a Buy Limit Day order of size 100 with no price shift and
        /// an empty destination.
        /// </summary>
        private static TradingHotKeyParameters GetDefaultTradingHotKeyParameters()
        {
            return new TradingHotKeyParameters
            {
                OrderSide = EquityOrderSide.Buy,
                Tif = EquityTimeInForce.Day,
                OrderType = EquityOrderType.Limit,
                PriceType = PriceType.Default,
                Size = 100,
                WidgetEntrySize = 100,
                Destination = string.Empty,
                PriceShift = 0
            };
        }

        private void Reset()
        {
            HotKeyModel = GetDefaultCustomHotKeyModel();

            HotKeyParameters = GetDefaultTradingHotKeyParameters();
        }

        public override void Dispose()
        {
            // Reloads from HotKeyManager before ending the subscriptions, so unsaved edits to the
            // working list are dropped.
            Revert();

            Subscriptions?.Dispose();
        }

        private void DoOnClosing()
        {
            // Closing is raised before Dispose, whose Revert then discards unapplied changes.
            // After an Apply, the reloaded list matches what was stored.
            OnClosing?.Invoke();
            Dispose();
        }

        private void Revert()
        {
            // Replaces the collection rather than clearing it. The Reactive property raises a
            // change, so bindings move to the new instance.
            HotKeys = new ObservableCollection<CustomHotKeyModel>(HotKeyManager.Instance.GetCustomHotKeys());
        }

        private void Apply()
        {
            // Syncs the selected entry's gesture into its parameters before the whole list is
            // stored.
            if (SelectedHotKey != null)
                SelectedHotKey.HotKeyParameters.HotKeyGesture = SelectedHotKey.Gesture;

            HotKeyManager.Instance.UpdateCustomHotKeys(HotKeys.ToList());
        }
    }
}
