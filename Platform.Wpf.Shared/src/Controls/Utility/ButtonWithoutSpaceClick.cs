using System.Windows.Controls;
using System.Windows.Input;

namespace Platform.Wpf.Shared.Controls.Utility
{
    /// <summary>
    /// A button that the Space key does not click: the key goes on to the view, which may use it
    /// (the fast order entry closes on Space while its OK button has the focus).
    /// </summary>
    public class ButtonWithoutSpaceClick : Button
    {
        #region Methods

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Space)
            {
                return;
            }

            base.OnKeyDown(e);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            if (e.Key == Key.Space)
            {
                return;
            }

            base.OnKeyUp(e);
        }

        #endregion
    }
}
