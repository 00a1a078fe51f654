/*
 * Builds and parses the frames that write and read two pages of 72 PLU values on a scale over
 * Ethernet or serial. MakePacket and RecvPacket take the work type from the connection (1000
 * download, 2000 upload) and dispatch to the matching builder or interpreter. CheckRecvPacket
 * gathers received chunks into the connection's own receive buffer. That buffer's current-size and
 * expected-size fields are state shared across calls until a full frame has arrived. The frames
 * built and parsed here have a 10-byte header whose bytes 7-8 hold the data size, followed by
 * data, a BCC byte and a carriage return.
 */
using System;
using System.Text;
using Zaldetor;
using Zaldetor.Serial;
using Zaldetor.Ethernet;
using static Zaldetor.Scale.Data.Structure;
using static Zaldetor.Scale.Data;

namespace Cl5kJr
{
    class Key
    {
        /// <summary>
        /// Field widths used to step through the frames when they are parsed.
        /// </summary>
        const int m_nSizeOfByte = 1; // sizeof(byte);
        const int m_nSizeOfUInt16 = 2; // sizeof(ushort);
        const int m_nSizeOfUInt32 = 4;//sizeof(uint) ;

        int UserLevel;

        public Key(int nUserLevel)
        {
            UserLevel = nUserLevel;
        }

        // 電文をつくる
        public byte[] MakePacket(int nLanguage, IConnect scaleConnect, IData sendData, ref int nResult)
        {
            byte[] btSendBuffer = null;
            int workType = 0;

            // Kind 1 is a Client and kind 2 a Port. Any other kind leaves workType at 0, so
            // nothing is built and null is returned.
            if (scaleConnect.GetKind() == 1) // Ethernet
            {
                workType = ((Client)scaleConnect).WorkType;
            }
            else if (scaleConnect.GetKind() == 2) // Serial
            {
                workType = ((Port)scaleConnect).WorkType;
            }

            // Make a command packet to send
            switch (workType)
            {
                case 1000: // Data Download
                    btSendBuffer = Make4Download(nLanguage, scaleConnect, sendData, ref nResult);
                    break;

                case 2000: // Data Upload
                    btSendBuffer = Make4Upload(nLanguage, scaleConnect, sendData, ref nResult);
                    break;

                default: break;
            }

            return btSendBuffer;
        }

        // 受信した電文を解析する
        public IData RecvPacket(int nLanguage, byte[] btRecvBuffer, int nRecvSize,
            ref IConnect scaleConnect, ref int nResult, ref int nCommState)
        {
            IData data = null;
            int workType = 0;

            // For any work type other than 1000 or 2000, null is returned and nResult and
            // nCommState are left as passed.
            if (scaleConnect.GetKind() == 1) // Ethernet
            {
                workType = ((Client)scaleConnect).WorkType;

            }
            else if (scaleConnect.GetKind() == 2) // Serial
            {
                workType = ((Port)scaleConnect).WorkType;
            }

            switch (workType)
            {
                case 1000: // Data Download
                    // Interprete the received command packet ( ACK )
                    data = Interprete4Dowlnoad(nLanguage, btRecvBuffer, nRecvSize, ref scaleConnect, ref nResult, ref nCommState);
                    break;

                case 2000: // Data Upload
                    // Interprete the received command packet ( ACK )
                    data = Interprete4Upload(nLanguage, btRecvBuffer, nRecvSize, ref scaleConnect, ref nResult, ref nCommState);
                    break;

                default: break;
            }

            return data;
        }


