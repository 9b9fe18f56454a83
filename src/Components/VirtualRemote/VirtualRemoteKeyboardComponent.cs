/*
 * Holds one key component reference per virtual remote button: power, transport, menu and info
 * keys, directional navigation with Ok, and volume. Other code can reach each key by name instead
 * of searching the hierarchy for it.
 */
using UnityEngine;

namespace Assets.Scripts.Components.VirtualRemote
{
    public class VirtualRemoteKeyboardComponent : MonoBehaviour
    {
        /// <summary>
        /// Each field stays null until it is set in the Inspector or by other code, and this class
        /// never reads or checks any of them itself.
        /// </summary>
        public VirtualRemoteKeyComponent Power;
        public VirtualRemoteKeyComponent Prev;
        public VirtualRemoteKeyComponent Play;
        public VirtualRemoteKeyComponent Next;
        public VirtualRemoteKeyComponent FR;
        public VirtualRemoteKeyComponent VolMute;
        public VirtualRemoteKeyComponent FF;
        public VirtualRemoteKeyComponent Menu;
        public VirtualRemoteKeyComponent Home;
        public VirtualRemoteKeyComponent Info;
        public VirtualRemoteKeyComponent Back;
        public VirtualRemoteKeyComponent Up;
        public VirtualRemoteKeyComponent Down;
        public VirtualRemoteKeyComponent Left;
        public VirtualRemoteKeyComponent Right;
        public VirtualRemoteKeyComponent Ok;
        public VirtualRemoteKeyComponent VolUp;
        public VirtualRemoteKeyComponent VolDown;
    }
}
