/*
 * Adds a typed clone helper, so callers of ICloneable.Clone get their own type back without
 * casting.
 */
using DradaLix.Platform.Models.ExecutionData;
using DradaLix.Platform.ViewModels.ActivityData;
using DradaLix.Platform.ViewModels.Orders;
using System;

namespace DradaLix.Platform.Extensions
{
    public static class CloneableExtension
    {
        public static T CloneAndCast<T>(this T model) where T : ICloneable
        {
            return (T)model.Clone();
        }
    }
}
