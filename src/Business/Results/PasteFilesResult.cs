/*
 * Paste result, reporting only an ErrorCode.
 */
using Assets.Scripts.API;

namespace Assets.Scripts.Business.Results
{
    public class PasteFilesResult
    {
        public ErrorCode ErrorCode { get; set; }
    }
}
