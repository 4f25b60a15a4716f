// Stands in for the chart engine (DradaLix.Chart): marks a layer that may draw textures.

#region using directives
using System;
#endregion

namespace DradaLix.Chart.Attributes
{
    [AttributeUsage(AttributeTargets.Class)]
    public class TextureRenderableAttribute : Attribute
    {
    }
}
