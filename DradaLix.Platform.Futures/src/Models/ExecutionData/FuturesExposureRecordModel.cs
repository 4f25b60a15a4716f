/*
 * Turns a futures position into a flat exposure row and keeps that row current. Create builds a
 * new row from a full position, and UpdateExposure(position) rewrites the same fields in place.
 * Buying power, per-share P/L and total P/L are worked out from the position's values.
 * UpdateExposure(openUpdate) changes only one of two parallel P/L groups: the quote-based group
 * (Open, Pls, TotalPl, TopOfBook) or the print-based group (OpenPrint, PlsPrint, TotalPlPrint,
 * Last). When the share count is zero, 1 is used as the divisor.
 */
using DradaLix.Framework.Messages;
using DradaLix.Platform.Models.ExecutionData;

namespace DradaLix.Platform.Futures.Models.ExecutionData
{
    public class FuturesExposureRecordModel : ExposureRecordModel
    {
        public static FuturesExposureRecordModel Create(FuturesPosition position)
        {
            // Bp is Price times Shares, so 10 shares at 2.5 give 25. Pls divides Open by Shares,
            // but a zero share count divides by 1, so a flat position gets Pls equal to Open and
            // no DivideByZeroException is thrown.
            return new FuturesExposureRecordModel
            {
                AccountName = position.AccountName,
                Symbol = position.Symbol,
                Price = position.Price,
                Side = position.Side,
                Open = position.Open,
                Shares = position.Shares,
                Close = position.Close,
                Bp = position.Price * position.Shares,
                Commission = position.Commission,
                Last = position.LastPrintPrice,
                OpenPrint = position.OpenPrint,
                Pls = position.Open / (position.Shares == 0 ? 1 : position.Shares),
                PlsPrint = position.OpenPrint / (position.Shares == 0 ? 1 : position.Shares),
                TopOfBook = position.LastQuotePrice,
                TotalPlPrint = position.OpenPrint + position.Close - position.Commission,
                TotalPl = (position.Open + position.Close - position.Commission)
            };
        }

        /// <summary>
        /// Recomputes every value field from a full snapshot, the same way Create does, but leaves
        /// AccountName and Symbol as they were.
        /// </summary>
        public void UpdateExposure(FuturesPosition position)
        {
            Price = position.Price;
            Side = position.Side;
            Open = position.Open;
            Shares = position.Shares;
            Close = position.Close;
            Bp = position.Price * position.Shares;
            Commission = position.Commission;
            Last = position.LastPrintPrice;
            OpenPrint = position.OpenPrint;
            Pls = position.Open / (position.Shares == 0 ? 1 : position.Shares);
            PlsPrint = position.OpenPrint / (position.Shares == 0 ? 1 : position.Shares);
            TopOfBook = position.LastQuotePrice;
            TotalPlPrint = position.OpenPrint + position.Close - position.Commission;
            TotalPl = position.Open + position.Close - position.Commission;
        }

        /// <summary>
        /// Partial refresh driven by an open-P/L update; the other P/L group keeps its previous
        /// values.
        /// </summary>
        public void UpdateExposure(FuturesPositionOpenUpdate positionOpenUpdate)
        {
            // The TopOfBook reason updates the quote-based group; every other reason updates the
            // print-based group.
            if (positionOpenUpdate.OpenUpdateReason == DradaLix.Shared.CryptoOpenUpdateReason.TopOfBook)
            {
                Open = positionOpenUpdate.Open;
                // Uses the Shares, Close and Commission already stored from the last full update,
                // so these totals match the most recent position snapshot.
                Pls = Open / (Shares == 0 ? 1 : Shares);
                TotalPl = Open + Close - Commission;
                TopOfBook = positionOpenUpdate.LastPrice;
            }
            else
            {
                OpenPrint = positionOpenUpdate.Open;
                // Same zero-share guard as Pls: with 0 shares, PlsPrint equals OpenPrint.
                PlsPrint = OpenPrint / (Shares == 0 ? 1 : Shares);
                TotalPlPrint = OpenPrint + Close - Commission;
                Last = positionOpenUpdate.LastPrice;
            }
        }
    }



}
