/*
 * Device rules that accept nonzero pictures smaller than 8192 pixels on each side; FileLimit keeps
 * the base null.
 */
using Assets.Scripts.Helpers.DeviceHelpers;

namespace Assets.Scripts.Helpers.DeviceHelpers
{
    public class RenvetecPlayer4KHDRDeviceHelper : DeviceHelper
    {
        public RenvetecPlayer4KHDRDeviceHelper()
        { }
        public override bool IsPictureSupported(int width, int height)
        {
            return base.IsPictureSupported(width, height) && width < 8192 && height < 8192;
        }
    }
}
