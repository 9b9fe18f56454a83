/*
 * Metadata-picture result: the image bytes and an ErrorCode.
 */
using Assets.Scripts.API;

namespace Assets.Scripts.Business.Results
{
    public class MetadataPictureResult
    {
        public byte[] Image { get; set; }
        public ErrorCode ErrorCode { get; set; }
    }
}
