// Stand-in for the web server whose Date header gives ServerTimeManager the server time (www.google.com in the code): a local HTTP server answering every request with the current time.
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Stubs.TimeServer
{
    public static class TimeServer
    {
        private static string _url;

        /// <summary>Starts the server on 127.0.0.1 at a free port the first time; returns its address.</summary>
        public static string Start()
        {
            if (_url == null)
            {
                var listener = new TcpListener(IPAddress.Loopback, 0);
                listener.Start();
                new Thread(() => Serve(listener)) { IsBackground = true }.Start();
                _url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/";
            }
            return _url;
        }

        private static void Serve(TcpListener listener)
        {
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                ThreadPool.QueueUserWorkItem(_ => Answer(client));
            }
        }

        /// <summary>
        /// Reads the request's head and answers 200 with an empty body and the Date header; a
        /// client that goes away first gets nothing.
        /// </summary>
        private static void Answer(TcpClient client)
        {
            try
            {
                using (client)
                using (NetworkStream stream = client.GetStream())
                {
                    var reader = new StreamReader(stream, Encoding.ASCII);
                    string line;
                    while (!string.IsNullOrEmpty(line = reader.ReadLine()))
                    {
                    }
                    byte[] response = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nDate: " + DateTime.UtcNow.ToString("r", CultureInfo.InvariantCulture)
                        + "\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
                    stream.Write(response, 0, response.Length);
                }
            }
            catch (IOException)
            {
            }
        }
    }
}
