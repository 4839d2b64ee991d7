using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Assets.Scripts.Controllers.MainManagers;
using RestSharp;
using UnityEngine;
using Xunit;

namespace Tests
{
    [Collection("Engine")]
    public class ServerTimeManagerTests
    {
        private static Task ServeOnce(TcpListener listener, string headers)
        {
            return Task.Run(() =>
            {
                using (var client = listener.AcceptTcpClient())
                using (var stream = client.GetStream())
                {
                    var reader = new StreamReader(stream, Encoding.ASCII);
                    string line;
                    while (!string.IsNullOrEmpty(line = reader.ReadLine()))
                    {
                    }
                    var response = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\n" + headers + "Content-Length: 0\r\nConnection: close\r\n\r\n");
                    stream.Write(response, 0, response.Length);
                }
            });
        }

        private static TcpListener StartListener()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            ServerTimeManager.Client = new RestClient("http://127.0.0.1:" + ((IPEndPoint) listener.LocalEndpoint).Port + "/");
            ServerTimeManager.CurrentServerTime = null;
            return listener;
        }

        [Fact]
        public void DateHeaderSetsServerTimeAndTheLaunchSpans()
        {
            TestGame.ResetEngine();
            var serverTime = DateTime.Parse("Tue, 15 Dec 2026 10:00:00 GMT");
            PlayerPrefs.SetString("LastLaunchTime", serverTime.AddHours(-2).ToString());
            var listener = StartListener();
            var served = ServeOnce(listener, "Date: Tue, 15 Dec 2026 10:00:00 GMT\r\n");

            ServerTimeManager.GetServerTimeAsync();
            for (var i = 0; i < 100 && ServerTimeManager.CurrentServerTime == null; i++)
            {
                Thread.Sleep(50);
            }
            listener.Stop();

            Assert.True(served.IsCompleted);
            Assert.Equal(serverTime, ServerTimeManager.CurrentServerTime);
            Assert.Equal(TimeSpan.FromHours(2), ServerTimeManager.GetTimeSpanFromLastLaunch());
            ServerTimeManager.SetFirstLaunchTime();
            Assert.Equal(TimeSpan.Zero, ServerTimeManager.GetTimeSpanFromFirstLaunch());
        }

        [Fact]
        public void ResponseWithoutDateHeaderLeavesTimeUnset()
        {
            TestGame.ResetEngine();
            var listener = StartListener();
            var served = ServeOnce(listener, "Server: test\r\n");

            ServerTimeManager.GetServerTimeAsync();
            Assert.True(SpinWait.SpinUntil(() => served.IsCompleted, 5000));
            Thread.Sleep(500);
            listener.Stop();

            Assert.Null(ServerTimeManager.CurrentServerTime);
            Assert.Null(ServerTimeManager.GetTimeSpanFromLastLaunch());
        }
    }
}
