using System.Collections.Generic;

namespace Platform.Localization
{
    /// <summary>
    /// Keeps the views that show localized texts, so that a language switch reaches all of them
    /// at once.
    /// </summary>
    public sealed class LocalizationManager
    {
        #region Fields

        private readonly object _sync = new object();
        private readonly List<ILocalizable> _localizables = new List<ILocalizable>();

        #endregion

        #region Constructors

        private LocalizationManager()
        {
        }

        #endregion

        #region Properties

        public static LocalizationManager Instance { get; } = new LocalizationManager();

        #endregion

        #region Methods

        /// <summary>
        /// Adds a view; a view that is already registered is not added twice.
        /// </summary>
        public void Register(ILocalizable localizable)
        {
            if (localizable == null)
            {
                return;
            }

            lock (_sync)
            {
                if (!_localizables.Contains(localizable))
                {
                    _localizables.Add(localizable);
                }
            }
        }

        /// <summary>
        /// Removes a view, so that later language switches no longer reach it.
        /// </summary>
        public void Remove(ILocalizable localizable)
        {
            lock (_sync)
            {
                _localizables.Remove(localizable);
            }
        }

        /// <summary>
        /// Calls Localize on every registered view, in the order they were registered. The list is
        /// copied first, so a view may register or remove views from inside its Localize.
        /// </summary>
        public void Localize()
        {
            ILocalizable[] localizables;
            lock (_sync)
            {
                localizables = _localizables.ToArray();
            }

            foreach (var localizable in localizables)
            {
                localizable.Localize();
            }
        }

        #endregion
    }
}
