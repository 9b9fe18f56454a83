
/*
 * Mount attempt outcomes: failure, success, or bad credentials, host name or shared folder.
 */
namespace Assets.Scripts.Helpers.PathHelpers
{
    public enum MountErrorCode
    {
        Failed,
        Mounted,
        BadCredentials,
        BadHostName,
        BadSharedFolder
    }
}
