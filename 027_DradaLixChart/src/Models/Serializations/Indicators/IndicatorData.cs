// Stands in for the chart engine (DradaLix.Chart): an indicator as a saved layout keeps it.
namespace DradaLix.Chart.Models.Serializations.Indicators
{
    #region using directives
    using System.Runtime.Serialization;
    #endregion

    /// <summary>
    /// A known type of the layout serializer: an indicator of a chart, by the name its text is
    /// kept under. The stand-in engine holds it but computes no values for it.
    /// </summary>
    [DataContract]
    public class IndicatorData
    {
        [DataMember]
        public string Name { get; set; }
    }
}
