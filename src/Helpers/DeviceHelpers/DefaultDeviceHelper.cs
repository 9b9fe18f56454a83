/*
 * Concrete DeviceHelper that keeps the base rules unchanged.
 */
namespace Assets.Scripts.Helpers.DeviceHelpers
{
    public class DefaultDeviceHelper : DeviceHelper
    {
        public DefaultDeviceHelper()
        { }
    }
}
