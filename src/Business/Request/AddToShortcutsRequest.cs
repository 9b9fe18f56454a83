/*
 * Carries an API key, a MainLine string and a ModelsContainer for adding a shortcut.
 */
using System;
using Assets.Scripts.Business.MusicExplorerItemModels;

namespace Assets.Scripts.Business.Request
{
    public class AddToShortcutsRequest
    {
        public Guid ApiKey { get; set; }
        public string MainLine { get; set; }
        public ModelsContainer ModelsContainer { get; set; }
    }
}
