/*
 * Network-folder result: an ErrorCode, the BaseModel array named ScrollContent and a FileFound
 * flag.
 */
using Assets.Scripts.API;
using Assets.Scripts.Business.MusicExplorerItemModels;

namespace Assets.Scripts.Business.Results
{
    public class NetworkFolderContentResult
    {
        public ErrorCode ErrorCode { get; set; }
        public BaseModel[] ScrollContent { get; set; }
        public bool FileFound { get; set; }
    }
}
