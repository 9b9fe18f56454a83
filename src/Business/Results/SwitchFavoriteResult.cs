/*
 * Favorite-switch result, reporting only an ErrorCode.
 */
using Assets.Scripts.API;

namespace Assets.Scripts.Business.Results
{
    public class SwitchFavoriteResult
    {
        public ErrorCode ErrorCode { get; set; }
    }
}
