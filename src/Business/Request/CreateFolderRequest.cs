/*
 * Folder-creation request data: an API key and the new folder's path.
 */
using System;

namespace Assets.Scripts.Business.Request
{
    public class CreateFolderRequest
    {
        public Guid ApiKey { get; set; }
        public string NewFolderPath { get; set; }
    }
}
