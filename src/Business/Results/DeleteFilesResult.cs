/*
 * File-deletion result, reporting only an ErrorCode.
 */
using Assets.Scripts.API;

namespace Assets.Scripts.Business.Results
{
    public class DeleteFilesResult
    {
        public ErrorCode ErrorCode { get; set; }
    }
}
