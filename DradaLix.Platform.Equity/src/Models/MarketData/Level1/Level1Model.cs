/*
 * Holds the basic level-1 figures for an instrument and updates them from prints and daily info,
 * recomputing the change from the close after each update. Setting a property raises nothing by
 * itself. Callers apply updates and then call RaisePropertiesChanged, which announces through
 * ReactiveUI only the values that differ from the last announced snapshot.
 */
using System;
using System.Runtime.CompilerServices;
using ReactiveUI;
using DradaLix.Framework.Messages;
using DradaLix.Platform.Extensions;
using DradaLix.Shared.Utils;

namespace DradaLix.Platform.Equity.Models.MarketData.Level1
{
    public class Level1Model : ReactiveObject
    {
        /// <summary>
        /// Snapshot of each value as last raised, compared with and refreshed by
        /// RaisePropertiesChanged.
        /// </summary>
        private long _volume;
        private double _chgPercent;
        private double _chg;
        private double _high;
        private double _low;
        private int _size;
        private double _last;
        private double _close;
        private double _open;

        public long Volume { get; set; }
        public double ChgPercent { get; set; }
        public double Chg { get; set; }
        public double High { get; set; }
        public double Low { get; set; }
        public int Size { get; set; }
        public double Last { get; set; }
        public double Close { get; set; }
        public double Open { get; set; }

        public virtual void Reset()
        {
            Volume = 0;
            ChgPercent = 0;
            Chg = 0;
            High = 0;
            Low = 0;
            Close = 0;
            Open = 0;
            Last = 0;
            Size = 0;
        }

        public virtual void Update(EquityPrint print)
        {
            Last = print.Price;
            Size = print.Shares;

            RecalculateValues();
        }

        public virtual void Update(EquityTodayInfo todayInfo)
        {
            Open = todayInfo.Open;
            Close = todayInfo.Close;
            Low = todayInfo.Low;
            High = todayInfo.High;
            Volume = todayInfo.Volume;

            RecalculateValues();
        }

        /// <summary>
        /// Chg is 0 when Last is zero or negative, as before any print; ChgPercent is NaN when
        /// Close is zero. Example: Last 10.5 and Close 10 give Chg 0.5 and ChgPercent 5.
        /// </summary>
        private void RecalculateValues()
        {
            Chg = Last.LessEqual(0) ? 0 : (Last - Close);
            ChgPercent = Close.Equal(0) ? double.NaN : (100 * (Last - Close) / Close);
        }

        public virtual void RaisePropertiesChanged()
        {
            this.CheckValuesAndRisePropertyChanged(ref _volume, Volume, nameof(Volume));
            this.CheckValuesAndRisePropertyChanged(ref _close, Close, nameof(Close));
            this.CheckValuesAndRisePropertyChanged(ref _chg, Chg, nameof(Chg));
            this.CheckValuesAndRisePropertyChanged(ref _chgPercent, ChgPercent, nameof(ChgPercent));
            this.CheckValuesAndRisePropertyChanged(ref _open, Open, nameof(Open));
            this.CheckValuesAndRisePropertyChanged(ref _high, High, nameof(High));
            this.CheckValuesAndRisePropertyChanged(ref _low, Low, nameof(Low));
            this.CheckValuesAndRisePropertyChanged(ref _last, Last, nameof(Last));
            this.CheckValuesAndRisePropertyChanged(ref _size, Size, nameof(Size));
        }

        /// <summary>
        /// value1 is the snapshot field passed by ref, so it is overwritten only when a change is
        /// announced. It is compared with Equals, under which a double NaN equals NaN, so a NaN
        /// ChgPercent is raised once and not on every pass. The snapshot must not be null, since
        /// Equals is called on it.
        /// </summary>
        protected void CheckValuesAndRisePropertyChanged<T>(ref T value1, T value2, string propertyName)
        {
            if (value1.Equals(value2))
            {
                return;
            }

            value1 = value2;
            DoPropertyChanged(propertyName);
        }

        /// <summary>
        /// Every announcement passes through this virtual hook, so a subclass can change how a
        /// property change is raised.
        /// </summary>
        protected virtual void DoPropertyChanged([CallerMemberName] string propertyName = null)
        {
            this.RaisePropertyChanged(propertyName);
        }
    }
}
