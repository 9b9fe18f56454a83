/*
 * Always returns a new DefaultDeviceHelper; neither 4K helper is chosen here.
 */
using Assets.Scripts.Helpers.DeviceHelpers;

namespace Assets.Scripts.Helpers.DeviceHelpers
{
    static class DeviceHelperFactory
    {
        public static DeviceHelper Create()
        {
            return new DefaultDeviceHelper();
        }
    }
}
