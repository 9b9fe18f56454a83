/*
 * Request for a folder's default picture: an API key and a path.
 */
using System;

namespace Assets.Scripts.Business.Request
{
    public class DefaultFolderPictureRequest
    {
        public Guid ApiKey { get; set; }
        public string Path { get; set; }
    }
}
