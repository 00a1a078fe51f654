using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using ScaleStandIn;
using Xunit;
using Zaldetor;
using Zaldetor.ZaldetorIOLib;
using static Zaldetor.Scale.Data;
using static Zaldetor.Scale.Data.Structure;

namespace CLWorksPro.Tests
{
    /// <summary>
    /// The scale link (001 Scales with the 007 CL5000J codec, 002 FTP) driven the way CommManager
    /// drives it, against the stand-in scale of stubs/ScaleStandIn and a vsftpd on 127.0.0.1:21.
    /// </summary>
    public class TcpScaleTests : IDisposable
    {
        private const int MODEL_CL5000J = 5010;
        private const string VERSION_CL5000J = "2.1.8,1.7,1";
        private const int WORK_DOWNLOAD = 1000;
        private const int WORK_UPLOAD = 2000;
        private const int WORK_UPLOAD_ALL = 2002;
        private const int WORK_DELETE = 5000;
        private const int COMM_CONTINUE = -16;
        private static readonly TimeSpan WAIT = TimeSpan.FromSeconds(20);

        private readonly BlockingCollection<SendData> m_results = new BlockingCollection<SendData>();
        private readonly BlockingCollection<int> m_states = new BlockingCollection<int>();
        private readonly List<int[]> m_pluRows = new List<int[]>();
        private readonly Scales m_scales;
        private readonly Cl5kJrScale m_standIn = new Cl5kJrScale();

        public TcpScaleTests()
        {
            string cfg = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config", "ZaldetorConfig.ini");
            m_scales = new Scales(0, cfg, OnData, OnState);
            m_standIn.Start(0);
        }

        public void Dispose()
        {
            m_scales.CloseAllOfScale();
            m_standIn.Stop();
        }

        private int OnData(RecvFrom from, IData data)
        {
            // a report row is read when it arrives: the codec fills the same record for the next row
            SendData reply = (SendData)data;
            if (reply.CommState == COMM_CONTINUE && reply.arrData.Count == 1 && reply.arrData[0] is Report_plu)
            {
                Report_plu row = (Report_plu)reply.arrData[0];
                lock (m_pluRows) m_pluRows.Add(new[] { row.nDeptNo, row.nPluNo, row.nSaleCount, row.nSaleWeight, row.nSalePrice });
            }
            m_results.Add(reply);
            return 1;
        }

        private int OnState(RecvFrom from, IData data)
        {
            m_states.Add(((RecvSate)data).StCode);
            return 1;
        }

        private void OpenTcp(int nPort, int nModel = MODEL_CL5000J, string strVersion = VERSION_CL5000J)
        {
            Assert.Equal(1, m_scales.Open(nModel, strVersion, "127.0.0.1", nPort, 3000, 1));
            int nState;
            do
            {
                Assert.True(m_states.TryTake(out nState, WAIT), "no connect state");
            } while (nState != 4 && nState != -1002);
            Assert.Equal(4, nState);
        }

        /// <summary>Sends a job and waits for its last reply (every state but COMM_CONTINUE).</summary>
        private SendData Run(int nPort, int nWorkType, params IData[] arrData)
        {
            SendData job = new SendData();
            job.WorkType = nWorkType;
            job.arrData.AddRange(arrData);
            Assert.True(m_scales.SendData("127.0.0.1", nPort, job) > 0, "nothing was sent");
            SendData reply;
            while (true)
            {
                Assert.True(m_results.TryTake(out reply, WAIT), "no reply from the scale");
                if (reply.CommState != COMM_CONTINUE)
                    return reply;
            }
        }

        /// <summary>A peer on a free loopback port that hands its first connection to answer.</summary>
        private static TcpListener StartPeer(Action<Socket> answer, out int nPort)
        {
            TcpListener peer = new TcpListener(IPAddress.Loopback, 0);
            peer.Start();
            nPort = ((IPEndPoint)peer.LocalEndpoint).Port;
            new Thread(() => answer(peer.AcceptSocket())) { IsBackground = true }.Start();
            return peer;
        }

