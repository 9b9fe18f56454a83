/*
 * Finds servers on the local network by UDP. StartBroadcast empties the result list and sends a
 * fixed ASCII datagram to the broadcast address on Port. ServerLookup is armed once by the
 * constructor and re-armed after each datagram; it turns every JSON reply into an IpInfoResult.
 * The list is written under _lock and read through ServersIP as a copy, and Close stops the cycle.
 * IsCompatible is a separate static check that compares version strings from such a reply with
 * this device's own.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Assets.Scripts.Business.Results;
using JsonFx.Json;
using Renvetec.Api.Common.UdpMessage;

namespace Assets.Scripts.Business
{
    public class NetworkAnalyse
    {
        private readonly IPAddress _address;
        private readonly UdpClient _udpClient;
        private readonly object _lock = new object();
        private IPEndPoint _ipBroadcastPoint;
        private IPEndPoint _ipClientPoint;
        /// <summary>
        /// Written only under _lock, because ServerLookup runs on a callback thread while
        /// StartBroadcast may clear the list.
        /// </summary>
        private readonly List<IpInfoResult> _serversIP = new List<IpInfoResult>();

        public NetworkAnalyse(int port)
        {
            Port = port;

            // If the client cannot be made, the fields stay null and later calls only log the
            // resulting exception. The group is joined and receiving started once here, so a rescan
            // neither joins again (which would throw) nor starts a second receive.
            try
            {
                _udpClient = new UdpClient { DontFragment = true };
                _address = IPAddress.Parse("224.224.0.0");
                _udpClient.JoinMulticastGroup(_address);
                _udpClient.BeginReceive(ServerLookup, null);
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
            }
        }


        public IpInfoResult[] ServersIP
        {
            get
            {
                return _serversIP.ToArray();
            }
            
        }
        public int Port { get; private set; }

        public void StartBroadcast()
        {
            try
            {
                lock (_lock)
                {
                    // Each scan starts from an empty list. Any reply received after this point is
                    // added, whichever send it answers.
                    _serversIP.Clear();
                }
                _udpClient.MulticastLoopback = true;
                _udpClient.EnableBroadcast = true;

                _ipBroadcastPoint = new IPEndPoint(IPAddress.Broadcast, Port);

                byte[] sendBytes = Encoding.ASCII.GetBytes("Renvetec Unity Client");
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
                // Ends discovery: the pending receive then completes with ObjectDisposedException
                // and is not re-armed, and a later StartBroadcast only logs the failed send.
                _udpClient.Close();
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
            }
        }

        /// <summary>
        /// Checks the remote side first. If DeviceVersion.Version is below
        /// personalVersionRequiredForTarget, it returns UpdateRemoteNeeded even when the player is
        /// also outdated. Otherwise a targetVersion below DeviceVersion.PlayerVersionRequired gives
        /// UpdatePlayerNeeded. Example: self 1.4 with required 1.5 gives UpdateRemoteNeeded; self
        /// 1.5, target 2.0 and player required 2.1 give UpdatePlayerNeeded. A null argument also
        /// gives UpdatePlayerNeeded. A malformed string makes the Version constructor throw, and
        /// that is not caught here.
        /// </summary>
        public static Compatibility IsCompatible(string targetVersion, string personalVersionRequiredForTarget)
        {
            if (personalVersionRequiredForTarget == null || targetVersion == null)
                return Compatibility.UpdatePlayerNeeded;

            var tVersion = new Version(targetVersion);
            var selfVersion = new Version(DeviceVersion.Version);
            var playerVersionRequired = new Version(DeviceVersion.PlayerVersionRequired);
            var personalVersionRequired = new Version(personalVersionRequiredForTarget);

            if (selfVersion < personalVersionRequired)
                return Compatibility.UpdateRemoteNeeded;

            if (tVersion < playerVersionRequired)
                return Compatibility.UpdatePlayerNeeded;

            return Compatibility.Ok;
        }




        /// <summary>
        /// Each datagram is one JSON reply. A bad reply is logged and skipped, and receiving is
        /// re-armed in finally unless the client is closed. A server that answers twice is listed
        /// twice.
        /// </summary>
        private void ServerLookup(IAsyncResult ar)
        {
            try
            {
                lock (_lock)
                {
                    // EndReceive stores the sender in _ipClientPoint, and that address, not
                    // anything in the JSON, becomes the result's Ip.
                    byte[] responseBytes = _udpClient.EndReceive(ar, ref _ipClientPoint);
                    string message = Encoding.ASCII.GetString(responseBytes);
                    try
                    {
                        var serverInfo = JsonReader.Deserialize<ServerInfo>(message);

                        // When the reply's Port is 0, the broadcast port is used instead, e.g. a
                        // Port 0 reply to a scan on 5000 is recorded with 5000. The version
                        // strings are kept for IsCompatible.
                        IpInfoResult value = new IpInfoResult
                        {
                            ServerVersion = serverInfo.Version,
                            UnityVersionRequired = serverInfo.UnityVersionRequired,
                            Ip = _ipClientPoint.Address.ToString(),
                            Port = serverInfo.Port != 0 ? serverInfo.Port : Port,
                            Name = serverInfo.Name,
                            ServerRuntimeType = serverInfo.ServerRuntimeType
                        };

                        _serversIP.Add(value);
                        Debug.Log("Server: " + serverInfo.Name);
                    }
                    catch (Exception ex)
                    {
                        Debug.LogException(ex);
                    }
                }
            }
            catch (ObjectDisposedException)
            {
            }

            catch (Exception ex)
            {
                Debug.LogException(ex);
            }
            finally
            {
                try
                {
                    _udpClient.BeginReceive(ServerLookup, null);
                }
                catch (ObjectDisposedException)
                {
                }
            }
        }
    }


}
