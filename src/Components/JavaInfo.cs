/*
 * A plain data holder with one string property for each media attribute: frame rate, codecs,
 * duration, language, dimensions, channel count and subtitle.
 */
using UnityEngine;

namespace Assets.Scripts.Components
{
    public class JavaInfo
    {
        public JavaInfo ()
        {

        }

        public string KEY_FRAMERATE { get; set; }

        public string KEY_VIDEO_CODEC { get; set; }

        public string KEY_AUDIO_CODEC { get; set; }

        public string KEY_DURATION { get; set; }

        public string KEY_LANGUAGE { get; set; }

        public string KEY_HEIGHT { get; set; }

        public string KEY_WIDTH { get; set; }

        public string KEY_CHANNEL_COUNT { get; set; }

        public string KEY_SUBTITLE { get; set; }
    }
}
