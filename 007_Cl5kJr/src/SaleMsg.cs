/*
 * Builds outgoing sale-message frames for a scale and parses the scale's replies, over either an
 * Ethernet client or a serial port. MakePacket and RecvPacket read the connection's WorkType and
 * route a DOWNLOAD, UPLOAD_ALL or DOWNLOAD_ONE job to a matching builder and interpreter; any
 * other work type gives null. Each frame has a 10-byte header (command letter, 'G', zero login ID,
 * ',', two-byte length, ':'), then the payload, a ':' separator, a BCC byte and 0x0D. Replies can
 * arrive in pieces, so each interpreter hands them to CheckRecvPacket. CheckRecvPacket appends
 * them to the connection's receive buffer and keeps the current and expected sizes on the
 * connection until a whole frame is present. For UPLOAD_ALL, SetNextUploadNo takes the record
 * number from the connection's send counter, and the reply is written into the data stored in the
 * connection's BackupSendData.
 */
using System;
using System.Text;

using Zaldetor;
using static Zaldetor.Scale.Data;
using static Zaldetor.Scale.Data.Structure;

namespace Cl5kJr
{
    /// <summary>
    /// Keeps no receive state of its own: buffers, sizes, work type and counters all live on the
    /// connection object passed to each call, so what a call sees depends on earlier calls made
    /// with that same object.
    /// </summary>
    class SaleMsg
    {
        // 자료형 byte 데이터의 크기를 정의한다. 
        private const int m_nSizeOfByte = 1;
        /// <summary>
        /// Field widths used when copying BitConverter output: 2 bytes for the length field and 4
        /// for the login ID and the number.
        /// </summary>
        private const int m_nSizeOfUInt16 = (int)sizeof(ushort);
        private const int m_nSizeOfUInt32 = (int)sizeof(uint);

        int UserLevel;
        public SaleMsg(int nUserLevel)
        {
            UserLevel = nUserLevel;
        }
       
        #region Pakcet ...
        /// <summary>
        /// Returns the frame to send for the connection's current job. WorkType is read through the
        /// concrete Ethernet or serial type; for any other connection kind it stays 0. A work type
        /// not handled below leaves the result null and nResult unchanged.
        /// </summary>
        public byte[] MakePacket(int nLanguage, IConnect scaleConnect, IData sendData, ref int nResult)
        {
            //packet을 스케일로 보낼 수 있는 형태로 만들어 return한다.
            byte[] btSendPacket = null;

            int nWorkType = 0;
            if (scaleConnect.GetKind() == ScaleConnectKind.ETHERNET)
                nWorkType = ((Zaldetor.Ethernet.Client)scaleConnect).WorkType;
            else if (scaleConnect.GetKind() == ScaleConnectKind.SERIAL)
                nWorkType = ((Zaldetor.Serial.Port)scaleConnect).WorkType;

            switch (nWorkType)
            {
                case (int)CommType.Request.DOWNLOAD:
                    btSendPacket = Make4Download(nLanguage, scaleConnect, sendData, ref nResult);
                    break;
                case (int)CommType.Request.UPLOAD_ALL:
                    // The record number must be set from the connection's send counter before the
                    // read request is built, because Make4Upload copies nNo into the frame as it
                    // stands.
                    SetNextUploadNo(scaleConnect, ref sendData);
                    btSendPacket = Make4Upload(nLanguage, scaleConnect, sendData, ref nResult);
                    break;
                case (int)CommType.Request.DOWNLOAD_ONE:
                    btSendPacket = Make4DeleteOne(nLanguage, scaleConnect, sendData, ref nResult);
                    break;
            }

            return btSendPacket;
        }
        /// <summary>
        /// Passes one received chunk to the interpreter for the connection's job and returns the
        /// parsed data. nResult says whether a full frame was parsed, for example PACKET_CONTINUING
        /// while bytes are still missing, and nCommState carries the scale's verdict.
        /// </summary>
        public IData RecvPacket(int nLanguage, byte[] btRecvBuffer, int nRecvSize, ref IConnect scaleConnect, ref int nResult, ref int nCommState)
        {
            //packet을 해석하여 IData형태로 return한다.
            IData recvMsg = null;
            
            int nWorkType = 0;
            if (scaleConnect.GetKind() == ScaleConnectKind.ETHERNET)
                nWorkType = ((Zaldetor.Ethernet.Client)scaleConnect).WorkType;
            else if (scaleConnect.GetKind() == ScaleConnectKind.SERIAL)
                nWorkType = ((Zaldetor.Serial.Port)scaleConnect).WorkType;

            switch (nWorkType)
            {
                case (int)CommType.Request.DOWNLOAD:
                    recvMsg = Interprete4Dowlnoad(nLanguage, btRecvBuffer, nRecvSize, ref scaleConnect, ref nResult, ref nCommState);
                    break;
                case (int)CommType.Request.UPLOAD_ALL:
                    recvMsg = Interprete4Upload(nLanguage, btRecvBuffer, nRecvSize, ref scaleConnect, ref nResult, ref nCommState);
                    // Only UPLOAD_ALL has its state remapped, so for that job a caller sees
                    // SUCCESS when the reply's number is 0.
                    nCommState = ChangeStateForUploadAll(nCommState);
                    break;
                case (int)CommType.Request.DOWNLOAD_ONE:
                    recvMsg = Interprete4DeleteOne(nLanguage, btRecvBuffer, nRecvSize, ref scaleConnect, ref nResult, ref nCommState);
                    break;
            }

            return recvMsg;
        }

