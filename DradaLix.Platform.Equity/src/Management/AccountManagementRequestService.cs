/*
 * Builds management requests and sends them through the session's management data client. Every
 * send is gated on the last server state passed in through ProcessExecutionConnectionState. When
 * that state is neither Connected nor ConnectedPartial, each request method returns without
 * sending or queuing anything. Create, update, link and password methods first register a freshly
 * generated request id with RequestManager, together with a success and a failure message, and
 * only then send. The three manager-wide requests share one private sender and differ only in the
 * byte code they pass.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;

using DradaLix.Framework;
using DradaLix.Framework.DataClients;
using DradaLix.Framework.Messages;
using DradaLix.Platform.Services;
using DradaLix.Platform.Management;
using DradaLix.Shared;

namespace DradaLix.Platform.Equity.Management {
[Export(typeof(AccountManagementRequestService))]
[PartCreationPolicy(CreationPolicy.Shared)]
public class AccountManagementRequestService {
    private readonly SessionManager _sessionManager;

    /// <summary>
    /// This is written only through ProcessExecutionConnectionState, so until that is first called
    /// IsAvailable depends on the enum's default value.
    /// </summary>
    private ServerState ManagementServerStatus { get; set; }

    [ImportingConstructor]
    public AccountManagementRequestService(SessionManager sessionManager) {
        _sessionManager = sessionManager;
    }

    /// <summary>
    /// A partial connection still counts as available for sending requests.
    /// </summary>
    public bool IsAvailable {
        get { return ManagementServerStatus == ServerState.ConnectedPartial || ManagementServerStatus == ServerState.Connected; }
    }

    public void SendLinkedAccountsRequest() {
        if (!IsAvailable) return;
        _sessionManager.Session.GetManagementDataClient().SendLinkedAccountsRequest(new LinkedEquityAccountsRequest());
    }

    /// <summary>
    /// Unlike the update methods, this uses a request id supplied by the caller and registers
    /// nothing with RequestManager.
    /// </summary>
    public void SendAccountInfoRequest(int requestId, string accountName) {
        if (!IsAvailable) return;
        var request = new EquityAccountInfoRequest()
                      {
                          RequestId = requestId,
                          AccountName = accountName
                      };
        _sessionManager.Session.GetManagementDataClient().SendAccountInfoRequest(request);
    }

    /// <summary>
    /// The byte values 2, 3 and 1 below are the only thing that tells these three requests apart.
    /// </summary>
    public void SendAllAccountNamesRequest() {
        SendManagerRequest(2);
    }

    public void SendAllAccountLinksRequest() {
        SendManagerRequest(3);
    }

    public void SendAllUserInfoRequest() {
        SendManagerRequest(1);
    }

    /// <summary>
    /// Availability is checked once at the top, and then two separate requests are sent, the user
    /// first and the account second.
    /// </summary>
    public void CreateUser(EquityAccountInfo accountInfo, UserInfo userInfo) {
        if (!IsAvailable) return;
        var requestId = IdGenerator.GenerateInt();
        RequestManager.Instance.AddRequest(requestId, "User was created successfully.", "User creation failed.");
        _sessionManager.Session.GetManagementDataClient().CreateUser(new UserCreationRequest { RequestId = requestId, UserInfo = userInfo });

        // A new id is generated so the account request gets its own RequestManager entry and
        // messages.
        requestId = IdGenerator.GenerateInt();
        RequestManager.Instance.AddRequest(requestId, "Equity account was created successfully.", "Equity account creation failed.");
        _sessionManager.Session.GetManagementDataClient()
                       .SendAccountCreationRequest(new EquityAccountCreationRequest { RequestId = requestId, EquityAccountInfo = accountInfo });
    }

    public void SendAccountInfoUpdate(EquityAccountInfo accountInfo) {
        if (!IsAvailable) return;
        int requestId = IdGenerator.GenerateInt();
        RequestManager.Instance.AddRequest(requestId, "Account info was updated successfully.", "Account update failed.");
        _sessionManager.Session.GetManagementDataClient()
                       .SendAccountInfoUpdateRequest(new EquityAccountInfoUpdateRequest { RequestId = requestId, AccountInfo = accountInfo });
    }

    public void SendUserInfoUpdate(UserInfo userInfo) {
        if (!IsAvailable) return;
        int requestId = IdGenerator.GenerateInt();
        RequestManager.Instance.AddRequest(requestId, "User info was updated successfully.", "User update failed.");
        _sessionManager.Session.GetManagementDataClient().SendUserInfoUpdateRequest(new UserInfoUpdateRequest { RequestId = requestId, UserInfo = userInfo });
    }

    /// <summary>
    /// The server receives the user name together with the list of account names in a single
    /// request.
    /// </summary>
    public void SendUserAccountLinkUpdate(string userName, List<string> accountNames) {
        if (!IsAvailable) return;
        var requestId = IdGenerator.GenerateInt();
        RequestManager.Instance.AddRequest(requestId, "Accounts links were updated successfully.", "Account linking failed.");
        _sessionManager.Session.GetManagementDataClient()
                       .SendUserAccountLinkUpdateRequest(new UserEquityAccountLinkInfoUpdateRequest()
                                                         {
                                                             RequestId = requestId,
                                                             User = userName, 
                                                             AccountNames = accountNames
                                                         });
    }

    public void SendChangePasswordRequest(string userName, string newPassword) {
        if (!IsAvailable) return;
        var requestId = IdGenerator.GenerateInt();
        RequestManager.Instance.AddRequest(requestId, "User password was changed successfully.", "User password change failed.");
        _sessionManager.Session.GetManagementDataClient()
                        .SendPasswordChangeRequest(new PasswordChangeRequest { RequestId = requestId, UserName = userName, NewPassword = newPassword });
    }

    /// <summary>
    /// The engine calls this on every server state change, including disconnects, so a drop makes
    /// every later send a no-op until the connection returns.
    /// </summary>
    internal void ProcessExecutionConnectionState(ServerState serverState) {
        ManagementServerStatus = serverState;
    }

    /// <summary>
    /// This one availability check covers all three manager-wide requests.
    /// </summary>
    private void SendManagerRequest(byte requestType) {
        if (!IsAvailable) return;
        _sessionManager.Session.GetManagementDataClient().SendManagerRequest(new ManagerRequest { InfoType = requestType });
    }
}
}
