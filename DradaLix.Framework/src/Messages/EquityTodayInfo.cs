/*
 * Summary of a symbol's trading for the day: open, high, low, close and volume. The base
 * constructor types it as TodaySummary market data.
 */
using System.Composition;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
  [Export, DradaLixPacket]
  public sealed class EquityTodayInfo : EquityMarketData
  {
    public double Close { get; set; }
    public double High { get; set; }
    public double Low { get; set; }
    public double Open { get; set; }
    public long Volume { get; set; }

    public EquityTodayInfo()
      : base(DradaLix.Shared.EquityMarketDataType.TodaySummary)
    {
    }

    /// <summary>
    /// Zeroes all five values in place but leaves Symbol untouched. This lets the same instance be
    /// reused for the same symbol.
    /// </summary>
    public void Reset()
    {
      Open = 0d;
      Close = 0d;
      High = 0d;
      Low = 0d;
      Volume = 0;
    }

    /// <summary>
    /// Labelled one-line dump of Symbol and the five values, intended for logs.
    /// </summary>
    public override string ToString()
    {
      return $"EquityTodayInfo: Symbol: {Symbol}, Open: {Open}, Close: {Close}, High: {High}, Low: {Low}, Volume: {Volume}";
    }
  }
}