        /// <summary>
        /// Sets the number on the caller's data object to the connection's CountOnMultiSend plus
        /// one. For example, a count of 0 requests record 1 and a count of 4 requests record 5. The
        /// object itself is changed, so the caller sees the new number afterwards.
        /// </summary>
        private void SetNextUploadNo(IConnect scaleConnect, ref IData sendData)
        {
            int nIndex = 0;
            if (scaleConnect.GetKind() == ScaleConnectKind.ETHERNET)
                nIndex = ((Zaldetor.Ethernet.Client)scaleConnect).CountOnMultiSend; 
            else if(scaleConnect.GetKind() == ScaleConnectKind.SERIAL)
                nIndex = ((Zaldetor.Serial.Port)scaleConnect).CountOnMultiSend;

            ((Zaldetor.Scale.Data.Structure.SaleMsg)sendData).nNo = (ushort)(nIndex+1);
        }

        /// <summary>
        /// Maps REACH_LOWER_BOUND, which Interprete4Upload sets when the reply's number is 0, to
        /// SUCCESS. It turns a plain SUCCESS for an ordinary record into MULTI_FLAG_CHANGED. Every
        /// other state, including NOT_FOUND and PROTOCOL, passes through unchanged.
        /// </summary>
        private int ChangeStateForUploadAll(int nCommState)
        {
            int nNewState = nCommState;
            switch (nCommState)
            {
                case (int)CommState.Error.REACH_LOWER_BOUND:
                    nNewState = (int)CommState.Success.SUCCESS;
                    break;
                case (int)CommState.Success.SUCCESS:
                    nNewState = (int)CommState.Error.MULTI_FLAG_CHANGED;
                    break;
            }
            return nNewState;
        }

        /// <summary>
        /// Builds a 'W','G' write frame carrying the record number and a 30-byte name. The finished
        /// frame is 47 bytes: 10 header bytes, the 4-byte number, the 30-byte name, ':', then BCC
        /// and 0x0D. This is the same size CheckRecvPacket expects for a 'W','G' reply of length
        /// 0x22.
        /// </summary>
        public byte[] Make4Download(int nLanguage, IConnect scaleConnect, IData sendData, ref int nResult)
        {
            byte[] btSendPacket = null;
            byte[] btSrc = null;
            // A 4096-byte scratch buffer is filled first, and the frame is copied out at its exact
            // length at the end.
            int nSendSize = 4096;
            byte[] btSendBuffer = new byte[nSendSize];

            uint unNo = 0;
            ushort usCommand = 0;
            int nStart = 0;
            int nGap = 0;
            int nIndex = 0;
            Zaldetor.Scale.Data.Structure.SaleMsg data = (Zaldetor.Scale.Data.Structure.SaleMsg)sendData;
            unNo = data.nNo;

            // Number 0 is rejected before anything is built: nResult becomes INVALID_PARAMETER and
            // null is returned.
            if (data.nNo < 1)           
            {
                nResult = (int)CommState.Error.INVALID_PARAMETER;
                return btSendPacket;
            }

            // 00 STX
            System.Buffer.BlockCopy(BitConverter.GetBytes('W'), 0, btSendBuffer, nIndex, m_nSizeOfByte);
            // BitConverter.GetBytes on a char gives its two UTF-16 bytes. Copying only one byte
            // takes the first, which on a little-endian machine is the ASCII code of the letter.
            nIndex++;

            // 01 DIRECTION
            System.Buffer.BlockCopy(BitConverter.GetBytes('G'), 0, btSendBuffer, nIndex, m_nSizeOfByte);
            nIndex++;

            // 02-05 Login ID
            nStart = 0;
            nGap = m_nSizeOfUInt32;
            // nStart is an int set to 0, so GetBytes yields four zero bytes for the login ID at
            // offsets 2-5.
            System.Buffer.BlockCopy(BitConverter.GetBytes(nStart), 0, btSendBuffer, nIndex, nGap);
            nIndex += nGap;

            // 06 FS
            System.Buffer.BlockCopy(BitConverter.GetBytes(','), 0, btSendBuffer, nIndex, m_nSizeOfByte);
            nIndex++;

            // 07-08 Length
            usCommand = 0x22;
            nGap = m_nSizeOfUInt16;
            // 0x22 is 34, the payload size: a 4-byte number plus a 30-byte name. BitConverter
            // writes it in the machine's byte order, so on little-endian hardware byte 7 holds
            // 0x22 and byte 8 holds 0.
            System.Buffer.BlockCopy(BitConverter.GetBytes(usCommand), 0, btSendBuffer, nIndex, nGap);
            nIndex += nGap;

            // 09 FS 
            System.Buffer.BlockCopy(BitConverter.GetBytes(':'), 0, btSendBuffer, nIndex, m_nSizeOfByte);
            nIndex++;

            // 010-013 Number
            nGap = m_nSizeOfUInt32;
            // The number is widened to uint so that it fills the four bytes at offsets 10-13.
            System.Buffer.BlockCopy(BitConverter.GetBytes(unNo), 0, btSendBuffer, nIndex, nGap);
            nIndex += nGap;

            // 014-043 Name[30]
            nGap = 30;
            // A null or empty name leaves all 30 bytes zero, since the scratch buffer starts
            // zeroed.
            if (!String.IsNullOrEmpty(data.strName))
            {
                // The name is encoded with the code page chosen by nLanguage, so the 30-byte limit
                // applies to encoded bytes, not characters.
                btSrc = Zaldetor.Scale.Language.GetBufferAsCodePage(data.strName, nLanguage);
                // An encoding of 30 bytes or more is cut to its first 29 bytes plus a zero at
                // position 29. For example, a 35-byte encoding sends its first 29 bytes and then
                // 0. Writing the zero changes the array returned by GetBufferAsCodePage, not the
                // string.
                if (btSrc.Length >= nGap)
                {
                    btSrc[nGap - 1] = 0;
                    System.Buffer.BlockCopy(
                           btSrc,
                           0,
                           btSendBuffer,
                           nIndex,
                           nGap);
                }
                else
                {
                    // Shorter names are copied as they are, and the rest of the field stays zero,
                    // so they end in at least one zero byte.
                    System.Buffer.BlockCopy(
                           btSrc,
                           0,
                           btSendBuffer,
                           nIndex,
                           btSrc.Length);
                }
            }
            // The index always advances by 30, so the name field has a fixed width whatever the
            // name's length.
            nIndex += nGap;
            
            // 044 FS
           System.Buffer.BlockCopy(BitConverter.GetBytes(':'), 0, btSendBuffer, nIndex, m_nSizeOfByte);
            nIndex++;

            // BCC
            // 합에 계산 -> 2006.12.13
            nGap = nIndex;
            // The BCC byte goes at offset 45, right after the closing ':'. GetBccSum is given
            // start offset 2 and the current index, 45.
            btSendBuffer[nIndex] = Zaldetor.CHECKSUM.GetBccSum(btSendBuffer, 2, nGap);
            nIndex++;

            // ETX
            btSendBuffer[nIndex] = 0x0D;
            // After 0x0D, nIndex equals the frame length, 47.
            nIndex++;

            // 송신 버퍼에 복사
            if (btSendPacket == null)
                btSendPacket = new byte[nIndex];

            // Copying exactly nIndex bytes keeps the unused zeros of the 4096-byte scratch buffer
            // out of the frame.
            System.Buffer.BlockCopy(btSendBuffer, 0, btSendPacket, 0, nIndex);
            nResult = (int)CommState.Success.SUCCESS;
            return btSendPacket;
        }

