/*
 * Holds last trade price and size for a symbol as a ReactiveObject. Update and Reset set values
 * silently, and RaisePropertiesChanged later notifies only for values that changed since the last
 * notification.
 */
using DradaLix.Framework.Messages;
using ReactiveUI;
using System.Runtime.CompilerServices;

namespace DradaLix.Platform.Crypto.Models.MarketData.Level1
{
    public class CryptoLevel1Model : ReactiveObject
    {
        private decimal _size;
        private decimal _last;

        public decimal Size { get; set; }

        public decimal Last { get; set; }

        public virtual void Reset()
        {
            Last = decimal.Zero;
            Size = decimal.Zero;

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
        /// Compares the last announced value with the current one. When they differ, it stores the
        /// current value and raises the change. Equals is called on value1, so that field must not
        /// be null.
        /// </summary>
        protected void CheckValuesAndRisePropertyChanged<T>(ref T value1, T value2, string propertyName)
        {
            if (!value1.Equals(value2))
            {
                value1 = value2;

                DoPropertyChanged(propertyName);
            }
        }

        protected virtual void DoPropertyChanged([CallerMemberName] string propertyName = null)
        {
            this.RaisePropertyChanged(propertyName);
        }
    }
}
