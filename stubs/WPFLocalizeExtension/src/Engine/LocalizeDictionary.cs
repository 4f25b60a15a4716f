// Stands in for WPFLocalizeExtension.Engine.LocalizeDictionary of the WPFLocalizeExtension
// package, with the members the platform calls: Instance, Culture and SetCurrentThreadCulture.

using System.ComponentModel;
using System.Globalization;
using System.Threading;

namespace WPFLocalizeExtension.Engine
{
    /// <summary>
    /// Holds the culture the UI is localized in. When <see cref="SetCurrentThreadCulture"/> is
    /// set, a new culture also becomes the culture and UI culture of the thread that sets it, and
    /// the default of threads started later, so that resource lookups follow it.
    /// </summary>
    public sealed class LocalizeDictionary : INotifyPropertyChanged
    {
        #region Fields

        private CultureInfo _culture = CultureInfo.CurrentUICulture;

        #endregion

        #region Constructors

        private LocalizeDictionary()
        {
        }

        #endregion

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Properties

        public static LocalizeDictionary Instance { get; } = new LocalizeDictionary();

        /// <summary>
        /// Make a new <see cref="Culture"/> the current thread's culture as well.
        /// </summary>
        public bool SetCurrentThreadCulture { get; set; }

        public CultureInfo Culture
        {
            get => _culture;
            set
            {
                if (value == null || Equals(_culture, value))
                {
                    return;
                }

                _culture = value;

                if (SetCurrentThreadCulture)
                {
                    Thread.CurrentThread.CurrentCulture = value;
                    Thread.CurrentThread.CurrentUICulture = value;
                    CultureInfo.DefaultThreadCurrentCulture = value;
                    CultureInfo.DefaultThreadCurrentUICulture = value;
                }

                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Culture)));
            }
        }

        #endregion
    }
}
