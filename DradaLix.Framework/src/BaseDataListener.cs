using System;
using System.Collections.Generic;
using DradaLix.Interfaces;

namespace DradaLix.Framework
{
    /// <summary>
    /// Turns the messages of a channel into typed streams. Each listener maps the exact runtime
    /// types it handles to an action in FillActionsMap; a message whose type is not a key (a
    /// subclass of a mapped type included) reaches no stream.
    /// </summary>
    public abstract class BaseDataListener : IServerListener
    {
        #region Constructors

        /// <summary>
        /// Starts with an empty map, then lets the listener fill or replace it; the listener's
        /// subjects already exist here, since property initialisers run before this body.
        /// </summary>
        protected BaseDataListener()
        {
            TypeAndAction = new Dictionary<Type, Action<object>>();
            FillActionsMap();
        }

        #endregion

        #region Properties

        protected Dictionary<Type, Action<object>> TypeAndAction { get; set; }

        #endregion

        #region Methods

        public bool ProcessMessage(BaseMessage message)
        {
            if (message == null || !TypeAndAction.TryGetValue(message.GetType(), out var action))
            {
                return false;
            }

            action(message);
            return true;
        }

        protected abstract void FillActionsMap();

        #endregion
    }
}
