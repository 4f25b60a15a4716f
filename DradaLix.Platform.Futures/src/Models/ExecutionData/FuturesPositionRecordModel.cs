/*
 * Mirrors one futures position and its profit figures. Create builds it, and it is refreshed
 * either from full position messages or from open-profit updates. Both paths derive buying power,
 * per-share profit and total profit the same way.
 */
using DradaLix.Framework.Messages;
using DradaLix.Platform.Models.ExecutionData;
using DradaLix.Shared;

namespace DradaLix.Platform.Futures.Models.ExecutionData
{
    public class FuturesPositionRecordModel : PositionRecordModel<decimal, decimal, CryptoOrderSide>
	{
        public static FuturesPositionRecordModel Create(FuturesPosition position)
		{
			var record = new FuturesPositionRecordModel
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

			return record;
		}

		public void UpdatePosition(FuturesPosition position)
		{
			Side            = position.Side;
			Price           = position.Price;
			Shares          = position.Shares;
			Bp              = position.Price * position.Shares;
			Open            = position.Open;
			Pls             = position.Shares > 0 ? position.Open / position.Shares : 0;
			TotalPl         = position.Open + position.Close - position.Commission;
			TopOfBook       = position.LastQuotePrice;
			OpenPrint       = position.OpenPrint;
			PlsPrint        = position.Shares > 0 ? position.OpenPrint / position.Shares : 0;
			TotalPlPrint    = position.OpenPrint + position.Close - position.Commission;
			Last            = position.LastPrintPrice;
			Close           = position.Close;
			Commission      = position.Commission;
		}

		/// <summary>
		/// Uses the Shares, Close and Commission already on the record, so Create or a full
		/// UpdatePosition must have filled them first for the results to mean anything.
		/// </summary>
		public void UpdatePosition(FuturesPositionOpenUpdate newPosition)
		{
			if (newPosition.OpenUpdateReason == CryptoOpenUpdateReason.Quote)
			{
				Open = newPosition.Open;
				// As in UpdatePosition(FuturesPosition), Pls is zero when Shares is 0 or less.
				Pls = Shares > 0 ? Open / Shares : 0;
				TotalPl = Open + Close - Commission;
				TopOfBook = newPosition.LastPrice;
			}
			else
			{
				// Any reason other than Quote updates the print-based figures and the last print
				// price instead.
				OpenPrint = newPosition.Open;
				PlsPrint = Shares > 0 ? OpenPrint / Shares : 0;
				TotalPlPrint = OpenPrint + Close - Commission;
				Last = newPosition.LastPrice;
			}
		}
	}
}
