// A stand-in for SQL Server, not a database: it speaks just enough TDS for System.Data.SqlClient to
// log in and run commands, answers each command with one row affected, and keeps and prints the
// text of each request (decoded as UTF-16) so that a run or a test can see what was written.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Stubs
{
    public class SqlServerStandIn
    {
        public readonly List<string> Requests = new List<string>();

        public SqlServerStandIn(int port)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Start(() =>
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    Start(() => Serve(client.GetStream()));
                }
            });
        }

        static void Start(ThreadStart work)
        {
            new Thread(work) { IsBackground = true }.Start();
        }

        // Reads one message at a time, packet by packet, and answers it.
        void Serve(NetworkStream stream)
        {
            byte[] header = new byte[8];
            MemoryStream message = new MemoryStream();
            while (Read(stream, header))
            {
                byte[] packet = new byte[(header[2] << 8 | header[3]) - 8];
                Read(stream, packet);
                message.Write(packet, 0, packet.Length);
                if ((header[1] & 1) == 0)
                {
                    continue;
                }
                byte[] payload = message.ToArray();
                message.SetLength(0);

                if (header[0] == 0x12)
                {
                    // PRELOGIN: version 14.0, encryption not supported
                    Send(stream, new byte[] { 0, 0, 11, 0, 6, 1, 0, 17, 0, 1, 0xFF, 14, 0, 0, 0, 0, 0, 2 });
                }
                else if (header[0] == 0x10)
                {
                    // LOGIN7: LOGINACK for TDS 7.4, the collation (Latin1, code page 1252), DONE
                    byte[] name = Encoding.Unicode.GetBytes("stand-in");
                    Send(stream, new byte[] { 0xAD, (byte)(10 + name.Length), 0, 1, 0x74, 0, 0, 4, (byte)(name.Length / 2) }
                        .Concat(name).Concat(new byte[] { 14, 0, 0, 0 })
                        .Concat(new byte[] { 0xE3, 8, 0, 7, 5, 0x09, 0x04, 0xD0, 0x00, 0x34, 0 })
                        .Concat(Done(0, 0)).ToArray());
                }
                else
                {
                    // A batch or RPC: strings may start at either byte, so both alignments are kept.
                    string text = Encoding.Unicode.GetString(payload) + Environment.NewLine + Encoding.Unicode.GetString(payload, 1, payload.Length - 1);
                    lock (Requests)
                    {
                        Requests.Add(text);
                    }
                    Console.WriteLine(text);
                    Send(stream, Done(0x10, 1));
                }
            }
        }

        // DONE: status, current command, then the row count in eight bytes.
        static byte[] Done(ushort status, long rows)
        {
            return new byte[] { 0xFD }.Concat(BitConverter.GetBytes(status)).Concat(new byte[2]).Concat(BitConverter.GetBytes(rows)).ToArray();
        }

        // One tabular-result packet, the last of its message.
        static void Send(Stream stream, byte[] payload)
        {
            int length = payload.Length + 8;
            byte[] packet = new byte[] { 4, 1, (byte)(length >> 8), (byte)length, 0, 0, 1, 0 }.Concat(payload).ToArray();
            stream.Write(packet, 0, packet.Length);
        }

        static bool Read(Stream stream, byte[] buffer)
        {
            int done = 0;
            int read = 1;
            while (done < buffer.Length && (read = stream.Read(buffer, done, buffer.Length - done)) > 0)
            {
                done += read;
            }
            return done == buffer.Length;
        }
    }
}
