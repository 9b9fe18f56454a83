/*
 * Previous-track result exposing only an ErrorCode field.
 */
using Assets.Scripts.API;

namespace Assets.Scripts.Business.Results
{
    public class PreviousTrackResult
    {
        public ErrorCode ErrorCode;
    }
}
