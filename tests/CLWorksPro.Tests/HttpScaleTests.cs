/*
 * Drives Scales, the 8000 link, against an HttpScale server on a loopback port, sending SendData
 * jobs and reading the replies the link hands back later. Each reply arrives in OnHttpData, which
 * pushes a (records, result) pair into a blocking queue. Exchange sends one job and takes one
 * reply with a 20-second wait, so each job must produce exactly one reply or a later Exchange
 * would read the wrong one. The constructor starts the server on a free port and opens the HTTP
 * link to it; Dispose closes the links and stops the server. Tests send records with one work
 * type, read them back by page with another and compare; -99 marks a page past the end and 0 a
 * failed exchange.
 */
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Linq;
using ScaleStandIn;
using Xunit;
using Zaldetor;
using Zaldetor.ZaldetorIOLib;
using static Zaldetor.Scale.Data;
using static Zaldetor.Scale.Data.Structure;

namespace CLWorksPro.Tests
{
    /// <summary>
    /// The 8000 scale link (001 Scales with 003 EvleTro and the 008 Lordedor JSON codec) driven the
    /// way CommManager drives it, against the HTTP stand-in scale of stubs/ScaleStandIn.
    /// </summary>
    public class HttpScaleTests : IDisposable
    {
        /// <summary>
        /// Model number given to OpenHTTP.
        /// </summary>
        private const int MODEL_CL8000 = 8000;
        /// <summary>
        /// Work types used as SendData.WorkType: send records, read records back by page, and
        /// delete the records given.
        /// </summary>
        private const int WORK_DOWNLOAD = 1000;
        private const int WORK_UPLOAD_ALL = 2002;
        private const int WORK_DELETE = 5000;
        private const int PAGE_SIZE = 20;
        /// <summary>
        /// Decimal places given to OpenHTTP; with 2 price decimals and 3 weight decimals, 12.50 and
        /// 0.350 travel as 1250 and 350.
        /// </summary>
        private const int PRICE_DECIMAL = 2;
        private const int WEIGHT_DECIMAL = 3;
        /// <summary>
        /// Upper limit for one reply; a failed exchange must also report within it.
        /// </summary>
        private static readonly TimeSpan WAIT = TimeSpan.FromSeconds(20);

        /// <summary>
        /// Filled by the link's callback and drained by the test thread, which waits on it.
        /// </summary>
        private readonly BlockingCollection<Tuple<IData[], int>> m_results = new BlockingCollection<Tuple<IData[], int>>();
        private readonly Scales m_scales;
        private readonly HttpScale m_standIn = new HttpScale();

        public HttpScaleTests()
        {
            string cfg = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config", "ZaldetorConfig.ini");
            // The first three callbacks only return 1, 1 and null; every HTTP reply goes to
            // OnHttpData.
            m_scales = new Scales(0, cfg, (from, data) => 1, (from, data) => 1, (dept, plu) => null, OnHttpData);
            // Port 0 lets the server pick a free port, read back through Port.
            m_standIn.Start(0);
            Assert.Equal(1, m_scales.OpenHTTP(MODEL_CL8000, "", "127.0.0.1", m_standIn.Port, 3000, 3,
                                               PRICE_DECIMAL, WEIGHT_DECIMAL, 2, 1, PAGE_SIZE));
        }

        public void Dispose()
        {
            m_scales.CloseAllOfScale();
            m_standIn.Stop();
        }

        private int OnHttpData(RecvFrom from, object data, int nResult)
        {
            // Item1 is null when the payload is not an IData array; Item2 is the result the tests
            // check (1 read, -99 no more data, 0 failed).
            m_results.Add(Tuple.Create(data as IData[], nResult));
            return 1;
        }

        /// <summary>Sends one job and waits for the scale's answer (records, parse result).</summary>
        private Tuple<IData[], int> Exchange(int nWorkType, params IData[] records)
        {
            return Exchange(m_standIn.Port, nWorkType, records);
        }

        private Tuple<IData[], int> Exchange(int nPort, int nWorkType, params IData[] records)
        {
            SendData job = new SendData();
            job.WorkType = nWorkType;
            job.CommState = 1;
            job.arrData.AddRange(records);
            // The answer comes later through OnHttpData, so this 1 only means the job was
            // accepted.
            Assert.Equal(1, m_scales.SendData("127.0.0.1", nPort, job));
            Tuple<IData[], int> reply;
            // TryTake gives up after WAIT, so a lost reply fails the test instead of hanging it.
            Assert.True(m_results.TryTake(out reply, WAIT), "no answer from the scale");
            return reply;
        }

