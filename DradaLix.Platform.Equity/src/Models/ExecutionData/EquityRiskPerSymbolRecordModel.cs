using DradaLix.Framework.Messages;
using DradaLix.Platform.Models.ExecutionData;
using DradaLix.Shared;

namespace DradaLix.Platform.Equity.Models.ExecutionData
{
    /// <summary>
    /// Per-symbol risk row that keeps open and closed P&amp;L, commission, size, side and total P&amp;L.
    /// </summary>
    public class EquityRiskPerSymbolRecordModel : RiskPerSymbolRecordModel<double, int, EquityOrderSide>
    {
        /// <summary>
        /// Close and Commission are read from the position here and stored in the row.
        /// </summary>
        public static EquityRiskPerSymbolRecordModel Create(EquityPosition position)
        {
            EquityRiskPerSymbolRecordModel equityRiskPerSymbol = new EquityRiskPerSymbolRecordModel()
            {
                AccountName = position.AccountName,
                Symbol = position.Symbol,
                Open = position.Open,
                Shares = position.Shares,
                Side = position.Side,
                Close = position.Close,
                Commission = position.Commission,
                TotalPl = position.Open + position.Close - position.Commission,
            };

            return equityRiskPerSymbol;
        }

        public void UpdateRiskPerSymbol(EquityPosition position)
        {
            Open = position.Open;
            Shares = position.Shares;
            Side = position.Side;
            Close = position.Close;
            Commission = position.Commission;
            TotalPl = position.Open + position.Close - position.Commission;
        }
        /// <summary>
        /// This reads the stored Close and Commission, which Create and UpdateRiskPerSymbol
        /// set from the position, so here TotalPl reflects the values already on the record.
        /// </summary>
        public void UpdateRiskPerSymbol(EquityPositionOpenUpdate positionOpenUpdate)
        {
            if (positionOpenUpdate.OpenUpdateReason == EquityOpenUpdateReason.TradeUpdate)
            {
                Open = positionOpenUpdate.Open;
                TotalPl = Open + Close - Commission;
            }
            else
            {
                OpenPrint = positionOpenUpdate.Open;
                TotalPlPrint = OpenPrint + Close - Commission;
            }
        }
    }
}