        //---------------------------------------
        // Data Download
        //---------------------------------------
        // 電文をつくる
        public byte[] Make4Download(int nLanguage, IConnect scaleConnect, IData sendData, ref int nResult)
        {
            // 送信電文用バッファ
            byte[] btSendBuffer = null;
            byte[] btTempBuffer = new byte[4096];
            uint nTotalNo = 0;
            ushort nDataSize = 0;
            int nInt32Value = 0;
            int nSize = 0;
            int nStart = 0;
            int nOffset = 0;
            int plu_count = 72;

            // The cast throws if sendData is not this Key structure.
            Zaldetor.Scale.Data.Structure.Key data = (Zaldetor.Scale.Data.Structure.Key)sendData;

            nTotalNo = data.nNo;

            nOffset = data.GetSubData();

            // A total below 1 is rejected with -1003 and a null buffer before anything is written.
            if (data.nNo < 1)
            {
                nResult = -1003;
                return btSendBuffer;
            }

            // STX
            System.Buffer.BlockCopy(BitConverter.GetBytes('W'), 0, btTempBuffer, nStart, m_nSizeOfByte);
            nStart += m_nSizeOfByte;

            // SYSTEM ID
            System.Buffer.BlockCopy(BitConverter.GetBytes('K'), 0, btTempBuffer, nStart, m_nSizeOfByte);
            nStart += m_nSizeOfByte;

            // SIZE 
            nInt32Value = 0;
            // Four zero bytes fill header bytes 2-5.
            nSize = sizeof(int);
            System.Buffer.BlockCopy(BitConverter.GetBytes(nInt32Value), 0, btTempBuffer, nStart, nSize);
            nStart += nSize;

            System.Buffer.BlockCopy(BitConverter.GetBytes(','), 0, btTempBuffer, nStart, m_nSizeOfByte);
            nStart += m_nSizeOfByte;

            // 580 = 2 (total) + 2 (offset) + 2 pages × 72 values × 4 bytes, the data after the
            // 10-byte header.
            nDataSize = 580;
            nSize = sizeof(ushort);
            System.Buffer.BlockCopy(BitConverter.GetBytes(nDataSize), 0, btTempBuffer, nStart, nSize);
            nStart += nSize;

            System.Buffer.BlockCopy(BitConverter.GetBytes(':'), 0, btTempBuffer, nStart, m_nSizeOfByte);
            nStart += m_nSizeOfByte;

            // Total
            nSize = sizeof(ushort);
            // Only the low two bytes of the 32-bit total are copied on a little-endian machine, so
            // only values up to 65535 survive.
            System.Buffer.BlockCopy(BitConverter.GetBytes(nTotalNo), 0, btTempBuffer, nStart, nSize);
            nStart += nSize;

            // Offset
            nSize = sizeof(ushort);
            System.Buffer.BlockCopy(BitConverter.GetBytes(nOffset), 0, btTempBuffer, nStart, nSize);
            nStart += nSize;

            nSize = sizeof(uint);

            // Page 0 starts at byte 14 and page 1 at byte 302. Interprete4Upload parses the upload
            // reply with this same layout.
            for (int i = 0; i < plu_count; i++)
            {
                uint PLU_Data = data.arrPLUCategory[0].arrPLUPage[0].arrPlu[i];
                System.Buffer.BlockCopy(BitConverter.GetBytes(PLU_Data), 0, btTempBuffer, nStart, nSize);
                nStart += 4;
            }

            for (int i = 0; i < plu_count; i++)
            {
                uint PLU_Data = data.arrPLUCategory[0].arrPLUPage[1].arrPlu[i];
                System.Buffer.BlockCopy(BitConverter.GetBytes(PLU_Data), 0, btTempBuffer, nStart, nSize);
                nStart += 4;
            }
            
            // The closing ':' lands at byte 590, the BCC at 591 and the carriage return at 592,
            // making a 593-byte frame.
            System.Buffer.BlockCopy(BitConverter.GetBytes(':'), 0, btTempBuffer, nStart, m_nSizeOfByte);
            nStart += m_nSizeOfByte;

            nInt32Value = nStart;
            // The checksum starts at byte 2, after the two leading letters.
            btTempBuffer[nStart] = CHECKSUM.GetBccSum(btTempBuffer, 2, nInt32Value);
            nStart++;

            // ETX
            btTempBuffer[nStart] = 13;
            nStart++;

            if (btSendBuffer == null)
            {
                btSendBuffer = new byte[nStart];
            }

            System.Buffer.BlockCopy(btTempBuffer, 0, btSendBuffer, 0, nStart);

            nResult = 1;

            return btSendBuffer;

        }

