/*
 * Holds a user's level 1 and level 2 symbol limits as observable unsigned values. Update refreshes
 * both from a list of DataLimitation entries through the GetValue extension, keyed by property
 * name, and Clone copies both values.
 */
using DradaLix.Framework.Extensions;
using DradaLix.Framework.Messages;
using ReactiveUI.Fody.Helpers;
using ReactiveUI;
using System;
using System.Collections.Generic;

namespace DradaLix.Platform.Models.UserInformation
{
    public class SymbolLimitationModel : ReactiveObject, ICloneable
    {
        [Reactive] public uint Level1SymbolLimit { get; set; }
        [Reactive] public uint Level2SymbolLimit { get; set; }

        public object Clone()
        {
            return MemberwiseClone() as SymbolLimitationModel;
        }

        public void Update(List<DataLimitation> symbolLimitation)
        {
            Level1SymbolLimit = symbolLimitation.GetValue("Level1SymbolLimit");

            Level2SymbolLimit = symbolLimitation.GetValue("Level2SymbolLimit");
        }
    }
}
