/*
 * Builds and parses the byte frames exchanged with a scale for scroll-message entries over an
 * Ethernet client or a serial port. MakePacket and RecvPacket read the connection's WorkType and
 * dispatch to a download (write), upload (read) or delete builder, and to the matching
 * interpreter. Each outgoing frame is a two-letter header, a 4-byte serial, ',', a 2-byte length,
 * ':', the payload, ':', a checksum byte and CR (13). CheckRecvPacket gathers incoming fragments
 * in the connection's own receive buffer and counters, which persist across calls until a frame is
 * complete or is discarded.
 */
using System;
using System.Text;

namespace Cl5kJr
{
    class ScrollMsg
    {
        protected const int m_nSizeOfByte = sizeof(byte);
        protected const int m_nSizeOfUInt16 = sizeof(UInt16);
        protected const int m_nSizeOfUInt32 = sizeof(UInt32);

        int UserLevel;

        public ScrollMsg(int nUserLevel)
        {
            UserLevel = nUserLevel;
        }
        #region Method for ZaldetorCommInterface
        /// <summary>
        /// 저울로 전송할 패킷을 만든다.
        /// </summary>
        /// <param name="nLanguage">[in] 언어</param>
        /// <param name="scaleConnect">[in] 연결 객체</param>
        /// <param name="sendData">[in] 전송할 데이타</param>
        /// <param name="nResult">[in, out] 처리 상태</param>
        /// <returns>생성된 패킷</returns>
        public byte[] MakePacket(int nLanguage, Zaldetor.IConnect scaleConnect, Zaldetor.Scale.Data.IData sendData, ref int nResult)
        {
            byte[] retBytes = null;

            int nWorkType = 0;

            // Only Ethernet and serial connections carry a work type; any other kind leaves
            // nWorkType at 0.
            if (scaleConnect.GetKind() == (int)Zaldetor.ConnectKind.KIND_ETHERNET)
            {
                nWorkType = ((Zaldetor.Ethernet.Client)scaleConnect).WorkType;
            }
            else if (scaleConnect.GetKind() == (int)Zaldetor.ConnectKind.KIND_SERIAL)
            {
                nWorkType = ((Zaldetor.Serial.Port)scaleConnect).WorkType;
            }

            // A work type that matches none of the three cases returns null and leaves nResult as
            // it was.
            switch (nWorkType)
            {
                case (int)Zaldetor.CL5000_WorkType.DOWNLOAD:
                    retBytes = Make4Download(nLanguage, scaleConnect, sendData, ref nResult);
                    break;
                case (int)Zaldetor.CL5000_WorkType.UPLOAD:
                    // SetNextUploadNo must run first, because it overwrites the requested entry
                    // number; e.g. CountOnMultiSend = 2 makes Make4Upload ask for entry 3.
                    SetNextUploadNo(scaleConnect, ref sendData);
                    retBytes = Make4Upload(nLanguage, scaleConnect, sendData, ref nResult);
                    break;
                // The delete work type is served by Make4DeleteOne, and its reply by
                // Interprete4DeleteOne below.
                case (int)Zaldetor.CL5000_WorkType.ALL_PREVIEW_DELETE:
                    retBytes = Make4DeleteOne(nLanguage, scaleConnect, sendData, ref nResult);
                    break;
            }

            return retBytes;
        }

        /// <summary>
        /// 받은 패킷을 해석한다.
        /// </summary>
        /// <param name="nLanguage">[in] 언어</param>
        /// <param name="btRecvBuffer">[in] 받은 패킷</param>
        /// <param name="nRecvSize">[in] 받은 패킷 길이</param>
        /// <param name="scaleConnect">[in, out] 연결 객체</param>
        /// <param name="nResult">[in, out] 처리 상태</param>
        /// <param name="nCommState">[in, out] 통신 상태</param>
        /// <returns>해석된 데이타</returns>
        public Zaldetor.Scale.Data.IData RecvPacket(int nLanguage, byte[] btRecvBuffer, int nRecvSize, ref Zaldetor.IConnect scaleConnect, ref int nResult, ref int nCommState)
        {
            Zaldetor.Scale.Data.IData getIData = null;

            int nWorkType = 0;

            if (scaleConnect.GetKind() == (int)Zaldetor.ConnectKind.KIND_ETHERNET)
            {
                nWorkType = ((Zaldetor.Ethernet.Client)scaleConnect).WorkType;
            }
            else if (scaleConnect.GetKind() == (int)Zaldetor.ConnectKind.KIND_SERIAL)
            {
                nWorkType = ((Zaldetor.Serial.Port)scaleConnect).WorkType;
            }

            switch (nWorkType)
            {
                case (int)Zaldetor.CL5000_WorkType.DOWNLOAD:
                    getIData = Interprete4Dowlnoad(nLanguage, btRecvBuffer, nRecvSize, ref scaleConnect, ref nResult, ref nCommState);
                    break;
                case (int)Zaldetor.CL5000_WorkType.UPLOAD:
                    getIData = Interprete4Upload(nLanguage, btRecvBuffer, nRecvSize, ref scaleConnect, ref nResult, ref nCommState);
                    // Only the upload path remaps the state, so the caller sees NEXT_SEND after a
                    // good entry and NO_MORE_DATA when the scale answers with entry 0.
                    nCommState = ChangeStateForUploadAll(nCommState);
                    break;
                case (int)Zaldetor.CL5000_WorkType.ALL_PREVIEW_DELETE:
                    getIData = Interprete4DeleteOne(nLanguage, btRecvBuffer, nRecvSize, ref scaleConnect, ref nResult, ref nCommState);
                    break;
            }

            return getIData;

        }

