// Stand-in for Gmail's SMTP server (smtp.gmail.com): a small SMTP server on 127.0.0.1 that
// advertises AUTH XOAUTH2 and accepts (235) only the user and access token it was started with,
// refusing (535) any other.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Stubs.Smtp
{
    public sealed class XOAuth2SmtpServer : IDisposable
    {
        /// <summary>
        /// Listens in plain text on a free loopback port, unlike smtp.gmail.com, which serves fixed
        /// ports over TLS.
        /// </summary>
        readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        readonly string expected;

        public XOAuth2SmtpServer(string user, string accessToken)
        {
            expected = "user=" + user + "\u0001auth=Bearer " + accessToken + "\u0001\u0001";
            listener.Start();
            new Thread(serve) { IsBackground = true }.Start();
        }

        public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

        void serve()
        {
            try
            {
                while (true)
                    using (var client = listener.AcceptTcpClient())
                        session(client.GetStream());
            }
            catch (Exception) { /* listener stopped */ }
        }

        void session(Stream stream)
        {
            var reader = new StreamReader(stream, Encoding.ASCII);
            var writer = new StreamWriter(stream, Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true };
            writer.WriteLine("220 127.0.0.1 ESMTP");
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                var parts = line.Split(' ');
                var verb = parts[0].ToUpperInvariant();
                // EHLO offers no STARTTLS and AUTH is taken without TLS, while Gmail requires
                // STARTTLS before AUTH on port 587.
                if (verb == "EHLO")
                    writer.Write("250-127.0.0.1\r\n250 AUTH XOAUTH2\r\n");
                else if (verb == "AUTH" && parts.Length > 1 && parts[1].ToUpperInvariant() == "XOAUTH2")
                {
                    var response = parts.Length > 2 ? parts[2] : readContinuation(reader, writer);
                    writer.WriteLine(decode(response) == expected ? "235 2.7.0 Accepted" : "535 5.7.8 Username and Password not accepted");
                }
                else if (verb == "QUIT")
                {
                    writer.WriteLine("221 2.0.0 Bye");
                    return;
                }
                else writer.WriteLine(verb == "NOOP" || verb == "RSET" ? "250 2.0.0 OK" : "502 5.5.1 Unrecognized command");
            }
        }

        static string readContinuation(StreamReader reader, StreamWriter writer)
        {
            writer.WriteLine("334 ");
            return reader.ReadLine() ?? "";
        }

        static string decode(string base64)
        {
            try { return Encoding.UTF8.GetString(Convert.FromBase64String(base64)); }
            catch (FormatException) { return null; }
        }

        public void Dispose() => listener.Stop();
    }
}
