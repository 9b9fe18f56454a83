/*
 * Audio format details of a track that ToString turns into one summary line.
 */
namespace Assets.Scripts.Business
{
    public class TechnicalInformation
    {
        public TechnicalInformation()
        {
        }
        
        public string Format
        {
            get;
            set;
        }
        
        public int Bitrate
        {
            get;
            set;
        }
        
        public int Channels
        {
            get;
            set;
        }
        
        public int SampleRate
        {
            get;
            set;
        }
        
        public int Bit
        {
            get;
            set;
        }
        
        /// <summary>
        /// A Bit of 0 leaves out the bit depth, and SampleRate is divided as an integer, so 44100
        /// shows as 44; FLAC, 24, 96000, 2304, 2 gives "FLAC 24-Bit / 96 kHz / 2304 kbps / 2.0",
        /// and a null Format throws.
        /// </summary>
        public override string ToString()
        {
            if (this.Bit == 0)
            {
                return string.Format("{0} / {1} kHz / {2} kbps / {3}.0", this.Format.ToUpper(), this.SampleRate / 1000, this.Bitrate, this.Channels);
            }
            else
            {
                return string.Format("{0} {1}-Bit / {2} kHz / {3} kbps / {4}.0", this.Format.ToUpper(), this.Bit, this.SampleRate / 1000, this.Bitrate, this.Channels);
            }
        }
    }
}
