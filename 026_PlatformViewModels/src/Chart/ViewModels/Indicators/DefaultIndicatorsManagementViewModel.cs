namespace Platform.ViewModels.Chart.ViewModels.Indicators
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Reactive;

    using Platform.Shared.Interfaces;

    using ReactiveUI;

    /// <summary>
    /// The editor of the default indicators: it opens the indicator settings dialog attached to
    /// it, and Close closes it.
    /// </summary>
    [Export(typeof(IDefaultIndicatorsManagementViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class DefaultIndicatorsManagementViewModel : ReactiveObject, IDefaultIndicatorsManagementViewModel
    {
        #region Constructors

        public DefaultIndicatorsManagementViewModel()
        {
            OpenIndicatorSettingsCommand = ReactiveCommand.Create(() => ShowIndicatorSettings?.Invoke());
            CloseCommand = ReactiveCommand.Create(() => OnClosing?.Invoke());
        }

        #endregion

        #region Events

        public event Action OnClosing;

        public event Action ShowIndicatorSettings;

        #endregion

        #region Properties

        public ReactiveCommand<Unit, Unit> OpenIndicatorSettingsCommand { get; }

        public ReactiveCommand<Unit, Unit> CloseCommand { get; }

        /// <summary>
        /// The parts attached (the indicator settings dialog).
        /// </summary>
        private List<IComponent> Components { get; } = new List<IComponent>();

        #endregion

        #region Methods

        public void AddComponent(IComponent component)
        {
            if (component != null && !Components.Contains(component))
            {
                Components.Add(component);
            }
        }

        #endregion
    }
}