        //---------------------------------------
        // Data Upload
        //---------------------------------------
        // 送信電文をつくる
        public byte[] Make4Upload(int nLanguage, IConnect scaleConnect, IData sendData, ref int nResult)
        {
            // 送信電文用バッファ
            byte[] btSendBuffer = null;
            byte[] btTempBuffer = new byte[4096];
            uint nSystemID = 0;
            ushort nDataSize = 0;
            int nInt32Value = 0;
            int nSize = 0;
            int nStart = 0;
            int nOffset = 0;

            Zaldetor.Scale.Data.Structure.Key data = (Zaldetor.Scale.Data.Structure.Key)sendData;

            nOffset = data.GetSubData();

            // STX
            System.Buffer.BlockCopy(BitConverter.GetBytes('R'), 0, btTempBuffer, nStart, m_nSizeOfByte);
            nStart += m_nSizeOfByte;

            System.Buffer.BlockCopy(BitConverter.GetBytes('K'), 0, btTempBuffer, nStart, m_nSizeOfByte);
            nStart += m_nSizeOfByte;

            // SYSTEM ID
            nSystemID = 0;
            nSize = sizeof(uint);
            System.Buffer.BlockCopy(BitConverter.GetBytes(nSystemID), 0, btTempBuffer, nStart, nSize);
            nStart += nSize;

            System.Buffer.BlockCopy(BitConverter.GetBytes(','), 0, btTempBuffer, nStart, m_nSizeOfByte);
            nStart += m_nSizeOfByte;

            // SIZE 
            nDataSize = 4;
            nSize = sizeof(ushort);
            System.Buffer.BlockCopy(BitConverter.GetBytes(nDataSize), 0, btTempBuffer, nStart, nSize);
            nStart += nSize;

            System.Buffer.BlockCopy(BitConverter.GetBytes(':'), 0, btTempBuffer, nStart, m_nSizeOfByte);
            nStart += m_nSizeOfByte;


            // The requested number and the offset follow as two-byte fields at bytes 10 and 12,
            // matching the declared data size of 4.
            nSystemID = data.nNo;
            nSize = sizeof(ushort);
            System.Buffer.BlockCopy(BitConverter.GetBytes(nSystemID), 0, btTempBuffer, nStart, nSize);
            nStart += nSize;

            nSize = sizeof(ushort);
            System.Buffer.BlockCopy(BitConverter.GetBytes(nOffset), 0, btTempBuffer, nStart, nSize);
            nStart += nSize;

            System.Buffer.BlockCopy(BitConverter.GetBytes(':'), 0, btTempBuffer, nStart, m_nSizeOfByte);
            nStart += m_nSizeOfByte;

            nInt32Value = nStart;
            // With nStart at 15 the arguments are 2 and 13, the same shape the receivers use
            // (start 2, frame size minus 4). The finished request is 17 bytes.
            btTempBuffer[nStart] = CHECKSUM.GetBccSum(btTempBuffer, 2, (nInt32Value - 2));
            nStart++;

            // ETX
            btTempBuffer[nStart] = 13;
            nStart++;

            if (btSendBuffer == null)
            {
                btSendBuffer = new byte[nStart];
            }

            System.Buffer.BlockCopy(btTempBuffer, 0, btSendBuffer, 0, nStart);

            if (btSendBuffer.Length > 0)
                nResult = 1;
            else
                nResult = 0;

            return btSendBuffer;

        }

