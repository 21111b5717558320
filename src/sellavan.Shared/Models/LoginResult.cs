/*
 * Login response with an optional token and its expiry time.
 */
namespace sellavan.Shared.Models
{
    public class LoginResult
    {
        public string? Token { get; set; }
        public DateTime Expiry { get; set; }
    }
}