        /// <summary>
        /// Casts sendData to the scroll-message structure, so any other IData type throws
        /// InvalidCastException. An unknown connection kind leaves the count at 0 and the number at
        /// 1.
        /// </summary>
        private void SetNextUploadNo(Zaldetor.IConnect scaleConnect, ref Zaldetor.Scale.Data.IData sendData)
        {
            int nCountOnMultiSend = 0;

            if (scaleConnect.GetKind() == (int)Zaldetor.ConnectKind.KIND_ETHERNET)
            {
                nCountOnMultiSend = ((Zaldetor.Ethernet.Client)scaleConnect).CountOnMultiSend;
            }
            else if (scaleConnect.GetKind() == (int)Zaldetor.ConnectKind.KIND_SERIAL)
            {
                nCountOnMultiSend = ((Zaldetor.Serial.Port)scaleConnect).CountOnMultiSend;
            }

            ((Zaldetor.Scale.Data.Structure.ScrollMsg)sendData).nNo = (UInt16)(nCountOnMultiSend + 1);
        }

        /// <summary>
        /// Translates only the two upload outcomes; every other state, error states included, is
        /// returned unchanged.
        /// </summary>
        private int ChangeStateForUploadAll(int nCommState)
        {
            int nRetState = nCommState;

            switch (nCommState)
            {
                case (int)Zaldetor.CommState.RECV_COMP:
                    nRetState = (int)Zaldetor.CL5000_CommState.NEXT_SEND;
                    break;
                case (int)Zaldetor.CommState.NO_RECV_DATA:
                    nRetState = (int)Zaldetor.CL5000_CommState.NO_MORE_DATA;
                    break;
            }

            return nRetState;
        }

        #endregion

        #region Make Packet

        /// <summary>
        /// Builds a 117-byte write frame for one scroll message in a 4096-byte scratch buffer.
        /// Offsets: header 0-1, serial 2-5, ',' 6, length 7-8, ':' 9, entry number 10-13, reserved
        /// 14-15, use flag 16, pad 17, message 18-97, five zero fields 98-113, ':' 114, checksum
        /// 115, CR 116.
        /// </summary>
        public byte[] Make4Download(int nLanguage, Zaldetor.IConnect scaleConnect, Zaldetor.Scale.Data.IData sendData, ref int nResult)
        {
            byte[] retPacket = null;
            byte[] byPacket = null;
            byte[] buffer = new byte[4096];

            UInt32 nNo = 0;
            Int32 nTempVal = 0;
            UInt16 usDataLen = 0;
            int nSize = 0;
            int nIdx = 0;



            Zaldetor.Scale.Data.Structure.ScrollMsg tempData = (Zaldetor.Scale.Data.Structure.ScrollMsg)sendData;

            #region 패킷생성하기전 입력된 내용 검사
            nNo = tempData.nNo;

            //최소값 오류
            if (tempData.nNo < 1)
            {
                nResult = (int)Zaldetor.ErrCode.FORM00;
                return retPacket;
            }

            #endregion

            #region 패킷만들기..
            //header
            System.Buffer.BlockCopy(BitConverter.GetBytes('W'), 0, buffer, nIdx, sizeof(Byte));
            nIdx += m_nSizeOfByte;
            // BitConverter.GetBytes on a char yields two UTF-16 bytes, low byte first, so copying
            // one byte keeps just the ASCII code, here as for 'W' above.
            System.Buffer.BlockCopy(BitConverter.GetBytes('H'), 0, buffer, nIdx, sizeof(Byte));
            nIdx += m_nSizeOfByte;

            //serial
            nTempVal = 0;
            // The serial field is always sent as four zero bytes.
            nSize = 4;
            System.Buffer.BlockCopy(BitConverter.GetBytes(nTempVal), 0, buffer, nIdx, nSize);
            nIdx += nSize;

            System.Buffer.BlockCopy(BitConverter.GetBytes(','), 0, buffer, nIdx, sizeof(Byte));
            nIdx += m_nSizeOfByte;

            //data length
            usDataLen = 104;
            // 104 counts the bytes from offset 10 through 113, between the ':' at offset 9 and the
            // closing ':' at 114.
            nSize = m_nSizeOfUInt16;
            System.Buffer.BlockCopy(BitConverter.GetBytes(usDataLen), 0, buffer, nIdx, nSize);
            nIdx += nSize;

            System.Buffer.BlockCopy(BitConverter.GetBytes(':'), 0, buffer, nIdx, sizeof(Byte));
            nIdx += m_nSizeOfByte;

            //table No
            nSize = 4;
            // The entry number is written as 4 little-endian bytes and was checked above to be at
            // least 1.
            System.Buffer.BlockCopy(BitConverter.GetBytes(nNo), 0, buffer, nIdx, nSize);
            nIdx += nSize;

            //Reserved1
            nIdx += 2; //0

            //opBlock
            System.Buffer.BlockCopy(BitConverter.GetBytes(tempData.blUse), 0, buffer, nIdx, sizeof(Byte));
            // GetBytes on a bool returns a single byte, 1 for true and 0 for false, so the use
            // flag fills offset 16 exactly.
            nIdx += m_nSizeOfByte;

            // Skipped bytes such as this pad and the reserved pair keep the 0 that a new byte
            // array starts with.
            nIdx += 1; //0
            #endregion

            if (byPacket != null)
            {
                Array.Clear(byPacket, 0, byPacket.Length);
                byPacket = null;
            }

            //message
            nSize = 80;
            // A null message leaves all 80 bytes zero; otherwise the text is encoded in the code
            // page for nLanguage.
            if (tempData.strMessage != null)
            {
                byPacket = Zaldetor.Scale.Language.GetBufferAsCodePage(tempData.strMessage, nLanguage);

                if (byPacket.Length >= nSize)
                {
                    // A message of 80 or more encoded bytes keeps 79 of them plus a zero in the
                    // last byte; e.g. 90 bytes become bytes 0-78 and a terminator. A shorter
                    // message is followed by the buffer's existing zeros.
                    byPacket[nSize - 1] = 0;
                    System.Buffer.BlockCopy(byPacket, 0, buffer, nIdx, nSize);
                }
                else
                {
                    System.Buffer.BlockCopy(byPacket, 0, buffer, nIdx, byPacket.Length);
                }
            }
            // The cursor advances the full 80 bytes whatever the message length, so the offsets
            // after it stay fixed.
            nIdx += nSize;

            //call무게
            nIdx += 4;
            //call단가
            nIdx += 3;

            //선무게
            nIdx += 3;
            //선단가
            nIdx += 3;


            //합계 무게
            nIdx += 3;


            // The five skipped fields (4+3+3+3+3 = 16 bytes, offsets 98-113) go out as zeros, and
            // this closing ':' lands at offset 114.
            System.Buffer.BlockCopy(BitConverter.GetBytes(':'), 0, buffer, nIdx, sizeof(Byte));
            nIdx += m_nSizeOfByte;

            //check sum
            nSize = nIdx;
            // The checksum is computed from offset 2, after the 'W','H' header, and stored right
            // after the closing ':'. The receive side also looks for the checksum just before the
            // final CR.
            buffer[nIdx] = Zaldetor.CHECKSUM.GetBccSum(buffer, 2, nSize);
            nIdx++;

            // 13 is carriage return, the last byte of every frame built here.
            buffer[nIdx] = 13;
            nIdx++;

            if (retPacket == null)
            {
                retPacket = new byte[nIdx];
            }

            // Copying exactly nIdx bytes, 117 here, keeps the unused tail of the 4096-byte scratch
            // buffer out of the frame.
            System.Buffer.BlockCopy(buffer, 0, retPacket, 0, nIdx);

            nResult = 1;

            return retPacket;
        }