        /// <summary>A peer that takes the first request, writes reply and holds the link a while.</summary>
        private static TcpListener AnswerOnce(byte[] reply, out int nPort)
        {
            return StartPeer(s =>
            {
                s.Receive(new byte[4096]);
                s.Send(reply);
                Thread.Sleep(2000);
                s.Close();
            }, out nPort);
        }

        private static Plu NewPlu(ushort nDept, uint nPlu, string strName, uint nPrice, ushort nGroup)
        {
            Plu plu = new Plu();
            plu.nDepart = nDept;
            plu.nPLU = nPlu;
            plu.nPLUType = 1;
            plu.strName1 = strName;
            plu.strName2 = "";
            plu.strName3 = "";
            plu.strDirectIngredient = "";
            plu.strDirectIngredient2 = "";
            plu.nUnitPrice = nPrice;
            plu.nGroup = nGroup;
            return plu;
        }

        private List<Plu> UploadAllPlu()
        {
            SendData reply = Run(m_standIn.Port, WORK_UPLOAD_ALL, new Plu());
            Assert.Equal(1, reply.CommState);
            return reply.arrData.Cast<Plu>().Where(p => p.nPLU > 0).ToList();
        }

        [Fact]
        public void DeletedPluIsGone()
        {
            OpenTcp(m_standIn.Port);
            Assert.Equal(1, Run(m_standIn.Port, WORK_DOWNLOAD, NewPlu(1, 101, "APPLE", 2500, 3), NewPlu(1, 102, "PLUM", 900, 3)).CommState);

            Plu target = new Plu();
            target.nDepart = 1;
            target.nPLU = 101;
            Assert.Equal(1, Run(m_standIn.Port, WORK_DELETE, target).CommState);

            Assert.Equal(new uint[] { 102 }, UploadAllPlu().Select(p => p.nPLU).ToArray());
        }

        /// <summary>
        /// PLU totals have no highest number: the report ends at the first row without a PLU.
        /// </summary>
        [Fact]
        public void PluReportEndsAfterLastPlu()
        {
            OpenTcp(m_standIn.Port);
            Assert.Equal(1, Run(m_standIn.Port, WORK_DOWNLOAD, NewPlu(1, 7, "BEEF", 1000, 1), NewPlu(2, 8, "LAMB", 2000, 1)).CommState);
            Assert.True(m_standIn.Sell(1, 7, 500, 0));
            Assert.True(m_standIn.Sell(2, 8, 250, 0));
            Assert.True(m_standIn.Sell(2, 8, 250, 0));

            Assert.Equal(1, Run(m_standIn.Port, WORK_UPLOAD_ALL, new Report_plu()).CommState);
            lock (m_pluRows)
            {
                List<int[]> rows = m_pluRows.Where(r => r[1] > 0).ToList();
                Assert.Equal(2, rows.Count);
                Assert.Equal(new[] { 1, 7, 1, 500, 500 }, rows[0]);
                Assert.Equal(new[] { 2, 8, 2, 500, 1000 }, rows[1]);
            }
        }

        /// <summary>
        /// A CL5000 (ASCII protocol, LibCl5k) has generators only for Parameter8000 and
        /// PriceCorrection: a PLU is not sent, and SendData says so.
        /// </summary>
        [Fact]
        public void RecordWithoutCl5kGeneratorIsNotSent()
        {
            OpenTcp(m_standIn.Port, 5000, "1.00.0,1.7,1");
            SendData job = new SendData();
            job.WorkType = WORK_DOWNLOAD;
            job.arrData.Add(NewPlu(1, 101, "APPLE", 2500, 3));
            Assert.Equal(-1007, m_scales.SendData("127.0.0.1", m_standIn.Port, job));
        }