        //  Response From ACAM ( Command = Download )
        public IData Interprete4Dowlnoad(int nLanguage, byte[] btNowBuffer, int nNowSize,
             ref IConnect scaleConnect, ref int nResult, ref int nCommState)
        {
            // nNo is set to 1 for an accepted acknowledgement and to 0 for empty input, a bad
            // checksum or an error reply.
            Zaldetor.Scale.Data.Structure.Key recvTemp = new Zaldetor.Scale.Data.Structure.Key();

            // Empty input sets nCommState to -97 and leaves nResult as the caller passed it.
            if ((btNowBuffer == null) || (nNowSize == 0))
            {
                nCommState = -97;
                recvTemp.nNo = 0;
                return recvTemp;
            }

            // Check Recv Packet Done
            nResult = CheckRecvPacket(btNowBuffer, nNowSize, ref scaleConnect);

            if (nResult != 1)
            {
                return recvTemp;
            }

            byte bcc;

            byte[] m_arrRecvBuffer = null;
            int nRecvCurSize = 0;
            // The checks below read the connection's accumulated buffer, not the chunk passed in.
            if (scaleConnect.GetKind() == 1)
            {
                nRecvCurSize = ((Client)scaleConnect).m_nRecvCurSize;
                m_arrRecvBuffer = ((Client)scaleConnect).m_arrRecvBuffer;
            }
            else if (scaleConnect.GetKind() == 2)
            {
                nRecvCurSize = ((Port)scaleConnect).m_nRecvCurSize;
                m_arrRecvBuffer = ((Port)scaleConnect).m_arrRecvBuffer;
            }

            // Response - ACK
            if ((m_arrRecvBuffer[0] == 'G') && (m_arrRecvBuffer[1] == 'K'))
            {
                // For a frame of N bytes the BCC sits at N-2 and the carriage return at N-1. The
                // checksum covers N-4 bytes from index 2, e.g. 13 bytes for a 17-byte frame.
                bcc = CHECKSUM.GetBccSum(m_arrRecvBuffer, 2,
                    nRecvCurSize - 4); // 2 = STX(2)에서 BCC, ETX로 2

                if (m_arrRecvBuffer[nRecvCurSize - 2] == bcc)
                {
                    nCommState = 1;
                    recvTemp.nNo = 1;

                    // Check Sub Data
                    recvTemp.GetSubData();
                }
                else
                {
                    nCommState = -254;
                    recvTemp.nNo = 0;
                    // nResult 1 together with a negative nCommState marks an exchange that is
                    // complete but failed.
                    nResult = 1;
                }
            }
            else
            {
                // Bytes 7-8 hold the data size; when it is 5, byte 14 carries an error code.
                ushort nInt16Value = BitConverter.ToUInt16(m_arrRecvBuffer, 7);
                int nError;

                if (nInt16Value == 5)
                    nError = m_arrRecvBuffer[14];
                else
                    nError = -84;

                // Codes 153, 149 and 254 become -89, -95 and -254. Any other code, or -84 when the
                // size is not 5, is passed through unchanged, so unknown codes stay positive.
                switch (nError)
                {
                    case 153:
                        nCommState = -89;
                        break;
                    case 149:
                        nCommState = -95;
                        break;
                    case 254:
                        nCommState = -254;
                        break;
                    default:
                        nCommState = nError;
                        break;
                }

                recvTemp.nNo = 0;
                nResult = 1;
            }

            return recvTemp;
        }

