/*
 * Account creation validation failures, one for each field and check, running from empty names
 * through password mismatch to ClufUnchecked.
 */
namespace Assets.Scripts.Components
{
    public enum AccountCreationError
    {
        FirstNameEmpty,
        FirstNameTooShort,
        FirstNameTooLong,
        LastNameEmpty,
        LastNameTooShort,
        LastNameTooLong,
        EmailEmpty,
        EmailWrongFormat,
        PasswordEmpty,
        PasswordTooShort,
        PasswordMismatch,
        ClufUnchecked
    }
}
