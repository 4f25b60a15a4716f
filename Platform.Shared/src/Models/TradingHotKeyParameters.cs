using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using DradaLix.Shared;
using Platform.Shared.Enums;
using ReactiveUI;

namespace Platform.Shared.Models
{
    /// <summary>
    /// The equity order a trading hotkey sends: side, type, time in force, size, price,
    /// destination and the routes it cycles through. The two exclusive options (set-up size,
    /// limit position close) notify, so that the editor's check boxes follow when one clears the
    /// other.
    /// </summary>
    [DataContract]
    public class TradingHotKeyParameters : ReactiveObject, ICloneable
    {
        #region Fields

        private EquityOrderSide _orderSide;
        private EquityTimeInForce _tif;
        private EquityOrderType _orderType;
        private PriceType _priceType;
        private int _size;
        private int _widgetEntrySize;
        private string _destination;
        private double _priceShift;
        private ObservableCollection<RouteToIterate> _routesToIterate;
        private string _hotKeyGesture;
        private bool _useSetUpSize;
        private bool _limitPositionClose;

        #endregion

        #region Properties

        [DataMember]
        public EquityOrderSide OrderSide
        {
            get => _orderSide;
            set => this.RaiseAndSetIfChanged(ref _orderSide, value);
        }

        [DataMember]
        public EquityTimeInForce Tif
        {
            get => _tif;
            set => this.RaiseAndSetIfChanged(ref _tif, value);
        }

        [DataMember]
        public EquityOrderType OrderType
        {
            get => _orderType;
            set => this.RaiseAndSetIfChanged(ref _orderType, value);
        }

        [DataMember]
        public PriceType PriceType
        {
            get => _priceType;
            set => this.RaiseAndSetIfChanged(ref _priceType, value);
        }

        /// <summary>
        /// Shares sent when the set-up size is not used.
        /// </summary>
        [DataMember]
        public int Size
        {
            get => _size;
            set => this.RaiseAndSetIfChanged(ref _size, value);
        }

        /// <summary>
        /// Shares put into a widget's order entry.
        /// </summary>
        [DataMember]
        public int WidgetEntrySize
        {
            get => _widgetEntrySize;
            set => this.RaiseAndSetIfChanged(ref _widgetEntrySize, value);
        }

        [DataMember]
        public string Destination
        {
            get => _destination;
            set => this.RaiseAndSetIfChanged(ref _destination, value);
        }

        /// <summary>
        /// Added to the price the price type picks.
        /// </summary>
        [DataMember]
        public double PriceShift
        {
            get => _priceShift;
            set => this.RaiseAndSetIfChanged(ref _priceShift, value);
        }

        [DataMember]
        public ObservableCollection<RouteToIterate> RoutesToIterate
        {
            get => _routesToIterate;
            set => this.RaiseAndSetIfChanged(ref _routesToIterate, value);
        }

        [DataMember]
        public string HotKeyGesture
        {
            get => _hotKeyGesture;
            set => this.RaiseAndSetIfChanged(ref _hotKeyGesture, value);
        }

        /// <summary>
        /// Send the size set up in the widget instead of <see cref="Size"/>.
        /// </summary>
        [DataMember]
        public bool UseSetUpSize
        {
            get => _useSetUpSize;
            set => this.RaiseAndSetIfChanged(ref _useSetUpSize, value);
        }

        /// <summary>
        /// Limit the order to closing the open position.
        /// </summary>
        [DataMember]
        public bool LimitPositionClose
        {
            get => _limitPositionClose;
            set => this.RaiseAndSetIfChanged(ref _limitPositionClose, value);
        }

        #endregion

        #region ICloneable

        /// <summary>
        /// A copy with its own routes, so that editing the copy leaves the saved hotkey as it was.
        /// The copy is built member by member: a memberwise copy would share the change
        /// notifications of this instance.
        /// </summary>
        public object Clone()
        {
            return new TradingHotKeyParameters
            {
                OrderSide = OrderSide,
                Tif = Tif,
                OrderType = OrderType,
                PriceType = PriceType,
                Size = Size,
                WidgetEntrySize = WidgetEntrySize,
                Destination = Destination,
                PriceShift = PriceShift,
                RoutesToIterate = RoutesToIterate == null
                                      ? null
                                      : new ObservableCollection<RouteToIterate>(
                                          RoutesToIterate.Select(route => new RouteToIterate { Route = route.Route, IsSelected = route.IsSelected })),
                HotKeyGesture = HotKeyGesture,
                UseSetUpSize = UseSetUpSize,
                LimitPositionClose = LimitPositionClose
            };
        }

        #endregion
    }
}