        /// <summary>
        /// Builds a 17-byte read request: 'R','H', four zero serial bytes, ',', length 4, ':', the
        /// 4-byte entry number, ':', the checksum and CR. The number comes from SetNextUploadNo,
        /// and no range check is made here.
        /// </summary>
        public byte[] Make4Upload(int nLanguage, Zaldetor.IConnect scaleConnect, Zaldetor.Scale.Data.IData sendData, ref int nResult)
        {
            byte[] retPacket = null;
            byte[] buffer = new byte[4096];
            UInt32 nNo = 0;
            UInt16 usDataLen = 0;
            int nSize = 0;
            int nIdx = 0;

            Zaldetor.Scale.Data.Structure.ScrollMsg tempData = (Zaldetor.Scale.Data.Structure.ScrollMsg)sendData;

            //header
            System.Buffer.BlockCopy(BitConverter.GetBytes('R'), 0, buffer, nIdx, sizeof(Byte));
            nIdx += m_nSizeOfByte;
            System.Buffer.BlockCopy(BitConverter.GetBytes('H'), 0, buffer, nIdx, sizeof(Byte));
            nIdx += m_nSizeOfByte;

            nNo = 0;
            //serial
            nSize = 4;

            System.Buffer.BlockCopy(BitConverter.GetBytes(nNo), 0, buffer, nIdx, nSize);
            nIdx += nSize;

            System.Buffer.BlockCopy(BitConverter.GetBytes(','), 0, buffer, nIdx, sizeof(Byte));
            nIdx += m_nSizeOfByte;

            //data length
            usDataLen = 4; //양식번호 4byte
            nSize = 2;
            System.Buffer.BlockCopy(BitConverter.GetBytes(usDataLen), 0, buffer, nIdx, nSize);
            nIdx += nSize;

            System.Buffer.BlockCopy(BitConverter.GetBytes(':'), 0, buffer, nIdx, sizeof(Byte));
            nIdx += m_nSizeOfByte;

            // The entry number follows the ':' at offset 9 and occupies offsets 10-13.
            nNo = tempData.nNo;
            nSize = 4;
            System.Buffer.BlockCopy(BitConverter.GetBytes(nNo), 0, buffer, nIdx, nSize);
            nIdx += nSize;

            System.Buffer.BlockCopy(BitConverter.GetBytes(':'), 0, buffer, nIdx, sizeof(Byte));
            nIdx += m_nSizeOfByte;

            nSize = nIdx;

            // nIdx is 15 at this point, so the checksum call is given 13, and its result is stored
            // at offset 15.
            buffer[nIdx] = Zaldetor.CHECKSUM.GetBccSum(buffer, 2, nSize - 2);
            nIdx++;

            buffer[nIdx] = 13;
            nIdx++;

            if (retPacket == null)
            {
                retPacket = new byte[nIdx];
            }

            System.Buffer.BlockCopy(buffer, 0, retPacket, 0, nIdx);

            // retPacket always holds 17 bytes here, so nResult becomes 1.
            if (retPacket.Length > 0)
            {
                nResult = 1;
            }
            else
            {
                nResult = 0;
            }

            return retPacket;
        }

