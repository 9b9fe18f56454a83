/*
 * Result codes for API operations. None is zero, so a default or unset ErrorCode means no error.
 */
namespace Assets.Scripts.API
{
    public enum ErrorCode
    {
        None = 0,

        Failed = 1,
        Exist = 2,
        NotInstalled = 3,
        NotRunning = 4,
        Running = 5,
        FailToStart = 6,
        BadApiKey = 7,
        NotLogged = 8,
        FileNotFound = 9,
        FormatNotSupported = 10,
        FolderNotFound = 11,
        NotAllowed = 12,
        UnauthorizedApiKey = 13
    }
}