        /// <summary>
        /// Builds a 17-byte 'R','G' read request for one record number. It has a header with length
        /// 4, the 4-byte number, ':', BCC and 0x0D. Unlike Make4Download, it does not reject number
        /// 0.
        /// </summary>
        public byte[] Make4Upload(int nLanguage, IConnect scaleConnect, IData sendData, ref int nResult)
        {
            byte[] btSendPacket = null;
            int nSendSize = 4096;
            byte[] btSendBuffer = new byte[nSendSize];
            uint unNo=0;
            ushort usCommand = 0;
            int nGap = 0;
            int nIndex = 0;
            Zaldetor.Scale.Data.Structure.SaleMsg data = ( Zaldetor.Scale.Data.Structure.SaleMsg)sendData;

            // 00 STX
            System.Buffer.BlockCopy(BitConverter.GetBytes('R'), 0, btSendBuffer, nIndex, m_nSizeOfByte);
            nIndex++;

            // 01 DIRECTION
            System.Buffer.BlockCopy(BitConverter.GetBytes('G'), 0, btSendBuffer, nIndex, m_nSizeOfByte);
            nIndex++;

            // 02-05 Login ID : 00-00-00-00
            unNo = 0;  
            nGap = m_nSizeOfUInt32;
            System.Buffer.BlockCopy(BitConverter.GetBytes(unNo), 0, btSendBuffer, nIndex, nGap);
            nIndex += nGap;

            // 06 FS
            System.Buffer.BlockCopy(BitConverter.GetBytes(','), 0, btSendBuffer, nIndex, m_nSizeOfByte);
            nIndex++;

            // 07-08 Length
            usCommand = 0x04;
            // Length 4 covers only the number, so CheckRecvPacket would size such a frame as 4 +
            // 10 + 3 = 17 bytes.
            nGap = m_nSizeOfUInt16;
            System.Buffer.BlockCopy(BitConverter.GetBytes(usCommand), 0, btSendBuffer, nIndex, nGap);
            nIndex += nGap;

            // 09 FS 
            System.Buffer.BlockCopy(BitConverter.GetBytes(':'), 0, btSendBuffer, nIndex, m_nSizeOfByte);
            nIndex++;

            // 010-013 Number
            unNo = data.nNo;
            nGap = m_nSizeOfUInt32;
            // For UPLOAD_ALL, this is the number just set by SetNextUploadNo.
            System.Buffer.BlockCopy(BitConverter.GetBytes(unNo), 0, btSendBuffer, nIndex, nGap);
            nIndex += nGap;

            // 014 FS 
            System.Buffer.BlockCopy(BitConverter.GetBytes(':'), 0, btSendBuffer, nIndex, m_nSizeOfByte);
            nIndex++;

            // BCC
            nGap = nIndex;
            // 합에 계산 -> 2006.12.13
            btSendBuffer[nIndex] = Zaldetor.CHECKSUM.GetBccSum(btSendBuffer, 2, nGap - 2);
            nIndex++;

            // ETX
            btSendBuffer[nIndex] = 0x0D;
            nIndex++;

            // 송신 버퍼에 복사
            if (btSendPacket == null)
                btSendPacket = new byte[nIndex];

            System.Buffer.BlockCopy(btSendBuffer, 0, btSendPacket, 0, nIndex);
            
            if (btSendPacket.Length > 0)
                nResult = (int)CommState.Success.SUCCESS;
            else
                nResult = (int)CommState.Error.MEMORY;

            return btSendPacket;
        }

