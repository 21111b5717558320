/*
 * A user name and password pair. [Required] makes DataAnnotations validation fail when either is
 * null, empty or whitespace.
 */
using System.ComponentModel.DataAnnotations;

namespace sellavan.Shared.Models
{
    public class Credentials
    {
        [Required]
        public string UserName { get; set; }
        [Required]
        public string Password { get; set; }
    }
}
