using System;
using System.Threading.Tasks;

namespace DradaLix.Update.UI
{
    /// <summary>
    /// Shows a header, a progress bar and a status line while the work it was given runs on a
    /// background thread.
    /// </summary>
    public partial class UpdateProgressWindow
    {
        #region Fields

        private Action Work { get; }

        #endregion

        #region Events

        /// <summary>
        /// Raised, from the background thread, when the work throws.
        /// </summary>
        public event EventHandler<Exception> OnException;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates the window; <paramref name="work"/> starts once the window is shown.
        /// </summary>
        /// <param name="header">Text shown above the progress bar.</param>
        /// <param name="work">Work run on a background thread.</param>
        public UpdateProgressWindow(string header, Action work)
        {
            InitializeComponent();

            Work = work;
            Title = header;
            HeaderTextBlock.Text = header;

            ContentRendered += OnContentRendered;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Sets the progress bar's maximum; callable from any thread.
        /// </summary>
        public void SetProgressMaxValue(long maxValue)
        {
            Dispatcher.Invoke(() => ProgressBar.Maximum = maxValue);
        }

        /// <summary>
        /// Sets the progress bar's value; callable from any thread.
        /// </summary>
        public void SetProgressValue(long value)
        {
            Dispatcher.Invoke(() => ProgressBar.Value = value);
        }

        /// <summary>
        /// Sets the status line; callable from any thread.
        /// </summary>
        public void SetStatus(string status)
        {
            Dispatcher.Invoke(() => StatusTextBlock.Text = status);
        }

        #endregion

        #region Private Methods

        private void OnContentRendered(object sender, EventArgs e)
        {
            ContentRendered -= OnContentRendered;

            Task.Run(() =>
            {
                try
                {
                    Work?.Invoke();
                }
                catch (Exception exception)
                {
                    OnException?.Invoke(this, exception);
                }
            });
        }

        #endregion
    }
}
