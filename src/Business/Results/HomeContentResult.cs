/*
 * Home-content result: an ErrorCode and the BaseModel array named ScrollContent.
 */
using Assets.Scripts.API;
using Assets.Scripts.Business.MusicExplorerItemModels;

namespace Assets.Scripts.Business.Results
{
    public class HomeContentResult
    {
        public ErrorCode ErrorCode { get; set; }
        public BaseModel[] ScrollContent { get; set; }
    }
}
