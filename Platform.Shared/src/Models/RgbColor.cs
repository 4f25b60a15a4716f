using System.Runtime.Serialization;

namespace Platform.Shared.Models
{
    /// <summary>
    /// A colour as its three 8-bit channels, in a form the settings files can store.
    /// </summary>
    [DataContract]
    public class RgbColor
    {
        #region Constructors

        public RgbColor()
        {
        }

        public RgbColor(byte red, byte green, byte blue)
        {
            Red = red;
            Green = green;
            Blue = blue;
        }

        #endregion

        #region Properties

        [DataMember]
        public byte Red { get; set; }

        [DataMember]
        public byte Green { get; set; }

        [DataMember]
        public byte Blue { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// The colour as one number, 0xRRGGBB, so that equal colours give equal ids: for example
        /// (255, 0, 0) gives 16711680.
        /// </summary>
        public int GetRgbId()
        {
            return (Red << 16) | (Green << 8) | Blue;
        }

        #endregion
    }
}
