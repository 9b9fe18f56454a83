/*
 * Pairs a user with a password as a value type; both strings are null by default.
 */
namespace Assets.Scripts.Business
{
    public struct UserCredential
    {
        public string User
        {
            get;
            set;
        }
        
        public string Password
        {
            get;
            set;
        }
    }
}
