/*
 * Carries the email, names and password for a new account, plus an ErrorCode.
 */
namespace Assets.Scripts.Models
{
    using Renvetec.Api.Common;

    public class NewAccountInformation
    {
        public string Email { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string Password { get; set; }

        public ErrorCode Error { get; set; }
    }
}
