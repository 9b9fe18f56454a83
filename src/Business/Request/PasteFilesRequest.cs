/*
 * Paste request: source paths, a destination path, and flags for cutting instead of copying and
 * for replacing existing files.
 */
using System;

namespace Assets.Scripts.Business.Request
{
    public class PasteFilesRequest
    {
        public Guid ApiKey { get; set; }
        public string[] Paths { get; set; }
        public string DestinationPath { get; set; }
        public bool IsCutFiles { get; set; }
        public bool ReplaceFiles { get; set; }
    }
}
