/*
 * Holds one equity position as a record row, using the message's values without decimal
 * conversion. Create copies a full EquityPosition. The position overload of UpdatePosition
 * rewrites the same figures apart from account and symbol, and the open-update overload rewrites
 * either the trade-based or the print-based profit set. Per-share and total figures in that
 * overload come from the Shares, Close and Commission already stored, so a full position must be
 * applied first.
 */
using DradaLix.Framework.Messages;
using DradaLix.Platform.Extensions;
using DradaLix.Platform.Models.ExecutionData;
using DradaLix.Shared;

namespace DradaLix.Platform.Equity.Models.ExecutionData
{
    public class EquityPositionRecordModel : PositionRecordModel<double, int, EquityOrderSide>
    {
        /// <summary>
        /// Pls divides Open by Shares directly, without the zero-share substitute used by the
        /// exposure row, e.g. Open 150 on 100 shares gives 1.5. TotalPl is 150 + 40 - 5 = 185 for
        /// Close 40 and Commission 5.
        /// </summary>
        public static EquityPositionRecordModel Create(EquityPosition position)
        {
            EquityPositionRecordModel equityPosition = new EquityPositionRecordModel()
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
                Pls = position.Open / position.Shares,
                PlsPrint = position.OpenPrint / position.Shares,
                TopOfBook = position.LastQuotePrice,
                TotalPl = position.Open + position.Close - position.Commission,
                TotalPlPrint = position.OpenPrint + position.Close - position.Commission,

            };

            return equityPosition;
        }

        public void UpdatePosition(EquityPosition position)
        {
            Price = position.Price;
            Close = position.Close;
            Open = position.Open;
            Shares = position.Shares;
            Side = position.Side;
            Bp = position.Price * position.Shares;
            Commission = position.Commission;

            Last = position.LastPrintPrice;
            OpenPrint = position.OpenPrint;
            Pls = position.Open / position.Shares;
            PlsPrint = position.OpenPrint / position.Shares;
            TopOfBook = position.LastQuotePrice;
            TotalPl = position.Open + position.Close - position.Commission;
            TotalPlPrint = position.OpenPrint + position.Close - position.Commission;
        }

        public void UpdatePosition(EquityPositionOpenUpdate positionOpenUpdate)
        {
            // A TradeUpdate sets Open, Pls, TotalPl and TopOfBook and then returns early, so the
            // print set below is changed only for other reasons.
            if (positionOpenUpdate.OpenUpdateReason == EquityOpenUpdateReason.TradeUpdate)
            {                
                Open = positionOpenUpdate.Open;
                Pls = Open / Shares;
                TotalPl = Open + Close - Commission;
                TopOfBook = positionOpenUpdate.LastPrice;
                return;
            }

            OpenPrint = positionOpenUpdate.Open;
            PlsPrint = OpenPrint / Shares;
            TotalPlPrint = OpenPrint + Close - Commission;
            Last = positionOpenUpdate.LastPrice;
        }
    }
}
