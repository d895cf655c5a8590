// Starts the OSC camera stand-in (Camera) at the address given with --urls (http://127.0.0.1:5090/ if none) until
// Ctrl+C; the program finds it through the PROGRAM_CAMERA_GATEWAY setting (127.0.0.1:PORT).
using System;
using System.Threading;

namespace OSCCamera
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var urls = Array.IndexOf(args, "--urls") is var i and >= 0 && i + 1 < args.Length ? args[i + 1] : "http://127.0.0.1:5090/";
            using var camera = new Camera(new Uri(urls.TrimEnd('/') + "/"));
            Console.WriteLine($"Now listening on: {camera.Address}");
            var stop = new ManualResetEventSlim();
            Console.CancelKeyPress += (_, e) =>
            {
                e.Cancel = true;
                stop.Set();
            };
            stop.Wait();
        }
    }
}
