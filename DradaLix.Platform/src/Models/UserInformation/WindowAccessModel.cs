using System;
using System.Collections.Generic;
using DradaLix.Framework.Extensions;
using DradaLix.Framework.Messages;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace DradaLix.Platform.Models.UserInformation
{
  using System.Reactive.Disposables;

  /// <summary>
  /// Access Model
  /// </summary>
  /// <seealso cref="ReactiveObject" />
  /// <seealso cref="System.ICloneable" />
  public class WindowAccessModel : ReactiveObject, ICloneable
  {
    #region Limits for equities

    /// <summary>
    /// Gets or sets the board view window limit.
    /// </summary>
    [Reactive]
    public byte BoardViewWindowLimit { get; set; }

    /// <summary>
    /// Gets or sets the chart limit.
    /// </summary>
    [Reactive]
    public byte ChartWindowLimit { get; set; }

    /// <summary>
    /// Gets or sets the fundamental data limit.
    /// </summary>
    [Reactive]
    public byte FundamentalDataWindowLimit { get; set; }

    /// <summary>
    /// Gets or sets the level2 nasdaq window limit.
    /// </summary>
    [Reactive]
    public byte Level2NybWindowLimit { get; set; }

    /// <summary>
    /// Gets or sets the level2 window limit.
    /// </summary>
    [Reactive]
    public byte Level2WindowLimit { get; set; }

    /// <summary>
    /// Gets or sets the nyse imbalance window limit.
    /// </summary>
    [Reactive]
    public byte NyseImbalanceWindowLimit { get; set; }

    /// <summary>
    /// Gets or sets the Level1 window limit.
    /// </summary>
    [Reactive]
    public byte Level1WindowLimit { get; set; }

    /// <summary>
    /// Gets or sets the tns plus window limit.
    /// </summary>
    [Reactive]
    public byte TnsPlusWindowLimit { get; set; }

    /// <summary>
    /// Gets or sets the tns simple window limit.
    /// </summary>
    [Reactive]
    public byte TnsSimpleWindowLimit { get; set; }

    /// <summary>
    /// Gets or sets the tns traditional window limit.
    /// </summary>
    [Reactive]
    public byte TnsTraditionalWindowLimit { get; set; }

    #endregion Limits for equities

    #region Limits for futures

    /// <summary>
    /// Gets or sets the futures order book window limit.
    /// </summary>
    [Reactive]
    public byte FuturesOrderBookWindowLimit { get; set; }

    /// <summary>
    /// Gets or sets the time and sales window limit.
    /// </summary>
    [Reactive]
    public byte FuturesTnsWindowLimit { get; set; }

    /// <summary>
    /// Gets or sets the futures chart window limit.
    /// </summary>
    [Reactive]
    public byte FuturesChartWindowLimit { get; set; }

    /// <summary>
    /// Gets or sets the futures order entry window limit.
    /// </summary>
    [Reactive]
    public byte FuturesOrderEntryWindowLimit { get; set; }

    /// <summary>
    /// Gets or sets the futures order entry plus window limit.
    /// </summary>
    [Reactive]
    public byte FuturesOrderEntryPlusWindowLimit { get; set; }

    #endregion Limits for futures

    #region Limits for crypto

    /// <summary>
    /// Gets or sets the crypto order book window limit.
    /// </summary>
    [Reactive]
    public byte CryptoOrderBookWindowLimit { get; set; }

    /// <summary>
    /// Gets or sets the crypto time and sales window limit.
    /// </summary>
    [Reactive]
    public byte CryptoTnsWindowLimit { get; set; }

    /// <summary>
    /// Gets or sets the crypto chart window limit.
    /// </summary>
    [Reactive]
    public byte CryptoChartWindowLimit { get; set; }

    /// <summary>
    /// Gets or sets the crypto order entry window limit.
    /// </summary>
    [Reactive]
    public byte CryptoOrderEntryWindowLimit { get; set; }

    /// <summary>
    /// Gets or sets the crypto order entry plus window limit.
    /// </summary>
    [Reactive]
    public byte CryptoOrderEntryPlusWindowLimit { get; set; }

    #endregion Limits for crypto
    #region Access for trading windows

    /// <summary>
    /// Gets or sets the plugin access.
    /// </summary>
    /// <value>
    /// The plugin access.
    /// </value>
    [Reactive]
    public bool PluginAccessEnabled { get; set; }

    /// <summary>
    /// Gates the equity trading windows as a group. It is set from the "TradingWindows" access
    /// entry in Update.
    /// </summary>
    [Reactive]
    public bool TradingWindowsAccessEnabled { get; set; }

    /// <summary>
    /// Gates the crypto trading windows as a group. It is set from the "CryptoTradingWindows"
    /// access entry in Update.
    /// </summary>
    [Reactive]
    public bool CryptoTradingWindowsAccessEnabled { get; set; }

    /// <summary>
    /// Gates the futures trading windows as a group. It is set from the "FuturesTradingWindows"
    /// access entry in Update.
    /// </summary>
    [Reactive]
    public bool FuturesTradingWindowsAccessEnabled { get; set; }
    #endregion Access for trading windows

    /// <summary>
    /// Creates a new object that is a copy of the current instance.
    /// </summary>
    /// <returns>
    /// A new object that is a copy of this instance.
    /// </returns>
    public object Clone()
    {
      // Every declared property is a byte or a bool, so the copy gets its own limit and flag
      // values. Later Update calls on either instance do not change the other's values.
      return this.MemberwiseClone();
    }

    /// <summary>
    /// Updates the specified wacc.
    /// </summary>
    /// <param name="wacc">The wacc.</param>
    public void Update(List<WindowAccess> wacc)
    {
      // Each limit is filled by looking up an access entry by name and casting the result to byte,
      // so a limit can only hold values from 0 to 255. Every property is [Reactive], so each
      // assignment here can raise its own PropertyChanged to bound views, one at a time, while the
      // remaining limits still hold their old values.
      this.BoardViewWindowLimit = wacc.GetValue("BoardViewWindow");
      this.FundamentalDataWindowLimit = wacc.GetValue("Level1Window");
      this.TnsSimpleWindowLimit = wacc.GetValue("TnsSimpleWindow");
      this.Level2NybWindowLimit = wacc.GetValue("Level2NyWindow");
      this.TnsPlusWindowLimit = wacc.GetValue("TnsPlusWindow");
      this.Level1WindowLimit = wacc.GetValue("OrderEntryWindow");
      this.ChartWindowLimit = wacc.GetValue("ChartWindow");
      this.TnsTraditionalWindowLimit = wacc.GetValue("TnsTraditionalWindow");
      this.Level2WindowLimit = wacc.GetValue("Level2Window");
      this.NyseImbalanceWindowLimit = wacc.GetValue("NyseImbalanceWindow");

      // Crypto limits are filled from entries whose names start with "Crypto". Equities, crypto
      // and futures are set from separate keys, so changing one group's keys leaves the other
      // groups untouched.
      this.CryptoOrderBookWindowLimit = wacc.GetValue("CryptoOrderBookWindow");
      this.CryptoTnsWindowLimit = wacc.GetValue("CryptoTnsWindow");
      this.CryptoChartWindowLimit = wacc.GetValue("CryptoChartWindow");
      this.CryptoOrderEntryWindowLimit = wacc.GetValue("CryptoOrderEntryWindow");
      this.CryptoOrderEntryPlusWindowLimit = wacc.GetValue("CryptoOrderEntryWindow");

      // Futures limits are filled the same way, from entries whose names start with "Futures".
      this.FuturesOrderBookWindowLimit = wacc.GetValue("FuturesOrderBookWindow");
      this.FuturesTnsWindowLimit = wacc.GetValue("FuturesTnsWindow");
      this.FuturesChartWindowLimit = wacc.GetValue("FuturesChartWindow");
      this.FuturesOrderEntryWindowLimit = wacc.GetValue("FuturesOrderEntryWindow");
      this.FuturesOrderEntryPlusWindowLimit = wacc.GetValue("FuturesOrderEntryWindow");

      // The access flags come from IsAccessEnabled rather than GetValue, so they stay separate
      // from the numeric limits. Each flag is set on its own, so one can be true while another is
      // false.
      this.TradingWindowsAccessEnabled = wacc.IsAccessEnabled("TradingWindows");
      this.CryptoTradingWindowsAccessEnabled = wacc.IsAccessEnabled("CryptoTradingWindows");
      this.FuturesTradingWindowsAccessEnabled = wacc.IsAccessEnabled("FuturesTradingWindows");
      this.PluginAccessEnabled = wacc.IsAccessEnabled("PluginAccess");
    }
  }
}
