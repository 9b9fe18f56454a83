/*
 * Field-only record of one paste task: an id, source paths, destination folder, cut flag and
 * replace-on-conflict flag.
 */
using System;

namespace Assets.Scripts.Helpers
{
    public class FileOperation
    {
        public Guid TaskID;
        public string[] fileToPaste;
        public string DestinationFolder;
        public bool IsCutOperation;
        public bool ReplaceFileIfConflit;
    }
}
