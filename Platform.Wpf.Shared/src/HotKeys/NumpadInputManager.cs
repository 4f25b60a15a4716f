/*
 * Turns numpad digit presses into a share size, reporting each value as the entered number times
 * 100 through SizeChanged. A press with no running timer begins a new number and starts a one-shot
 * timer; presses while it runs append digits to that number. Entry closes when the timer elapses
 * or the number reaches four digits, so the next press starts over. The timer's interval follows
 * the numpad delay in the global trading settings, including later updates.
 */
using System;
using System.ComponentModel.Composition;
using System.Reactive.Linq;
using System.Timers;
using Platform.Shared.Services;

namespace Platform.Wpf.Shared.HotKeys
{
    [Export(typeof(NumpadInputManager))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class NumpadInputManager
    {
        /// <summary>
        /// Created on the first press; while it is enabled, presses extend the current number
        /// instead of replacing it.
        /// </summary>
        private Timer _timer;
        private int _accumulatedInputValue;
        
        /// <summary>
        /// A press of 3 reports 300.
        /// </summary>
        private const int NumberMultiplier = 100;
        /// <summary>
        /// Once the number has this many digits, entry closes: 1234 reports 123400, and the next
        /// press starts a new number.
        /// </summary>
        private const int MaxNumberLength = 4;

        [ImportingConstructor]
        public NumpadInputManager()
        {
            // The Where skips updates that arrive before the first press has created the timer.
            GlobalSettingsManager.Instance.TradingSettingsUpdated
                .Where(_ => _timer != null)
                .Subscribe(_ => { _timer.Interval = GlobalSettingsManager.Instance.TradingSettings.NumpadEntryTimeDelay; });
        }

        public event Action<int> SizeChanged;

        public void SetShares(int numpadNumber)
        {
            if (_timer == null || !_timer.Enabled)
            {
                HandleOneDigitInput(numpadNumber);
            }
            else
            {
                HandleMultipleDigitInput(numpadNumber);
            }
        }

        private void HandleOneDigitInput(int numpadNumber)
        {
            InitializeTimer();
            _accumulatedInputValue = numpadNumber;
            SizeChanged?.Invoke(numpadNumber * NumberMultiplier);
            _timer.Start();
        }

        private void HandleMultipleDigitInput(int numpadNumber)
        {
            // Digits append in base ten: 1, 2, 5 gives 125, reported as 12500. The timer is not
            // restarted here, so the window counts from the first digit.
            _accumulatedInputValue = _accumulatedInputValue * 10 + numpadNumber;
            SizeChanged?.Invoke(_accumulatedInputValue * NumberMultiplier);
            ValidateAccumulatedNumberLength();
        }
        
        private void InitializeTimer()
        {
            if (_timer != null)
            {
                return;
            }

            _timer = new Timer(GlobalSettingsManager.Instance.TradingSettings.NumpadEntryTimeDelay)
            {
                AutoReset = false
            };
            // Without auto reset the timer fires once, stopping it and ending entry.
            _timer.Elapsed += (sender, args) => { _timer.Stop(); };
        }

        private void ValidateAccumulatedNumberLength()
        {
            if (_accumulatedInputValue.ToString().Length >= MaxNumberLength)
            {
                _timer.Stop();
            }
        }
    }
}
