/*
 * Scroll list of SearchEntity items, adding nothing to its base.
 */
using Renvetec.Api.Common;

namespace Assets.Scripts.Components.ScrollList
{
  public class ScrollListRescrapResult : ScrollListComponent<SearchEntity>
  {
  }
}
