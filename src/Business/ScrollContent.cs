/*
 * A plain holder for a list of ModelsContainer entries and an optional folder picture; the
 * constructor starts it with an empty, non-null list and no picture.
 */
namespace Assets.Scripts.Business
{
    public class ScrollContent
    {
        public ScrollContent()
        {
            this.Content = new System.Collections.Generic.List<Assets.Scripts.Business.MusicExplorerItemModels.ModelsContainer>();
            this.CurrentFolderImage = null;
        }
        
        public System.Collections.Generic.List<Assets.Scripts.Business.MusicExplorerItemModels.ModelsContainer> Content
        {
            get;
            set;
        }
        
        public UnityEngine.Sprite CurrentFolderImage
        {
            get;
            set;
        }
    }
}
