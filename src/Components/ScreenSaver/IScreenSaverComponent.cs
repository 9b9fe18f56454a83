/*
 * Screen saver components expose Kill and a State that is Initialized, Killing or Killed.
 */
namespace Assets.Scripts.Components.ScreenSaver
{
    public enum ScreenSaverState
    {
        Initialized,
        Killing,
        Killed
    }

    public interface IScreenSaverComponent
    {
        void Kill();
        ScreenSaverState State { get; }
    }
}
