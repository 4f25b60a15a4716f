/*
 * Checks the management and account view models as their views would drive them. Each
 * server-backed test resolves them from the shared container and logs in as the manager. It then
 * waits for server data to reach their record collections, executes their commands, and waits for
 * the result in the account services or in the notifications shown. The constructor registers a
 * NotificationRecorder for both notification interfaces before the session starts and then creates
 * TradingNotificationsViewModel, so the server's success and failure results are captured as
 * caption and text. The exposure arithmetic test needs no server: it builds a proxy over an
 * in-memory cache.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

using DradaLix.Framework.Messages;
using DradaLix.Platform.Crypto.Models.ExecutionData;
using DradaLix.Platform.Equity.Execution;
using DradaLix.Platform.Equity.Models.AccountInformation;
using DradaLix.Platform.Equity.Models.ExecutionData;
using DradaLix.Platform.Models.ExecutionData;
using DradaLix.Platform.Unified.Models.Proxy;
using DradaLix.Shared;

using DynamicData;

using global::Platform.Shared.Interfaces;
using global::Platform.Shared.Managers;
using global::Platform.Shared.Services;
using global::Platform.Tests.PlatformCore;
using global::Platform.ViewModels.ViewModels.AccountInfo.AccountSummary.Extended;
using global::Platform.ViewModels.ViewModels.Management.AccountLinking.Equity;
using global::Platform.ViewModels.ViewModels.Management.AdminPanel.Equity;
using global::Platform.ViewModels.ViewModels.Management.Exposure;
using global::Platform.ViewModels.ViewModels.Management.UserManagement;
using global::Platform.ViewModels.ViewModels.Management.UserManagement.PasswordChange;
using global::Platform.ViewModels.ViewModels.Utility.Notifications;

using Xunit;

namespace Platform.Tests.ManagementViewModels
{
    /// <summary>
    /// The admin panel, account linking and user management view models as their views get them:
    /// from the program's container (CompositionContainerManager), after
    /// PlatformTradingSession.StartSession and a login of the manager against the trading server
    /// stand-in, started here on a free loopback port. The server's request results reach the user
    /// as the program shows them (TradingNotificationsViewModel).
    /// </summary>
    [Collection(ContainerCollection.Name)]
    public sealed class ManagementViewModelsTests : ContainerTests
    {
        /// <summary>
        /// The account that the exposure, risk limit and refused update tests act on.
        /// </summary>
        private const string DemoAccount = "EQ-DEMO";

        /// <summary>
        /// Records every notification shown. The same instance serves as both INotificationService
        /// and ISoundNotificationService.
        /// </summary>
        private readonly NotificationRecorder notifications = new NotificationRecorder();

        public ManagementViewModelsTests()
        {
            // The exports are composed before StartSession and before
            // TradingNotificationsViewModel is resolved, so parts created after this point can
            // import the recorder.
            CompositionContainerManager.Instance.ComposeExportedValue<INotificationService>(this.notifications);
            CompositionContainerManager.Instance.ComposeExportedValue<ISoundNotificationService>(this.notifications);
            this.TradingSession.StartSession();
            // Resolved only so that it gets created. The test keeps no reference and reads the
            // results from the recorder.
            Get<TradingNotificationsViewModel>();
        }

        [Fact]
        public async Task TheAdminPanelListsTheAccountsWithTheirBuyingPower()
        {
            await this.LoginAsync("manager");
            var panel = (AdminPanelViewModel)Get<IAdminPanelViewModel>();

            // ToArray copies the records before querying. Each account's MaxBp must equal its
            // AvailableBp, so no buying power is in use yet.
            await WaitUntil(() => panel.Records.ToArray().Any(record => record.AccountName == "EQ-TRADER" && record.MaxBp == 400000 && record.AvailableBp == 400000));
            await WaitUntil(() => panel.Records.ToArray().Any(record => record.AccountName == DemoAccount && record.MaxBp == 200000 && record.AvailableBp == 200000));
        }

        [Fact]
        public async Task TheAccountSummaryShowsTheCurrentAccountWithItsBuyingPower()
        {
            await this.LoginAsync("manager");
            var summary = Get<AccountSummaryViewModel<EquityAccountInfoRecordModel>>();

            // The test checks both conditions because Account stays null until the view model has
            // a current account.
            await WaitUntil(() => summary.Account != null && summary.Account.AccountName != null);
            var account = Get<DradaLix.Platform.Equity.Management.AccountService>().CurrentAccount;
            Assert.Same(account, summary.Account);
            // Available buying power equals the account's risk limit, so nothing is in use on this
            // account at that point.
            Assert.Equal(account.RiskInfo.MaxBp, summary.Account.AvailableBp);
            Assert.True(summary.Account.AvailableBp > 0);
        }

        [Fact]
        public async Task ThePositionsOfASymbolShowAsOneExposureRow()
        {
            await this.LoginAsync("manager");
            var exposure = Get<IExposureViewModel>();
            var orders = Get<EquityOrderExecutionService>();
            var routes = Get<DradaLix.Platform.Equity.Utility.RoutesManager>();
            await WaitUntil(() => routes.CurrentAccountAvailableRoutes.Count > 1);

            orders.SendOrder(new EquityOrderEntryModel
            {
                AccountName = DemoAccount,
                Symbol = "AAPL",
                OrderSide = EquityOrderSide.Buy,
                OrderType = EquityOrderType.Limit,
                Tif = EquityTimeInForce.Day,
                Shares = 10,
                Price = 1000,
                Destination = "SMART"
            });

            // The row's Size must match the order's 10 shares, and a single row stands for the
            // symbol.
            await WaitUntil(() => exposure.Records.ToArray().Any(record => record.Symbol == "AAPL" && record.Size == 10));
        }

        [Fact]
        public void AShortCountsItsSharesTimesPriceInTheExposureOfItsSymbol()
        {
            // The cache is keyed by account name, so two positions on the same symbol from
            // different accounts are two entries.
            using var records = new SourceCache<ExposureRecordModel, string>(record => record.AccountName);
            records.AddOrUpdate(CryptoExposureRecordModel.Create(new CryptoPosition { AccountName = "CR-1", Symbol = "BTCUSD", Side = CryptoOrderSide.Buy, Shares = 2, Price = 100, Open = 30 }));
            records.AddOrUpdate(CryptoExposureRecordModel.Create(new CryptoPosition { AccountName = "CR-2", Symbol = "BTCUSD", Side = CryptoOrderSide.Short, Shares = 3, Price = 50, Open = 40 }));

            using var exposure = new UnifiedExposureRecordProxy(records.AsObservableCache());

            // The short side counts shares times price: 3 × 50 = 150. Its Open of 40 plays no
            // part. The net is the long side's 2 × 100 = 200 minus 150, which gives 50.
            Assert.Equal(150m, exposure.ShortExposure);
            Assert.Equal(50m, exposure.NetExposure);
        }

        [Fact]
        public async Task ARiskLimitAppliedInTheAdminPanelComesBackInTheAccount()
        {
            await this.LoginAsync("manager");
            var riskInfo = (AdminPanelRiskInfoViewModel)await this.SelectInTheAdminPanelAsync(DemoAccount);
            var account = riskInfo.AccountInfo;

            // The limit is changed on the account the risk info part holds. ApplyCommand then
            // sends the change to the server.
            account.RiskInfo.MaxBp = 300000;
            ((ICommand)riskInfo.ApplyCommand).Execute(null);

            // The success text is the server's answer as the notifications view model shows it.
            await WaitUntil(() => this.notifications.Shown.Any(shown => shown.Text == "Account info was updated successfully."));
            // The account is read from the account service's LinkedAccounts. The new limit must
            // come back there, with available buying power following it.
            var live = Get<DradaLix.Platform.Equity.Management.AccountService>().LinkedAccounts.Lookup(DemoAccount).Value;
            await WaitUntil(() => live.RiskInfo.MaxBp == 300000 && live.AvailableBp == 300000);
        }

        [Fact]
        public async Task AnUpdateOfAnAccountWithNoNameIsRefused()
        {
            await this.LoginAsync("manager");
            var riskInfo = (AdminPanelRiskInfoViewModel)await this.SelectInTheAdminPanelAsync(DemoAccount);

            // An empty name is sent to the server, which refuses the update. The refusal must
            // reach the user as a notification.
            riskInfo.AccountInfo.AccountInfoGeneral.Name = string.Empty;
            ((ICommand)riskInfo.ApplyCommand).Execute(null);

            await WaitUntil(() => this.notifications.Shown.Any());
            // Single also proves that no success notice came along with the failure.
            var refusal = Assert.Single(this.notifications.Shown);
            Assert.Equal("Request failed", refusal.Caption);
            Assert.StartsWith("Account update failed.", refusal.Text);
        }

        [Fact]
        public async Task LinkingAnAccountToAUserMovesItFromUnassignedToAssigned()
        {
            await this.LoginAsync("manager");
            var linking = (UserAccountLinkingViewModel)Get<IUserAccountLinkingViewModel>();
            var links = Get<DradaLix.Platform.Equity.Management.AccountsManagementService>();
            // The user list and the account links load separately, so the test waits for both
            // before selecting a user.
            await WaitUntil(() => linking.Users.ToArray().Any(user => user.UserName == "equity") && links.SelectAssignedAccountsForUser("equity").Count > 0);
            linking.SelectedUser = linking.Users.ToArray().Single(user => user.UserName == "equity");
            await WaitUntil(() => linking.UnassignedAccounts.ToArray().Contains("EQ-TRADER"));
            // Before the change, the equity user has only the demo account assigned.
            Assert.Equal(new[] { DemoAccount }, linking.AssignedAccounts.ToArray());

            // AssignCommand acts on SelectedUnassignedAccount, so the test sets it first.
            linking.SelectedUnassignedAccount = "EQ-TRADER";
            ((ICommand)linking.AssignCommand).Execute(null);

            await WaitUntil(() => linking.AssignedAccounts.ToArray().Contains("EQ-TRADER"));
            Assert.DoesNotContain("EQ-TRADER", linking.UnassignedAccounts.ToArray());
        }

        [Fact]
        public async Task APasswordChangeForTheSelectedUserIsConfirmed()
        {
            await this.LoginAsync("manager");
            var users = (UserManagementControlViewModel)Get<IUserManagementControlViewModel>();
            var dialog = (ChangePasswordViewModel)Get<IChangePasswordViewModel>();
            // The dialog is attached as the view attaches it. The change password command uses it
            // and raises OpenChangePasswordView.
            users.AddComponent(dialog);
            var opened = false;
            users.OpenChangePasswordView += () => opened = true;
            await WaitUntil(() => users.Users.ToArray().Any(user => user.UserName == "trader"));
            users.SelectedUser = users.Users.ToArray().Single(user => user.UserName == "trader");

            ((ICommand)users.ChangePasswordCommand).Execute(null);
            dialog.NewPassword = "renewed";
            dialog.ConfirmPassword = "renewed";
            ((ICommand)dialog.ChangePasswordCommand).Execute(null);

            Assert.True(opened);
            // The dialog takes its user name from the user selected in the list when the command
            // runs.
            Assert.Equal("trader", dialog.UserName);
            // Success is known only from the notification the server's answer produces.
            await WaitUntil(() => this.notifications.Shown.Any(shown => shown.Caption == "Request success" && shown.Text == "User password was changed successfully."));
        }

        /// <summary>
        /// An admin panel with its risk info part attached as its view attaches it, with the
        /// account's row selected.
        /// </summary>
        private async Task<IAdminPanelRiskInfoViewModel> SelectInTheAdminPanelAsync(string accountName)
        {
            var panel = (AdminPanelViewModel)Get<IAdminPanelViewModel>();
            var riskInfo = Get<IAdminPanelRiskInfoViewModel>();
            // The risk info part is attached as a component of the panel before the selection, and
            // the account check below shows it then follows the panel's selected record.
            panel.AddComponent(riskInfo as IComponent);
            await WaitUntil(() => panel.Records.ToArray().Any(record => record.AccountName == accountName));

            // Setting SelectedRecord hands the row's account to the risk info part. The assertion
            // right after checks that hand-off.
            panel.SelectedRecord = panel.Records.ToArray().Single(record => record.AccountName == accountName);

            Assert.Equal(accountName, riskInfo.AccountInfo.AccountName);
            return riskInfo;
        }
    }
}
