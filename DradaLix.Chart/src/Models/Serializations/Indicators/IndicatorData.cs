// Stands in for the chart engine (DradaLix.Chart): an indicator as a saved layout keeps it.

#region using directives
using System.Runtime.Serialization;
#endregion

namespace DradaLix.Chart.Models.Serializations.Indicators
{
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
