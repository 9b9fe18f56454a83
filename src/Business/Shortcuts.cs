/*
 * Keeps a list of ShortcutModel entries, each built from a name and a container's PathModels, with
 * add, remove-by-id and clear operations. The constructor does not set ShortcutsList, so it must
 * be assigned before any of the three methods runs, or those methods throw.
 */
namespace Assets.Scripts.Business
{
    public class Shortcuts
    {
        public Shortcuts()
        {
        }
        
        public System.Collections.Generic.List<Assets.Scripts.Business.MusicExplorerItemModels.ShortcutModel> ShortcutsList
        {
            get;
            set;
        }
        
        public void AddToShortcuts(string name, Assets.Scripts.Business.MusicExplorerItemModels.ModelsContainer modelsContainer)
        {
            if (modelsContainer == null)
            {
                return;
            }

            // A null container is ignored, and a name already in the list is added again.
            Assets.Scripts.Business.MusicExplorerItemModels.ShortcutModel shortcut = new Assets.Scripts.Business.MusicExplorerItemModels.ShortcutModel(name, modelsContainer.PathModels);
            this.ShortcutsList.Add(shortcut);
        }
        
        /// <summary>
        /// Removes only the first entry with a matching Id, and does nothing if none matches.
        /// </summary>
        public void RemoveFromShortcuts(System.Guid id)
        {
            for (int index = 0; index < this.ShortcutsList.Count; index++)
            {
                if (this.ShortcutsList[index].Id == id)
                {
                    this.ShortcutsList.RemoveAt(index);
                    return;
                }
            }
        }
        
        public void RemoveAllShortcuts()
        {
            this.ShortcutsList.Clear();
        }
    }
}
