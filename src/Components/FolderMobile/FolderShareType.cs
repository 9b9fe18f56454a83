/*
 * Folder share kinds: unknown, local storage or SMB, with Unity-specific variants.
 */
namespace Assets.Scripts.Components.FolderMobile
{
    public enum FolderShareType
    {
        UnknowFromGTK,
        UnknowFromUnity,
        LocalStorage,
        LocalStorageToShareFromUnity,
        SmbShare,
        SmbShareViaUnity,
    }
}