        /// <summary>
        /// A reply whose BCC does not match its bytes is refused: the job ends with -254 (BCC
        /// error) instead of success.
        /// </summary>
        [Fact]
        public void ReplyWithBadBccIsRefused()
        {
            byte[] ack = Cl5kJrScale.Frame('G', 'L', 0, BitConverter.GetBytes(1000101u));
            ack[ack.Length - 2] ^= 0x5A;
            int nPort;
            TcpListener peer = AnswerOnce(ack, out nPort);
            try
            {
                OpenTcp(nPort);
                Assert.Equal(-254, Run(nPort, WORK_DOWNLOAD, NewPlu(1, 101, "APPLE", 2500, 3)).CommState);
            }
            finally
            {
                peer.Stop();
            }
        }

        /// <summary>
        /// A PLU whose two ingredient texts together pass 450 bytes goes in two frames: the first
        /// carries 450 bytes of the joined text, the second ('Wl') the rest of it, and the job ends
        /// in success.
        /// </summary>
        [Fact]
        public void SecondIngredientTextGoesInTheContinuationFrame()
        {
            byte[] rest = new byte[4096];
            int nRest = 0;
            int nPort;
            TcpListener peer = StartPeer(s =>
            {
                s.Receive(new byte[4096]);
                s.Send(Cl5kJrScale.Frame('G', 'L', 0, BitConverter.GetBytes(1000101u)));
                nRest = s.Receive(rest);
                s.Send(Cl5kJrScale.Frame('G', 'l', 0, BitConverter.GetBytes(1000101u)));
                Thread.Sleep(2000);
                s.Close();
            }, out nPort);
            try
            {
                OpenTcp(nPort);
                Plu plu = NewPlu(1, 101, "APPLE", 2500, 3);
                plu.strDirectIngredient = new string('A', 300);
                plu.strDirectIngredient2 = new string('B', 300);
                Assert.Equal(1, Run(nPort, WORK_DOWNLOAD, plu).CommState);
                // 'W' 'l' step ',' length ':' dept*1000000+PLU, then bytes 450..600 of A*300 FF B*300
                Assert.Equal('l', (char)rest[1]);
                Assert.Equal(new string('B', 151), System.Text.Encoding.ASCII.GetString(rest, 14, nRest - 18));
            }
            finally
            {
                peer.Stop();
            }
        }

        /// <summary>
        /// A scale that resets the connection instead of answering is reported as disconnected
        /// (state 5), so the job ends instead of waiting for a reply that never comes.
        /// </summary>
        [Fact]
        public void ConnectionResetByScaleIsReported()
        {
            int nPort;
            TcpListener peer = StartPeer(s =>
            {
                s.Receive(new byte[4096]);
                s.LingerState = new LingerOption(true, 0);
                s.Close();
            }, out nPort);
            try
            {
                OpenTcp(nPort);
                SendData job = new SendData();
                job.WorkType = WORK_DOWNLOAD;
                job.arrData.Add(NewPlu(1, 101, "APPLE", 2500, 3));
                Assert.True(m_scales.SendData("127.0.0.1", nPort, job) > 0, "nothing was sent");
                int nState;
                do
                {
                    Assert.True(m_states.TryTake(out nState, WAIT), "no state after the reset");
                } while (nState != 5);
            }
            finally
            {
                peer.Stop();
            }
        }

        /// <summary>
        /// A CL5000 price correction sent without a name is read back with only its price (Q=):
        /// the reply is parsed and the price kept.
        /// </summary>
        [Fact]
        public void Cl5000PriceCorrectionWithoutNameIsReadBack()
        {
            byte[] body = System.Text.Encoding.ASCII.GetBytes("Q=4.").Concat(BitConverter.GetBytes(1250u)).ToArray();
            byte bcc = 0;
            foreach (byte b in body)
                bcc ^= b;
            byte[] record = System.Text.Encoding.ASCII.GetBytes(string.Format("W32F0A,0003L{0:X03}:", body.Length))
                                .Concat(body).Concat(new[] { bcc }).ToArray();
            int nPort;
            TcpListener peer = AnswerOnce(record, out nPort);
            try
            {
                OpenTcp(nPort, 5000, "1.00.0,1.7,1");
                SendData reply = Run(nPort, WORK_UPLOAD, new PriceCorrection { nCode = 3 });
                Assert.Equal(1, reply.CommState);
                PriceCorrection read = reply.arrData.OfType<PriceCorrection>().Single();
                Assert.Equal(3u, read.nCode);
                Assert.Equal(1250u, read.nPrice);
            }
            finally
            {
                peer.Stop();
            }
        }

