namespace DradaLix.Framework
{
    /// <summary>
    /// The name and password of the user the session signed in with.
    /// </summary>
    public sealed class UserCredentials
    {
        #region Constructors

        public UserCredentials(string userName, string password)
        {
            UserName = userName;
            Password = password;
        }

        #endregion

        #region Properties

        public string UserName { get; }

        public string Password { get; }

        #endregion
    }
}
