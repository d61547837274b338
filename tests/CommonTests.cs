using System;
using System.Configuration;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Manager.Core.Helpers;
using Xunit;

namespace Manager.Core.Tests
{
    public class CommonTests : IDisposable
    {
        private readonly TcpListener _server =
            new TcpListener(IPAddress.Loopback, new Uri(ConfigurationManager.AppSettings["UpdateURL"]).Port);

        public CommonTests()
        {
            _server.Start();
        }

        public void Dispose()
        {
            _server.Stop();
        }

        [Fact]
        public void AServerThatAnswersWithAnyStatusIsAConnection()
        {
            Task.Run(() =>
            {
                using (var client = _server.AcceptTcpClient())
                {
                    var stream = client.GetStream();
                    stream.Read(new byte[4096], 0, 4096);
                    var answer = Encoding.ASCII.GetBytes("HTTP/1.1 404 Not Found\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
                    stream.Write(answer, 0, answer.Length);
                }
            });

            Assert.True(Common.CheckInternetConnection(5));
        }

        [Fact]
        public void AServerThatDoesNotAnswerInTimeIsNone()
        {
            Assert.False(Common.CheckInternetConnection(1));
        }
    }
}
