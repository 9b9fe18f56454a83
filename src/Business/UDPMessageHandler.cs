/*
 * Applies two kinds of decoded state message: codec flags are copied onto RootController.Instance,
 * and the player state goes to MusicManager.Instance when one exists.
 */
namespace Assets.Scripts.Business
{
    public class UDPMessageHandler
    {
        public UDPMessageHandler()
        {
        }
        
        public void ProcessCodecsAudioState(object obj)
        {
            if (obj == null)
            {
                return;
            }

            // This direct cast throws if obj is of another type, rather than giving null.
            Assets.Scripts.Business.UDPMessages.CodecsAudioState state = (Assets.Scripts.Business.UDPMessages.CodecsAudioState)obj;
            if (state == null)
            {
                return;
            }

            Assets.Scripts.Controllers.RootController.Instance.CodecStatusALAC = state.CodecALAC;
            Assets.Scripts.Controllers.RootController.Instance.CodecStatusFLAC = state.CodecFLAC;
            Assets.Scripts.Controllers.RootController.Instance.CodecStatusMP3 = state.CodecMP3;
        }

        public void ProcessPlayerAppState(object obj)
        {
            if (Assets.Scripts.Components.MusicManager.Instance != null)
            {
                // With no MusicManager the state is dropped, not kept for later.
                Assets.Scripts.Components.MusicManager.Instance.ProcessNewState((Assets.Scripts.Business.UDPMessages.PlayerAppState)obj);
            }
        }
    }
}