        /// <summary>
        /// Builds a 17-byte 'W','G' frame holding only the record number, with length 4 and no
        /// name. As in Make4Download, number 0 is rejected with INVALID_PARAMETER and a null
        /// result.
        /// </summary>
        public byte[] Make4DeleteOne(int nLanguage, IConnect scaleConnect, IData sendData, ref int nResult)
        {
            byte[] btSendPacket = null;
            int nSendSize = 4096;
            byte[] btSendBuffer = new byte[nSendSize];
            int nIndex = 0;
            int nGap = 0;

            ushort usCommand = 0;
            uint unNo = 0;
            Zaldetor.Scale.Data.Structure.SaleMsg data = (Zaldetor.Scale.Data.Structure.SaleMsg)sendData;

            if (data.nNo < 1)            
            {
                nResult = (int)CommState.Error.INVALID_PARAMETER;
                return btSendPacket;
            }
            unNo = data.nNo;
                        
            // 00 STX
            System.Buffer.BlockCopy(BitConverter.GetBytes('W'), 0, btSendBuffer, nIndex, m_nSizeOfByte);
            nIndex++;

            // 01 DIRECTION
            System.Buffer.BlockCopy(BitConverter.GetBytes('G'), 0, btSendBuffer, nIndex, m_nSizeOfByte);
            nIndex++;

            // 02-05 Login ID : 00-00-00-00
            int nLoginID = 0;
            nGap = m_nSizeOfUInt32;
            // An int 0 gives the four zero login ID bytes.
            System.Buffer.BlockCopy(BitConverter.GetBytes(nLoginID), 0, btSendBuffer, nIndex, nGap);
            nIndex += nGap;

            // 06 FS
            System.Buffer.BlockCopy(BitConverter.GetBytes(','), 0, btSendBuffer, nIndex, m_nSizeOfByte);
            nIndex++;

            // 07-08 Length
            usCommand = 0x04;
            nGap = m_nSizeOfUInt16;
            System.Buffer.BlockCopy(BitConverter.GetBytes(usCommand), 0, btSendBuffer, nIndex, nGap);
            nIndex += nGap;

            // 09 FS 
            System.Buffer.BlockCopy(BitConverter.GetBytes(':'), 0, btSendBuffer, nIndex, m_nSizeOfByte);
            nIndex++;

            // 010-013 Number
            nGap = m_nSizeOfUInt32;
            System.Buffer.BlockCopy(BitConverter.GetBytes(unNo), 0, btSendBuffer, nIndex, nGap);
            nIndex += nGap;

            // 014 FS 
            System.Buffer.BlockCopy(BitConverter.GetBytes(':'), 0, btSendBuffer, nIndex, m_nSizeOfByte);
            nIndex++;

            // BCC
            nGap = nIndex;
            // 합에 계산 -> 2006.12.13
            btSendBuffer[nIndex] = Zaldetor.CHECKSUM.GetBccSum(btSendBuffer, 2, nGap);
            // GetBccSum is called with start 2 and nGap 15, the count of bytes written before the
            // BCC.
            nIndex++;

            // ETX
            btSendBuffer[nIndex] = 0x0D;
            nIndex++;

            // 송신 버퍼에 복사
            if (btSendPacket == null)
                btSendPacket = new byte[nIndex];

            System.Buffer.BlockCopy(btSendBuffer, 0, btSendPacket, 0, nIndex);
            nResult = (int)CommState.Success.SUCCESS;
            return btSendPacket;
        }

