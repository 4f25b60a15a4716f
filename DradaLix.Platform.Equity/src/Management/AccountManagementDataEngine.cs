/*
 * Routes account, user and account-link traffic between the server-side data listeners and the
 * account, accounts-management and user-management services. It also decides when to ask the
 * server for that data. Handlers subscribed in SubscribeToEvents mostly pass each message straight
 * to one service; user info updates go to two. Server state changes are recorded here and passed
 * to AccountManagementRequestService, which gates every send on that state. Manager-wide requests
 * need two things: the connection must be Connected, and the current user must have a manager
 * type. They are tried both on connection and on authentication success, so they go out once the
 * later of the two events arrives.
 */
namespace DradaLix.Platform.Equity.Management {
#region using

using System;
using System.ComponentModel.Composition;
using System.Reactive.Disposables;

using DradaLix.Framework;
using DradaLix.Framework.DataClients;
using DradaLix.Framework.Messages;
using DradaLix.Platform.Management;
using DradaLix.Platform.Services;
using DradaLix.Platform.Shared.Services;
using DradaLix.Shared;
using MoreLinq;

#endregion

/// <summary>
/// Shared creation policy makes the composition container hand out a single instance of this
/// engine.
/// </summary>
[Export(typeof(AccountManagementDataEngine))]
[PartCreationPolicy(CreationPolicy.Shared)]
public class AccountManagementDataEngine : BaseTradingDataEngine<ManagementDataClient, EquityAccountDataListener> {
    private readonly SessionManager _sessionManager;
    private readonly IAuthenticationService _authenticationService;
    private readonly AccountManagementRequestService _accountManagementRequestService;
    private readonly AccountService _accountService;
    private readonly AccountsManagementService _accountsManagementService;
    private readonly UserManagementService _userManagementService;

    private readonly CommonManagementDataListener _commonManagementDataListener;
    private readonly DradaLix.Framework.DataListeners.EquityExecutionDataListener _executionDataListener;

    private bool IsAuthenticated { get; set; }

    private ServerState CurrentServerState { get; set; }

    /// <summary>
    /// The base class receives the management data client and its account data listener, which it
    /// exposes as DataListener for the subscriptions below.
    /// </summary>
    [ImportingConstructor]
    public AccountManagementDataEngine(
        SessionManager sessionManager,
        IAuthenticationService authenticationService,
        AccountManagementRequestService accountManagementRequestService, 
        AccountService accountService,
        AccountsManagementService accountsManagementService,
        UserManagementService userManagementService)
        : base(
            sessionManager.Session.GetManagementDataClient(),
            sessionManager.Session.GetManagementDataClient().GetAccountDataListener()) {
        _sessionManager = sessionManager;
        _authenticationService = authenticationService;
        _accountManagementRequestService = accountManagementRequestService;
        _accountService = accountService;
        _accountsManagementService = accountsManagementService;
        _userManagementService = userManagementService;

        // Events come from two clients: user-level events from the management client's common
        // events, and account-open and executor connection events from the equity execution
        // client.
        _commonManagementDataListener = sessionManager.Session.GetManagementDataClient().CommonManagementEvents;
        _executionDataListener = sessionManager.Session.GetEquityExecutionDataClient().Events;
    }

    public override string EngineName {
        get { return "AccountManagementDataEngine"; }
    }

    /// <summary>
    /// Every handler is collected in one CompositeDisposable, so disposing the returned object
    /// removes all twelve subscriptions together.
    /// </summary>
    protected override IDisposable SubscribeToEvents() {
        var compositeDisposable = new CompositeDisposable
                                  {
                                      _authenticationService.AuthenticationSuccessResponse.Subscribe(ProcessAuthenticationSuccessResponse),
                                      DataListener.OnAccountInfoResponse.Subscribe(ProcessAccountInfoResponse),
                                      DataListener.OnAccountInfoUpdate.Subscribe(ProcessAccountInfoUpdate),
                                      _executionDataListener.OnAccountOpenUpdate.Subscribe(ProcessAccountInfoOpenUpdate),
                                      DataListener.OnAccountsNamesResponse.Subscribe(ProcessAllAccountNamesResponse),
                                      DataListener.OnLinkedAccountsResponse.Subscribe(ProcessLinkedAccountsResponse),
                                      DataListener.OnUserAccountLinksUpdate.Subscribe(ProcessUserAccountLinksUpdate),
                                      _commonManagementDataListener.OnUserInfoUpdate.Subscribe(ProcessUserInfoUpdate),
                                      _commonManagementDataListener.OnAllUsersInfoResponse.Subscribe(ProcessAllUserInfosResponse),
                                      DataListener.OnAllUserAccountLinksResponse.Subscribe(ProcessAllUserAccountLinksResponse),
                                      _executionDataListener.OnExecutorAccountConnectionStatus.Subscribe(ProcessAccountConnectionState),
                                      _accountsManagementService.CurrentUserRemovedLinkedAccounts.Subscribe(ProcessRemovedLinkedAccounts),
                                  };

        return compositeDisposable;
    }

