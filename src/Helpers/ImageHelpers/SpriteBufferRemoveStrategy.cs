/*
 * Which buffered sprite to remove: a random one, the oldest first, or the newest first.
 */
namespace Assets.Scripts.Helpers.ImageHelpers
{
    public enum SpriteBufferRemoveStrategy
    {
        RandomRemove,
        FIFO,
        LIFO
    }
}
