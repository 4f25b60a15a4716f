/*
 * Value type holding a commission type with taker and maker rates as doubles; ShallowCopy returns
 * a new instance with all three properties copied.
 */
using DradaLix.Shared;

namespace DradaLix.Framework.Messages
{
	public struct FuturesMarketCommission
	{
		public CryptoCommissionType CommissionType { get; set; }
		public double TakerRate { get; set; }
		public double MakerRate { get; set; }

		public FuturesMarketCommission ShallowCopy()
		{
			return new FuturesMarketCommission
			{
				CommissionType = this.CommissionType,
				TakerRate = this.TakerRate,
				MakerRate = this.MakerRate
			};
		}
	}
}
