/*
 * Always returns a new RemoteMusicBusinessHelper as the AbstractMusicBusinessHelper.
 */
namespace Assets.Scripts.Helpers.MusicBusinessHelper
{
	public class MusicBusinessHelperFactory
	{
		public static AbstractMusicBusinessHelper Create()
		{
			return new RemoteMusicBusinessHelper();
		}
	}
}
