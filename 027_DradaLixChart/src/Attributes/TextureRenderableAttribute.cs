// Stands in for the chart engine (DradaLix.Chart): marks a layer that may draw textures.
namespace DradaLix.Chart.Attributes
{
    #region using directives
    using System;
    #endregion

    [AttributeUsage(AttributeTargets.Class)]
    public class TextureRenderableAttribute : Attribute
    {
    }
}
