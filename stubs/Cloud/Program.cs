// Plain stand-in for the maker's cloud (sign-in and update service): command line. The app reaches it through
// http_proxy=http://127.0.0.1:<port> (with no_proxy=127.0.0.1 so that the player stays direct).
// dotnet run --project stubs/Cloud -- [--port 3128] [--cloud-version 4.17]
//     [--version <application>:<platform>:<version>:<channel>]... [--account <email>:<password>]... [--splash <entry>]...
using System;
using System.Threading;
using Renvetec.Api.Common;

namespace Stubs.Cloud
{
    public static class Program
    {
        private const string Usage = "usage: Cloud [--port 3128] [--cloud-version 4.17] [--version RenvetecMusicControl:Android:1.0.19:Release]... " +
                                     "[--account <email>:<password>]... [--splash en-welcome.png]...";

        public static int Main(string[] args)
        {
            if (args.Length % 2 != 0)
            {
                Console.Error.WriteLine(Usage);
                return 2;
            }
            var cloud = new CloudStandIn { Port = 3128, Log = Console.WriteLine };
            for (var i = 0; i < args.Length; i += 2)
            {
                var value = args[i + 1];
                var parts = value.Split(':');
                switch (args[i])
                {
                    case "--port": cloud.Port = int.Parse(value); break;
                    case "--cloud-version": cloud.CloudVersion = value; break;
                    case "--version" when parts.Length == 4:
                        cloud.AddVersion(parts[0], parts[1], parts[2], (VersionChannel)Enum.Parse(typeof(VersionChannel), parts[3]));
                        break;
                    case "--account" when parts.Length == 2: cloud.AddAccount(parts[0], parts[1]); break;
                    case "--splash": cloud.Splashes.Add(value); break;
                    default:
                        Console.Error.WriteLine(Usage);
                        return 2;
                }
            }
            var quit = new ManualResetEventSlim();
            Console.CancelKeyPress += (sender, e) =>
            {
                e.Cancel = true;
                quit.Set();
            };
            using (cloud)
            {
                cloud.Start();
                Console.WriteLine($"Cloud stand-in on 127.0.0.1:{cloud.Port} (cloud {cloud.CloudVersion}); start the app with http_proxy=http://127.0.0.1:{cloud.Port} no_proxy=127.0.0.1");
                quit.Wait();
            }
            return 0;
        }
    }
}
