// Plain stand-in for the networked music player device: command line.
// dotnet run --project stubs/Player -- <music folder> [--ip 127.0.0.1] [--name "Player"] [--remote 127.0.0.1]
//     [--version 1.0.18] [--required 1.0.18] [--login renvetec] [--password music]
using System;
using System.Net;
using System.Threading;

namespace Stubs.Player
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length == 0 || args.Length % 2 == 0)
            {
                Console.Error.WriteLine("usage: Player <music folder> [--ip 127.0.0.1] [--name Player] [--remote 127.0.0.1] [--version 1.0.18] [--required 1.0.18] [--login renvetec] [--password music]");
                return 2;
            }
            var player = new PlayerStandIn(args[0]) { Log = Console.WriteLine };
            for (var i = 1; i < args.Length; i += 2)
            {
                var value = args[i + 1];
                switch (args[i])
                {
                    case "--ip": player.Address = IPAddress.Parse(value); break;
                    case "--name": player.Name = value; break;
                    case "--remote": player.RemoteAddress = IPAddress.Parse(value); break;
                    case "--version": player.ServerVersion = value; break;
                    case "--required": player.UnityVersionRequired = value; break;
                    case "--login": player.Login = value; break;
                    case "--password": player.Password = value; break;
                    default:
                        Console.Error.WriteLine("unknown option " + args[i]);
                        return 2;
                }
            }
            var quit = new ManualResetEventSlim();
            Console.CancelKeyPress += (sender, e) =>
            {
                e.Cancel = true;
                quit.Set();
            };
            using (player)
            {
                player.Start();
                Console.WriteLine($"Player stand-in \"{player.Name}\" on {player.Address} serving {player.MusicFolder}; states to {player.RemoteAddress}:{PlayerStandIn.StatePort}");
                quit.Wait();
            }
            return 0;
        }
    }
}
