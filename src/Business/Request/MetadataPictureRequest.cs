/*
 * Metadata-picture request data: an API key and a file path.
 */
using System;

namespace Assets.Scripts.Business.Request
{
    public class MetadataPictureRequest
    {
        public Guid ApiKey { get; set; }
        public string Path { get; set; }
    }
}