        //  Response From ACAM ( Command = Upload )
        public IData Interprete4Upload(int nLanguage, byte[] btNowBuffer, int nNowSize,
             ref IConnect scaleConnect, ref int nResult, ref int nCommState)
        {            
            // The reply is written into the connection's TempData.arrData[0], and that same object
            // is returned, so the caller gets the shared instance.
            Zaldetor.Scale.Data.IData recvTemp = null;
            Zaldetor.Scale.Data.Structure.Key resData = null;

            byte bcc;           
            ushort nInt16Value = 0;

	        int plu_count = 72;

            // Check Recv Packet Done
            nResult = CheckRecvPacket(btNowBuffer, nNowSize, ref scaleConnect);

            // resData is still null at this point, so an incomplete frame yields null.
            if (nResult != 1)
            {
                return resData;
            }

            int nRecvCurSize = 0;
            byte[] m_arrRecvBuffer = null;
            if (scaleConnect.GetKind() == 1)
            {
                nRecvCurSize = ((Client)scaleConnect).m_nRecvCurSize;
                m_arrRecvBuffer = ((Client)scaleConnect).m_arrRecvBuffer;
                recvTemp = ((Client)scaleConnect).TempData.arrData[0];
            }
            else if (scaleConnect.GetKind() == 2)
            {
                nRecvCurSize = ((Port)scaleConnect).m_nRecvCurSize;
                m_arrRecvBuffer = ((Port)scaleConnect).m_arrRecvBuffer;
                recvTemp = ((Port)scaleConnect).TempData.arrData[0];
            }
            resData = (Zaldetor.Scale.Data.Structure.Key)recvTemp;

            int nStart = 0;

            // A first byte of 'W' marks a data reply; anything else is treated as an error reply
            // below.
            if (m_arrRecvBuffer[0] == 'W')
            {
                nInt16Value = BitConverter.ToUInt16(m_arrRecvBuffer, 7);

                bcc = CHECKSUM.GetBccSum(m_arrRecvBuffer, 2,
                    nRecvCurSize - 4); // 2 = STX(2)에서 BCC, ETX로 2

                // 590 = 10 header + 2 total + 2 offset + 2 × 72 × 4. The BCC index N-2 must reach
                // it, so a full 593-byte frame passes (591 ≥ 590) and a truncated one is refused
                // before any read.
                int nKeyDataEnd = 10 + (m_nSizeOfUInt16 * 2) + (plu_count * m_nSizeOfUInt32 * 2);

                // Check Correct BCC
                if ((m_arrRecvBuffer[nRecvCurSize - 2] == bcc)
                    && ((m_arrRecvBuffer[1] != 'K') || (nRecvCurSize - 2 >= nKeyDataEnd)))
                {
                    if (m_arrRecvBuffer[1] == 'K')
                    {
                        // Same layout as the download frame: total at 10, offset at 12, page 0 at
                        // 14 and page 1 at 302.
                        nStart = 10;

                        // Total No
                        resData.nNo = BitConverter.ToUInt16(m_arrRecvBuffer, nStart);
                        nStart += m_nSizeOfUInt16; // +2

                        // Offset No
                        resData.GetSubData();
                        nStart += m_nSizeOfUInt16; // +2

                        for (int i = 0; i < plu_count; i++)
                        {
                            resData.arrPLUCategory[0].arrPLUPage[0].arrPlu[i] = BitConverter.ToUInt32(m_arrRecvBuffer, nStart);
                            nStart += m_nSizeOfUInt32;
                        }

                        for (int i = 0; i < plu_count; i++)
                        {
                            resData.arrPLUCategory[0].arrPLUPage[1].arrPlu[i] = BitConverter.ToUInt32(m_arrRecvBuffer, nStart);
                            nStart += m_nSizeOfUInt32;
                        }
                        nCommState = 1;
                    }

                    nCommState = 1;
                }
                else
                {
                    // A failed checksum or length check gives nCommState -254 with nResult 1.
                    nCommState = -254;
                    nResult = 1;
                }
            }
            else
            {
                nInt16Value = BitConverter.ToUInt16(m_arrRecvBuffer, 7);

                if (nInt16Value == 5)
                {
                    // Unlike the download path, the error byte is negated here, so 149 gives -149.
                    nCommState = -m_arrRecvBuffer[14];
                }
                else
                {
                    nCommState = -84;
                }

                resData.nNo = 0;
                nResult = 1;
            }

            return resData;
        }

