/*
 * Base type for helpers that return a file's stream details from a file name.
 */
namespace Assets.Scripts.Helpers.AnalyseHelpers.MediaInfoHelpers
{
    public abstract class AbstractMediaInfoHelper
    {
        public abstract FileInfo GetInfoFromMediaInfo(string filename);
    }
}
