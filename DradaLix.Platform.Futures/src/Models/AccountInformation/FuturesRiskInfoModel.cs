/*
 * Keeps an account's futures risk settings as a reactive model, copied from a FuturesRiskInfo
 * message.
 */
using System;
using System.Collections.ObjectModel;
using DradaLix.Framework.Messages;
using DradaLix.Platform.Models.AccountInformation;
using ReactiveUI.Fody.Helpers;

namespace DradaLix.Platform.Futures.Models.AccountInformation
{
    public class FuturesRiskInfoModel : RiskInfoModel<decimal>, ICloneable
    {
		[Reactive] public ObservableCollection<string> AvailableRoutes { get; set; }

        public object Clone()
		{
			var clonedRecord = (FuturesRiskInfoModel) MemberwiseClone();
			// The clone gets its own routes collection, so edits to one do not show in the other.
			// A null collection becomes an empty one.
			clonedRecord.AvailableRoutes = new ObservableCollection<string>(AvailableRoutes ?? new ObservableCollection<string>());

			return clonedRecord;
		}

        public void Update(FuturesRiskInfo riskInfo)
        {
            // A null route list from the message becomes an empty collection. Each update replaces
            // the collection object rather than editing the existing one.
            AvailableRoutes = new ObservableCollection<string>(riskInfo.AvailableRoutes ?? new System.Collections.Generic.List<string>());
            CancelPendingsOnPositionClose = riskInfo.CancelPendingsOnPositionClose;
            AutoClose            = riskInfo.FuturesAutoclose;
            MaxBp                = riskInfo.FuturesMaxBp;
            MaxLossPerDay        = riskInfo.FuturesMaxLossPerDay;
            RiskInfoName         = riskInfo.RiskInfoName;
            UseBpMultiplier      = riskInfo.UseFuturesBpMultiplier;
            BpMultiplier         = riskInfo.FuturesBpMultiplier;
        }
    }
}