        /// <summary>
        /// Builds a 17-byte frame with a 'W','H' header whose 4-byte payload carries only the entry
        /// number, unlike the 104-byte payload of Make4Download.
        /// </summary>
        public byte[] Make4DeleteOne(int nLanguage, Zaldetor.IConnect scaleConnect, Zaldetor.Scale.Data.IData sendData, ref int nResult)
        {
            byte[] retPacket = null;
            byte[] buffer = new byte[4096];

            int nSize = 0;
            int nIdx = 0;

            Int32 nTempVal = 0;
            UInt16 usDataLen = 0;

            UInt32 nNo = 0;
            Zaldetor.Scale.Data.Structure.ScrollMsg tempData = (Zaldetor.Scale.Data.Structure.ScrollMsg)sendData;

            #region 패킷생성하기전 입력된 내용 검사
            // Entry numbers below 1 yield FORM00 and a null packet before anything is built.
            if (tempData.nNo < 1)
            {
                nResult = (int)Zaldetor.ErrCode.FORM00;
                return retPacket;
            }

            nNo = tempData.nNo;
            #endregion

            System.Buffer.BlockCopy(BitConverter.GetBytes('W'), 0, buffer, nIdx, sizeof(Byte));
            nIdx += m_nSizeOfByte;
            System.Buffer.BlockCopy(BitConverter.GetBytes('H'), 0, buffer, nIdx, sizeof(Byte));
            nIdx += m_nSizeOfByte;

            //serial
            nSize = 4;
            // nTempVal stays 0, so the serial is four zero bytes.
            System.Buffer.BlockCopy(BitConverter.GetBytes(nTempVal), 0, buffer, nIdx, nSize);
            nIdx += nSize;

            System.Buffer.BlockCopy(BitConverter.GetBytes(','), 0, buffer, nIdx, sizeof(Byte));
            nIdx += m_nSizeOfByte;

            //data length
            usDataLen = 4;  //양식번호 4byte
            nSize = 2;
            System.Buffer.BlockCopy(BitConverter.GetBytes(usDataLen), 0, buffer, nIdx, nSize);
            nIdx += nSize;

            System.Buffer.BlockCopy(BitConverter.GetBytes(':'), 0, buffer, nIdx, sizeof(Byte));
            nIdx += m_nSizeOfByte;

            //Format No
            nSize = 4;
            System.Buffer.BlockCopy(BitConverter.GetBytes(nNo), 0, buffer, nIdx, nSize);
            nIdx += nSize;

            System.Buffer.BlockCopy(BitConverter.GetBytes(':'), 0, buffer, nIdx, sizeof(Byte));
            nIdx += m_nSizeOfByte;

            nSize = nIdx;
            // nIdx is 15 here; the checksum is stored at offset 15 and CR at offset 16.
            buffer[nIdx] = Zaldetor.CHECKSUM.GetBccSum(buffer, 2, nSize);
            nIdx++;

            buffer[nIdx] = 13;
            nIdx++;

            if (retPacket == null)
            {
                retPacket = new byte[nIdx];
            }

            System.Buffer.BlockCopy(buffer, 0, retPacket, 0, nIdx);

            nResult = 1;

            return retPacket;
        }

