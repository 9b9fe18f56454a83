/*
 * Broadcasts one state object per call as a UTF-8 datagram to port 8991 on the local broadcast
 * address computed at construction. Each datagram carries the object's short type name and its
 * JSON.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using JsonFx.Json;
using UnityEngine;

namespace Assets.Scripts.Business
{
    /// <summary>
    /// Broadcasts state objects in the "TypeName;json" format that RenvetecUdpClient parses.
    /// </summary>
    public class RenvetecUdpServer
    {
        private readonly int _port = 8991;

        private readonly Socket _serverSocket;

        private IPAddress _broadcastIp;

        private IPEndPoint _ipEndPoint;

        private bool _isBusy;

        public RenvetecUdpServer()
        {
            _serverSocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            _serverSocket.EnableBroadcast = true;

            var ip = Network.player.ipAddress.Split('.');
            var broadcastIp = string.Format("{0}.{1}.{2}.255", ip[0], ip[1], ip[2]);

            _broadcastIp = IPAddress.Parse(broadcastIp);
            _ipEndPoint = new IPEndPoint(_broadcastIp, _port);
        }


        public DateTime LastMessage { get; private set; }

        public void SendState(object state)
        {
            // A call made while a send is still in progress returns at once, and that state is
            // dropped rather than queued.
            if (_isBusy) return;
            _isBusy = true;

            try
            {
                // The receiver resolves this short type name under its UDP message namespace, so
                // the class name must match on both sides.
                var messageIdentifier = state.GetType().Name + ";";

                var message = messageIdentifier + JsonWriter.Serialize(state);

                var buffer = Encoding.UTF8.GetBytes(message);
                _serverSocket.SendTo(buffer, _ipEndPoint);
                // Set only after SendTo succeeds.
                LastMessage = DateTime.UtcNow;
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
            }
            finally
            {
                _isBusy = false;
            }
        }
    }
}
