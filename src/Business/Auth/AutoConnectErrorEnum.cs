/*
 * Reasons an automatic connection can fail, covering configuration, server reach, version updates,
 * authentication, database checks and settings retrieval.
 */
namespace Assets.Scripts.Business.Auth
{
    public enum AutoConnectErrorEnum
    {
        ConfigurationIncomplete,
        UnreachableServer,
        UpdateUnityNeeded,
        UpdateServerNeeded,
        AuthFailed,
        CheckDatabaseFailed,
        UnableToGetSettings,
        DatabaseUpgradeFailed,
        InitDatabaseFailed,
        UnableToUpdateServer,
        UpdateNeedAdminRights,
        UnableToFindUnityVersion
    }
}
