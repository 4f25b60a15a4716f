/*
 * Code-behind for a font settings view whose constructor only loads its markup and adds no input
 * filtering.
 */
namespace Platform.Wpf.Shared.Controls.Settings.FontSettings
{
    /// <summary>
    /// Interaction logic for GridFontView.xaml
    /// </summary>
    public partial class GridFontView
    {
        #region Constructors

        public GridFontView()
        {
            InitializeComponent();
        }

        #endregion
    }
}
