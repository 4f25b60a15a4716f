/*
 * Sends account and user administration requests on management channel 9 and gathers the listeners
 * that receive the replies. The constructor first creates the shared CommonManagementDataListener,
 * then composes every listener type in this assembly that carries
 * DradaLixManagementDataListenerAttribute. GetDataListeners hands both to the base client, with
 * the common listener first. Every send method passes its message unchanged to ClientSend.
 */
using System;
using System.Collections.Generic;
using System.Composition;
using System.Composition.Hosting;
using System.Linq;
using System.Reflection;
using DradaLix.Framework.Messages;
using DradaLix.Interfaces;
using DradaLix.NetworkCommunication.Interfaces;
using DradaLix.Shared;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework
{
    /// <summary>
    /// The client of the management channel (9): account and user administration. Its account
    /// listeners are the [DradaLixManagementDataListener] parts, composed once per client.
    /// </summary>
    [Export]
    public class ManagementDataClient : BaseDataClient
    {
        #region Constants

        /// <summary>
        /// Equals DataStreamType.ManagementData; the two values must stay in step.
        /// </summary>
        public override byte Channel { get; } = 9;

        #endregion

        #region Constructors

        public ManagementDataClient(DeviceType deviceType, ITransportFactory transportFactory)
            : base(deviceType, transportFactory)
        {
            CommonManagementEvents = new CommonManagementDataListener();
            // typeof(ManagementDataClient) is fixed, so a subclass declared in another assembly
            // still only composes listeners from this assembly.
            DataListeners = ComposeDataListeners(typeof(ManagementDataClient).Assembly);
        }

        #endregion

        #region Properties

        public CommonManagementDataListener CommonManagementEvents { get; }

        /// <summary>
        /// The composed [DradaLixManagementDataListener] parts.
        /// </summary>
        public IReadOnlyList<BaseDataListener> DataListeners { get; }

        #endregion

        #region Methods

        public override IEnumerable<BaseDataListener> GetDataListeners()
        {
            return new BaseDataListener[] { CommonManagementEvents }.Concat(DataListeners);
        }

        /// <summary>
        /// The composed listener of this type, or null when there is none.
        /// </summary>
        public T GetDataListener<T>() where T : BaseDataListener
        {
            // Searches only DataListeners, not CommonManagementEvents, and returns the first match
            // in composition order.
            return DataListeners.OfType<T>().FirstOrDefault();
        }

        public void ExposedClientSend(BaseMessage message)
        {
            ClientSend(message);
        }

        public void SendManagerRequest(ManagerRequest request)
        {
            ClientSend(request);
        }

        public void CreateUser(UserCreationRequest request)
        {
            ClientSend(request);
        }

        public void SendUserInfoUpdateRequest(UserInfoUpdateRequest request)
        {
            ClientSend(request);
        }

        public void SendPasswordChangeRequest(PasswordChangeRequest request)
        {
            ClientSend(request);
        }

        private static IReadOnlyList<BaseDataListener> ComposeDataListeners(Assembly assembly)
        {
            // Keeps only types that derive from BaseDataListener and carry the attribute; the list
            // is built once, so the same types feed both the container and the exports.
            var listenerTypes = assembly.GetTypes()
                .Where(type => typeof(BaseDataListener).IsAssignableFrom(type)
                               && type.GetCustomAttribute<DradaLixManagementDataListenerAttribute>() != null)
                .ToList();

            using (var container = new ContainerConfiguration().WithParts(listenerTypes).CreateContainer())
            {
                // ToList runs inside the using block because Select is lazy; without it, the
                // exports would be requested after the container is disposed.
                return listenerTypes.Select(type => (BaseDataListener)container.GetExport(type)).ToList();
            }
        }

        #endregion
    }
}
