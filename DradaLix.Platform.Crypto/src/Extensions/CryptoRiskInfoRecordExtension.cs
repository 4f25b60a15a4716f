using System.Collections.ObjectModel;
using DradaLix.Framework.Messages;
using DradaLix.Platform.Crypto.Models.AccountInformation;

namespace DradaLix.Platform.Crypto.Extensions
{
    /// <summary>
    /// Extends <see cref="CryptoRiskInfoModel" /> with one-way converters.
    /// </summary>
    public static class CryptoRiskInfoRecordExtension
    {
        #region Public methods

        /// <summary>
        /// Convert object to <see cref="CryptoRiskInfo"/>
        /// </summary>
        /// <param name="riskInfoModel">Object to convert.</param>
        /// <returns>The converted object.</returns>
        public static CryptoRiskInfo ToDradaLixRiskInfo(this CryptoRiskInfoModel riskInfoModel)
        {
            // Routes are copied into a new list, so later edits to the model's collection do not
            // change the returned object. A null route collection on the model throws here.
            return new CryptoRiskInfo
            {
                AvailableRoutes = new System.Collections.Generic.List<string>(riskInfoModel.AvailableRoutes),
                CancelPendingsOnPositionClose = riskInfoModel.CancelPendingsOnPositionClose,
                CryptoAutoclose = riskInfoModel.AutoClose,
                CryptoMaxBp = riskInfoModel.MaxBp,
                CryptoMaxLossPerDay = riskInfoModel.MaxLossPerDay,
                RiskInfoName = riskInfoModel.RiskInfoName,
                CryptoBpMultiplier = riskInfoModel.BpMultiplier,
                UseCryptoBpMultiplier = riskInfoModel.UseBpMultiplier
            };
        }

        /// <summary>
        /// Convert object to <see cref="CryptoRiskInfoModel" />
        /// </summary>
        /// <param name="riskInfo">Object to convert.</param>
        /// <returns>The converted object.</returns>
        public static CryptoRiskInfoModel ToRiskInfoModel(this CryptoRiskInfo riskInfo)
        {
            // This direction sets BpMultiplier and UseBpMultiplier, so a round trip through
            // both converters keeps them. Routes are copied into a new
            // observable collection; a null route list throws.
            return new CryptoRiskInfoModel
            {
                CancelPendingsOnPositionClose = riskInfo.CancelPendingsOnPositionClose,
                AutoClose = riskInfo.CryptoAutoclose,
                AvailableRoutes = new ObservableCollection<string>(riskInfo.AvailableRoutes),
                MaxBp = riskInfo.CryptoMaxBp,
                MaxLossPerDay = riskInfo.CryptoMaxLossPerDay,
                RiskInfoName = riskInfo.RiskInfoName,
                BpMultiplier = riskInfo.CryptoBpMultiplier,
                UseBpMultiplier = riskInfo.UseCryptoBpMultiplier
            };
        }

        #endregion
    }
}
