/*
 * Shared-collections result: an ErrorCode and an array of SharedCollectionResult entries.
 */
using Renvetec.Api.Common;

namespace Assets.Scripts.Business.Results
{
    public class GetSharedCollectionsResult
    {
        public ErrorCode ErrorCode { get; set; }
        public SharedCollectionResult[] SharedCollections { get; set; }
    }
}
