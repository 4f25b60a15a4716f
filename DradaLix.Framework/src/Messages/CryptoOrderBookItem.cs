/*
 * One price level of an order book: the price, the size and the exchange that quotes it.
 */
namespace DradaLix.Framework.Messages
{
    public class CryptoOrderBookItem
    {
        public decimal Price { get; set; }
        public decimal Size { get; set; }
        public string Exchange { get; set; }
    }
}
