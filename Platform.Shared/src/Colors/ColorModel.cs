/*
 * Wraps an RgbColor as a data contract. RgbColor is the only DataMember, and the parameterless
 * constructor leaves it at its default until it is set.
 */
using System.Runtime.Serialization;
using Platform.Shared.Models;

namespace Platform.Shared.Colors
{
    /// <summary>
    /// A colour setting (widget borders, record colours).
    /// </summary>
    [DataContract]
    public class ColorModel
    {
        #region Constructors

        public ColorModel()
        {
        }

        public ColorModel(RgbColor rgbColor)
        {
            RgbColor = rgbColor;
        }

        #endregion

        #region Properties

        [DataMember]
        public RgbColor RgbColor { get; set; }

        #endregion
    }
}
