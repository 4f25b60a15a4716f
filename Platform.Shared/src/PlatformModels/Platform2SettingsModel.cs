using System.Drawing;
using System.Runtime.Serialization;

namespace Platform.Models
{
    /// <summary>
    /// The settings part of a layout (.lay) file: the main window's place and size and the
    /// widgets of the layout.
    /// </summary>
    [DataContract]
    public class Platform2SettingsModel
    {
        public Platform2SettingsModel()
        {
            PlatformViewsSettings = new PlatformViewsSettingsModel();
        }

        [DataMember]
        public PointF WindowPosition { get; set; }

        [DataMember]
        public SizeF WindowSize { get; set; }

        [DataMember]
        public PlatformViewsSettingsModel PlatformViewsSettings { get; set; }
    }
}
