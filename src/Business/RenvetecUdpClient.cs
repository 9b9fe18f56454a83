/*
 * Receives UDP datagrams on port 8991 and turns those from the selected player into typed objects
 * for OnReceiveMessage. StartListening replaces any open client and starts an asynchronous
 * receive. WaitMessage re-arms the receive for each datagram, drops any whose sender address
 * differs from RenvetecHttpClient.selectedPlayer.CleanIp, and decodes the rest as UTF-8.
 * UnserializeMessage splits the "TypeName;json" text, finds the type under UDPNameSpace in the
 * executing assembly and deserializes it with JsonFx. Failures are logged rather than thrown.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using JsonFx.Json;

namespace Assets.Scripts.Business
{
    public class RenvetecUdpClient
    {
        /// <summary>
        /// Must match the port RenvetecUdpServer sends to.
        /// </summary>
        private readonly int _listenPort = 8991;

        private UdpClient _udpClient;

        /// <summary>
        /// Starts as a no-op delegate, so Invoke has a target before any handler is assigned.
        /// </summary>
        public Action<object> OnReceiveMessage = (object a) => { };

        public static string UDPNameSpace = "Assets.Scripts.Business.UDPMessages";

        public bool IsListening
        {
            get
            {
                try
                {
                    // Each check guards the next one, and any exception while probing also reads
                    // as not listening.
                    if (_udpClient == null) return false;
                    if (_udpClient.Client == null) return false;
                    if (!_udpClient.Client.IsBound) return false;

                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        public void StartListening()
        {
            // Closing first lets a second call bind the port again instead of clashing with the
            // client this object still holds.
            CloseIfPossible();

            try
            {
                _udpClient = new UdpClient(_listenPort);

                _udpClient.BeginReceive(WaitMessage, _udpClient);
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
                CloseIfPossible();
            }
        }

        private void CloseIfPossible()
        {
            try
            {
                if (_udpClient != null)
                    _udpClient.Close();
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
            }
            finally
            {
                _udpClient = null;
            }
        }

        /// <summary>
        /// Runs on a thread-pool callback rather than Unity's main thread, so OnReceiveMessage
        /// handlers also run off the main thread. It works on the client the receive was started
        /// on, which StartListening may have replaced since.
        /// </summary>
        private void WaitMessage(IAsyncResult ar)
        {
            var udpClient = (UdpClient)ar.AsyncState;
            try
            {
                IPEndPoint ipEndPoint = null;

                byte[] receivedMessage = udpClient.EndReceive(ar, ref ipEndPoint);
                // Re-armed before the sender filter, so datagrams that are ignored still keep the
                // receive loop going.
                udpClient.BeginReceive(WaitMessage, udpClient);

                if (RenvetecHttpClient.selectedPlayer == null)
                    return;

                if (ipEndPoint.Address.ToString() != RenvetecHttpClient.selectedPlayer.CleanIp)
                    return;

                var messageString = Encoding.UTF8.GetString(receivedMessage);
                UnserializeMessage(messageString);
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
                // Any failure here, including EndReceive on a closed client, drops that client if it
                // is still the current one; StartListening must be called again to resume.
                if (udpClient == _udpClient)
                    CloseIfPossible();
            }
        }

        private void UnserializeMessage(string receivedMessage)
        {
            try
            {
                // A message with no ';' makes IndexOf return -1 and Substring throw, and the catch
                // below logs it. For "Foo;{}", type is "Foo" and message is "{}".
                var type = receivedMessage.Substring(0, receivedMessage.IndexOf(';'));
                var message = receivedMessage.Substring(receivedMessage.IndexOf(';') + 1);

                var messageType = System.Reflection.Assembly.GetExecutingAssembly().GetType(UDPNameSpace + "." + type);
                var messageObject = JsonReader.Deserialize(message, messageType);

                OnReceiveMessage.Invoke(messageObject);
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
            }
        }
    }
}
