/*
 * Keeps a user name and password as observable properties. Update copies both from a
 * UserCredentials message, and because both are immutable strings, Clone's shallow copy shares no
 * editable state.
 */
using DradaLix.Framework;
using DradaLix.Framework.Messages;
using ReactiveUI.Fody.Helpers;
using ReactiveUI;
using System;

namespace DradaLix.Platform.Models.UserInformation
{
    public class UserCredentialsModel : ReactiveObject, ICloneable
    {
        [Reactive] public string UserName { get; set; }
        [Reactive] public string Password { get; set; }

        public object Clone()
        {
            return MemberwiseClone() as UserCredentialsModel;
        }

        public void Update(UserCredentials userCredentials)
        {
            UserName = userCredentials.UserName;
            Password = userCredentials.Password;
        }
    }
}
