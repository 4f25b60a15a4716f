using System.Windows;
using System.Windows.Controls;

namespace Platform.Wpf.Views.Equity.Market.Level2 {
    /// <summary>
    /// Represents the market maker identifier list settings control.
    /// </summary>
    public partial class MmidListSettingsControl : UserControl {
        #region Created methods

        /// <summary>
        /// Initializes a new instance of the <see cref="MmidListSettingsControl"/> class.
        /// </summary>
        public MmidListSettingsControl() {
            // Initialize the components
            InitializeComponent();
        }

        #endregion
    }
}
