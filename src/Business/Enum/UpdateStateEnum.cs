/*
 * Update progress stages plus failure and cancel outcomes. NoUpdate is the default.
 */
namespace Assets.Scripts.Business.Enum
{
    public enum UpdateStateEnum
    {
        NoUpdate,
        UpdateSet,
        UpdateFail,
        UpdateCancel,
        UpdateDownloadStart,
        UpdateDownloadFinish,
        UpdateInstalled
    }
}
