/*
 * Connection settings: ServiceUri is the base of every REST and stream path, and Wmid, Username
 * and Password are used to authenticate.
 */
namespace DradaLix.QuoteMedia.UniversalDataProvider
{
    public class QuoteMediaConfig
    {
        public string ServiceUri { get; set; }
        public string Wmid { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
    }

    
}
