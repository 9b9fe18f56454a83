/*
 * Update-state result: an ErrorCode plus an UpdateStateEnum in the lower-case updateState
 * property.
 */
using Assets.Scripts.API;
using Assets.Scripts.Business.Enum;

namespace Assets.Scripts.Business.Result
{
    public class UpdateStateResult
    {
        public ErrorCode ErrorCode { get; set; }
        public UpdateStateEnum updateState { get; set; }
    }
}
