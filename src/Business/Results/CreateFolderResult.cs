/*
 * Folder-creation result, reporting only an ErrorCode.
 */
using Assets.Scripts.API;

namespace Assets.Scripts.Business.Results
{
    public class CreateFolderResult
    {
        public ErrorCode ErrorCode { get; set; }
    }
}
