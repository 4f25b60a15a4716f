/*
 * Holds the price, side and market-maker id last seen for one book order, so later deletes and
 * moves can find its group.
 */
using QuoteMedia.Streamer.Message.Marketdata;

namespace DradaLix.QuoteMedia.UniversalDataProvider.Level2;

internal class QmOrderValue
{
    public QmOrderValue(double price, OrderSide orderSide, string mmid)
    {
        Price = price;
        OrderSide = orderSide;
        Mmid = mmid;
    }

    public string Mmid { get; set; }

    public OrderSide OrderSide { get; }

    public double Price { get; }
}
