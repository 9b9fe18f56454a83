/*
 * Technical-information result: a TechnicalInformation object and an ErrorCode.
 */
using Assets.Scripts.API;

namespace Assets.Scripts.Business.Results
{
    public class TechnicalInformationResult
    {
        public TechnicalInformation TechnicalInformation { get; set; }
        public ErrorCode ErrorCode { get; set; }
    }
}
