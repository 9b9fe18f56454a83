/*
 * Network-devices listing request carrying only an API key Guid.
 */
using System;

namespace Assets.Scripts.Business.Request
{
    public class NetworkDevicesContentRequest
    {
        public Guid ApiKey { get; set; }
    }
}
