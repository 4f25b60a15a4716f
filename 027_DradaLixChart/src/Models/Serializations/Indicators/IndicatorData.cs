// Stands in for the chart engine (DradaLix.Chart): an indicator as a saved layout keeps it.
namespace DradaLix.Chart.Models.Serializations.Indicators
{
    #region using directives
    using System.Runtime.Serialization;
    #endregion

    /// <summary>
    /// A known type of the layout serializer. The stand-in engine has no indicators, so no
    /// chart settings hold one.
    /// </summary>
    [DataContract]
    public class IndicatorData
    {
    }
}
