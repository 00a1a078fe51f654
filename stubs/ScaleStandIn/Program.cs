// Stand-in for the shop scales (no device here): starts the loopback scale listeners named on
// the command line and runs until it is stopped.
//   mono ScaleStandIn.exe --tcp 20304        a CL5000J scale (binary frames over TCP)
//   mono ScaleStandIn.exe --http 8080        an 8000 scale (JSON over HTTP)
using System;
using System.Collections.Generic;
using System.Threading;

namespace ScaleStandIn
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            List<Action> stops = new List<Action>();
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                int nPort;
                if (!int.TryParse(args[i + 1], out nPort))
                {
                    Console.Error.WriteLine("bad port: " + args[i + 1]);
                    return 2;
                }
                switch (args[i])
                {
                    case "--tcp":
                        Cl5kJrScale scale = new Cl5kJrScale();
                        scale.Start(nPort);
                        stops.Add(scale.Stop);
                        Console.WriteLine("CL5000J scale on 127.0.0.1:{0}", scale.Port);
                        break;
                    case "--http":
                        HttpScale httpScale = new HttpScale();
                        httpScale.Start(nPort);
                        stops.Add(httpScale.Stop);
                        Console.WriteLine("8000 scale on http://127.0.0.1:{0}/", httpScale.Port);
                        break;
                    default:
                        Console.Error.WriteLine("unknown option: " + args[i]);
                        return 2;
                }
            }
            if (stops.Count == 0)
            {
                Console.Error.WriteLine("usage: ScaleStandIn.exe [--tcp <port>] [--http <port>]");
                return 2;
            }

            ManualResetEvent quit = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; quit.Set(); };
            quit.WaitOne();
            foreach (Action stop in stops) stop();
            return 0;
        }
    }
}
