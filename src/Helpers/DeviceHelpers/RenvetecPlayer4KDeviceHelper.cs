/*
 * Device rules that accept nonzero pictures smaller than 4096 pixels on each side and set
 * FileLimit to 50.
 */
using Assets.Scripts.Helpers.DeviceHelpers;

namespace Assets.Scripts.Helpers.DeviceHelpers
{
    public class RenvetecPlayer4KDeviceHelper : DeviceHelper
    {
        public RenvetecPlayer4KDeviceHelper()
        { }
        public override bool IsPictureSupported(int width, int height)
        {
            // The bounds are exclusive: 4096x2160 fails and 4095x2160 passes.
            return base.IsPictureSupported(width, height) && width < 4096 && height < 4096;
        }

        public override int? FileLimit
        {
            get { return 50; }
        }
    }
}
