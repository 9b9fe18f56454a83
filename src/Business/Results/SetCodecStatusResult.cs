/*
 * Codec-status result exposing only an ErrorCode field.
 */
using Assets.Scripts.API;

namespace Assets.Scripts.Business.Results
{
    public class SetCodecStatusResult
    {
        public ErrorCode ErrorCode;
    }
}
