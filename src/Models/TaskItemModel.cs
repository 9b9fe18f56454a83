/*
 * Tracks one task's id, info text, progress values and UI element. StartUpdate fills ValueMax and
 * ValueActuel from download events.
 */
using Assets.Scripts.Components.Elements;

namespace Assets.Scripts.Models
{
    public class TaskItemModel
    {
        public string Id { get; set; }

        public string Info { get; set; }

        public int ValueActuel { get; set; }

        public int ValueMax { get; set; }
        
        public UiElement UiElement { get; set; }
    }
}
