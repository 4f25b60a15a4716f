/*
 * Keeps one position row with two parallel P&L tracks. The quote-based track is Open, Pls, TotalPl
 * and TopOfBook; the print-based track is OpenPrint, PlsPrint, TotalPlPrint and Last. Create and
 * UpdatePosition(CryptoPosition) fill every field from a full position message, deriving buying
 * power as price times shares, per-share P&L as open divided by shares, and total P&L as open plus
 * close less commission. UpdatePosition(CryptoPositionOpenUpdate) changes only one track and
 * derives its values from the shares, close and commission already stored.
 */
using DradaLix.Framework.Messages;
using DradaLix.Platform.Models.ExecutionData;
using DradaLix.Shared;

namespace DradaLix.Platform.Crypto.Models.ExecutionData
{
    public class CryptoPositionRecordModel : PositionRecordModel<decimal, decimal, CryptoOrderSide>
    {
        //------------------------------------------------------------------------------
        public static CryptoPositionRecordModel Create(CryptoPosition position)
        {
            // Example: Price 100 and Shares 5 give Bp 500. Open 20 gives Pls 4, and with Close 10
            // and Commission 2, TotalPl is 28. When Shares is zero or below, both per-share values
            // are 0, which avoids dividing by zero.
            return new CryptoPositionRecordModel
            {
                AccountName = position.AccountName,
                Symbol = position.Symbol,
                Price = position.Price,
                Close = position.Close,
                Open = position.Open,
                Shares = position.Shares,
                Side = position.Side,
                Bp = position.Price * position.Shares,
                Commission = position.Commission,
                Last = position.LastPrintPrice,
                OpenPrint = position.OpenPrint,
                Pls = position.Shares > 0 ? position.Open / position.Shares : 0,
                PlsPrint = position.Shares > 0 ? position.OpenPrint / position.Shares : 0,
                TopOfBook = position.LastQuotePrice,
                TotalPl = position.Open + position.Close - position.Commission,
                TotalPlPrint = position.OpenPrint + position.Close - position.Commission
            };
        }

        //------------------------------------------------------------------------------
        public void UpdatePosition(CryptoPosition position)
        {
            Side = position.Side;
            Price = position.Price;
            Shares = position.Shares;
            Bp = position.Price * position.Shares;
            Open = position.Open;
            // Every derived value here reads the message, not the record, so assigning Close and
            // Commission later in the method does not change the results.
            Pls = position.Shares > 0 ? position.Open / position.Shares : 0;
            TotalPl = position.Open + position.Close - position.Commission;
            TopOfBook = position.LastQuotePrice;
            OpenPrint = position.OpenPrint;
            PlsPrint = position.Shares > 0 ? position.OpenPrint / position.Shares : 0;
            TotalPlPrint = position.OpenPrint + position.Close - position.Commission;
            Last = position.LastPrintPrice;
            Close = position.Close;
            Commission = position.Commission;

        }

        //------------------------------------------------------------------------------
        public void UpdatePosition(CryptoPositionOpenUpdate newPosition)
        {
            // A BidAsk reason refreshes the quote-based track and TopOfBook. Every other reason
            // refreshes the print-based track and Last.
            if (newPosition.OpenUpdateReason == CryptoOpenUpdateReason.BidAsk)
            {
                Open = newPosition.Open;
                // As in Create, the per-share figure falls back to 0 when Shares is zero or
                // negative.
                Pls = Shares > 0 ? Open / Shares : 0;
                // Close and Commission come from the last full position message.
                TotalPl = Open + Close - Commission;
                TopOfBook = newPosition.LastPrice;
            }
            else
            {
                OpenPrint = newPosition.Open;
                PlsPrint = Shares > 0 ? OpenPrint / Shares : 0;
                TotalPlPrint = OpenPrint + Close - Commission;
                Last = newPosition.LastPrice;
            }
        }
    }
}