        /// <summary>
        /// Parses the reply to a download frame. The returned object's nNo is 1 when the scale
        /// answered 'G','G' with a matching BCC, and 0 otherwise; nCommState carries the reason.
        /// nResult is untouched on empty input and holds the CheckRecvPacket result while the frame
        /// is incomplete.
        /// </summary>
        public IData Interprete4Dowlnoad(int nLanguage, byte[] btNowBuffer, int nNowSize, ref IConnect scaleConnect, ref int nResult, ref int nCommState)
        {
            //Tcp의 gw->ng wrong request 확인, 정상인 패킷의 경우 no를 1로 돌려줌
            Zaldetor.Scale.Data.Structure.SaleMsg saleRecvData = new Zaldetor.Scale.Data.Structure.SaleMsg();
            fMessageData fMsgData;
            ushort usCommand = 0;
            byte byBCC = 0;

            // Null or zero-length input is reported as NAK with nNo 0, without touching the
            // receive buffer or nResult.
            if (btNowBuffer == null || nNowSize == 0)
            {
                nCommState = (int)CommState.Error.NAK;
                saleRecvData.nNo = 0;
                return saleRecvData;
            }

            // Sale Packet 확인
            nResult = CheckRecvPacket(btNowBuffer, nNowSize, ref scaleConnect);
            // Any result other than SUCCESS, such as PACKET_CONTINUING for a partial frame or
            // PROTOCOL after an overflow reset, is returned at once with nNo left at its default.
            if (nResult != (int)CommState.Success.SUCCESS)
            {
                return saleRecvData; 
            }

            byte[] btRecvBuffer = null;
            int nRecvSize = 0;
            // The frame is read back from the connection's receive buffer rather than from
            // btNowBuffer, because CheckRecvPacket may have joined several chunks there.
            if (scaleConnect.GetKind() == ScaleConnectKind.ETHERNET)
            {
                nRecvSize = ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvCurSize;
                btRecvBuffer = ((Zaldetor.Ethernet.Client)scaleConnect).m_arrRecvBuffer;
            }
            else if (scaleConnect.GetKind() == ScaleConnectKind.SERIAL)
            {
                nRecvSize = ((Zaldetor.Serial.Port)scaleConnect).m_nRecvCurSize;
                btRecvBuffer = ((Zaldetor.Serial.Port)scaleConnect).m_arrRecvBuffer;
            }


            // 프로토콜 해석
            if (btRecvBuffer[0] == 'G' && btRecvBuffer[1] == 'G')
            {
                // The BCC is computed from offset 2 with nRecvSize - 4 and compared with the byte
                // at nRecvSize - 2, just before the trailing 0x0D. In a 17-byte reply, that byte
                // is at index 15.
                byBCC = Zaldetor.CHECKSUM.GetBccSum(btRecvBuffer, 2, nRecvSize - 4);

                if ((int)(btRecvBuffer[nRecvSize - 2]) == byBCC)
                {
                    nCommState = (int)CommState.Success.SUCCESS;
                    saleRecvData.nNo = 1;
                }
                else
                {
                    nCommState = (int)CommState.Error.PROTOCOL;
                    saleRecvData.nNo = 0;
                    // A BCC mismatch still sets nResult to SUCCESS, meaning the frame was
                    // complete. The failure is reported only through nCommState as PROTOCOL.
                    nResult = (int)CommState.Success.SUCCESS;
                }
            }
            else
            {
                // Any other reply is treated as an error frame. A length of 5 at bytes 7-8 means a
                // one-byte code sits at offset 14; any other length maps to UNKNOWN.
                usCommand = BitConverter.ToUInt16(btRecvBuffer, 7);

                if (usCommand == 5)
                    fMsgData = (fMessageData)btRecvBuffer[14];
                else
                    fMsgData = fMessageData.UNKNOWN;

                switch (fMsgData)                        
                {
                    case fMessageData.WG_08_ERR_DATA_CHK:
                        nCommState = (int)CommState.Error.DIFFERENT_CRC;
                        break;

                    case fMessageData.WG_04_ERR_INVALID_DATA:
                        nCommState = (int)CommState.Error.INVALID_MSG;
                        break;

                    case fMessageData.NAK:
                        nCommState = (int)CommState.Error.PROTOCOL;
                        break;
                    default:
                        // Codes without a mapping, UNKNOWN included, are passed on as their own
                        // numeric value.
                        nCommState = (int)fMsgData;  
                        break;
                }
                saleRecvData.nNo = 0;
                nResult = (int)CommState.Success.SUCCESS;
            }

            return saleRecvData;
        }


