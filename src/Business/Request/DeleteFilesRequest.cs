/*
 * File-deletion request data: an API key and an array of paths.
 */
using System;

namespace Assets.Scripts.Business.Request
{
    public class DeleteFilesRequest
    {
        public Guid ApiKey { get; set; }
        public string[] Paths { get; set; }
    }
}
