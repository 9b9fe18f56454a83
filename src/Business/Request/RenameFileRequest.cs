/*
 * File-rename request data: an API key, the old path and the new path.
 */
using System;

namespace Assets.Scripts.Business.Request
{
    public class RenameFileRequest
    {
        public Guid ApiKey { get; set; }
        public string OldPath { get; set; }
        public string NewPath { get; set; }
    }
}