        /// <summary>
        /// Interprets the scale's reply to a download frame. Success comes back as nNo = 1 with
        /// nCommState RECV_COMP, and failure as nNo = 0 with an error state. CheckRecvPacket first
        /// merges the received fragment into the connection buffer.
        /// </summary>
        public Zaldetor.Scale.Data.IData Interprete4Dowlnoad(int nLanguage, byte[] btNowBuffer, int nNowSize, ref Zaldetor.IConnect scaleConnect, ref int nResult, ref int nCommState)
        {

            Zaldetor.Scale.Data.Structure.ScrollMsg tempData = new Zaldetor.Scale.Data.Structure.ScrollMsg();

            // No data is treated as a timeout: nCommState becomes TIME_OUT and nResult keeps its
            // value.
            if (btNowBuffer == null || nNowSize == 0)
            {
                nCommState = (int)Zaldetor.CommState.TIME_OUT;
                tempData.nNo = 0;

                return tempData;
            }

            // Any result other than 1 (0 after the buffer was discarded, 8 while the frame is
            // still incomplete) returns at once, so the caller can keep reading.
            nResult = CheckRecvPacket(btNowBuffer, nNowSize, ref scaleConnect);
            if (nResult != 1)
            {
                return tempData;
            }

            byte c;
            byte[] btRecv = null;
            int nRecvCurSize = 0;
            // The frame parsed below is the connection's accumulated buffer, not btNowBuffer,
            // which may hold only the last fragment.
            if (scaleConnect.GetKind() == (int)Zaldetor.ConnectKind.KIND_ETHERNET)
            {
                nRecvCurSize = ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvCurSize;
                btRecv = ((Zaldetor.Ethernet.Client)scaleConnect).m_arrRecvBuffer;
            }
            else if (scaleConnect.GetKind() == (int)Zaldetor.ConnectKind.KIND_SERIAL)
            {
                nRecvCurSize = ((Zaldetor.Serial.Port)scaleConnect).m_nRecvCurSize;
                btRecv = ((Zaldetor.Serial.Port)scaleConnect).m_arrRecvBuffer;
            }

            if (btRecv[0] == (Byte)'G' && //recieved a 'Get!' packet
                btRecv[1] == (Byte)'H')
            {
                // The checksum is computed from offset 2 with nRecvCurSize - 4 and compared with
                // the byte just before the final CR; for a 17-byte reply the call is given 13 and
                // byte 15 is compared.
                c = Zaldetor.CHECKSUM.GetBccSum(btRecv, 2, nRecvCurSize - 4);
                if ((btRecv[nRecvCurSize - 2] & 0xff) == c)
                {
                    nCommState = (int)Zaldetor.CommState.RECV_COMP;
                    tempData.nNo = 1;
                }
                else
                {
                    // A checksum mismatch still sets nResult to 1, so the exchange counts as
                    // finished and the failure is read from nCommState.
                    nCommState = (int)Zaldetor.CommState.HD_ERROR_DETECT;
                    tempData.nNo = 0;
                    nResult = 1;
                }
            }
            else
            {
                UInt16 usCMD = 0;
                int nErrCode = 0;

                // For any other reply, the command id is the 16-bit value at offset 7. Only a NACK
                // carries an error code, at offset 14.
                usCMD = BitConverter.ToUInt16(btRecv, 7);

                if (usCMD == (UInt16)Zaldetor.CMD_ID.NACK)
                {
                    nErrCode = btRecv[14];
                }
                else
                {
                    nErrCode = (int)Zaldetor.ErrCode.EUP00;
                }



                // Two ack codes map to their own states and HD00 becomes HD_ERROR_DETECT. Any
                // other code, EUP00 included, is passed through as the state value.
                switch (nErrCode)
                {
                    case (int)Zaldetor.AckCode.MESSAGE_USER_NOT_PERMIT:
                        nCommState = (int)Zaldetor.CommState.NOT_PERMIT;
                        break;
                    case (int)Zaldetor.AckCode.CLOSE_SERIAL_PORT:
                        nCommState = (int)Zaldetor.CommState.SERIAL_DISABLE;
                        break;
                    default:
                        if (nErrCode == (int)Zaldetor.ErrCode.HD00)
                        {
                            nCommState = (int)Zaldetor.CommState.HD_ERROR_DETECT;
                        }
                        else
                        {
                            nCommState = nErrCode;
                        }
                        break;
                }


                tempData.nNo = 0;
                nResult = 1;
            }

            return tempData;
        }

