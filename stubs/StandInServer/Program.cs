// Starts the stand-in services (see ODataServer.cs) and keeps them up until the process is ended.
using System;
using System.Threading;

namespace StandInServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:10002/";
            new ODataServer(prefix).Start();
            Console.WriteLine("Stand-in table and data services listening on " + prefix);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
