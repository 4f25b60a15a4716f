using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Reactive;

using Platform.Shared.Models;
using Platform.Shared.Settings.Market;
using Platform.ViewModels.ViewModels.Base;

using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Platform.ViewModels.ViewModels.Market.Equity.Level2
{
    /// <summary>
    /// The settings dialog of a Level2 widget: the widget's market-maker (MMID) colours, added
    /// from the MMID and colours the user enters, removed one at a time or all at once.
    /// </summary>
    [Export(typeof(ILevel2SettingsViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class Level2SettingsViewModel : SettingsViewModelBase, ILevel2SettingsViewModel
    {
        #region Constructors

        public Level2SettingsViewModel()
        {
            AddMmidColorCommand = ReactiveCommand.Create(AddMmidColor);
            RemoveMmidColorCommand = ReactiveCommand.Create(() => OnRemoveMmidColor?.Invoke());
            RemoveAllMmidColorsCommand = ReactiveCommand.Create(() => OnRemoveAllMmidColors?.Invoke());
        }

        #endregion

        #region Events

        public event Action OnRemoveMmidColor;

        public event Action OnRemoveAllMmidColors;

        #endregion

        #region Properties

        /// <summary>
        /// The settings of the owning Level2 widget (set by it).
        /// </summary>
        [Reactive]
        public Level2WidgetSettingsModel Settings { get; set; }

        /// <summary>
        /// The colours an MMID's rows can take (WPF colour names).
        /// </summary>
        public IReadOnlyList<string> ColorNames { get; } = new[] { "White", "Black", "Gray", "Red", "Orange", "Yellow", "Green", "Blue", "Purple" };

        [Reactive]
        public string MmidName { get; set; }

        [Reactive]
        public string BackgroundColor { get; set; }

        [Reactive]
        public string ForegroundColor { get; set; }

        public ReactiveCommand<Unit, Unit> AddMmidColorCommand { get; }

        public ReactiveCommand<Unit, Unit> RemoveMmidColorCommand { get; }

        public ReactiveCommand<Unit, Unit> RemoveAllMmidColorsCommand { get; }

        #endregion

        #region Methods

        private void AddMmidColor()
        {
            if (Settings == null || string.IsNullOrWhiteSpace(MmidName))
            {
                return;
            }

            Settings.MmidListSettings.MmidColors.Add(new MmidColorSettingsModel
            {
                Mmid = MmidName.Trim().ToUpperInvariant(),
                BackgroundColor = BackgroundColor,
                ForegroundColor = ForegroundColor
            });
        }

        #endregion
    }
}
