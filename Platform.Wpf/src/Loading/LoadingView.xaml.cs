using Platform.Wpf.Resources.Resources;

namespace Platform.Wpf.Loading
{
    /// <summary>
    /// The window shown while the program starts: the brand's loading image and the step the start
    /// has reached.
    /// </summary>
    public partial class LoadingView
    {
        #region Constructors

        public LoadingView()
        {
            InitializeComponent();

            LoadingImage.Source = ChangableResourcesProvider.LoadingImage.ConvertToBitmapImage();
        }

        #endregion

        #region Methods

        public void SetStatus(string status)
        {
            StatusText.Text = status;
        }

        #endregion
    }
}
