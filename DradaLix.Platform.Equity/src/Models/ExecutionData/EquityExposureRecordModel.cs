/*
 * Builds and refreshes a display row for one equity position's exposure, converting each position
 * value to decimal through SafeCastToDecimal. Create fills a new row from a full EquityPosition.
 * The position overload of UpdateExposure rewrites every figure except account and symbol, while
 * the open-update overload rewrites only one of two profit sets. That open-update path reads the
 * Shares, Close and Commission already on the row, so Create or a full update has to run first for
 * its totals to use real values.
 */
using DradaLix.Framework.Messages;
using DradaLix.Platform.Extensions;
using DradaLix.Platform.Models.ExecutionData;
using DradaLix.Shared;
using ReactiveUI.Fody.Helpers;

namespace DradaLix.Platform.Equity.Models.ExecutionData
{
    public class EquityExposureRecordModel : ExposureRecordModel
    {
        /// <summary>
        /// Buying power is Price times Shares, e.g. 10.50 × 200 = 2100, and TotalPl is Open + Close
        /// - Commission, e.g. 150 + 40 - 5 = 185.
        /// </summary>
        public static EquityExposureRecordModel Create(EquityPosition position)
        {
            // Per-share values divide by Shares but use 1 when Shares is zero. So Open 150 on 100
            // shares gives Pls 1.5, while Open 150 on 0 shares gives Pls 150 instead of a division
            // error.
            EquityExposureRecordModel equityExposureRecordModel = new EquityExposureRecordModel()
            {
                AccountName = position.AccountName,
                Symbol = position.Symbol,
                Price = position.Price.SafeCastToDecimal(),
                Side = position.Side,
                Open = position.Open.SafeCastToDecimal(),
                Shares = position.Shares,
                Close = position.Close.SafeCastToDecimal(),
                Bp = position.Price.SafeCastToDecimal() * position.Shares,
                Commission = position.Commission.SafeCastToDecimal(),
                Last = position.LastPrintPrice.SafeCastToDecimal(),
                OpenPrint = position.OpenPrint.SafeCastToDecimal(),
                Pls = position.Open.SafeCastToDecimal() / (position.Shares == 0 ? 1 : position.Shares),
                PlsPrint = position.OpenPrint.SafeCastToDecimal() / (position.Shares == 0 ? 1 : position.Shares),
                TopOfBook = position.LastQuotePrice.SafeCastToDecimal(),
                TotalPlPrint = position.OpenPrint.SafeCastToDecimal() + position.Close.SafeCastToDecimal() - position.Commission.SafeCastToDecimal(),
                TotalPl = position.Open.SafeCastToDecimal() + position.Close.SafeCastToDecimal() - position.Commission.SafeCastToDecimal(),
            };

            return equityExposureRecordModel;
        }

        /// <summary>
        /// Rewrites the same figures as Create from a fresh position but keeps AccountName and
        /// Symbol, so the row stays tied to its original account and symbol.
        /// </summary>
        public void UpdateExposure(EquityPosition position)
        {
            Price = position.Price.SafeCastToDecimal();
            Side = position.Side;
            Open = position.Open.SafeCastToDecimal();
            Shares = position.Shares;
            Close = position.Close.SafeCastToDecimal();
            Bp = position.Price.SafeCastToDecimal() * position.Shares;
            Commission = position.Commission.SafeCastToDecimal();
            Last = position.LastPrintPrice.SafeCastToDecimal();
            OpenPrint = position.OpenPrint.SafeCastToDecimal();
            Pls = position.Open.SafeCastToDecimal() / (position.Shares == 0 ? 1 : position.Shares);
            PlsPrint = position.OpenPrint.SafeCastToDecimal() / (position.Shares == 0 ? 1 : position.Shares);
            TopOfBook = position.LastQuotePrice.SafeCastToDecimal();
            TotalPlPrint = position.OpenPrint.SafeCastToDecimal() + position.Close.SafeCastToDecimal() - position.Commission.SafeCastToDecimal();
            TotalPl = position.Open.SafeCastToDecimal() + position.Close.SafeCastToDecimal() - position.Commission.SafeCastToDecimal();
        }

        public void UpdateExposure(EquityPositionOpenUpdate positionOpenUpdate)
        {
            // A TradeUpdate refreshes the Open-based set and TopOfBook. Any other reason refreshes
            // the print-based set and Last. Both branches take their price from LastPrice.
            if (positionOpenUpdate.OpenUpdateReason == EquityOpenUpdateReason.TradeUpdate)
            {
                Open = positionOpenUpdate.Open.SafeCastToDecimal();
                // Uses the Shares stored on the row, with the same zero-to-1 swap as Create.
                Pls = Open / (Shares == 0 ? 1 : Shares);
                TotalPl = Open + Close - Commission;
                TopOfBook = positionOpenUpdate.LastPrice.SafeCastToDecimal();
            }
            else
            {
                OpenPrint = positionOpenUpdate.Open.SafeCastToDecimal();
                PlsPrint = OpenPrint / (Shares == 0 ? 1 : Shares);
                TotalPlPrint = OpenPrint + Close - Commission;
                Last = positionOpenUpdate.LastPrice.SafeCastToDecimal();
            }
        }
    }
}
