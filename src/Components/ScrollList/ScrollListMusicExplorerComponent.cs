/*
 * Adds pool-wide refresh and image-loading lookup to a scroll list of explorer items. Each element
 * in the pool is cast to the music-explorer element type, so every pooled element must be one.
 */
using Assets.Scripts.Business.MusicExplorerItem;
using Assets.Scripts.Business.MusicExplorerItemModels;
using UnityEngine;

namespace Assets.Scripts.Components.ScrollList
{
  public class ScrollListMusicExplorerComponent : ScrollListComponent<AbstractItem>
  {
	public GameObject EntranceListTrigger;

    public void RefreshElementAspect()
    {
      foreach (ScrollListElementMusicExplorerComponent musicExplorerItemElementComponent in _pool)
        musicExplorerItemElementComponent.UpdateColors();
    }

    public void RefreshImage()
    {
      foreach (ScrollListElementMusicExplorerComponent musicExplorerItemElementComponent in _pool)
        musicExplorerItemElementComponent.LoadImage();
    }

    /// <summary>
    /// Scans the pool in order and skips models that are not TrackItem. It returns the
    /// ModelsContainer of the first track whose NeedToLoadImage is set, or null when the pool is
    /// null or no track needs an image.
    /// </summary>
    public ModelsContainer GetFirstElementFromPoolThatNeedImageLoading()
    {
      if (_pool == null)
        return null;

      foreach (AbstractScrollListElementComponent<AbstractItem> abstractScrollListElementComponent in _pool)
      {
        var trackItem = abstractScrollListElementComponent.Model as TrackItem;

        if(trackItem == null)
          continue;

        if (trackItem.NeedToLoadImage)
          return trackItem.ModelsContainer;
      }

      return null;
    }
  }
}
