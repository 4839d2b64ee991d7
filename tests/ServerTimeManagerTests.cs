/*
 * Checks how ServerTimeManager reads the current time from an HTTP server. One test covers the
 * fetch the game makes at its start; the other uses a one-shot local server whose reply has no
 * Date header. StartListener points the static client at a loopback port and clears the stored
 * time, so ServeOnce's single reply is the only source in that test.
 */
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.MainManagers;
using RestSharp;
using UnityEngine;
using Xunit;

namespace Tests
{
    [Collection("Engine")]
    public class ServerTimeManagerTests
    {
        /// <summary>
        /// Answers exactly one HTTP request. It reads request lines up to the blank line that ends
        /// the headers, then replies 200 with the given headers, which must each end in CRLF, an
        /// empty body and a closed connection.
        /// </summary>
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
            // Port 0 lets the system pick a free port, which is read back from LocalEndpoint.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            ServerTimeManager.Client = new RestClient("http://127.0.0.1:" + ((IPEndPoint) listener.LocalEndpoint).Port + "/");
            ServerTimeManager.CurrentServerTime = null;
            return listener;
        }

        /// <summary>
        /// The game asks the host's time server at its start, here on a device set to the Thai
        /// calendar; a new game keeps that time as the first launch.
        /// </summary>
        [Fact]
        public void TheGameTakesTheServerTimeAtItsStartAndANewGameKeepsItAsTheFirstLaunch()
        {
            GameManager game;
            var culture = CultureInfo.CurrentCulture;
            // Under th-TH the default calendar is the Thai Buddhist one, so dates formatted during
            // the start use it; the old culture is restored once the time has arrived.
            CultureInfo.CurrentCulture = new CultureInfo("th-TH");
            var menu = TestGame.StartToMainMenu(out game);
            Assert.True(SpinWait.SpinUntil(() => ServerTimeManager.CurrentServerTime != null, 5000));
            CultureInfo.CurrentCulture = culture;
            // Sets the last launch two hours back, in the restored culture's format, for the new
            // game to read.
            PlayerPrefs.SetString("LastLaunchTime", DateTime.Now.AddHours(-2).ToString());
            TestGame.StartNewGame(game, menu);

            Assert.InRange((DateTime.Now - ServerTimeManager.CurrentServerTime.Value).TotalSeconds, 0, 10);
            Assert.InRange(ServerTimeManager.GetTimeSpanFromLastLaunch().Value.TotalHours, 1.99, 2.01);
            // A new game stores the server time as its first launch, so the span from the first
            // launch is zero.
            Assert.Equal(ServerTimeManager.CurrentServerTime.ToString(), PlayerPrefs.GetString("FirstLaunchTime"));
            Assert.Equal(TimeSpan.Zero, ServerTimeManager.GetTimeSpanFromFirstLaunch());
        }

        /// <summary>
        /// The time fetch of an earlier test's game is first given its whole timeout to land or
        /// fail.
        /// </summary>
        [Fact]
        public void ResponseWithoutDateHeaderLeavesTimeUnset()
        {
            TestGame.ResetEngine();
            Thread.Sleep(ServerTimeManager.Client.Timeout + 500);
            var listener = StartListener();
            var served = ServeOnce(listener, "Server: test\r\n");

            ServerTimeManager.GetServerTimeAsync();
            Assert.True(SpinWait.SpinUntil(() => served.IsCompleted, 5000));
            // Half a second after the reply is sent gives the client time to handle it before the
            // asserts.
            Thread.Sleep(500);
            listener.Stop();

            // Without a Date header no time is set, so the span from the last launch has nothing
            // to count from.
            Assert.Null(ServerTimeManager.CurrentServerTime);
            Assert.Null(ServerTimeManager.GetTimeSpanFromLastLaunch());
        }
    }
}