        /// <summary>
        /// A stopped server closes its listener, so its port takes no more connections.
        /// </summary>
        [Fact]
        public void StoppedServerTakesNoMoreConnections()
        {
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int nPort = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            Zaldetor.Ethernet.Server server = new Zaldetor.Ethernet.Server((from, data) => 0, (from, data) => 0);
            Assert.Equal(1, server.StartListen("0.0.0.0", nPort, 1));
            Stopwatch watch = Stopwatch.StartNew();
            while (true)
            {
                try
                {
                    new TcpClient("127.0.0.1", nPort).Close();
                    break;
                }
                catch (SocketException) when (watch.ElapsedMilliseconds < 5000)
                {
                    Thread.Sleep(50);
                }
            }
            Assert.Equal(1, server.StopListen());
            Assert.Throws<SocketException>(() => new TcpClient("127.0.0.1", nPort).Close());
        }

        /// <summary>
        /// A 7200's image goes to its FTP server (/image) and is deleted again. Needs vsftpd and
        /// root (port 21), as in CI.
        /// </summary>
        [Fact]
        public void ImageIsPutAndDeletedOverFtp()
        {
            string root = Path.Combine(Path.GetTempPath(), "ftpscale-" + Guid.NewGuid().ToString("N"));
            using (FtpServer ftp = new FtpServer(root))
            {
                string src = Path.Combine(root, "local", "fish.jpg");
                File.WriteAllBytes(src, new byte[] { 0xFF, 0xD8, 1, 2, 3, 0xFF, 0xD9 });

                Assert.Equal(1, m_scales.Open(7200, "2.95.0,1.7,1", "127.0.0.1", 21, "anonymous", "scale"));
                Plu_image image = new Plu_image();
                image.strName = src;
                image.nDepart = 1;
                image.nPLU = 101;

                SendData put = new SendData();
                put.WorkType = WORK_DOWNLOAD;
                put.arrData.Add(image);
                Assert.Equal(1, m_scales.SendData("127.0.0.1", 21, put));
                SendData reply;
                Assert.True(m_results.TryTake(out reply, WAIT), "no FTP reply");
                Assert.Equal(1, reply.CommState);
                string uploaded = Path.Combine(root, "ftp", "image", "fish.jpg");
                Assert.True(File.Exists(uploaded));
                Assert.Equal(File.ReadAllBytes(src), File.ReadAllBytes(uploaded));

                SendData del = new SendData();
                del.WorkType = WORK_DELETE;
                del.arrData.Add(image);
                m_scales.SendData("127.0.0.1", 21, del);
                Assert.True(m_results.TryTake(out reply, WAIT), "no FTP reply");
                Assert.False(File.Exists(uploaded));
            }
        }

        /// <summary>vsftpd serving root/ftp anonymously with writable image folders.</summary>
        private sealed class FtpServer : IDisposable
        {
            private readonly Process m_process;
            private readonly string m_root;

