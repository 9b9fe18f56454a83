/*
 * Metadata result: a Metadata object and an ErrorCode.
 */
using Assets.Scripts.API;

namespace Assets.Scripts.Business.Results
{
    public class MetadataResult
    {
        public Metadata Metadata { get; set; }
        public ErrorCode ErrorCode { get; set; }
    }
}
