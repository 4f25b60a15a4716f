// Stands in for the chart engine (DradaLix.Chart): registers a class as one of the chart's layers.

#region using directives
using System;
using DradaLix.Chart.Enums;
#endregion

namespace DradaLix.Chart.Attributes.Exports
{
    [AttributeUsage(AttributeTargets.Class)]
    public class LayerExportAttribute : Attribute
    {
        public LayerExportAttribute(LayerType layerType)
        {
            LayerType = layerType;
        }

        public LayerType LayerType { get; }
    }
}
