using System;

namespace DradaLix.Shared.Attributes
{
    /// <summary>
    /// Names the data access and the market group a data client needs; both are keys of the
    /// user's DataAccess list.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class DradaLixDataAccessNameAttribute : Attribute
    {
        #region Constructors

        public DradaLixDataAccessNameAttribute(string accessName, string group)
        {
            AccessName = accessName;
            Group = group;
        }

        #endregion

        #region Properties

        public string AccessName { get; }

        public string Group { get; }

        #endregion
    }
}
