// Stands in for the chart engine (DradaLix.Chart): the frame-rate settings of a component.

#region using directives
using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using DradaLix.Chart.Arguments;
#endregion

namespace DradaLix.Chart.Framework
{
    public class ComponentGraphics
    {
        #region Constants

        private const byte DefaultMaxFrameRate = 30;

        #endregion
        #region Fields

        private readonly Subject<FpsArgs> _maxFrameRateChanged = new Subject<FpsArgs>();
        private byte _maxFrameRate = DefaultMaxFrameRate;

        #endregion
        #region Properties

        /// <summary>
        /// Frames per second the host renders at most; a change is published on MaxFrameRateChanged.
        /// </summary>
        public byte MaxFrameRate
        {
            get => _maxFrameRate;
            set
            {
                if (_maxFrameRate == value)
                    return;

                _maxFrameRate = value;
                _maxFrameRateChanged.OnNext(new FpsArgs(value));
            }
        }

        public IObservable<FpsArgs> MaxFrameRateChanged => _maxFrameRateChanged.AsObservable();

        #endregion
    }
}