    /// <summary>
    /// The order matters here. The request service gets the new state before any send, because its
    /// IsAvailable check reads that state. For example, on Connected the service records Connected,
    /// IsAvailable becomes true and the linked-accounts request goes out. On ConnectedPartial the
    /// state is still recorded, but the method returns before sending anything.
    /// </summary>
    protected override void ProcessServeStateChanged(ServerState serverState) {
        base.ProcessServeStateChanged(serverState);
        CurrentServerState = serverState;
        _accountManagementRequestService.ProcessExecutionConnectionState(serverState);
        if (serverState != ServerState.Connected) return;
        _accountManagementRequestService.SendLinkedAccountsRequest();
        SendManagerRequests();
    }

    /// <summary>
    /// The current user is updated before SendManagerRequests because its guard reads
    /// CurrentUser.ManagerType.
    /// </summary>
    private void ProcessAuthenticationSuccessResponse(AuthenticationSuccessResponse response) {
        _accountService.UpdateCurrentUser(response.UserInfo);
        SendManagerRequests();
    }

    private void ProcessAccountInfoResponse(EquityAccountInfoResponse accountInfoResponse) {
        _accountService.ProcessAccountInfoResponse(accountInfoResponse);
    }

    /// <summary>
    /// If authentication succeeds while disconnected, this returns early and the later Connected
    /// change sends the requests. If the connection comes first, the authentication response sends
    /// them once the user is updated.
    /// </summary>
    private void SendManagerRequests() {
        if (CurrentServerState != ServerState.Connected || _accountService.CurrentUser.ManagerType == ManagerType.None) return;
        _accountManagementRequestService.SendAllAccountNamesRequest();
        _accountManagementRequestService.SendAllUserInfoRequest();
        _accountManagementRequestService.SendAllAccountLinksRequest();
    }

    private void ProcessAccountInfoUpdate(EquityAccountInfoUpdate accountInfoUpdate) {
        _accountService.ProcessAccountInfoUpdate(accountInfoUpdate);
    }

    private void ProcessAccountInfoOpenUpdate(EquityAccountOpenUpdate accountOpenUpdate) {
        _accountService.ProcessAccountInfoOpenUpdate(accountOpenUpdate);
    }

    private void ProcessAccountConnectionState(ExecutorAccountConnectionStatus connectionState) {
        _accountService.ProcessAccountConnectionState(connectionState);
    }

    private void ProcessAllAccountNamesResponse(EquityAccountsNamesResponse accountsNamesResponse) {
        _accountsManagementService.ProcessAllAccountNamesResponse(accountsNamesResponse);
    }

    private void ProcessLinkedAccountsResponse(LinkedEquityAccountsResponse linkedAccounts) {
        _accountService.ProcessLinkedAccountsResponse(linkedAccounts);
    }

    private void ProcessUserAccountLinksUpdate(UserEquityAccountLinkInfo userAccountLinkInfo) {
        _accountsManagementService.ProcessUserAccountLinksUpdate(userAccountLinkInfo);
    }

    /// <summary>
    /// One user update feeds both the current-user state in the account service and the user list
    /// in the user management service.
    /// </summary>
    private void ProcessUserInfoUpdate(UserInfo userInfo) {
        _accountService.ProcessUserInfoUpdate(userInfo);
        _userManagementService.ProcessUserInfoUpdate(userInfo);
    }

    private void ProcessAllUserInfosResponse(UsersInfoResponse userInfosResponse) {
        _userManagementService.ProcessAllUserInfosResponse(userInfosResponse);
    }

    private void ProcessAllUserAccountLinksResponse(UserEquityAccountLinksResponse userAccountLinksResponse) {
        _accountsManagementService.ProcessAllUserAccountLinksResponse(userAccountLinksResponse);
    }

    /// <summary>
    /// Linked accounts removed by the accounts management service are passed back to the account
    /// service as a list of account names.
    /// </summary>
    private void ProcessRemovedLinkedAccounts(System.Collections.Generic.List<string> oldAccounts) {
        _accountService.ProcessRemovedLinkedAccounts(oldAccounts);
    }
}
}
