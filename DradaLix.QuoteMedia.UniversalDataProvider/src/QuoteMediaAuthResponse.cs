/*
 * Deserialization target for the authentication reply, from which the provider reads the session
 * id.
 */
namespace DradaLix.QuoteMedia.UniversalDataProvider
{
    class QuoteMediaAuthResponse
    {
        public string Sid { get; set; }
        public string Status { get; set; }
    }
}
