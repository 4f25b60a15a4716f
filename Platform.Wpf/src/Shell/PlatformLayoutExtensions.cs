using System.IO;
using System.Text;

using DevExpress.Xpf.Docking;

namespace Platform.Models
{
    /// <summary>
    /// Moves the dock manager's layout into and out of a layout's JSON form (PlatformLayout.DockLayout).
    /// </summary>
    public static class PlatformLayoutExtensions
    {
        #region Methods

        /// <summary>
        /// Restores the stored dock layout into the dock manager.
        /// </summary>
        public static void UpdateDevExpressLayout(this PlatformLayout layout, DockLayoutManager dockLayoutManager)
        {
            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(layout.DockLayout)))
            {
                dockLayoutManager.RestoreLayoutFromStream(stream);
            }
        }

        /// <summary>
        /// Stores the dock manager's layout in the layout.
        /// </summary>
        public static void UpdateDevExpressLayoutSettings(this PlatformLayout layout, DockLayoutManager dockLayoutManager)
        {
            using (var stream = new MemoryStream())
            {
                dockLayoutManager.SaveLayoutToStream(stream);
                layout.DockLayout = Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        #endregion
    }
}