        private static Plu NewPlu(ushort nDept, uint nPlu, string strName, uint nUnitPrice)
        {
            Plu plu = new Plu();
            plu.nDepart = nDept;
            plu.nPLU = nPlu;
            // Read back unchanged, as PlusSentAreReadBackWithTheirPrices checks.
            plu.nPLUType = 1;
            plu.strName1 = strName;
            plu.nUnitPrice = nUnitPrice;
            return plu;
        }

        [Fact]
        public void DepartmentsSentAreReadBackPageByPage()
        {
            // Both departments fit in one page of PAGE_SIZE 20, so asking for page 2 below is past
            // the end.
            Assert.Equal(1, Exchange(WORK_DOWNLOAD,
                new Depart { nNo = 1, strName = "Meat", nSpeedKey = 3 },
                new Depart { nNo = 2, strName = "Fish", nSpeedKey = 1 }).Item2);

            // past the last page the scale has no more data: -99 ends the upload
            Tuple<IData[], int> past = Exchange(WORK_UPLOAD_ALL, new Depart { nNo = 2 });
            Assert.Equal(-99, past.Item2);
            Assert.Empty(past.Item1);
        }

        [Fact]
        public void PlusSentAreReadBackWithTheirPrices()
        {
            Tuple<IData[], int> sent = Exchange(WORK_DOWNLOAD, NewPlu(1, 25, "Beef", 1250), NewPlu(2, 7, "Cod", 899));
            Assert.Equal(1, sent.Item2);

            // nNo in the request record is the page asked for.
            Tuple<IData[], int> page = Exchange(WORK_UPLOAD_ALL, new Plu { nNo = 1 });
            Assert.Equal(1, page.Item2);
            Plu[] plus = page.Item1.OfType<Plu>().ToArray();
            // Records come back in the order they were sent.
            Assert.Equal(new[] { "Beef", "Cod" }, plus.Select(p => p.strName1));
            Assert.Equal(new uint[] { 25, 7 }, plus.Select(p => (uint)p.nPLU));
            Assert.Equal(new uint[] { 1250, 899 }, plus.Select(p => (uint)p.nUnitPrice));
            Assert.Equal(1, (int)plus[0].nPLUType);
        }

        /// <summary>
        /// A scroll message whose date setting is on keeps it when it is read back from the scale.
        /// </summary>
        [Fact]
        public void ScrollMessageKeepsItsDateSetting()
        {
            ScrollMsg message = new ScrollMsg { nNo = 1, strMessage = "fish.jpg", blUse = true, blDateSetting = true, nFontSize = 9, nBlinkCt = 30, nSpeed = 5 };
            message.arrStartDate = new byte[] { 24, 3, 5 };
            message.arrEndDate = new byte[] { 24, 4, 5 };
            message.arrStartTime = new byte[] { 9, 5, 0 };
            message.arrEndTime = new byte[] { 18, 30, 0 };
            Assert.Equal(1, Exchange(WORK_DOWNLOAD, message).Item2);

            // Single fails if the page holds anything but this one message.
            ScrollMsg read = Exchange(WORK_UPLOAD_ALL, new ScrollMsg { nNo = 1 }).Item1.Cast<ScrollMsg>().Single();
            Assert.True(read.blUse);
            Assert.True(read.blDateSetting);
        }

        /// <summary>
        /// Where the decimal separator is a comma, a tax rate still comes back in hundredths.
        /// </summary>
        [Fact]
        public void TaxRateIsReadBackWhereTheDecimalSeparatorIsAComma()
        {
            CultureInfo previous = CultureInfo.DefaultThreadCurrentCulture;
            // The default culture is changed, not just this thread's, so threads the link starts
            // also use a comma as the separator.
            CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("de-DE");
            try
            {
                Assert.Equal(1, Exchange(WORK_DOWNLOAD, new Tax { nNo = 1, nValue = 1250, nType = 1 }).Item2);

                Tuple<IData[], int> page = Exchange(WORK_UPLOAD_ALL, new Tax { nNo = 1 });
                Assert.Equal(1, page.Item2);
                // 1250 hundredths is 12.50; with a comma culture the value read back must still be
                // 1250.
                Assert.Equal(1250u, page.Item1.Cast<Tax>().Single().nValue);
            }
            finally
            {
                // Restored in finally so later tests run under the previous culture even if an
                // assertion fails.
                CultureInfo.DefaultThreadCurrentCulture = previous;
            }
        }

