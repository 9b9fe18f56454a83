/*
 * Finds players by sending an empty UDP datagram to the configured discovery address on port 8080
 * and reading JSON replies. The constructor joins the multicast group and arms ServerLookup once.
 * Each reply is parsed and stored under its address packed into a uint, so a player appears once
 * per scan. StartBroadcast clears the results first, and every dictionary access, including the
 * copy PlayerDiscovered returns, takes _lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Assets.Scripts.Business.Results;
using JsonFx.Json;

namespace Assets.Scripts.Business.NetworkAnalyses
{
    public class ZmcNetworkAnalyse
    {
        private const int Port = 8080;
        private readonly IPAddress _address;
        private readonly UdpClient _udpClient;
        private readonly object _lock = new object();
        /// <summary>
        /// The uint key keeps the first reply from an address and ignores later ones until
        /// StartBroadcast clears the dictionary.
        /// </summary>
        private readonly Dictionary<uint, Player4KInfoResult> _playerDiscovered = new Dictionary<uint, Player4KInfoResult>();
        private IPEndPoint _ipBroadcastPoint;
        private IPEndPoint _ipClientPoint;

        public ZmcNetworkAnalyse()
        {
            try
            {
                _udpClient = new UdpClient(new IPEndPoint(IPAddress.Any, 0)) { DontFragment = true };
                _address = IPAddress.Parse("239.255.255.250");
                // Joined and receiving once, so a rescan neither joins again (which would throw)
                // nor starts a second receive.
                _udpClient.JoinMulticastGroup(_address);
                _udpClient.BeginReceive(ServerLookup, null);
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
            }
        }

        public Player4KInfoResult[] PlayerDiscovered
        {
            get
            {
                lock (_lock)
                {
                    return _playerDiscovered.Values.ToArray();
                }
            }
        }

        public void StartBroadcast()
        {
            try
            {
                lock (_lock)
                {
                    _playerDiscovered.Clear();
                }
                _udpClient.MulticastLoopback = true;
                _udpClient.EnableBroadcast = true;

                _ipBroadcastPoint = new IPEndPoint(IPAddress.Parse(RenvetecBusiness.Instance.Configuration.DiscoveryAddress), Port);

                // The payload is empty; reaching port 8080 is the whole request.
                byte[] sendBytes = new byte[0];
                _udpClient.Send(sendBytes, sendBytes.Length, _ipBroadcastPoint);
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
            }
        }

        public void Close()
        {
            try
            {
                _udpClient.Close();
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
            }
        }




        private void ServerLookup(IAsyncResult ar)
        {
            string message = null;
            try
            {
                byte[] responseBytes = _udpClient.EndReceive(ar, ref _ipClientPoint);
                // Decoded as UTF-8, so non-ASCII friendly names come through.
                message = Encoding.UTF8.GetString(responseBytes);
            }
            catch (ObjectDisposedException)
            {
                return;
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
                return;
            }
            finally
            {
                // Re-armed before parsing, so callbacks can overlap. The dictionary is only
                // touched under the lock. A closed client is not re-armed.
                try
                {
                    _udpClient.BeginReceive(ServerLookup, null);
                }
                catch (ObjectDisposedException)
                {
                }
            }

            try
            {
                Debug.Log(message);
                ZmcNetworkAnalyseResult zmcNetworkAnalyseResult = JsonReader.Deserialize<ZmcNetworkAnalyseResult>(message);

                // The key comes from the IpAdress field inside the JSON, not from the sender in
                // _ipClientPoint.
                uint ip = CleanLocation(zmcNetworkAnalyseResult.IpAdress);

                lock (_lock)
                {
                    // ContainsKey guards Add, which would throw on a repeated key.
                    if (!_playerDiscovered.ContainsKey(ip))
                        _playerDiscovered.Add(ip, new Player4KInfoResult() { Ip = ip, Name = zmcNetworkAnalyseResult.FriendlyName,RenvetecPlayerModel = zmcNetworkAnalyseResult.ModelName });
                }
            }
            catch (ObjectDisposedException)
            {
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
            }
        }


        private uint CleanLocation(string ipBase)
        {
            var ip = IPAddress.Parse(ipBase);

            return BitConverter.ToUInt32(ip.GetAddressBytes(), 0);
        }
    }
}
