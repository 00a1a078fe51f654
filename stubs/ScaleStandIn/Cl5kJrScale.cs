// Stand-in for a CL5000J shop scale (model 5010) on its TCP port: it speaks the binary frames of
// the program's Cl5kJr codec, keeps the records it is sent and answers uploads, reports and deletes
// from what it holds. Usable in-process (new Cl5kJrScale().Start(0)) and from Program.
//
// Frame: lead, command, u32, ',', u16 length, ':', payload (length bytes), ':', BCC, CR.
// The BCC is Zaldetor.CHECKSUM.GetBccSum over the bytes from [2] up to the closing ':'.
// Leads: 'W' write/data, 'R' read, 'G' acknowledgement, 'N' refusal (code at [14]).
// Label formats: 'WA' pieces of the layout block and 'WJ' pieces of its images (see WriteLabel).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace ScaleStandIn
{
    public class Cl5kJrScale
    {
        // refusal codes, as the codec maps them (0x99 -> -89, 0xFE -> -254)
        public const byte NAK_NO_DATA = 0x99;
        public const byte NAK_BCC = 0xFE;
        public const byte NAK_UNKNOWN = 0x04;

        private const int PLU_RECORD_SIZE = 147;        // record of a 'WL' download, without the direct ingredient
        private const uint REPORT_START_TIME = 100000010;
        private const uint REPORT_RESET = 100000000;
        private const uint REPORT_DEPT_BASE = 200000000;
        private const uint REPORT_GROUP_BASE = 300000000;
        private const uint REPORT_HOUR_BASE = 400000000;

        private readonly object m_lock = new object();
        private TcpListener m_listener;
        private Thread m_acceptThread;
        private readonly List<TcpClient> m_clients = new List<TcpClient>();
        private volatile bool m_running;

        // held records
        private readonly SortedDictionary<ulong, byte[]> m_plus = new SortedDictionary<ulong, byte[]>();
        private readonly Dictionary<ulong, List<byte>> m_pluDirect = new Dictionary<ulong, List<byte>>();
        private readonly Dictionary<char, SortedDictionary<uint, byte[]>> m_records = new Dictionary<char, SortedDictionary<uint, byte[]>>();
        // label formats ('WA', by label id: the layout block) and their images ('WJ', by image id)
        private readonly Dictionary<int, byte[]> m_labels = new Dictionary<int, byte[]>();
        private readonly Dictionary<int, LabelImage> m_labelImages = new Dictionary<int, LabelImage>();

        public class LabelImage { public int Width, Height; public byte[] Data = new byte[0]; }

        // sales totals since the last report reset
        private class Totals { public int Count, Weight, Qty, Amount; }
        private readonly SortedDictionary<ulong, Totals> m_pluTotals = new SortedDictionary<ulong, Totals>();
        private readonly Dictionary<int, Totals> m_deptTotals = new Dictionary<int, Totals>();
        private readonly Dictionary<int, Totals> m_groupTotals = new Dictionary<int, Totals>();
        private readonly Dictionary<int, Totals> m_hourTotals = new Dictionary<int, Totals>();
        private DateTime m_resetTime = DateTime.Now;

        public int Port { get; private set; }

        /// <summary>Listens on 127.0.0.1:nPort (0 picks a free port, see Port).</summary>
        public void Start(int nPort)
        {
            m_listener = new TcpListener(IPAddress.Loopback, nPort);
            m_listener.Start();
            Port = ((IPEndPoint)m_listener.LocalEndpoint).Port;
            m_running = true;
            m_acceptThread = new Thread(AcceptLoop) { IsBackground = true, Name = "Cl5kJrScale" };
            m_acceptThread.Start();
        }

        public void Stop()
        {
            m_running = false;
            try { m_listener.Stop(); } catch (Exception) { }
            lock (m_clients)
            {
                foreach (TcpClient c in m_clients)
                {
                    try { c.Close(); } catch (Exception) { }
                }
                m_clients.Clear();
            }
        }

        /// <summary>
        /// A sale weighed or counted on the scale: adds to the PLU, department, group and hour
        /// totals, pricing it from the held PLU (weight in g against the price per kg, else
        /// quantity times price). Returns false when the scale holds no such PLU.
        /// </summary>
        public bool Sell(ushort nDept, uint nPlu, int nWeight, int nQty)
        {
            lock (m_lock)
            {
                byte[] rec;
                ulong key = PluKey(nDept, nPlu);
                if (!m_plus.TryGetValue(key, out rec))
                    return false;
                int nGroup = BitConverter.ToUInt16(rec, 92);
                int nPrice = (int)BitConverter.ToUInt32(rec, 113);
                int nAmount = nWeight > 0 ? (int)((long)nPrice * nWeight / 1000) : nPrice * nQty;
                foreach (Totals t in new[] { Get(m_pluTotals, key), Get(m_deptTotals, nDept), Get(m_groupTotals, nGroup), Get(m_hourTotals, DateTime.Now.Hour) })
                {
                    t.Count += 1;
                    t.Weight += nWeight;
                    t.Qty += nQty;
                    t.Amount += nAmount;
                }
                return true;
            }
        }

        /// <summary>The layout block held for label nId (null when none was sent).</summary>
        public byte[] GetLabel(int nId)
        {
            lock (m_lock)
            {
                byte[] data;
                return m_labels.TryGetValue(nId, out data) ? (byte[])data.Clone() : null;
            }
        }

        /// <summary>The label image held under nId (null when none was sent).</summary>
        public LabelImage GetLabelImage(int nId)
        {
            lock (m_lock)
            {
                LabelImage image;
                return m_labelImages.TryGetValue(nId, out image) ? image : null;
            }
        }

        #region connection
        private void AcceptLoop()
        {
            while (m_running)
            {
                TcpClient client;
                try
                {
                    client = m_listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    break;
                }
                lock (m_clients) m_clients.Add(client);
                Thread t = new Thread(() => Serve(client)) { IsBackground = true, Name = "Cl5kJrScale client" };
                t.Start();
            }
        }

        private void Serve(TcpClient client)
        {
            List<byte> pending = new List<byte>();
            byte[] chunk = new byte[4096];
            try
            {
                NetworkStream stream = client.GetStream();
                while (m_running)
                {
                    int n = stream.Read(chunk, 0, chunk.Length);
                    if (n <= 0)
                        break;
                    pending.AddRange(chunk.Take(n));

                    byte[] request;
                    while ((request = TakeRequest(pending)) != null)
                    {
                        byte[] reply = Answer(request);
                        if (reply != null)
                            stream.Write(reply, 0, reply.Length);
                    }
                }
            }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
            catch (SocketException) { }
            finally
            {
                lock (m_clients) m_clients.Remove(client);
                client.Close();
            }
        }

        /// <summary>
        /// Cuts one request off the front of the received bytes: a binary frame (',' at [6], total
        /// length = length field + 13) or a text request ending with LF. Null while incomplete.
        /// </summary>
        private static byte[] TakeRequest(List<byte> pending)
        {
            if (pending.Count < 10)
            {
                int lf = pending.IndexOf(0x0A);
                return lf < 0 ? null : Cut(pending, lf + 1);
            }
            if (pending[6] == ',' && pending[9] == ':')
            {
                int nTotal = (pending[7] | (pending[8] << 8)) + 13;
                return pending.Count < nTotal ? null : Cut(pending, nTotal);
            }
            int nLf = pending.IndexOf(0x0A);
            return nLf < 0 ? null : Cut(pending, nLf + 1);
        }

        private static byte[] Cut(List<byte> pending, int nCount)
        {
            byte[] ret = pending.GetRange(0, nCount).ToArray();
            pending.RemoveRange(0, nCount);
            return ret;
        }
        #endregion

        #region requests
        private byte[] Answer(byte[] req)
        {
            if (req.Length >= 13 && req[6] == ',')
            {
                char lead = (char)req[0];
                char cmd = (char)req[1];
                int nLen = BitConverter.ToUInt16(req, 7);
                if (req[req.Length - 2] != Zaldetor.CHECKSUM.GetBccSum(req, 2, req.Length - 4) || req[10 + nLen] != ':')
                    return Nak(cmd, NAK_BCC);

                byte[] payload = new byte[nLen];
                Array.Copy(req, 10, payload, 0, nLen);
                lock (m_lock)
                {
                    if (lead == 'W' && cmd == 'L') return WritePlu(payload);
                    if (lead == 'W' && cmd == 'l') return WritePluDirect(payload);
                    if (lead == 'R' && cmd == 'L') return ReadPluByNo(BitConverter.ToUInt32(payload, 0));
                    if (lead == 'R' && cmd == 'U') return ReadReport(BitConverter.ToUInt32(payload, 0));
                    if (lead == 'W' && cmd == 'U') return ResetReport(BitConverter.ToUInt32(payload, 0));
                    if (lead == 'W' && cmd == 'A' && nLen >= 4) return WriteLabel(payload);
                    if (lead == 'W' && cmd == 'J' && nLen >= 4) return WriteLabelImage(payload);
                    if (lead == 'W' && nLen >= 4) return WriteRecord(cmd, payload);
                    if (lead == 'R' && nLen >= 4) return ReadRecord(cmd, BitConverter.ToUInt32(payload, 0));
                }
                return Nak(cmd, NAK_UNKNOWN);
            }

            // text request "R13F{dept:X2}{plu:X6},00" LF: one PLU by its number
            string text = Encoding.ASCII.GetString(req).TrimEnd('\n', '\r');
            if (text.StartsWith("R13F") && text.Length >= 12)
            {
                int nDept = Convert.ToInt32(text.Substring(4, 2), 16);
                uint nPlu = Convert.ToUInt32(text.Substring(6, 6), 16);
                lock (m_lock)
                {
                    List<ulong> keys = m_plus.Keys.ToList();
                    int idx = keys.IndexOf(PluKey((ushort)nDept, nPlu));
                    return PluReply((uint)(idx + 1), idx < 0 ? null : m_plus[keys[idx]]);
                }
            }
            return Nak('?', NAK_UNKNOWN);
        }

        /// <summary>
        /// 'WL': a PLU record (department u16, PLU u32, ...) is kept; a 6-byte payload deletes
        /// that PLU, or every PLU when both numbers are 0.
        /// </summary>
        private byte[] WritePlu(byte[] payload)
        {
            ushort nDept = BitConverter.ToUInt16(payload, 0);
            uint nPlu = BitConverter.ToUInt32(payload, 2);
            ulong key = PluKey(nDept, nPlu);
            if (payload.Length == 6)
            {
                if (nDept == 0 && nPlu == 0)
                {
                    m_plus.Clear();
                    m_pluDirect.Clear();
                }
                else
                {
                    m_plus.Remove(key);
                    m_pluDirect.Remove(key);
                }
            }
            else
            {
                if (nDept < 1 || nPlu < 1)
                    return Nak('L', NAK_NO_DATA);
                m_plus[key] = payload;
                m_pluDirect.Remove(key);
            }
            return Frame('G', 'L', 0, BitConverter.GetBytes(nDept * 1000000u + nPlu));
        }

        /// <summary>'Wl': the next part of a PLU's direct ingredient text.</summary>
        private byte[] WritePluDirect(byte[] payload)
        {
            uint nCode = BitConverter.ToUInt32(payload, 0);
            ulong key = PluKey((ushort)(nCode / 1000000), nCode % 1000000);
            if (!m_plus.ContainsKey(key))
                return Nak('l', NAK_NO_DATA);
            List<byte> text;
            if (!m_pluDirect.TryGetValue(key, out text))
                m_pluDirect[key] = text = new List<byte>();
            text.AddRange(payload.Skip(4).TakeWhile(b => b != 0));
            return Frame('G', 'l', 0, BitConverter.GetBytes(nCode));
        }

        /// <summary>'RL': the n-th held PLU (in department/PLU order); an empty record past the end.</summary>
        private byte[] ReadPluByNo(uint nNo)
        {
            byte[] rec = (nNo >= 1 && nNo <= m_plus.Count) ? m_plus.Values.ElementAt((int)nNo - 1) : null;
            return PluReply(nNo, rec);
        }

        private byte[] PluReply(uint nNo, byte[] rec)
        {
            if (rec == null)
                rec = new byte[PLU_RECORD_SIZE];
            byte[] payload = new byte[4 + rec.Length];
            Array.Copy(BitConverter.GetBytes(nNo), payload, 4);
            Array.Copy(rec, 0, payload, 4, rec.Length);
            return Frame('W', 'L', 0, payload);
        }

        /// <summary>
        /// 'RU': 100000010 asks for the time of the last reset; 200000000+n, 300000000+n and
        /// 400000000+n for department, group and hour n; any other n for the n-th PLU total
        /// (department x 1000000 + PLU at [14], then count, weight, quantity, amount).
        /// </summary>
        private byte[] ReadReport(uint nNo)
        {
            if (nNo == REPORT_START_TIME)
            {
                byte[] payload = new byte[10];
                Array.Copy(BitConverter.GetBytes((int)(DateTime.Now - m_resetTime).TotalSeconds), payload, 4);
                payload[4] = (byte)(m_resetTime.Year % 100);
                payload[5] = (byte)m_resetTime.Month;
                payload[6] = (byte)m_resetTime.Day;
                payload[7] = (byte)m_resetTime.Hour;
                payload[8] = (byte)m_resetTime.Minute;
                payload[9] = (byte)m_resetTime.Second;
                return Frame('W', 'U', 0, payload);
            }
            if (nNo >= REPORT_HOUR_BASE)
                return TotalsReply(nNo, Find(m_hourTotals, (int)(nNo - REPORT_HOUR_BASE)));
            if (nNo >= REPORT_GROUP_BASE)
                return TotalsReply(nNo, Find(m_groupTotals, (int)(nNo - REPORT_GROUP_BASE)));
            if (nNo > REPORT_DEPT_BASE)
                return TotalsReply(nNo, Find(m_deptTotals, (int)(nNo - REPORT_DEPT_BASE)));

            // past the last PLU total: a row without PLU (0) ends the report
            byte[] plu = new byte[24];
            Array.Copy(BitConverter.GetBytes(nNo), 0, plu, 0, 4);
            if (nNo >= 1 && nNo <= m_pluTotals.Count)
            {
                KeyValuePair<ulong, Totals> row = m_pluTotals.ElementAt((int)nNo - 1);
                Array.Copy(BitConverter.GetBytes((uint)(row.Key >> 32) * 1000000u + (uint)row.Key), 0, plu, 4, 4);
                PutTotals(plu, 8, row.Value);
            }
            return Frame('W', 'U', 0, plu);
        }

        private byte[] TotalsReply(uint nNo, Totals t)
        {
            byte[] payload = new byte[20];
            Array.Copy(BitConverter.GetBytes(nNo), payload, 4);
            PutTotals(payload, 4, t);
            return Frame('W', 'U', 0, payload);
        }

        /// <summary>'WU' 100000000: clears every total and starts a new report period.</summary>
        private byte[] ResetReport(uint nNo)
        {
            if (nNo != REPORT_RESET)
                return Nak('U', NAK_UNKNOWN);
            int nRows = m_pluTotals.Count;
            m_pluTotals.Clear();
            m_deptTotals.Clear();
            m_groupTotals.Clear();
            m_hourTotals.Clear();
            m_resetTime = DateTime.Now;
            byte[] payload = new byte[8];
            Array.Copy(BitConverter.GetBytes(nNo), payload, 4);
            Array.Copy(BitConverter.GetBytes(nRows), 0, payload, 4, 4);
            return Frame('G', 'U', 0, payload);
        }

        /// <summary>
        /// 'WA': a piece of a label's layout block (label id u16, offset u16, data), put in place
        /// at its offset; acknowledged with the id and offset.
        /// </summary>
        private byte[] WriteLabel(byte[] payload)
        {
            int nId = BitConverter.ToUInt16(payload, 0);
            int nOffset = BitConverter.ToUInt16(payload, 2);
            byte[] data;
            if (nOffset == 0 || !m_labels.TryGetValue(nId, out data))
                data = new byte[0];
            m_labels[nId] = Place(data, nOffset, payload, 4);
            return Frame('G', 'A', 0, payload.Take(4).ToArray());
        }

        /// <summary>
        /// 'WJ': a piece of a label image (image id u16, offset u16, data). The piece at offset 0
        /// starts with the width and height (u16 each); the offset counts those 4 bytes, so the
        /// image data of a later piece goes at offset - 4.
        /// </summary>
        private byte[] WriteLabelImage(byte[] payload)
        {
            int nId = BitConverter.ToUInt16(payload, 0);
            int nOffset = BitConverter.ToUInt16(payload, 2);
            LabelImage image;
            if (nOffset == 0)
            {
                if (payload.Length < 8)
                    return Nak('J', NAK_NO_DATA);
                image = new LabelImage { Width = BitConverter.ToUInt16(payload, 4), Height = BitConverter.ToUInt16(payload, 6) };
                image.Data = Place(image.Data, 0, payload, 8);
                m_labelImages[nId] = image;
            }
            else
            {
                if (!m_labelImages.TryGetValue(nId, out image))
                    return Nak('J', NAK_NO_DATA);
                image.Data = Place(image.Data, nOffset - 4, payload, 4);
            }
            return Frame('G', 'J', 0, payload.Take(4).ToArray());
        }

        private static byte[] Place(byte[] data, int nOffset, byte[] payload, int nFrom)
        {
            int nCount = payload.Length - nFrom;
            if (data.Length < nOffset + nCount)
                Array.Resize(ref data, nOffset + nCount);
            Array.Copy(payload, nFrom, data, nOffset, nCount);
            return data;
        }

        /// <summary>
        /// Other records ('W' + their command letter): kept by the number in their first four
        /// bytes; a payload of only that number deletes it.
        /// </summary>
        private byte[] WriteRecord(char cmd, byte[] payload)
        {
            uint nNo = BitConverter.ToUInt32(payload, 0);
            SortedDictionary<uint, byte[]> table;
            if (!m_records.TryGetValue(cmd, out table))
                m_records[cmd] = table = new SortedDictionary<uint, byte[]>();
            if (payload.Length == 4)
                table.Remove(nNo);
            else
                table[nNo] = payload;
            return Frame('G', cmd, 0, BitConverter.GetBytes(nNo));
        }

        /// <summary>
        /// 'R' + letter: the n-th held record (in number order) as the upload asks for them one by
        /// one; number 0 past the last one.
        /// </summary>
        private byte[] ReadRecord(char cmd, uint nNo)
        {
            SortedDictionary<uint, byte[]> table;
            // 'RK' names the key set as it was written (number | offset << 16)
            if (cmd == 'K' && m_records.TryGetValue(cmd, out table) && table.ContainsKey(nNo))
                return Frame('W', cmd, 0, table[nNo]);
            if (m_records.TryGetValue(cmd, out table) && nNo >= 1 && nNo <= table.Count)
                return Frame('W', cmd, 0, table.Values.ElementAt((int)nNo - 1));
            return Frame('W', cmd, 0, new byte[4]);
        }
        #endregion

        #region frames
        public static byte[] Frame(char lead, char cmd, uint nHeader, byte[] payload)
        {
            byte[] frame = new byte[payload.Length + 13];
            frame[0] = (byte)lead;
            frame[1] = (byte)cmd;
            Array.Copy(BitConverter.GetBytes(nHeader), 0, frame, 2, 4);
            frame[6] = (byte)',';
            Array.Copy(BitConverter.GetBytes((ushort)payload.Length), 0, frame, 7, 2);
            frame[9] = (byte)':';
            Array.Copy(payload, 0, frame, 10, payload.Length);
            frame[10 + payload.Length] = (byte)':';
            frame[frame.Length - 2] = Zaldetor.CHECKSUM.GetBccSum(frame, 2, frame.Length - 4);
            frame[frame.Length - 1] = 0x0D;
            return frame;
        }

        /// <summary>A refusal: length 5, the code at [14].</summary>
        private static byte[] Nak(char cmd, byte code)
        {
            byte[] payload = new byte[5];
            payload[4] = code;
            return Frame('N', cmd, 0, payload);
        }
        #endregion

        private static ulong PluKey(ushort nDept, uint nPlu)
        {
            return ((ulong)nDept << 32) | nPlu;
        }

        private static Totals Get<TKey>(IDictionary<TKey, Totals> dic, TKey key)
        {
            Totals t;
            if (!dic.TryGetValue(key, out t))
                dic[key] = t = new Totals();
            return t;
        }

        private static Totals Find(Dictionary<int, Totals> dic, int key)
        {
            Totals t;
            return dic.TryGetValue(key, out t) ? t : new Totals();
        }

        private static void PutTotals(byte[] buf, int nOffset, Totals t)
        {
            Array.Copy(BitConverter.GetBytes(t.Count), 0, buf, nOffset, 4);
            Array.Copy(BitConverter.GetBytes(t.Weight), 0, buf, nOffset + 4, 4);
            Array.Copy(BitConverter.GetBytes(t.Qty), 0, buf, nOffset + 8, 4);
            Array.Copy(BitConverter.GetBytes(t.Amount), 0, buf, nOffset + 12, 4);
        }
    }
}
