/*
 * Holds one account's exposure row for a crypto symbol, built from and refreshed by position
 * messages. Create fills a new record from a CryptoPosition, and the CryptoPosition overload of
 * UpdateExposure refreshes the same values except AccountName and Symbol. The open-update overload
 * changes only one of two P/L tracks: Open, Pls, TotalPl and TopOfBook, or OpenPrint, PlsPrint,
 * TotalPlPrint and Last. It reuses the Shares, Close and Commission already stored on the record,
 * so a record should first be filled by Create or a full update.
 */
using DradaLix.Framework.Messages;
using DradaLix.Platform.Models.ExecutionData;

namespace DradaLix.Platform.Crypto.Models.ExecutionData
{
    public class CryptoExposureRecordModel : ExposureRecordModel
    {
        /// <summary>
        /// Pls is open P/L per share. Zero shares divides by one instead, so with Open 50 and
        /// Shares 0 Pls is 50, while Shares 10 gives 5. TotalPl is Open 50 + Close 20 - Commission
        /// 3 = 67.
        /// </summary>
        public static CryptoExposureRecordModel Create(CryptoPosition position) => new CryptoExposureRecordModel()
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
            Pls = position.Open / (position.Shares == decimal.Zero ? decimal.One : position.Shares),
            PlsPrint = position.OpenPrint / (position.Shares == decimal.Zero ? decimal.One : position.Shares),
            TopOfBook = position.LastQuotePrice,
            TotalPlPrint = position.OpenPrint + position.Close - position.Commission,
            TotalPl = position.Open + position.Close - position.Commission
        };
        /// <summary>
        /// Recomputes every derived value with the same formulas as Create. AccountName and Symbol
        /// keep the values Create set.
        /// </summary>
        public void UpdateExposure(CryptoPosition position)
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
            Pls = position.Open / (position.Shares == decimal.Zero ? decimal.One : position.Shares);
            PlsPrint = position.OpenPrint / (position.Shares == decimal.Zero ? decimal.One : position.Shares);
            TopOfBook = position.LastQuotePrice;
            TotalPlPrint = position.OpenPrint + position.Close - position.Commission;
            TotalPl = position.Open + position.Close - position.Commission;
        }

        public void UpdateExposure(CryptoPositionOpenUpdate positionOpenUpdate)
        {
            // A Last reason updates the Open-based values and TopOfBook. Any other reason updates
            // the print-based values and Last, always from the stored Shares, Close and
            // Commission.
            if (positionOpenUpdate.OpenUpdateReason == global::DradaLix.Shared.CryptoOpenUpdateReason.Last)
            {
                Open = positionOpenUpdate.Open;
                Pls = Open / (Shares == decimal.Zero ? decimal.One : Shares);
                TotalPl = Open + Close - Commission;
                TopOfBook = positionOpenUpdate.LastPrice;
            }
            else
            {
                OpenPrint = positionOpenUpdate.Open;
                PlsPrint = OpenPrint / (Shares == decimal.Zero ? decimal.One : Shares);
                TotalPlPrint = OpenPrint + Close - Commission;
                Last = positionOpenUpdate.LastPrice;
            }
        }
    }
}
