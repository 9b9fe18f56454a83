/*
 * File-rename result, reporting only an ErrorCode.
 */
using Assets.Scripts.API;

namespace Assets.Scripts.Business.Results
{
    public class RenameFileResult
    {
        public ErrorCode ErrorCode { get; set; }
    }
}
