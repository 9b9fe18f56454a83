/*
 * Local-folder listing request: an API key plus the ModelsContainer for the folder.
 */
using System;
using Assets.Scripts.Business.MusicExplorerItemModels;

namespace Assets.Scripts.Business.Request
{
    public class LocalFolderContentRequest
    {
        public Guid ApiKey { get; set; }
        public ModelsContainer ModelsContainer { get; set; }
    }
}