        /// <summary>
        /// Parses one record reply during an upload and writes it into the object held at
        /// BackupSendData.arrData[0] on the connection, then returns that object. It returns null
        /// while the frame is incomplete or after a reset. It has no null check of its own: a null
        /// or empty chunk gets PACKET_CONTINUING or PROTOCOL from CheckRecvPacket.
        /// </summary>
        public IData Interprete4Upload(int nLanguage, byte[] btNowBuffer, int nNowSize, ref IConnect scaleConnect, ref int nResult, ref int nCommState)
        {
            IData recvData = null;
            Zaldetor.Scale.Data.Structure.SaleMsg saleRecvData = null;
            ushort usCommand = 0;
            byte byBCC = 0;
            uint unNo = 0;
            int nReplyLength = 0;
                        
            // Sale Packet 확인
            nResult = CheckRecvPacket(btNowBuffer, nNowSize, ref scaleConnect);
            if (nResult != (int)CommState.Success.SUCCESS)
            {
                return saleRecvData;
            }
                        
            byte[] btRecvBuffer = null;
            int nRecvSize = 0;
            if (scaleConnect.GetKind() == ScaleConnectKind.ETHERNET)
            {
                nRecvSize = ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvCurSize;
                btRecvBuffer = ((Zaldetor.Ethernet.Client)scaleConnect).m_arrRecvBuffer;
                // The reply is written into this stored object, so the data at that slot is
                // changed in place.
                recvData = ((Zaldetor.Ethernet.Client)scaleConnect).BackupSendData.arrData[0];
            }
            else if (scaleConnect.GetKind() == ScaleConnectKind.SERIAL)
            {
                nRecvSize = ((Zaldetor.Serial.Port)scaleConnect).m_nRecvCurSize;
                btRecvBuffer = ((Zaldetor.Serial.Port)scaleConnect).m_arrRecvBuffer;
                recvData = ((Zaldetor.Serial.Port)scaleConnect).BackupSendData.arrData[0];
            }
                        
            saleRecvData = (Zaldetor.Scale.Data.Structure.SaleMsg)recvData;

            // 프로토콜 해석
            if (btRecvBuffer[0] == 'W')
            {
                usCommand = BitConverter.ToUInt16(btRecvBuffer, 7);
                
                // The BCC check is the same as in Interprete4Dowlnoad: offset 2 and nRecvSize - 4,
                // compared with the byte before 0x0D.
                byBCC = Zaldetor.CHECKSUM.GetBccSum(btRecvBuffer, 2, nRecvSize - 4);

                if ((int)(btRecvBuffer[nRecvSize - 2]) == byBCC)
                {
                    nCommState = (int)CommState.Success.SUCCESS;

                    // Only a 'W','G' reply carries a record. A 'W' reply with another second byte
                    // and a matching BCC gives SUCCESS without changing the object.
                    if (btRecvBuffer[1] == 'G')
                    {
                        unNo = BitConverter.ToUInt32(btRecvBuffer, 10);
                        
                        // Convert.ToUInt16 is checked, so a number above 65535 throws
                        // OverflowException instead of wrapping.
                        saleRecvData.nNo = System.Convert.ToUInt16(unNo);
                        
                        nReplyLength = 30;
                        int nStart = 14;

                        byte[] btNameBuffer = new byte[nReplyLength];
                        // The copy length is clamped to what the receive array holds from offset
                        // 14, so a short array leaves the tail of the 30-byte name zero instead of
                        // throwing. For example, a 40-byte array gives 26 bytes.
                        int nCopyLength = Math.Max(0, Math.Min(nReplyLength, btRecvBuffer.Length - nStart));
                        Array.Copy(btRecvBuffer, nStart, btNameBuffer, 0, nCopyLength);
                        // Zero padding is trimmed from both ends of the decoded name.
                        saleRecvData.strName = Zaldetor.Scale.Language.GetUnicodStringOfBuffer(btNameBuffer, nLanguage, -1).Trim(new char[] { '\0' });
                        
                        // Number 0 becomes REACH_LOWER_BOUND and 0xFFFF becomes NOT_FOUND. For
                        // UPLOAD_ALL, RecvPacket then turns REACH_LOWER_BOUND into SUCCESS.
                        if (saleRecvData.nNo == 0)
                            nCommState = (int)CommState.Error.REACH_LOWER_BOUND;
                        else if (saleRecvData.nNo == 0xFFFF)
                            nCommState = (int)CommState.Error.NOT_FOUND;
                    }
                }
                else
                {
                    nCommState = (int)CommState.Error.PROTOCOL;
                    // As in the download reply, a BCC mismatch leaves nResult as SUCCESS and
                    // reports PROTOCOL only through nCommState.
                    nResult = (int)CommState.Success.SUCCESS;
                }
            }
            else  //2002 PT 이외 nak인 경우
            {
                usCommand = BitConverter.ToUInt16(btRecvBuffer, 7);
                // The state is the negated byte at offset 14 when the length is 5, and -84
                // otherwise. For example, a code byte of 8 gives -8.
                nCommState = (usCommand == 5) ? -btRecvBuffer[14] : -84;
                
                saleRecvData.nNo = 0;
                nResult = (int)CommState.Success.SUCCESS;
            }

            return saleRecvData;
        }


        /// <summary>
        /// Follows the same steps and state mapping as Interprete4Dowlnoad: nNo is 1 for a 'G','G'
        /// reply with a matching BCC, and 0 otherwise.
        /// </summary>
        public IData Interprete4DeleteOne(int nLanguage, byte[] btNowBuffer, int nNowSize, ref IConnect scaleConnect, ref int nResult, ref int nCommState)
        {
            //특별히 할일 없슴. no를 1로 돌려줌
            Zaldetor.Scale.Data.Structure.SaleMsg saleRecvData = new Zaldetor.Scale.Data.Structure.SaleMsg();
            
            fMessageData fMsgData;
            ushort usCommand = 0;
            byte byBCC = 0;

            if (btNowBuffer == null || nNowSize == 0)
            {
                nCommState = (int)CommState.Error.NAK;
                saleRecvData.nNo = 0;
                return saleRecvData;
            }
                        
            // Sale Packet 확인
            nResult = CheckRecvPacket(btNowBuffer, nNowSize, ref scaleConnect);
            if (nResult != (int)CommState.Success.SUCCESS)
            {
                return saleRecvData; 
            }
                        
            byte[] btRecvBuffer = null;
            int nRecvSize = 0;
            // As in the download interpreter, the frame is read from the connection's buffer,
            // where chunks may have been joined.
            if (scaleConnect.GetKind() == ScaleConnectKind.ETHERNET)
            {
                nRecvSize = ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvCurSize;
                btRecvBuffer = ((Zaldetor.Ethernet.Client)scaleConnect).m_arrRecvBuffer;
            }
            else if (scaleConnect.GetKind() == ScaleConnectKind.SERIAL)
            {
                nRecvSize = ((Zaldetor.Serial.Port)scaleConnect).m_nRecvCurSize;
                btRecvBuffer = ((Zaldetor.Serial.Port)scaleConnect).m_arrRecvBuffer;
            }
            
            
            // 프로토콜 해석
            if (btRecvBuffer[0] == 'G' && btRecvBuffer[1] == 'G')
            {
                byBCC = Zaldetor.CHECKSUM.GetBccSum(btRecvBuffer, 2, nRecvSize - 4);

                if ((int)(btRecvBuffer[nRecvSize - 2]) == byBCC)
                {
                    nCommState = (int)CommState.Success.SUCCESS;
                    saleRecvData.nNo = 1;
                }
                else
                {
                    nCommState = (int)CommState.Error.PROTOCOL;
                    saleRecvData.nNo = 0;
                    nResult = (int)CommState.Success.SUCCESS;
                }
            }
            else
            {
                // Error replies map the code at offset 14 exactly as in Interprete4Dowlnoad.
                usCommand = BitConverter.ToUInt16(btRecvBuffer, 7);

                if (usCommand == 5)
                    fMsgData = (fMessageData)btRecvBuffer[14];
                else
                    fMsgData = fMessageData.UNKNOWN;

                switch (fMsgData)
                {
                    case fMessageData.WG_08_ERR_DATA_CHK:
                        nCommState = (int)CommState.Error.DIFFERENT_CRC;
                        break;

                    case fMessageData.WG_04_ERR_INVALID_DATA:
                        nCommState = (int)CommState.Error.INVALID_MSG;
                        break;

                    case fMessageData.NAK:
                        nCommState = (int)CommState.Error.PROTOCOL;
                        break;
                    default:
                        nCommState = (int)fMsgData;
                        break;
                }
                saleRecvData.nNo = 0;
                nResult = (int)CommState.Success.SUCCESS;
            }

            return saleRecvData;
        }

