/*
 * UPnP device notification data: the Location and USN values from an announcement.
 */
using System;

namespace Assets.Scripts.Business.Results
{
    public class UPnPDeviceNotificationResult
    {
        public String Location { get; set; }

        public String USN { get; set; }
    }
}
