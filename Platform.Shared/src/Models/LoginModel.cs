namespace Platform.Shared.Models
{
    /// <summary>
    /// The login data the login view remembers between runs.
    /// </summary>
    public class LoginModel
    {
        public bool RememberMe { get; set; }

        public string UserName { get; set; }

        public string Domain { get; set; }
    }
}