        #endregion


        #region Protocol

        /// <summary>
        /// Appends one received chunk to the connection's receive buffer and decides whether a
        /// whole frame is there. It returns PACKET_CONTINUING while bytes are missing and SUCCESS
        /// once the current size reaches the expected size. It returns PROTOCOL after an overflow
        /// reset and 0 after a reset caused by a wrong first byte. The expected size is set only
        /// once, from the first 11 or more bytes, and is kept on the connection for later chunks.
        /// </summary>
        private int CheckRecvPacket(byte[] btRecvBuffer, int nRecvSize, ref IConnect scaleConnect) 
        {
            int nResult = (int)CommState.Error.PACKET_CONTINUING;
            
            // 수신한 데이터의 길이가 패킷의 최소길이 보다 작으면 수신 계속
            int nRecvCurSize = 0;
            int nRecvExpectSize = 0;
            int nWorkType = 0;
            byte[] recvBuffer = null;
            if (scaleConnect.GetKind() == ScaleConnectKind.ETHERNET)
            {
                nRecvCurSize = ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvCurSize;
                nRecvExpectSize = ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvExpectSize;
                nWorkType = ((Zaldetor.Ethernet.Client)scaleConnect).WorkType;
                recvBuffer = ((Zaldetor.Ethernet.Client)scaleConnect).m_arrRecvBuffer;
            }
            else if (scaleConnect.GetKind() == ScaleConnectKind.SERIAL)
            {
                nRecvCurSize = ((Zaldetor.Serial.Port)scaleConnect).m_nRecvCurSize;
                nRecvExpectSize = ((Zaldetor.Serial.Port)scaleConnect).m_nRecvExpectSize;
                nWorkType = ((Zaldetor.Serial.Port)scaleConnect).WorkType;
                recvBuffer = ((Zaldetor.Serial.Port)scaleConnect).m_arrRecvBuffer;
            }

            // A chunk with a positive size is rejected as PROTOCOL if its array is null or shorter
            // than the size, if the current size is negative, or if it would not fit after the
            // bytes already held. In that case the receive buffer and both sizes are cleared
            // first.
            if (nRecvSize > 0 &&
                (btRecvBuffer == null || nRecvSize > btRecvBuffer.Length ||
                 nRecvCurSize < 0 || nRecvSize > recvBuffer.Length - nRecvCurSize))
            {
                Array.Clear(recvBuffer, 0, recvBuffer.Length);
                if (scaleConnect.GetKind() == ScaleConnectKind.ETHERNET)
                {
                    ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvCurSize = 0;
                    ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvExpectSize = 0;
                }
                else if (scaleConnect.GetKind() == ScaleConnectKind.SERIAL)
                {
                    ((Zaldetor.Serial.Port)scaleConnect).m_nRecvCurSize = 0;
                    ((Zaldetor.Serial.Port)scaleConnect).m_nRecvExpectSize = 0;
                }
                return (int)CommState.Error.PROTOCOL;
            }

            // When bytes are already held, the chunk is appended after them. A first chunk clears
            // the buffer and starts at offset 0. A zero or negative size changes nothing and keeps
            // waiting.
            if (nRecvCurSize > 0 && nRecvSize > 0)
            {
                Array.Copy(btRecvBuffer, 0, recvBuffer, nRecvCurSize, nRecvSize);
                nRecvCurSize += nRecvSize;
            }
            else if (nRecvSize > 0)
            {
                Array.Clear(recvBuffer, 0, recvBuffer.Length);
                Array.Copy(btRecvBuffer, 0, recvBuffer, 0, nRecvSize);
                nRecvCurSize = nRecvSize;
            }
            else
            {
                return nResult;
            }

            // The new current size is saved to the connection before any frame check, so later
            // calls continue from it.
            if (scaleConnect.GetKind() == ScaleConnectKind.ETHERNET)
            {
                ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvCurSize = nRecvCurSize;
            }
            else if (scaleConnect.GetKind() == ScaleConnectKind.SERIAL)
            {
                ((Zaldetor.Serial.Port)scaleConnect).m_nRecvCurSize = nRecvCurSize;
            }

            // 수신한 데이터의 Chksum 확인  
            // 수신한 데이터의 길이가 패킷의 최소길이 보다 크거나 같을 때 수신 계속
            if (nRecvExpectSize == 0 && nRecvCurSize > 10)
            {
                // The expected size is worked out only while none is set and more than 10 bytes
                // are in, so the length at byte 7 is present. Upload work types accept a first
                // byte of 'W' or 'N', and other work types accept 'G' or 'N'. Any other first byte
                // clears the buffer and both sizes, and the method returns 0.
                if (nWorkType == (int)CommType.Request.UPLOAD || 
                    nWorkType == (int)CommType.Request.UPLOAD_ONE || 
                    nWorkType == (int)CommType.Request.UPLOAD_ALL)
                {
                    if (recvBuffer[0] != 'W' &&
                        recvBuffer[0] != 'N')
                    {
                        if (scaleConnect.GetKind() == ScaleConnectKind.ETHERNET)
                        {
                            Array.Clear(recvBuffer, 0, recvBuffer.Length);
                            ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvCurSize = 0;
                            ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvExpectSize = 0;
                        }
                        else if (scaleConnect.GetKind() == ScaleConnectKind.SERIAL)
                        {
                            Array.Clear(recvBuffer, 0, recvBuffer.Length);
                            ((Zaldetor.Serial.Port)scaleConnect).m_nRecvCurSize = 0;
                            ((Zaldetor.Serial.Port)scaleConnect).m_nRecvExpectSize = 0;
                        }
                        
                        return 0;
                    }
                }
                else
                {
                    if (recvBuffer[0] != 'G' &&
                        recvBuffer[0] != 'N')
                    {
                        if (scaleConnect.GetKind() == ScaleConnectKind.ETHERNET)
                        {
                            Array.Clear(recvBuffer, 0, recvBuffer.Length);
                            ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvCurSize = 0;
                            ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvExpectSize = 0;
                        }
                        else if (scaleConnect.GetKind() == ScaleConnectKind.SERIAL)
                        {
                            Array.Clear(recvBuffer, 0, recvBuffer.Length);
                            ((Zaldetor.Serial.Port)scaleConnect).m_nRecvCurSize = 0;
                            ((Zaldetor.Serial.Port)scaleConnect).m_nRecvExpectSize = 0;
                        }
                        
                        return 0;
                    }
                }
                
                // The 3 counts the closing ':', the BCC and 0x0D, which follow the 10 header bytes
                // and the payload.
                int nUniqueWorkSum = 3;
                ushort usLength = 0;
                // Only byte 7 is read, so byte 8 of the two-byte length field does not affect the
                // expected size.
                usLength = Convert.ToUInt16(recvBuffer[7]);
                
                if (nWorkType == (int)CommType.Request.UPLOAD || 
                    nWorkType == (int)CommType.Request.UPLOAD_ONE || 
                    nWorkType == (int)CommType.Request.UPLOAD_ALL)
                {
                    if (recvBuffer[0] == 'W' &&
                        recvBuffer[1] == 'G')
                    {
                        // A fetch reply starting with 'W','G' with a length of 34 or more is
                        // expected to be 34 + 10 + 3 = 47 bytes. With a shorter length it is
                        // expected to be 15 + 3 = 18 bytes.
                        if (usLength >= 0x22)
                            nRecvExpectSize = (0x22) + 10 + nUniqueWorkSum;
                        else
                            nRecvExpectSize = 15 + nUniqueWorkSum;
                    }
                    else
                        nRecvExpectSize = usLength + 10 + nUniqueWorkSum;
                }
                else
                    nRecvExpectSize = usLength + 10 + nUniqueWorkSum;

                // In the general case, a reply with length 4 is expected to be 4 + 10 + 3 = 17
                // bytes, and one with length 5 to be 18 bytes. The size is stored on the
                // connection so that later chunks skip this block.
                if (scaleConnect.GetKind() == ScaleConnectKind.ETHERNET)
                {
                    ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvExpectSize = nRecvExpectSize;
                }
                else if (scaleConnect.GetKind() == ScaleConnectKind.SERIAL)
                {
                    ((Zaldetor.Serial.Port)scaleConnect).m_nRecvExpectSize = nRecvExpectSize;
                }
            }

            // 수신 처리 완료 : 수신 받은 데이터의 길이가 예정 길이보다 길거나 같을 경우
            if (nRecvCurSize >= nRecvExpectSize && nRecvExpectSize > 0)
            {
                // Bytes beyond the expected size still count as complete. Neither m_nRecvCurSize
                // nor m_nRecvExpectSize is reset here.
                nResult = (int)CommState.Success.SUCCESS;
            }

            return nResult;
        }

        /// <summary>
        /// Counts bytes from nStart up to the first zero byte or to nEnd, whichever comes first.
        /// For example, {0x41, 0x42, 0x00, 0x43} from 0 to 4 gives 2, and an nEnd not above nStart
        /// gives 0. It reads arrData[nStart] through arrData[nEnd - 1], so nEnd must not exceed the
        /// array length.
        /// </summary>
        private int GetStrLenByNull(byte[] arrData, int nStart, int nEnd)
        {
            int nLen = 0;
            byte character = 0;

            for (int i = nStart; i < nEnd; ++i)
            {
                character = arrData[i];
                if (character == 0x00)
                    break;

                ++nLen;
            }

            return nLen;
        }

        #endregion
    }
}
