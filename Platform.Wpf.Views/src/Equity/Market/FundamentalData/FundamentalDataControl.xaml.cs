/*
 * A WPF user control that exposes fundamental market data, font settings and an IsChild flag as
 * dependency properties so its XAML markup can bind to them. Each CLR property below only forwards
 * to GetValue or SetValue on its registered property.
 */
using System.Windows;
using System.Windows.Controls;
using DradaLix.Platform.Equity.Models.MarketData.Level1;
using Platform.Shared.Models;

namespace Platform.Wpf.Views.Equity.Market.FundamentalData
{
    public partial class FundamentalDataControl : UserControl
    {
        public FundamentalDataControl()
        {
            // Loads the control's XAML markup; the named elements are created only after this
            // call.
            this.InitializeComponent();
        }

        /// <summary>
        /// Current fundamental data
        /// </summary>
        public static readonly DependencyProperty FundamentalDataProperty =
            DependencyProperty.Register(
                "FundamentalData",
                typeof(Level1Model),
                typeof(FundamentalDataControl),
                new PropertyMetadata(default(Level1Model)));

        /// <summary>
        /// Fundamental data font settings
        /// </summary>
        public static readonly DependencyProperty FundamentalDataFontSettingsProperty =
            DependencyProperty.Register(
                "FundamentalDataFontSettings",
                typeof(FontModel),
                typeof(FundamentalDataControl),
                new PropertyMetadata(default(FontModel)));

        /// <summary>
        /// Registered with no change callback and a default of false.
        /// </summary>
        public static readonly DependencyProperty IsChildProperty =
          DependencyProperty.Register(
              "IsChild",
              typeof(bool),
              typeof(FundamentalDataControl),
              new PropertyMetadata(default(bool)));

        /// <summary>
        /// Current fundamental data
        /// </summary>
        public Level1Model FundamentalData
        {
            // WPF bindings and styles set the value through the dependency property directly and
            // skip this setter, so any logic added to the wrapper would not run on binding
            // updates.
            get { return (Level1Model)this.GetValue(FundamentalDataProperty); }
            set { this.SetValue(FundamentalDataProperty, value); }
        }

        /// <summary>
        /// Fundamental data font settings
        /// </summary>
        public FontModel FundamentalDataFontSettings
        {
            // Returns the registered default until a value is set or bound.
            get { return (FontModel)this.GetValue(FundamentalDataFontSettingsProperty); }
            set { this.SetValue(FundamentalDataFontSettingsProperty, value); }
        }

        public bool IsChild
        {
            // Unboxes the stored value, which is false until set.
            get { return (bool)this.GetValue(IsChildProperty); }
            set { this.SetValue(IsChildProperty, value); }
        }
    }
}