        [Fact]
        public void PluReportSumsTheSalesPerPlu()
        {
            Exchange(WORK_DOWNLOAD, NewPlu(1, 25, "Beef", 1250));
            m_standIn.RecordSale(1, 25, 12.50, 0.350, 1);
            m_standIn.RecordSale(1, 25, 6.25, 0.175, 1);
            m_standIn.RecordSale(2, 7, 8.99, 0, 2);

            Tuple<IData[], int> report = Exchange(WORK_UPLOAD_ALL, new Report_plu { nNo = 1 });
            Assert.Equal(1, report.Item2);
            Report_plu beef = report.Item1.Cast<Report_plu>().Single(r => r.nDeptNo == 1 && r.nPluNo == 25);
            Assert.Equal(2, beef.nSaleCount);
            // Prices add up as 12.50 + 6.25 = 18.75, which is 1875 at two price decimals; weights
            // as 0.350 + 0.175 = 0.525, which is 525 at three weight decimals.
            Assert.Equal(1875, beef.nSalePrice);
            Assert.Equal(525, beef.nSaleWeight);
            Assert.Equal(2, beef.nSalePCS);
            Assert.Equal(1, beef.nPluType);
            // The sale of PLU 7 in department 2 is reported apart from Beef, with its own price of
            // 8.99.
            Report_plu cod = report.Item1.Cast<Report_plu>().Single(r => r.nDeptNo == 2);
            Assert.Equal(899, cod.nSalePrice);
        }

        [Fact]
        public void DeletedPluIsGoneFromTheScale()
        {
            Exchange(WORK_DOWNLOAD, NewPlu(1, 25, "Beef", 1250), NewPlu(1, 26, "Pork", 990));

            // The PLU to delete is named by department and number; name and price are left empty.
            Tuple<IData[], int> deleted = Exchange(WORK_DELETE, NewPlu(1, 25, "", 0));
            Assert.Equal(1, deleted.Item2);

            Tuple<IData[], int> page = Exchange(WORK_UPLOAD_ALL, new Plu { nNo = 1 });
            Assert.Equal(new[] { "Pork" }, page.Item1.OfType<Plu>().Select(p => p.strName1));
        }
    
        [Fact]
        public void ScaleReadAgainAfterItWasUnreachable()
        {
            Exchange(WORK_DOWNLOAD, new Depart { nNo = 4, strName = "Deli", nSpeedKey = 1 });

            // With the server stopped the link still produces a reply, with result 0, instead of
            // leaving Exchange waiting.
            m_standIn.Stop();
            Assert.Equal(0, Exchange(WORK_UPLOAD_ALL, new Depart { nNo = 1 }).Item2);

            // Restarted on the same port, so the link opened in the constructor reaches it again;
            // page 1 then holds the department sent before the stop.
            m_standIn.Start(m_standIn.Port);
            Tuple<IData[], int> page = Exchange(WORK_UPLOAD_ALL, new Depart { nNo = 1 });
            Assert.Equal(1, page.Item2);
            Assert.Equal("Deli", page.Item1.Cast<Depart>().Single().strName);
        }

        [Fact]
        public void ScaleThatDoesNotAnswerFailsWithinSeconds()
        {
            // Accepts connections but never answers; port 0 picks a free port.
            TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
            silent.Start();
            try
            {
                int nPort = ((IPEndPoint)silent.LocalEndpoint).Port;
                // A second link for this port, next to the one from the constructor; the job below
                // is addressed to it by port.
                Assert.Equal(1, m_scales.OpenHTTP(MODEL_CL8000, "", "127.0.0.1", nPort, 3000, 3,
                                                   PRICE_DECIMAL, WEIGHT_DECIMAL, 2, 1, PAGE_SIZE));
                // Result 0 must arrive within WAIT, so the link has to give up on the silent
                // listener first.
                Assert.Equal(0, Exchange(nPort, WORK_UPLOAD_ALL, new Depart { nNo = 1 }).Item2);
            }
            finally
            {
                // Stopped in finally so the port is released even when an assertion fails.
                silent.Stop();
            }
        }
    }
}
