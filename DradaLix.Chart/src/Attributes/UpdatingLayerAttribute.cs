// Stands in for the chart engine (DradaLix.Chart): the update events a layer is redrawn on.

#region using directives
using System;
using DradaLix.Chart.Enums;
#endregion

namespace DradaLix.Chart.Attributes
{
    [AttributeUsage(AttributeTargets.Class)]
    public class UpdatingLayerAttribute : Attribute
    {
        public UpdatingLayerAttribute(params UpdatingLayerType[] updatingLayerTypes)
        {
            UpdatingLayerTypes = updatingLayerTypes;
        }

        public UpdatingLayerType[] UpdatingLayerTypes { get; }
    }
}
