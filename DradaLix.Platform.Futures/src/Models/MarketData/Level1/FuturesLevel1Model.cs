/*
 * Base level-1 model holding last trade price and size. Updates are kept out of change
 * notification until RaisePropertiesChanged publishes the values that changed.
 */
using DradaLix.Framework.Messages;
using DradaLix.Shared;
using ReactiveUI;
using System.Runtime.CompilerServices;

namespace DradaLix.Platform.Futures.Models.MarketData.Level1
{
    public class FuturesLevel1Model : ReactiveObject
    {
        /// <summary>
        /// Last values published, compared against the live properties.
        /// </summary>
        private decimal _size;
        private decimal _last;

        public decimal Size { get; set; }


        public decimal Last { get; set; }

        public virtual void Reset()
        {
            Last = Size = decimal.Zero;
        }

        public virtual void Update(CryptoPrint print)
        {
            Last = print.Price;
            Size = print.Size;
        }

        public virtual void RaisePropertiesChanged()
        {
            CheckValuesAndRisePropertyChanged(ref _last, Last, nameof(Last));
            CheckValuesAndRisePropertyChanged(ref _size, Size, nameof(Size));
        }



        /// <summary>
        /// When the stored and current values differ, it copies the current value into the snapshot
        /// and raises the notification. The stored value must not be null, since Equals is called
        /// on it.
        /// </summary>
        protected void CheckValuesAndRisePropertyChanged<T>(ref T value1, T value2, string propertyName)
        {
            if (value1.Equals(value2)) return;
            value1 = value2;
            DoPropertyChanged(propertyName);
        }

        /// <summary>
        /// Virtual, so subclasses can intercept or redirect notifications.
        /// </summary>
        protected virtual void DoPropertyChanged([CallerMemberName] string propertyName = null)
        {
            this.RaisePropertyChanged(propertyName);
        }
    }
}
