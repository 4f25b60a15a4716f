// Stands in for the chart engine (DradaLix.Chart): loads the textures shipped with this assembly.

#region using directives
using DradaLix.Chart.Graphics.Interfaces;
using Bitmap = System.Drawing.Bitmap;
#endregion

namespace DradaLix.Chart.SystemDrawing.Contents
{
    public static class ContentLoader
    {
        private const string ResourceExtension = ".png";

        /// <summary>
        /// Loads the embedded image "name.png". GDI+ needs the source stream for as long as a
        /// bitmap read from it lives, so the texture gets a copy.
        /// </summary>
        public static ITexture LoadTexture(string name)
        {
            using (var stream = typeof(ContentLoader).Assembly.GetManifestResourceStream(name + ResourceExtension))
            using (var image = new Bitmap(stream))
            {
                return new SystemTexture(new Bitmap(image));
            }
        }
    }
}
