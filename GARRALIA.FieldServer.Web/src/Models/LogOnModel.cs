/*
 * Form fields of the log-on page. Required makes AccountController's ModelState check fail on an
 * empty name or password, and RememberMe becomes the ticket's persistent flag.
 */
using System.ComponentModel.DataAnnotations;

namespace GARRALIA.FieldServer.Web.Models
{
    public class LogOnModel
    {
        [Required]
        [Display(Name = "User name")]
        public string UserName { get; set; }

        [Required]
        [DataType(DataType.Password)]
        [Display(Name = "Password")]
        public string Password { get; set; }

        [Display(Name = "Remember me?")]
        public bool RememberMe { get; set; }
    }
}
