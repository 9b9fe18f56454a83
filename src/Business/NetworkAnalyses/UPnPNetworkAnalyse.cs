/*
 * Finds UPnP media renderers with SSDP. StartBroadcast clears the results and sends an M-SEARCH
 * for MediaRenderer devices to the configured discovery address on port 1900. ServerLookup is
 * armed once by the constructor and re-armed as each datagram arrives. It reads a reply's LOCATION
 * header, downloads that device description over HTTP and parses it as XML. Devices with one fixed
 * model name are added, with their address packed into a uint by CleanLocation; PlayerDiscovered
 * returns a copy.
 */
using Assets.Scripts.Business.Results;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Serialization;

namespace Assets.Scripts.Business.NetworkAnalyses
{

    public class UPnPNetworkAnalyse
    {
        protected readonly IPAddress _address;
        protected readonly UdpClient _udpClient;
        protected IPEndPoint _ipBroadcastPoint;
        protected IPEndPoint _ipClientPoint;
        private readonly object _lock = new object();
        private readonly List<Player4KInfoResult> _playerDiscovered = new List<Player4KInfoResult>();

        public UPnPNetworkAnalyse()
        {
            // 1900 is the standard SSDP port. It is the destination port and appears in the HOST
            // header, while the client itself binds below to a port the system picks.
            Port = 1900;

            try
            {
                _udpClient = new UdpClient(new IPEndPoint(IPAddress.Any, 0)) { DontFragment = true };
                _address = IPAddress.Parse("239.255.255.250");
                // Joined and receiving once, so a rescan neither joins again (which would throw)
                // nor starts a second receive. Receiving starts before the search goes out, so
                // early replies are not lost.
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
                return _playerDiscovered.ToArray();
            }
        }

        public int Port { get; private set; }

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

                // The destination comes from Configuration.DiscoveryAddress, while the HOST header
                // always names _address. A setting that is not an IP address makes Parse throw,
                // and the exception is logged.
                _ipBroadcastPoint = new IPEndPoint(IPAddress.Parse(RenvetecBusiness.Instance.Configuration.DiscoveryAddress), Port);

                byte[] sendBytes = GetSearchDeviceRequest(_address, Port, "MediaRenderer");
                _udpClient.Send(sendBytes, sendBytes.Length, _ipBroadcastPoint);
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
            }

        }

        private byte[] GetSearchDeviceRequest(IPAddress destination, int port, string deviceType)
        {
            string req = "M-SEARCH * HTTP/1.1\r\n" +
                         $"HOST: {destination}:{port}\r\n" +
                         "ST: urn:schemas-upnp-org:device:" + deviceType + ":1\r\n" +
                         "MAN: \"ssdp:discover\"\r\n" +
                         "MX: 3\r\n\r\n";
            return Encoding.UTF8.GetBytes(req);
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
                message = Encoding.ASCII.GetString(responseBytes);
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
                // Re-armed before parsing, so the next datagram is received while this one's
                // description is fetched. Callbacks can therefore overlap. A closed client is not
                // re-armed.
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
                // After \r\n is folded into \n, the reply is split into lines. Each line is tested
                // against both patterns, and a later match overwrites an earlier one. Matching is
                // case-sensitive, so only upper-case header names are found.
                message = message.Replace("\r\n", "\n");

                string[] messages = message.Split('\n');

                var notification = new UPnPDeviceNotificationResult();

                foreach (var s in messages)
                {
                    Match m = Regex.Match(s, ".*LOCATION: (.+)");
                    if (m.Success)
                        notification.Location = m.Result("$1");

                    m = Regex.Match(s, ".*USN: (.+)");
                    if (m.Success)
                        notification.USN = m.Result("$1");
                }

                // The lock is held across the HTTP request, so overlapping callbacks fetch
                // descriptions one at a time. A StartBroadcast waits at Clear until the current
                // fetch ends.
                lock (_lock)
                {
                    try
                    {
                        // With no LOCATION line, Location is still null here and WebRequest.Create
                        // throws. The catch below logs it, so the reply is skipped.
                        var request = (HttpWebRequest)WebRequest.Create(notification.Location);

                        var response = (HttpWebResponse)request.GetResponse();

                        using (var reader = new StreamReader(response.GetResponseStream()))
                        {
                            XmlSerializer xmlSerializer = new XmlSerializer(typeof(Device));
                            // DTDs are skipped and no resolver is set, so parsing fetches no
                            // external DTD or entity.
                            XmlReaderSettings xmlSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
                            using (XmlReader xmlReader = XmlReader.Create(reader, xmlSettings))
                            {
                                string urlBase = null;
                                while (xmlReader.Read())
                                {
                                    if (xmlReader.Name == "URLBase")
                                        urlBase = xmlReader.ReadElementContentAsString();

                                    if (xmlReader.Name == "device")
                                    {
                                        var device = (Device)xmlSerializer.Deserialize(xmlReader.ReadSubtree());
                                        device.URLBase = urlBase ?? notification.Location;

                                        if (device.ModelName == "Realtek DLNA DMR")
                                        {
                                            // There is no duplicate check, so a device that
                                            // answers twice in a scan is listed twice.
                                            _playerDiscovered.Add(new Player4KInfoResult() { Ip = CleanLocation(device.URLBase), Name = device.FriendlyName });
                                        }
                                    }
                                }
                            }
                        }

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
        }


        private uint CleanLocation(string urlBase)
        {
            Match m = Regex.Match(urlBase, @"http:\/\/(.*):");
            if (m.Success)
            {
                var ip = IPAddress.Parse(m.Result("$1"));

                return BitConverter.ToUInt32(ip.GetAddressBytes(), 0);
            }

            return 0;
        }
    }
}
