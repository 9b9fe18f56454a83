/*
 * Music-load result with public fields: the loaded track, its technical information and an
 * ErrorCode.
 */
using Assets.Scripts.API;

namespace Assets.Scripts.Business.Results
{
    public class LoadMusicResult
    {
        public MusicTrack MusicTrack;
        public TechnicalInformation TechnicalInformation;
        public ErrorCode ErrorCode;
    }
}