            public FtpServer(string root)
            {
                m_root = root;
                string ftpRoot = Path.Combine(root, "ftp");
                Directory.CreateDirectory(Path.Combine(root, "local"));
                Directory.CreateDirectory(Path.Combine(root, "empty"));
                foreach (string dir in new[] { "image", "category_image", "movie" })
                {
                    Directory.CreateDirectory(Path.Combine(ftpRoot, dir));
                    Process.Start("chown", "ftp " + Path.Combine(ftpRoot, dir)).WaitForExit();
                }
                string conf = Path.Combine(root, "vsftpd.conf");
                File.WriteAllLines(conf, new[]
                {
                    "listen=YES", "listen_address=127.0.0.1", "listen_port=21", "background=NO",
                    "anonymous_enable=YES", "local_enable=NO", "write_enable=YES", "no_anon_password=YES",
                    "anon_upload_enable=YES", "anon_mkdir_write_enable=YES", "anon_other_write_enable=YES",
                    "anon_world_readable_only=NO", "anon_root=" + ftpRoot, "seccomp_sandbox=NO",
                    "secure_chroot_dir=" + Path.Combine(root, "empty"), "pasv_address=127.0.0.1",
                });
                m_process = Process.Start(new ProcessStartInfo("/usr/sbin/vsftpd", conf) { UseShellExecute = false });
                for (int i = 0; i < 50; i++)
                {
                    try
                    {
                        using (new TcpClient("127.0.0.1", 21)) return;
                    }
                    catch (SocketException)
                    {
                        Thread.Sleep(100);
                    }
                }
                throw new InvalidOperationException("vsftpd did not start on 127.0.0.1:21");
            }

            public void Dispose()
            {
                try { m_process.Kill(); m_process.WaitForExit(); } catch (Exception) { }
                try { Directory.Delete(m_root, true); } catch (Exception) { }
            }
        }
    }

    /// <summary>
    /// Replies laid out as the stand-in scale frames them, handed straight to the CL5000J codec
    /// (LibCl5kJr, as Scales hands it each read of the link), with no socket.
    /// </summary>
    public class Cl5kJrReplyTests
    {
        private static IConnect Link(int nWorkType, int nDataType, System.Type record)
        {
            Zaldetor.Ethernet.Client link = new Zaldetor.Ethernet.Client(0, "127.0.0.1", 0, 3000, 1);
            link.WorkType = nWorkType;
            link.WorkData = nDataType;
            link.BackupSendData = new SendData();
            link.BackupSendData.arrData.Add((IData)Activator.CreateInstance(record));
            link.TempData = link.BackupSendData;
            return link;
        }

        private static int Feed(IConnect link, byte[] read, ref int nCommState)
        {
            int nResult = 0;
            new Zaldetor.Interpreter.LibCl5kJr(LibConfig.Instance).InterpreteRecvData(0, read, read.Length, ref link, ref nResult, ref nCommState);
            return nResult;
        }

        /// <summary>
        /// Record number 0 in an upload-all reply is the end of the list: the codec answers 1
        /// (done), so Scales stops asking, and not -101 (ask for the next) for ever.
        /// </summary>
        [Theory]
        [InlineData(17, typeof(Origin), 'O', 36)]
        [InlineData(14, typeof(Tax), 't', 10)]
        [InlineData(45, typeof(Clerk), 'c', 28)]
        [InlineData(22, typeof(Ingredient), 'M', 404)]
        [InlineData(15, typeof(SaleMsg), 'G', 34)]
        [InlineData(21, typeof(Symbol), 'Y', 14)]
        [InlineData(19, typeof(Barcode), 'B', 36)]
        public void UploadAllEndsAtRecordZero(int nDataType, System.Type record, char cmd, int nLength)
        {
            int nCommState = 0;
            Assert.Equal(1, Feed(Link(2002, nDataType, record), Cl5kJrScale.Frame('W', cmd, 0, new byte[nLength]), ref nCommState));
            Assert.Equal(1, nCommState);
        }