        /// <summary>
        /// Interprets the scale's answer to a read request. The returned structure starts from the
        /// request kept in the connection's BackupSendData.arrData[0]. A 'W','H' reply fills in the
        /// number, use flag and message at the offsets Make4Download writes them (10, 16 and 18).
        /// </summary>
        public Zaldetor.Scale.Data.IData Interprete4Upload(int nLanguage, byte[] btNowBuffer, int nNowSize, ref Zaldetor.IConnect scaleConnect, ref int nResult, ref int nCommState)
        {

            Zaldetor.Scale.Data.IData getData = null;
            Zaldetor.Scale.Data.Structure.ScrollMsg tempData = null;


            // An empty or null read makes CheckRecvPacket return 8, so null is returned and
            // nCommState keeps its value.
            nResult = CheckRecvPacket(btNowBuffer, nNowSize, ref scaleConnect);
            if (nResult != 1)
            {
                return tempData;
            }

            byte[] btRecv = null;
            int nRecvCurSize = 0;
            if (scaleConnect.GetKind() == (int)Zaldetor.ConnectKind.KIND_ETHERNET)
            {
                nRecvCurSize = ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvCurSize;
                btRecv = ((Zaldetor.Ethernet.Client)scaleConnect).m_arrRecvBuffer;
                getData = ((Zaldetor.Ethernet.Client)scaleConnect).BackupSendData.arrData[0];
            }
            else if (scaleConnect.GetKind() == (int)Zaldetor.ConnectKind.KIND_SERIAL)
            {
                nRecvCurSize = ((Zaldetor.Serial.Port)scaleConnect).m_nRecvCurSize;
                btRecv = ((Zaldetor.Serial.Port)scaleConnect).m_arrRecvBuffer;
                getData = ((Zaldetor.Serial.Port)scaleConnect).BackupSendData.arrData[0];
            }

            // The cast requires the backed-up request to be a scroll message; any other IData type
            // throws InvalidCastException.
            tempData = (Zaldetor.Scale.Data.Structure.ScrollMsg)getData;

            byte c;
            int nPos = 0;
            if (btRecv[0] == (Byte)'W')
            {
                UInt16 usCMD = BitConverter.ToUInt16(btRecv, 7);
                c = Zaldetor.CHECKSUM.GetBccSum(btRecv, 2, nRecvCurSize - 4);
                if ((btRecv[nRecvCurSize - 2] & 0xff) == c)
                {
                    nCommState = (int)Zaldetor.CommState.RECV_COMP;
                    // A 'W' reply with a good checksum but a second byte other than 'H' keeps
                    // RECV_COMP without touching the fields.
                    if (btRecv[1] == (Byte)'H')
                    {

                        UInt32 ulData = BitConverter.ToUInt32(btRecv, 10);
                        // Convert.ToUInt16 throws OverflowException if the 32-bit value at offset
                        // 10 exceeds 65535.
                        tempData.nNo = Convert.ToUInt16(ulData);
                        nPos = 16;

                        // Any nonzero byte at offset 16 reads as true; offset 17 is skipped as
                        // padding.
                        tempData.blUse = Convert.ToBoolean(btRecv[nPos]);
                        nPos += 2;

                        byte[] btRead = null;

                        btRead = new byte[80];
                        Array.Copy(btRecv, nPos, btRead, 0, 80);
                        // The 80-byte field is decoded for nLanguage, and zero characters are
                        // trimmed from both ends, so a padded short message comes back at its real
                        // length.
                        tempData.strMessage = Zaldetor.Scale.Language.GetUnicodStringOfBuffer(btRead, nLanguage).Trim('\0');
                        nPos += 80;

                        // Entry 0 means nothing more to read and becomes NO_MORE_DATA in
                        // RecvPacket, and 0xffff maps to SERIAL_DISABLE. Any other number stays
                        // RECV_COMP, which RecvPacket turns into NEXT_SEND.
                        if (tempData.nNo == (UInt32)(0))
                        {
                            nCommState = (int)Zaldetor.CommState.NO_RECV_DATA;
                        }
                        else if (tempData.nNo == (UInt32)(0xffff))
                        {
                            nCommState = (int)Zaldetor.CommState.SERIAL_DISABLE;
                        }
                    }
                }
                else
                {
                    // A checksum mismatch sets nResult to 1 so the caller stops waiting and reads
                    // HD_ERROR_DETECT.
                    nCommState = (int)Zaldetor.CommState.HD_ERROR_DETECT;
                    nResult = 1;
                }

            }
            else
            {
                UInt16 usCMD = BitConverter.ToUInt16(btRecv, 7);

                if (usCMD == (UInt16)Zaldetor.CMD_ID.NACK)
                {
                    // The ack code is negated here, so a NACK code of 5 gives state -5; the
                    // download and delete interpreters instead map codes through a switch.
                    nCommState = -btRecv[14]; //ACK CODE
                }
                else
                {
                    nCommState = (int)Zaldetor.ErrCode.EUP00;
                }

                tempData.nNo = 0;
                nResult = 1;
            }

            return tempData;
        }

        /// <summary>
        /// Reads a delete reply the same way Interprete4Dowlnoad reads a download reply: 'G','H'
        /// with a matching checksum yields RECV_COMP and nNo = 1, and anything else yields nNo = 0
        /// with a mapped error state.
        /// </summary>
        public Zaldetor.Scale.Data.IData Interprete4DeleteOne(int nLanguage, byte[] btNowBuffer, int nNowSize, ref Zaldetor.IConnect scaleConnect, ref int nResult, ref int nCommState)
        {
            Zaldetor.Scale.Data.Structure.ScrollMsg tempData = new Zaldetor.Scale.Data.Structure.ScrollMsg();

            // No data becomes TIME_OUT with nNo = 0, and nResult is left unchanged.
            if (btNowBuffer == null || nNowSize == 0)
            {
                nCommState = (int)Zaldetor.CommState.TIME_OUT;
                tempData.nNo = 0;

                return tempData;
            }

            // Only a complete frame (result 1) is parsed; 0 and 8 return the empty structure at
            // once.
            nResult = CheckRecvPacket(btNowBuffer, nNowSize, ref scaleConnect);
            if (nResult != 1)
            {
                return tempData;
            }

            byte c;
            byte[] btRecv = null;
            int nRecvCurSize = 0;
            if (scaleConnect.GetKind() == (int)Zaldetor.ConnectKind.KIND_ETHERNET)
            {
                nRecvCurSize = ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvCurSize;
                btRecv = ((Zaldetor.Ethernet.Client)scaleConnect).m_arrRecvBuffer;
            }
            else if (scaleConnect.GetKind() == (int)Zaldetor.ConnectKind.KIND_SERIAL)
            {
                nRecvCurSize = ((Zaldetor.Serial.Port)scaleConnect).m_nRecvCurSize;
                btRecv = ((Zaldetor.Serial.Port)scaleConnect).m_arrRecvBuffer;
            }

            if (btRecv[0] == (Byte)'G' && //recieved a 'Get!' packet
                btRecv[1] == (Byte)'H')
            {
                // The checksum is compared with the byte before the final CR, as in the download
                // reply.
                c = Zaldetor.CHECKSUM.GetBccSum(btRecv, 2, nRecvCurSize - 4);
                if ((btRecv[nRecvCurSize - 2] & 0xff) == c)
                {
                    nCommState = (int)Zaldetor.CommState.RECV_COMP;
                    tempData.nNo = 1;
                }
                else
                {
                    nCommState = (int)Zaldetor.CommState.HD_ERROR_DETECT;
                    tempData.nNo = 0;
                    nResult = 1;
                }
            }
            else
            {
                UInt16 usCMD = 0;
                int nErrCode = 0;

                usCMD = BitConverter.ToUInt16(btRecv, 7);

                if (usCMD == (UInt16)Zaldetor.CMD_ID.NACK)
                {
                    // Only a NACK carries an error code, at offset 14; any other command becomes
                    // EUP00.
                    nErrCode = btRecv[14];
                }
                else
                {
                    nErrCode = (int)Zaldetor.ErrCode.EUP00;
                }



                switch (nErrCode)
                {
                    case (int)Zaldetor.AckCode.MESSAGE_USER_NOT_PERMIT:
                        nCommState = (int)Zaldetor.CommState.NOT_PERMIT;
                        break;
                    case (int)Zaldetor.AckCode.CLOSE_SERIAL_PORT:
                        nCommState = (int)Zaldetor.CommState.SERIAL_DISABLE;
                        break;
                    default:
                        if (nErrCode == (int)Zaldetor.ErrCode.HD00)
                        {
                            nCommState = (int)Zaldetor.CommState.HD_ERROR_DETECT;
                        }
                        else
                        {
                            nCommState = nErrCode;
                        }
                        break;
                }

                tempData.nNo = 0;
                nResult = 1;

            }

            return tempData;
        }

