/*
 * Base device rules: any picture with nonzero width and height is supported, and FileLimit is null
 * unless a subclass overrides it.
 */
namespace Assets.Scripts.Helpers.DeviceHelpers
{
    public abstract class DeviceHelper
    {
        protected DeviceHelper()
        {
            
        }
        public virtual bool IsPictureSupported(int width, int height)
        {
            // Only zero is rejected, so negative sizes pass this check.
            if (width == 0 || height == 0)
            {
                return false;
            }
            return true;
        }

        public virtual int? FileLimit
        {
            get { return null; }
        }
    }
}
