/*
 * User entry with an email, an AuthKey and a name; ToString returns the email alone.
 */
namespace Assets.Scripts.Business.Results
{
    public class UserResult
    {
        public string Email { get; set; }

        public string AuthKey { get; set; }

        public string Name { get; set; }

        public override string ToString()
        {
            return Email;
        }
    }
}