        /// <summary>
        /// Appends one received fragment to the connection's m_arrRecvBuffer and decides whether a
        /// whole frame is present. It returns 1 once m_nRecvCurSize has reached a known
        /// m_nRecvExpectSize. It returns 8 when more bytes are needed or nothing arrived, and 0
        /// after discarding the buffer for input that does not fit or does not start with an
        /// expected header byte. Both counters live on the connection, so they carry over between
        /// calls.
        /// </summary>
        private int CheckRecvPacket(byte[] btRecvBuffer, int nRecvSize, ref Zaldetor.IConnect scaleConnect)
        {
            // 8 is the result for "keep waiting", returned whenever no full frame is yet
            // available.
            int nRet = 8;	//SYN

            int nRecvCurSize = 0, nRecvExpectSize = 0, nWorkType = 0;
            byte[] btRecv = null;

            if (scaleConnect.GetKind() == (int)Zaldetor.ConnectKind.KIND_ETHERNET)
            {
                nRecvCurSize = ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvCurSize;
                nRecvExpectSize = ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvExpectSize;
                nWorkType = ((Zaldetor.Ethernet.Client)scaleConnect).WorkType;
                btRecv = ((Zaldetor.Ethernet.Client)scaleConnect).m_arrRecvBuffer;
            }
            else if (scaleConnect.GetKind() == (int)Zaldetor.ConnectKind.KIND_SERIAL)
            {
                nRecvCurSize = ((Zaldetor.Serial.Port)scaleConnect).m_nRecvCurSize;
                nRecvExpectSize = ((Zaldetor.Serial.Port)scaleConnect).m_nRecvExpectSize;
                nWorkType = ((Zaldetor.Serial.Port)scaleConnect).WorkType;
                btRecv = ((Zaldetor.Serial.Port)scaleConnect).m_arrRecvBuffer;
            }

            // A null or overlong source, or a fragment that would run past the end of the receive
            // buffer, resets both counters and returns 0. The sum is done in long so large sizes
            // cannot wrap; e.g. in a 4096-byte buffer, 4090 held bytes plus a 10-byte fragment are
            // dropped.
            if (nRecvSize > 0 &&
                (btRecvBuffer == null || nRecvSize > btRecvBuffer.Length ||
                 (long)(nRecvCurSize > 0 ? nRecvCurSize : 0) + nRecvSize > btRecv.Length))
            {
                System.Array.Clear(btRecv, 0, btRecv.Length);

                if (scaleConnect.GetKind() == (int)Zaldetor.ConnectKind.KIND_ETHERNET)
                {
                    ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvCurSize = 0;
                    ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvExpectSize = 0;
                }
                else if (scaleConnect.GetKind() == (int)Zaldetor.ConnectKind.KIND_SERIAL)
                {
                    ((Zaldetor.Serial.Port)scaleConnect).m_nRecvCurSize = 0;
                    ((Zaldetor.Serial.Port)scaleConnect).m_nRecvExpectSize = 0;
                }

                return 0;
            }

            // A fragment that continues a partial frame is appended at the current size.
            if (nRecvCurSize > 0 && nRecvSize > 0)
            {
                System.Array.Copy(btRecvBuffer, 0, btRecv, nRecvCurSize, nRecvSize);
                nRecvCurSize += nRecvSize;
            }
            else if (nRecvSize > 0)
            {
                // A fragment that starts a new frame clears the buffer first, so stale bytes
                // cannot be read as part of the new frame.
                System.Array.Clear(btRecv, 0, btRecv.Length);

                System.Array.Copy(btRecvBuffer, 0, btRecv, 0, nRecvSize);

                nRecvCurSize = nRecvSize;
            }
            else
            {
                // A zero-length read changes nothing and reports 8.
                return nRet;
            }


            // The new held size is written back to the connection so the next fragment appends
            // after it.
            if (scaleConnect.GetKind() == (int)Zaldetor.ConnectKind.KIND_ETHERNET)
            {
                ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvCurSize = nRecvCurSize;
            }
            else if (scaleConnect.GetKind() == (int)Zaldetor.ConnectKind.KIND_SERIAL)
            {
                ((Zaldetor.Serial.Port)scaleConnect).m_nRecvCurSize = nRecvCurSize;
            }



            // The header is read only once more than 10 bytes are held, so offsets 0, 1 and 7 are
            // present. Until then the expected size stays 0 and the result is 8.
            if (nRecvExpectSize == 0 && nRecvCurSize > 10)
            {
                // 기대하는 패킷의 크기가 결정되지 않았고 저장된 크기가 10보다 크다.
                if (nWorkType == (int)Zaldetor.CL5000_WorkType.UPLOAD)
                {
                    // A read is answered with the data ('W') or a refusal ('N'); a write or delete
                    // with 'G' or 'N' (as Interprete4Dowlnoad and Interprete4DeleteOne read them).
                    if (btRecv[0] != (byte)Zaldetor.STX.W &&
                        btRecv[0] != (byte)Zaldetor.STX.N)
                    {
                        if (scaleConnect.GetKind() == (int)Zaldetor.ConnectKind.KIND_ETHERNET)
                        {
                            System.Array.Clear(btRecv, 0, btRecv.Length);

                            ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvCurSize = 0;
                            ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvExpectSize = 0;
                        }
                        else if (scaleConnect.GetKind() == (int)Zaldetor.ConnectKind.KIND_SERIAL)
                        {
                            System.Array.Clear(btRecv, 0, btRecv.Length);

                            ((Zaldetor.Serial.Port)scaleConnect).m_nRecvCurSize = 0;
                            ((Zaldetor.Serial.Port)scaleConnect).m_nRecvExpectSize = 0;
                        }

                        return 0;
                    }
                }
                else
                {
                    // Download and delete replies must begin with G or N; anything else clears the
                    // buffer and returns 0.
                    if (btRecv[0] != (byte)Zaldetor.STX.G &&
                        btRecv[0] != (byte)Zaldetor.STX.N)
                    {
                        if (scaleConnect.GetKind() == (int)Zaldetor.ConnectKind.KIND_ETHERNET)
                        {
                            System.Array.Clear(btRecv, 0, btRecv.Length);

                            ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvCurSize = 0;
                            ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvExpectSize = 0;
                        }
                        else if (scaleConnect.GetKind() == (int)Zaldetor.ConnectKind.KIND_SERIAL)
                        {
                            System.Array.Clear(btRecv, 0, btRecv.Length);

                            ((Zaldetor.Serial.Port)scaleConnect).m_nRecvCurSize = 0;
                            ((Zaldetor.Serial.Port)scaleConnect).m_nRecvExpectSize = 0;
                        }

                        return 0;
                    }
                }


                // STX CommonNo(4) , data_Length(2) = 7 Byte
                int nSizeOfHeader = 3;
                UInt16 usDataLen = 0;


                // The payload length is the single byte at offset 7, so it ranges from 0 to 255,
                // and the frame adds 13 bytes around it (10 plus nSizeOfHeader 3). E.g. a length
                // of 4 expects 17 bytes, the size of the short request frames above.
                usDataLen = Convert.ToUInt16(btRecv[7]);

                byte ReceivedSTX1 = btRecv[0], ReceivedSTX2 = btRecv[1];

                if ((((nWorkType == (int)Zaldetor.CL5000_WorkType.DOWNLOAD) || (nWorkType == (int)Zaldetor.CL5000_WorkType.UPLOAD) || (nWorkType == (int)Zaldetor.CL5000_WorkType.DELETE))
                        && (ReceivedSTX1 == (Byte)'W' && ReceivedSTX2 == (Byte)'H')))
                {
                    // For 'W','H' replies in these work types the expected size is capped at 104;
                    // a shorter one expects length + 13 bytes like any other frame.
                    if (usDataLen > 104)
                    {
                        // E.g. a 'W','H' reply of length 104 expects 117 bytes, while one of
                        // length 105 expects only 104.
                        nRecvExpectSize = 104;
                    }
                    else
                    {
                        nRecvExpectSize = usDataLen + 10 + nSizeOfHeader;
                    }
                }
                else
                {
                    nRecvExpectSize = usDataLen + 10 + nSizeOfHeader;
                }




                // The computed size is stored on the connection, so later fragments skip this
                // header parsing.
                if (scaleConnect.GetKind() == (int)Zaldetor.ConnectKind.KIND_ETHERNET)
                {
                    ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvExpectSize = nRecvExpectSize;
                }
                else if (scaleConnect.GetKind() == (int)Zaldetor.ConnectKind.KIND_SERIAL)
                {
                    ((Zaldetor.Serial.Port)scaleConnect).m_nRecvExpectSize = nRecvExpectSize;
                }

            }

            // The frame is complete once the held bytes reach the expected size; extra bytes
            // beyond it stay in the buffer and do not delay completion.
            if (nRecvCurSize >= nRecvExpectSize && nRecvExpectSize > 0)
            {
                nRet = 1;
            }

            return nRet;
        }
        #endregion
    }
}
