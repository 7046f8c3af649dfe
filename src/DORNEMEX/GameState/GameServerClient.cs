using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;
using WebAPI;

namespace DORNEMEX.GameState
{
    /// <summary>
    /// The game's socket to its game server: one JSON request a line, answered by one JSON line
    /// with the request's id. Answers are read on a thread of their own; each request hands back
    /// a result that the game polls. When the socket closes, every request still waiting fails.
    /// </summary>
    public class GameServerClient
    {
        public const string CONNECTION_LOST = "Lost the connection to the game server.";

        private readonly object m_lock = new object();
        private readonly Dictionary<int, WWWResult> m_pending = new Dictionary<int, WWWResult>();
        private TcpClient m_tcp;
        private StreamWriter m_writer;
        private int m_next_id = 1;
        private bool m_open;

        /// <summary>
        /// Done once the socket is open, or failed when the server cannot be reached.
        /// </summary>
        public IWWWResult Connect(string host, int port)
        {
            WWWResult result = new WWWResult();
            m_tcp = new TcpClient();
            m_tcp.ConnectAsync(host, port).ContinueWith(t =>
            {
                if (t.IsFaulted || !m_tcp.Connected)
                {
                    result.Fail("Cannot reach the game server at " + host + ":" + port + ".");
                    return;
                }

                NetworkStream stream = m_tcp.GetStream();
                lock (m_lock)
                {
                    m_writer = new StreamWriter(stream, new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" };
                    m_open = true;
                }
                new Thread(() => read_loop(stream)) { IsBackground = true, Name = "GameServerClient" }.Start();
                result.Complete(string.Empty);
            });
            return result;
        }

        public bool IsOpen()
        {
            lock (m_lock)
            {
                return m_open;
            }
        }

        /// <summary>
        /// Sends the request with the operation op; the answer's text is its JSON line.
        /// </summary>
        public IWWWResult Request(string op, JObject args)
        {
            WWWResult result = new WWWResult();
            lock (m_lock)
            {
                if (!m_open)
                {
                    result.Fail(CONNECTION_LOST);
                    return result;
                }

                int id = m_next_id++;
                JObject request = args == null ? new JObject() : (JObject)args.DeepClone();
                request["id"] = id;
                request["op"] = op;
                m_pending[id] = result;
                try
                {
                    m_writer.WriteLine(request.ToString(Newtonsoft.Json.Formatting.None));
                }
                catch (Exception)
                {
                    close_locked();
                }
            }

            return result;
        }

        public void Close()
        {
            lock (m_lock)
            {
                close_locked();
            }
        }

        private void close_locked()
        {
            if (m_tcp != null)
            {
                m_tcp.Close();
            }
            m_open = false;
            foreach (WWWResult r in m_pending.Values)
            {
                r.Fail(CONNECTION_LOST);
            }
            m_pending.Clear();
        }

        private void read_loop(NetworkStream stream)
        {
            try
            {
                StreamReader reader = new StreamReader(stream, new UTF8Encoding(false));
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    JObject answer = JObject.Parse(line);
                    int id = (int)answer["id"];
                    WWWResult r;
                    lock (m_lock)
                    {
                        if (m_pending.TryGetValue(id, out r))
                        {
                            m_pending.Remove(id);
                        }
                    }
                    if (r != null)
                    {
                        r.Complete(line);
                    }
                }
            }
            catch (Exception)
            {
            }

            Close();
        }
    }
}
