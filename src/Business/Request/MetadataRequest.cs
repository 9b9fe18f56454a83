/*
 * Metadata request data: an API key and the item's path.
 */
using System;

namespace Assets.Scripts.Business.Request
{
    public class MetadataRequest
    {
        public Guid ApiKey { get; set; }
        public string Path { get; set; }
    }
}