        /// <summary>
        /// A reply that comes in two reads is taken only when whole: after its first half the
        /// codec waits, and the second read gives the record, not a BCC error (-254).
        /// </summary>
        [Theory]
        [InlineData(2000, 3, typeof(Key), 'K', 580)]
        [InlineData(2002, 14, typeof(Tax), 't', 10)]
        [InlineData(2002, 15, typeof(SaleMsg), 'G', 34)]
        [InlineData(2002, 17, typeof(Origin), 'O', 36)]
        [InlineData(2002, 22, typeof(Ingredient), 'M', 404)]
        [InlineData(2002, 45, typeof(Clerk), 'c', 28)]
        [InlineData(2002, 21, typeof(Symbol), 'Y', 14)]
        [InlineData(2002, 19, typeof(Barcode), 'B', 36)]
        [InlineData(2002, 13, typeof(Group), 'Q', 36)]
        [InlineData(2002, 42, typeof(Label_Caption), 'X', 24)]
        [InlineData(2002, 38, typeof(Store), 'S', 130)]
        [InlineData(2002, 41, typeof(ScrollMsg), 'H', 88)]
        [InlineData(2002, 24, typeof(Nutrition), 'C', 76)]
        [InlineData(2002, 61, typeof(Report_scale), 'U', 10)]
        public void ReplyInTwoReadsIsTakenWhole(int nWorkType, int nDataType, System.Type record, char cmd, int nLength)
        {
            byte[] payload = new byte[nLength];
            payload[0] = 7;
            byte[] frame = Cl5kJrScale.Frame('W', cmd, 0, payload);
            IConnect link = Link(nWorkType, nDataType, record);
            int nCommState = 0;
            Assert.NotEqual(1, Feed(link, frame.Take(frame.Length / 2).ToArray(), ref nCommState));
            Assert.Equal(1, Feed(link, frame.Skip(frame.Length / 2).ToArray(), ref nCommState));
            Assert.NotEqual(-254, nCommState);
        }

        /// <summary>
        /// A logistics PLU reply ('W#', 344 bytes) in two reads is taken only when whole: its
        /// length is read from both bytes, not from the low one alone (344 would give 88).
        /// </summary>
        [Fact]
        public void LogisticsPluReplyInTwoReadsIsTakenWhole()
        {
            byte[] payload = new byte[344];
            payload[0] = 1;
            payload[4] = 1;     // department 1
            payload[6] = 101;   // PLU 101
            byte[] frame = Cl5kJrScale.Frame('W', '#', 0, payload);
            IConnect link = Link(2000, 11, typeof(Plu));
            ((ScaleDevice)link).GetScaleOfModel(5010, "2.1.8,2.06,1", PROTOCOL_TYPE.CL5000J);
            int nCommState = 0;
            Assert.NotEqual(1, Feed(link, frame.Take(frame.Length / 2).ToArray(), ref nCommState));
            Assert.Equal(1, Feed(link, frame.Skip(frame.Length / 2).ToArray(), ref nCommState));
            Assert.Equal(1, nCommState);
        }

        /// <summary>
        /// A label piece's acknowledgement ('GA': label id, offset) in two reads is read from the
        /// joined frame, not from the last read alone (9 bytes, which hold neither).
        /// </summary>
        [Fact]
        public void LabelAckInTwoReadsIsReadWhole()
        {
            byte[] frame = Cl5kJrScale.Frame('G', 'A', 0, new byte[] { 7, 0, 0, 1 });
            IConnect link = Link(1000, 6, typeof(Label_info));
            ((ScaleDevice)link).LabelInfo = new Label_info { nSendSection = 5 };
            int nCommState = 0;
            Assert.NotEqual(1, Feed(link, frame.Take(8).ToArray(), ref nCommState));
            int nResult = 0;
            Label_info ack = (Label_info)new Zaldetor.Interpreter.LibCl5kJr(LibConfig.Instance).InterpreteRecvData(0, frame.Skip(8).ToArray(), frame.Length - 8, ref link, ref nResult, ref nCommState);
            Assert.Equal(1, nResult);
            Assert.Equal(new[] { 7, 256 }, new[] { (int)ack.nNo, ack.nDataOffset });
        }
    }
}
