/*
 * Describes one user as a packet: roles, enable and delete flags, contract type, per-client access
 * switches, and four lists of settings and limits. CommonManagementDataListener pushes each
 * received UserInfo to OnUserInfoUpdate. The lists stay null until assigned, so readers should
 * expect null as well as empty.
 */
using System.Collections.Generic;
using System.Composition;
using DradaLix.Interfaces;
using DradaLix.Shared;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    /// <summary>
    /// A user with the rights, connections and limits the server keeps for it; pushed when it changes.
    /// </summary>
    [DradaLixPacket, Export]
    public sealed class UserInfo : BaseMessage
    {
        #region Properties

        public string UserName { get; set; }

        public AdminType AdminType { get; set; }

        public ManagerType ManagerType { get; set; }

        public bool UserEnabled { get; set; }

        public bool IsDeleted { get; set; }

        public ContractType ContractType { get; set; }

        public bool DesktopAccessEnabled { get; set; }

        public bool MobileAccessEnabled { get; set; }

        public bool WebAccessEnabled { get; set; }

        public List<ChannelConnectionSettings> ConnectionSettings { get; set; }

        public List<DataAccess> DataAccess { get; set; }

        public List<DataLimitation> DataLimitation { get; set; }

        public List<WindowAccess> WindowAccess { get; set; }

        #endregion
    }
}
