using System;
using System.Collections.Generic;
using System.Reactive.Disposables;

using Platform.Shared.Interfaces;

using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Platform.ViewModels.ViewModels.Base
{
    /// <summary>
    /// The base of every widget view model: its id, its settings model, the parts attached to it
    /// (its settings dialog) and the events its view answers (settings dialog, settings import and
    /// export, disposal).
    /// </summary>
    /// <typeparam name="TSettings">The widget's settings model (a Platform.Shared.Settings class).</typeparam>
    public abstract class ViewModelBase<TSettings> : ReactiveObject, IWidgetViewModel<TSettings>
        where TSettings : class, new()
    {
        #region Constructors

        protected ViewModelBase()
        {
            Settings = new TSettings();
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised before the view model is disposed, so the view saves its state into Settings.
        /// </summary>
        public event Action OnDispose;

        /// <summary>
        /// Asks the view to open the settings dialog.
        /// </summary>
        public event Action ShowSettings;

        /// <summary>
        /// Raised after Settings were replaced by imported ones: the view applies them.
        /// </summary>
        public event Action OnSettingsImport;

        /// <summary>
        /// Raised before Settings are exported: the view writes its state into them.
        /// </summary>
        public event Action OnSettingsExport;

        #endregion

        #region Properties

        public int Id { get; set; }

        [Reactive]
        public TSettings Settings { get; set; }

        /// <summary>
        /// The parts attached through AddComponent, disposed with this view model.
        /// </summary>
        protected List<IComponent> Components { get; } = new List<IComponent>();

        protected CompositeDisposable Subscriptions { get; } = new CompositeDisposable();

        #endregion

        #region Methods

        /// <summary>
        /// Attaches a part (a settings dialog's view model); a settings view model gets this view
        /// model as its owner in return.
        /// </summary>
        public virtual void AddComponent(IComponent component)
        {
            if (component == null || Components.Contains(component))
            {
                return;
            }

            Components.Add(component);

            if (component is SettingsViewModelBase settingsViewModel)
            {
                settingsViewModel.AddComponent(this);
            }
        }

        /// <summary>
        /// Opens the settings dialog.
        /// </summary>
        public void OpenSettings()
        {
            ShowSettings?.Invoke();
        }

        public object ExportSettings()
        {
            OnSettingsExport?.Invoke();

            return Settings;
        }

        public void ImportSettings(object settings)
        {
            if (!(settings is TSettings widgetSettings))
            {
                return;
            }

            Settings = widgetSettings;
            OnSettingsImported();
            OnSettingsImport?.Invoke();
        }

        public virtual void Dispose()
        {
            OnDispose?.Invoke();

            Subscriptions.Dispose();

            foreach (var component in Components)
            {
                (component as IDisposable)?.Dispose();
            }

            Components.Clear();
        }

        /// <summary>
        /// Lets a view model act on imported settings (a saved symbol) before the view applies
        /// them.
        /// </summary>
        protected virtual void OnSettingsImported()
        {
        }

        #endregion
    }
}
