// Stands in for the chart engine (DradaLix.Chart): a host's screenshot of the chart surface.

#region using directives
using System;
using System.IO;
using DradaLix.Chart.Common.Arguments;
#endregion

namespace DradaLix.Chart.Interfaces
{
    public interface IScreenshot
    {
        IObservable<EmptyArgs> Creating { get; }

        IObservable<FileStream> Created { get; }

        void Create(string fileName);
    }
}
