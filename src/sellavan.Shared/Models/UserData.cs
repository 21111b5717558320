/*
 * Pairs a user id with a user role, both held as strings.
 */
namespace sellavan.Shared.Models
{
    public class UserData
    {
        public string UserId { get; set; }
        public string UserRole { get; set; }
    }
}
