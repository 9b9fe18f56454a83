using Assets.Scripts.API;
using Assets.Scripts.Components;

namespace Assets.Scripts.Business.Results
{
    /// <summary>
    /// Reply to a playlist load, holding only the error code.
    /// </summary>
    public class LoadPlaylistResult
    {
        public ErrorCode ErrorCode;
    }
}