        // 수신된 패킷을 체크한다
        int CheckRecvPacket(byte[] btRecvBuffer, int nRecvSize, ref IConnect scaleConnect)
        {
            // Returns 1 once the connection's buffer holds a complete frame, 8 when there is no
            // new data or the frame is still short, and 0 after discarding the buffer for an
            // oversized chunk or an unexpected first byte.
            int nRes = 8;

            int nRecvCurSize = 0;
            int nRecvExpectSize = 0;
            int workType = 0;
            byte[] m_arrRecvBuffer = null;

            if (scaleConnect.GetKind() == 1)
            {
                nRecvCurSize = ((Client)scaleConnect).m_nRecvCurSize;
                nRecvExpectSize = ((Client)scaleConnect).m_nRecvExpectSize;
                workType = ((Client)scaleConnect).WorkType;
                m_arrRecvBuffer = ((Client)scaleConnect).m_arrRecvBuffer;
            }
            else if (scaleConnect.GetKind() == 2)
            {
                nRecvCurSize = ((Port)scaleConnect).m_nRecvCurSize;
                nRecvExpectSize = ((Port)scaleConnect).m_nRecvExpectSize;
                workType = ((Port)scaleConnect).WorkType;
                m_arrRecvBuffer = ((Port)scaleConnect).m_arrRecvBuffer;
            }

            // A positive chunk is not copied if it is missing, larger than its own array, or too
            // big for the space left after nRecvCurSize. In those cases the connection state is
            // reset instead. A chunk that exactly fills the remaining space is still accepted.
            if ((nRecvSize > 0)
                && ((btRecvBuffer == null)
                    || (nRecvSize > btRecvBuffer.Length)
                    || (nRecvCurSize < 0)
                    || (nRecvSize > m_arrRecvBuffer.Length - nRecvCurSize)))
            {
                if (scaleConnect.GetKind() == 1)
                {
                    Array.Clear(m_arrRecvBuffer, 0, m_arrRecvBuffer.Length);
                    ((Client)scaleConnect).m_nRecvCurSize = 0;
                    ((Client)scaleConnect).m_nRecvExpectSize = 0;
                }
                else if (scaleConnect.GetKind() == 2)
                {
                    Array.Clear(m_arrRecvBuffer, 0, m_arrRecvBuffer.Length);
                    ((Port)scaleConnect).m_nRecvCurSize = 0;
                    ((Port)scaleConnect).m_nRecvExpectSize = 0;
                }

                return 0;
            }

            // A nonzero current size means a frame is in progress, so the chunk is appended.
            // Otherwise the buffer is cleared and the chunk starts a new frame.
            if ((nRecvCurSize > 0) && (nRecvSize > 0))
            {
                Array.Copy(btRecvBuffer, 0, m_arrRecvBuffer, nRecvCurSize, nRecvSize);
                nRecvCurSize += nRecvSize;
            }
            else if (nRecvSize > 0)
            {
                Array.Clear(m_arrRecvBuffer, 0, m_arrRecvBuffer.Length);
                Array.Copy(btRecvBuffer, 0, m_arrRecvBuffer, 0, nRecvSize);
                nRecvCurSize = nRecvSize;
            }
            else
            {
                // For a zero or negative size nothing changes and 8 is returned.
                return nRes;
            }

            // The new size is written back so the next call continues from it.
            if (scaleConnect.GetKind() == 1)
            {
                ((Client)scaleConnect).m_nRecvCurSize = nRecvCurSize;
            }
            else if (scaleConnect.GetKind() == 2)
            {
                ((Port)scaleConnect).m_nRecvCurSize = nRecvCurSize;
            }

            //nRecvCurSize는 지금 프로그램이 불러온 크기
            //nRecvExpectSize는 기기로부터 받은 기기 크기

            if ((nRecvExpectSize == 0) && (nRecvCurSize > 10))//packet header = 10
            {
                // The expected length is worked out once, while it is still 0 and more than the 10
                // header bytes are in. Upload work types 2000-2002 accept a first byte of 'W' or
                // 'N', all others 'G' or 'N'; any other first byte discards the buffer.
                if ((workType == 2000)
                    || (workType == 2001)
                    || (workType == 2002))
                {

                    if ((m_arrRecvBuffer[0] != 'W')
                        && (m_arrRecvBuffer[0] != 'N'))
                    {
                        if (scaleConnect.GetKind() == 1)
                        {
                            Array.Clear(m_arrRecvBuffer, 0, m_arrRecvBuffer.Length);
                            ((Client)scaleConnect).m_nRecvCurSize = 0;
                            ((Client)scaleConnect).m_nRecvExpectSize = 0;
                        }
                        else if (scaleConnect.GetKind() == 2)
                        {
                            Array.Clear(m_arrRecvBuffer, 0, m_arrRecvBuffer.Length);
                            ((Port)scaleConnect).m_nRecvCurSize = 0;
                            ((Port)scaleConnect).m_nRecvExpectSize = 0;
                        }

                        return 0;
                    }
                }
                else
                {
                    if ((m_arrRecvBuffer[0] != 'G')
                        && (m_arrRecvBuffer[0] != 'N'))
                    {
                        if (scaleConnect.GetKind() == 1)
                        {
                            Array.Clear(m_arrRecvBuffer, 0, m_arrRecvBuffer.Length);
                            ((Client)scaleConnect).m_nRecvCurSize = 0;
                            ((Client)scaleConnect).m_nRecvExpectSize = 0;
                        }
                        else if (scaleConnect.GetKind() == 2)
                        {
                            Array.Clear(m_arrRecvBuffer, 0, m_arrRecvBuffer.Length);
                            ((Port)scaleConnect).m_nRecvCurSize = 0;
                            ((Port)scaleConnect).m_nRecvExpectSize = 0;
                        }

                        return 0;
                    }
                }


                // These 3 trailer bytes are added to the 10 header bytes.
                int err = 3; // BCC(1)+ETX(1)+NULL(1)

                ushort nSize = 0;
                // 전문 길이 획득( ACK전문 / Not ACK전문)
                nSize = Convert.ToUInt16(m_arrRecvBuffer[7]);



                // For a 'W','K' upload reply, the two-byte data size at byte 7 plus the 10 header
                // bytes and 3 trailer bytes gives the whole packet. Interprete4Upload then checks
                // that all the item data is there.
                if (((workType == 2000)
                    || (workType == 2001)
                    || (workType == 2002))
                    && (m_arrRecvBuffer[0] == 'W')
                    && (m_arrRecvBuffer[1] == 'K'))
                {
                    // For 580 this gives 593. Reading only byte 7 would give 68, since 580 is
                    // 0x244.
                    nRecvExpectSize = BitConverter.ToUInt16(m_arrRecvBuffer, 7) + 10 + err;
                }
                else
                {
                    // Only byte 7 is used here, so sizes up to 255 are read in full, e.g. a size
                    // of 5 gives 18.
                    nRecvExpectSize = nSize + 10 + err; // 10+3 = 13
                }

                if (scaleConnect.GetKind() == 1)
                    ((Client)scaleConnect).m_nRecvExpectSize = nRecvExpectSize;
                else if (scaleConnect.GetKind() == 2)
                    ((Port)scaleConnect).m_nRecvExpectSize = nRecvExpectSize;
            }

            // Requiring an expected size above 0 keeps a frame of still unknown length from
            // counting as complete; bytes beyond the expected length still count.
            if ((nRecvCurSize >= nRecvExpectSize) && (nRecvExpectSize > 0))
            {
                nRes = 1;
            }

            return nRes;
        }
    }

}
