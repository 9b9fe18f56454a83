/*
 * Create returns null, so callers never receive a helper instance.
 */
namespace Assets.Scripts.Helpers.AnalyseHelpers.MediaInfoHelpers
{
    public class FactoryMediaInfoHelper
    {
        public static AbstractMediaInfoHelper Create()
        {
            return null;
        }
    }
}
