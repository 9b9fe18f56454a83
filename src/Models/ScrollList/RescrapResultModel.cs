/*
 * Holds a title, an ID and a poster URL for one result.
 */
namespace Assets.Scripts.Models.ScrollList
{
    public class RescrapResultModel
    {
        public string Title;

        public string ID;

        public string URLPoster;
    }
}
