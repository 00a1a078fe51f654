/*
 * Builds and parses the byte frames for clerk records exchanged with a scale: writing a clerk
 * number and name to it, reading one back, and deleting one. MakePacket and RecvPacket read the
 * WorkType of the connection, which must be a ScaleDevice reached by socket or serial port, and
 * hand off to the builder or interpreter for code 1000, 2002 or 5000. Every outgoing frame has the
 * same layout: mark, command, four-byte transaction field, comma, two-byte length, colon, data,
 * colon, BCC checksum and 0x0D. Replies may arrive in pieces. Each interpreter therefore first
 * calls CheckRecvPacket, which appends the piece to the device's receive buffer and size counters,
 * and decodes only when that call returns 1.
 */
using System;

using Zaldetor;
using static Zaldetor.Scale.Data.Structure;

namespace Cl5kJr
{
    /// <summary>
    /// Keeps no exchange state of its own. The partial-receive buffer, its counters, the work type
    /// and the backed-up sent data all live on the connection object passed to each call.
    /// </summary>
    class Clerk
    {
        /// <summary>
        /// Byte counts passed to Buffer.BlockCopy. The one-byte count also means only the first of
        /// the two bytes that BitConverter.GetBytes returns for a char is copied.
        /// </summary>
        private const int m_nSizeOfByte = 1;
        private const int m_nSizeOfUInt16 = 2;
        private const int m_nSizeOfUInt32 = 4;

        private int UserLevel;
        public Clerk(int nUserLevel)
        {
            this.UserLevel = nUserLevel;
        }
        /// <summary>
        /// Returns null and leaves nResult as passed in two cases: the connection is neither a
        /// socket client nor a serial port, so the work type stays 0, or the work type is not 1000,
        /// 2002 or 5000. The casts assume every connection of those two kinds is a ScaleDevice.
        /// </summary>
        public byte[] MakePacket(int nLanguage, IConnect scaleConnect, Zaldetor.Scale.Data.IData sendData, ref int nResult)
        {
            byte[] arrToSend = null;

            int nType = 0;
            if (scaleConnect.GetKind() == (int)EConnectionType.eSocketClient)
            {
                nType = ((Zaldetor.ScaleDevice)scaleConnect).WorkType;
            }
            else if (scaleConnect.GetKind() == (int)EConnectionType.eSerialPort)
            {
                nType = ((Zaldetor.ScaleDevice)scaleConnect).WorkType;
            }

            switch (nType)
            {
                case 1000:
                    arrToSend = Make4Download(nLanguage, scaleConnect, sendData, ref nResult);
                    break;
                // The caller's nNo is not used for a read. SetNextUploadNo first overwrites it
                // with the device's multi-send count plus one, and Make4Upload then puts that
                // number in the frame.
                case 2002:
                    SetNextUploadNo(scaleConnect, ref sendData);
                    arrToSend = Make4Upload(nLanguage, scaleConnect, sendData, ref nResult);
                    break;
                case 5000:
                    arrToSend = Make4DeleteOne(nLanguage, scaleConnect, sendData, ref nResult);
                    break;
            }

            return arrToSend;
        }

        /// <summary>
        /// Chooses the interpreter from the connection's current WorkType, so it must be called
        /// before that value changes from the one MakePacket used. An unrecognized work type
        /// returns null and leaves nResult and nCommState unchanged.
        /// </summary>
        public Zaldetor.Scale.Data.IData RecvPacket(int nLanguage, byte[] btRecvBuffer, int nRecvSize, ref IConnect scaleConnect, ref int nResult, ref int nCommState)
        {
            Zaldetor.Scale.Data.IData recvData = null;
            int nType = 0;
            if (scaleConnect.GetKind() == (int)EConnectionType.eSocketClient)
            {
                nType = ((Zaldetor.ScaleDevice)scaleConnect).WorkType;
            }
            else if (scaleConnect.GetKind() == (int)EConnectionType.eSerialPort)
            {
                nType = ((Zaldetor.ScaleDevice)scaleConnect).WorkType;
            }

            switch (nType)
            {
                case 1000:
                    recvData = Interprete4Dowlnoad(nLanguage, btRecvBuffer, nRecvSize, ref scaleConnect, ref nResult, ref nCommState);
                    break;
                case 2002:
                    recvData = Interprete4Upload(nLanguage, btRecvBuffer, nRecvSize, ref scaleConnect, ref nResult, ref nCommState);
                    // Runs even when the reply is incomplete or an error. Only eRead and eReadEnd
                    // are remapped, so error codes set by Interprete4Upload reach the caller
                    // unchanged.
                    nCommState = ChangeStateForUploadAll(nCommState);
                    break;
                case 5000:
                    recvData = Interprete4DeleteOne(nLanguage, btRecvBuffer, nRecvSize, ref scaleConnect, ref nResult, ref nCommState);
                    break;
            }
            return recvData;
        }


        /// <summary>
        /// upload 명령일 때 다음 pc번호를 지정
        /// 이전 보낸 pc번호보다 1만큼 증가
        /// </summary>
        /// <param name="scaleConnect">연결 객체</param>
        /// <param name="sendData">데이터 객체(이전 보낸 pc번호가 저장되어 있으면, 해당 pc+1 이 설정됨.) </param>
        private void SetNextUploadNo(IConnect scaleConnect, ref Zaldetor.Scale.Data.IData sendData)
        {
            // Example: a CountOnMultiSend of 4 makes the requested number 5. For other connection
            // kinds the count stays 0 and number 1 is requested.
            int nSendCount = 0;
            if (scaleConnect.GetKind() == (int)EConnectionType.eSocketClient)
            {
                nSendCount = ((Zaldetor.ScaleDevice)scaleConnect).CountOnMultiSend;
            }
            else if (scaleConnect.GetKind() == (int)EConnectionType.eSerialPort)
            {
                nSendCount = ((Zaldetor.ScaleDevice)scaleConnect).CountOnMultiSend;
            }
             ((Zaldetor.Scale.Data.Structure.Clerk)sendData).nNo = (ushort)(nSendCount + 1);
        }

        /// <summary>
        /// read all의 mutil data를 처리 위한 state 가져오기
        /// </summary>
        /// <param name="nCommState">comm state</param>
        /// <returns>바꿔진 comm state</returns>
        private int ChangeStateForUploadAll(int nCommState)
        {
            // Any state other than eRead and eReadEnd is returned as it came in. This includes OK
            // and the error codes from the interpreter.
            int nCommStateNext = nCommState;

            switch (nCommState)
            {
                case (int)ECommState.eRead:
                    nCommStateNext = (int)ECommState.eReadEnd;
                    break;
                case (int)ECommState.eReadEnd:
                    nCommStateNext = (int)ECommState.eReadIng;
                    break;
            }
            return nCommStateNext;
        }


        /// <summary>
        /// Clerk 설정 명령을 보낼 바이트 배열을 제작한다.
        /// </summary>
        /// <param name="sendData">보낼 clerk 데이터</param>
        /// <returns>구성된 Byte 배열</returns>
        public byte[] Make4Download(int nLanguage, IConnect scaleConnect, Zaldetor.Scale.Data.IData sendData, ref int nResult)
        {
            byte[] arrToSend = null;
            byte[] tmp = null;


            // Scratch buffer larger than any frame built here. Only its first nSize bytes go into
            // the returned array. Because a new array starts zeroed, it also provides the zero
            // padding after short names.
            byte[] pbyToSend = new byte[4096];
            UInt32 uiNo = 0;
            UInt16 usSize = 0;

            Int32 nNameSize = 0;
            Int32 nAmount = 0;

            Int32 nSize = 0;

            // Throws InvalidCastException if sendData is not a Clerk structure. The same holds for
            // the casts in the other two builders.
            Zaldetor.Scale.Data.Structure.Clerk clerk = (Zaldetor.Scale.Data.Structure.Clerk)sendData;
            uiNo = clerk.nNo;
            if (clerk.nNo < 1)
            {
                nResult = (int)EResult.eUnknownWorkType;
                return arrToSend;
            }

            // Clerk 명령
            //Mark        'W'
            //	Command     'c'
            //	Transaction ID 
            //	Delimiter
            //  Length
            //	Delimiter
            //	Data
            // Check sum

            Buffer.BlockCopy(BitConverter.GetBytes((char)'W'), 0, pbyToSend, nSize, m_nSizeOfByte); nSize += m_nSizeOfByte;
            // BitConverter.GetBytes turns each char into two bytes in host order, and copying one
            // byte keeps the first. On a little-endian host that byte is the ASCII code, so 'W'
            // and 'c' land at offsets 0 and 1. Multi-byte fields below also follow host byte
            // order.
            Buffer.BlockCopy(BitConverter.GetBytes((char)'c'), 0, pbyToSend, nSize, m_nSizeOfByte); nSize += m_nSizeOfByte;

            // Transaction ID
            nAmount = m_nSizeOfUInt32;
            // nNameSize is still 0 at this point, so the transaction ID at offsets 2-5 is four
            // zero bytes. The variable is reused for the name length only afterwards.
            Buffer.BlockCopy(BitConverter.GetBytes(nNameSize), 0, pbyToSend, nSize, nAmount); nSize += nAmount;

            Buffer.BlockCopy(BitConverter.GetBytes((char)','), 0, pbyToSend, nSize, m_nSizeOfByte); nSize++; // (Delimiter)


            // The data section is 28 bytes: the 4-byte clerk number plus the 24-byte fixed name
            // field. The value is written at offsets 7-8 and followed by ':' at offset 9.
            nNameSize = 28;
            usSize = (ushort)nNameSize;

            nAmount = m_nSizeOfUInt16;
            Buffer.BlockCopy(BitConverter.GetBytes(usSize), 0, pbyToSend, nSize, nAmount); nSize += nAmount;
            Buffer.BlockCopy(BitConverter.GetBytes(':'), 0, pbyToSend, nSize, m_nSizeOfByte); nSize++; // (Delimiter)
            // Data
            // PC번호
            nAmount = m_nSizeOfUInt32;
            Buffer.BlockCopy(BitConverter.GetBytes(uiNo), 0, pbyToSend, nSize, nAmount); nSize += nAmount;
            // Name
            const int nFixedNameLength = 24;
            // A null or empty name leaves offsets 14-37 all zero. An encoded name of 24 bytes or
            // more keeps only 23 bytes plus a zero terminator, because byte 23 of the encoded
            // buffer is overwritten before the copy; a 30-byte encoding keeps bytes 0-22. A
            // shorter encoding gets a single 0x00 after it, and the rest of the field stays zero.
            if (!string.IsNullOrEmpty(clerk.strName))
            {
                // The name is encoded with the code page chosen by nLanguage, so the byte count
                // can differ from the character count.
                tmp = Zaldetor.Scale.Language.GetBufferAsCodePage(clerk.strName, nLanguage);
                if (tmp.Length >= nFixedNameLength)
                {
                    tmp[23] = 0x00;
                    Buffer.BlockCopy(tmp, 0, pbyToSend, nSize, nFixedNameLength);
                }
                else
                {
                    Buffer.BlockCopy(tmp, 0, pbyToSend, nSize, tmp.Length);
                    pbyToSend[nSize + tmp.Length] = 0x00;
                }
            }
            // The offset always moves by the full field width, so the frame length does not depend
            // on the name.
            nSize += nFixedNameLength;

            // This closing colon sits at offset 38, which brings nSize to 39.
            Buffer.BlockCopy(BitConverter.GetBytes(':'), 0, pbyToSend, nSize, m_nSizeOfByte); nSize++; // (Delimiter)

            nAmount = nSize;
            // GetBccSum starts at offset 2, after the mark and command, and gets the prefix length
            // 39 as its last argument. The sum is stored at offset 39, and the 0x0D below goes at
            // 40.
            pbyToSend[nSize] = Zaldetor.CHECKSUM.GetBccSum(pbyToSend, 2, nAmount);
            nSize++;
            // (ETX - End-of-text)
            pbyToSend[nSize] = (byte)0x0D;
            nSize++;


            if (arrToSend == null) { arrToSend = new byte[nSize]; }
            Buffer.BlockCopy(pbyToSend, 0, arrToSend, 0, nSize);

            nResult = (int)EResult.eSucceed;
            return arrToSend;
        }

        // Clerk data를 upload 시키기 위한 Packet을 구성한다.
        public byte[] Make4Upload(int nLanguage, IConnect scaleConnect, Zaldetor.Scale.Data.IData sendData, ref int nResult)
        {
            byte[] arrToSend = null;


            byte[] pbyToSend = new byte[4096];
            UInt32 uiNo = 0;

            Int32 nAmount = 0;
            UInt16 usNo = 0;
            Int32 nIdx = 0;

            Zaldetor.Scale.Data.Structure.Clerk clerk = (Zaldetor.Scale.Data.Structure.Clerk)sendData;
            // 명령어 header

            // (Mark) 'R'
            Buffer.BlockCopy(BitConverter.GetBytes((char)'R'), 0, pbyToSend, nIdx, m_nSizeOfByte); nIdx += m_nSizeOfByte;
            // (Command) 'c'     Clerk Cmd
            Buffer.BlockCopy(BitConverter.GetBytes((char)'c'), 0, pbyToSend, nIdx, m_nSizeOfByte); nIdx += m_nSizeOfByte;



            // (Data bytes)      Data 명령어 길이(UInt32)
            uiNo = 0;
            nAmount = m_nSizeOfUInt32;
            // uiNo is 0 here, so offsets 2-5 are zero. The same variable is reused below for the
            // clerk number.
            Buffer.BlockCopy(BitConverter.GetBytes(uiNo), 0, pbyToSend, nIdx, nAmount); nIdx += nAmount;

            // (Delimiter)
            Buffer.BlockCopy(BitConverter.GetBytes((char)','), 0, pbyToSend, nIdx, m_nSizeOfByte); nIdx++; // (Delimiter)


            // (Length)          Data 길이(UInt16)
            usNo = 4;
            nAmount = m_nSizeOfUInt16;
            Buffer.BlockCopy(BitConverter.GetBytes(usNo), 0, pbyToSend, nIdx, nAmount); nIdx += nAmount;
            // (Delimiter)
            Buffer.BlockCopy(BitConverter.GetBytes(':'), 0, pbyToSend, nIdx, m_nSizeOfByte); nIdx++;



            // (Data)
            uiNo = clerk.nNo;
            nAmount = m_nSizeOfUInt32;
            Buffer.BlockCopy(BitConverter.GetBytes(uiNo), 0, pbyToSend, nIdx, nAmount); nIdx += nAmount;

            // (Delimiter)
            Buffer.BlockCopy(BitConverter.GetBytes(':'), 0, pbyToSend, nIdx, m_nSizeOfByte); nIdx++;




            // (Check Sum)
            nAmount = nIdx;
            // The checksum starts at offset 2. Its last argument is nIdx - 2, which is 13 for this
            // 15-byte prefix. The sum is written at offset 15.
            pbyToSend[nIdx] = Zaldetor.CHECKSUM.GetBccSum(pbyToSend, 2, nAmount - 2); nIdx++;

            // (ETX - End-of-text)
            pbyToSend[nIdx] = (byte)0x0D; nIdx++;


            if (arrToSend == null) { arrToSend = new byte[nIdx]; }

            Buffer.BlockCopy(pbyToSend, 0, arrToSend, 0, nIdx);
            if (arrToSend.Length > 0)
            {
                nResult = (int)EResult.eSucceed;
            }
            else
            {
                nResult = (int)EResult.eFailed;
            }
            return arrToSend;
        }

        // Clerk data를 1개 삭제하기 위한 Packet을 구성한다.
        public byte[] Make4DeleteOne(int nLanguage, IConnect scaleConnect, Zaldetor.Scale.Data.IData sendData, ref int nResult)
        {
            byte[] arrToSend = null;


            byte[] pbyToSend = new byte[4096];

            Int32 nSize = 0;
            Int32 nTransactionId = 0;
            Int32 nAmount = 0;
            UInt16 usDataBytes = 0;
            UInt32 uiNo = 0;

            Zaldetor.Scale.Data.Structure.Clerk clerk = (Zaldetor.Scale.Data.Structure.Clerk)sendData;
            if (clerk.nNo < 1)
            {
                nResult = (int)EResult.eUnknownWorkType;
                return arrToSend;
            }
            uiNo = clerk.nNo;

            //	Mark	'W'
            //	Command	'c'
            //	Transaction ID 
            //	Delimiter
            //	Length
            //	Delimiter
            //	Data
            //	Check sum

            // (Mark) 'W'
            Buffer.BlockCopy(BitConverter.GetBytes((char)'W'), 0, pbyToSend, nSize, m_nSizeOfByte); nSize += m_nSizeOfByte;
            Buffer.BlockCopy(BitConverter.GetBytes((char)'c'), 0, pbyToSend, nSize, m_nSizeOfByte); nSize += m_nSizeOfByte;

            // (Data bytes)      Transaction ID 명령어 길이(UInt32)
            nAmount = m_nSizeOfUInt32;
            // nTransactionId is never changed, so offsets 2-5 are four zero bytes.
            Buffer.BlockCopy(BitConverter.GetBytes(nTransactionId), 0, pbyToSend, nSize, nAmount); nSize += nAmount;

            // (Delimiter)
            Buffer.BlockCopy(BitConverter.GetBytes((char)','), 0, pbyToSend, nSize, m_nSizeOfByte); nSize++; // (Delimiter)


            // (Length)          Data 길이(UInt16) ---> 명령에 따른 Byte수 
            usDataBytes = 4;
            nAmount = m_nSizeOfUInt16;
            Buffer.BlockCopy(BitConverter.GetBytes(usDataBytes), 0, pbyToSend, nSize, nAmount); nSize += nAmount;
            // (Delimiter)
            Buffer.BlockCopy(BitConverter.GetBytes(':'), 0, pbyToSend, nSize, m_nSizeOfByte); nSize++;
            nAmount = m_nSizeOfUInt32;
            // 삭제할 번호
            Buffer.BlockCopy(BitConverter.GetBytes(uiNo), 0, pbyToSend, nSize, nAmount); nSize += nAmount;
            // (Delimiter)
            Buffer.BlockCopy(BitConverter.GetBytes(':'), 0, pbyToSend, nSize, m_nSizeOfByte); nSize++;


            // (Check Sum)
            nAmount = nSize;
            // The checksum starts at offset 2, gets the prefix length 15 as its last argument, and
            // is stored at offset 15.
            pbyToSend[nSize] = Zaldetor.CHECKSUM.GetBccSum(pbyToSend, 2, nAmount); nSize++;

            // (ETX - End-of-text)
            pbyToSend[nSize] = (byte)0x0D; nSize++;

            if (arrToSend == null) { arrToSend = new byte[nSize]; }

            Buffer.BlockCopy(pbyToSend, 0, arrToSend, 0, nSize);

            nResult = (int)EResult.eSucceed;

            return arrToSend;
        }


        /// <summary>
        /// Passes one received piece to CheckRecvPacket and, once a full frame has gathered on the
        /// device, decides whether the scale accepted the clerk write. It returns a new Clerk whose
        /// nNo is only a flag: 1 for an accepted reply with a good checksum, 0 otherwise, with the
        /// detail in nCommState. A null or empty piece sets ResponseProblem and returns without
        /// touching nResult or the receive buffer.
        /// </summary>
        public Zaldetor.Scale.Data.IData Interprete4Dowlnoad(int nLanguage, byte[] btNowBuffer, int nNowSize, ref IConnect scaleConnect, ref int nResult, ref int nCommState)
        {
            Zaldetor.Scale.Data.Structure.Clerk recvData = new Zaldetor.Scale.Data.Structure.Clerk();


            if (btNowBuffer == null || nNowSize == 0)
            {
                nCommState = (int)EResult4ScaleInterface.ResponseProblem;
                recvData.nNo = 0x00;
                return recvData;
            }

            // Any value other than 1 means the frame is not complete yet or was discarded. The
            // empty record is returned, and the device counters keep the progress for the next
            // call.
            nResult = CheckRecvPacket(btNowBuffer, nNowSize, ref scaleConnect);
            if (nResult != 1)
            {
                return recvData;
            }

            byte sum;
            byte[] trecv_buf = null;
            int trecv_size = 0;
            // Decoding uses the device's gathered buffer and size, not btNowBuffer, which may hold
            // only the last fragment.
            if (scaleConnect.GetKind() == (int)EConnectionType.eSocketClient)
            {
                trecv_size = ((Zaldetor.ScaleDevice)scaleConnect).m_nRecvCurSize;
                trecv_buf = ((Zaldetor.ScaleDevice)scaleConnect).m_arrRecvBuffer;
            }
            else if (scaleConnect.GetKind() == (int)EConnectionType.eSerialPort)
            {
                trecv_size = ((Zaldetor.ScaleDevice)scaleConnect).m_nRecvCurSize;
                trecv_buf = ((Zaldetor.ScaleDevice)scaleConnect).m_arrRecvBuffer;
            }

            // An accepted reply starts with ResMain then ResClerk. Its checksum byte sits just
            // before the final 0x0D, hence the read at trecv_size - 2. The sum is computed from
            // offset 2 with trecv_size - 4 as its last argument. For a 13-byte reply the sum is
            // read from offset 11 and the argument is 9.
            if (trecv_buf[0] == ECommand.ResMain && trecv_buf[1] == ECommand.ResClerk)
            {
                sum = Zaldetor.CHECKSUM.GetBccSum(trecv_buf, 2, trecv_size - 4);
                if (trecv_buf[trecv_size - 2] == sum)
                {
                    nCommState = (int)EResult4ScaleInterface.OK;
                    recvData.nNo = 0x01;
                }
                else
                {
                    nCommState = (int)EResult4ScaleInterface.RecvCheckSumProbleam;
                    recvData.nNo = 0x00;
                    // nResult is set to eSucceed even on a bad checksum, so the caller treats the
                    // exchange as finished and reads the failure from nCommState.
                    nResult = (int)EResult.eSucceed;
                }
            }
            else
            {
                UInt16 usError = 0;

                // Any other complete frame is an error reply. When the length field at offsets 7-8
                // is 5, the error code is the byte at offset 14, the fifth data byte after the
                // 10-byte header. Otherwise UnknownWorkErr is reported.
                usError = BitConverter.ToUInt16((byte[])trecv_buf, 7);
                if (usError == 5)
                {
                    nCommState = trecv_buf[14];
                }
                else
                {
                    nCommState = (int)EResult4ScaleInterface.UnknownWorkErr;
                }

                // Three scale codes are translated into other interface states. Every other code,
                // including UnknownWorkErr, passes through unchanged.
                switch (nCommState)
                {
                    case (int)EResult4ScaleInterface.CanNotChangeByteMode:
                        nCommState = (int)EResult4ScaleInterface.nSendNG;
                        break;
                    case (int)EResult4ScaleInterface.PacketBufferOverFlow:
                        nCommState = (int)EResult4ScaleInterface.UnknownResult;
                        break;
                    case (int)EResult4ScaleInterface.EtcErr:
                        nCommState = (int)EResult4ScaleInterface.RecvCheckSumProbleam;
                        break;
                }

                recvData.nNo = 0x00;
                nResult = (int)EResult.eSucceed;
            }

            return recvData;
        }


        /// <summary>
        /// Decodes the reply to a clerk read. It does not create a new object; it fills the Clerk
        /// at index 0 of the device's BackupSendData, so that entry must exist and be a Clerk
        /// structure, and it returns that entry. While the frame is incomplete it returns null,
        /// whereas the write and delete interpreters return an empty record.
        /// </summary>
        public Zaldetor.Scale.Data.IData Interprete4Upload(int nLanguage, byte[] btNowBuffer, int nNowSize, ref IConnect scaleConnect, ref int nResult, ref int nCommState)
        {
            Zaldetor.Scale.Data.IData recvIData = null;
            Zaldetor.Scale.Data.Structure.Clerk recvData = null;
            byte[] tmp = null;

            byte sum;
            UInt16 usError = 0;
            Int32 nMaxNameLength = 0;

            // There is no separate null check here. CheckRecvPacket returns its receiving result
            // for a piece of size 0 and fails for a null buffer with a positive size.
            nResult = CheckRecvPacket(btNowBuffer, nNowSize, ref scaleConnect);
            if (nResult != 1)
            {
                return recvData;
            }

            byte[] trecv_buf = null;
            int trecv_size = 0;
            if (scaleConnect.GetKind() == (int)EConnectionType.eSocketClient)
            {
                trecv_size = ((Zaldetor.ScaleDevice)scaleConnect).m_nRecvCurSize;
                trecv_buf = ((Zaldetor.ScaleDevice)scaleConnect).m_arrRecvBuffer;
                recvIData = ((Zaldetor.ScaleDevice)scaleConnect).BackupSendData.arrData[0];
            }
            else if (scaleConnect.GetKind() == (int)EConnectionType.eSerialPort)
            {
                trecv_size = ((Zaldetor.ScaleDevice)scaleConnect).m_nRecvCurSize;
                trecv_buf = ((Zaldetor.ScaleDevice)scaleConnect).m_arrRecvBuffer;
                recvIData = ((Zaldetor.ScaleDevice)scaleConnect).BackupSendData.arrData[0];
            }
            recvData = (Zaldetor.Scale.Data.Structure.Clerk)recvIData;

            int nIdx = 0;
            // A reply to a read starts with ResWrite. The checksum is checked the same way as in
            // Interprete4Dowlnoad.
            if (trecv_buf[0] == ECommand.ResWrite)
            {
                usError = BitConverter.ToUInt16((byte[])trecv_buf, 7);
                sum = Zaldetor.CHECKSUM.GetBccSum(trecv_buf, 2, trecv_size - 4);
                if (trecv_buf[trecv_size - 2] == sum)
                {
                    nCommState = (int)EResult4ScaleInterface.OK;
                    // The record is updated only when the second byte is ResClerk. With any other
                    // second byte, the state is OK and the backed-up data is returned untouched.
                    if (trecv_buf[1] == ECommand.ResClerk)
                    {
                        // 전체 얻어오기의 경우
                        // 0 번째는 명령어 header 1번째는 문자 텀이므로 생략된다.
                        UInt32 uiNo = BitConverter.ToUInt32(trecv_buf, 10);
                        // The number is read as four bytes at offsets 10-13. Convert.ToUInt16
                        // throws OverflowException for values above 65535. The 24-byte name
                        // follows at offsets 14-37; it is decoded for nLanguage with NUL padding
                        // trimmed from both ends.
                        recvData.nNo = Convert.ToUInt16(uiNo);
                        nMaxNameLength = 24;
                        nIdx = 10 + 4;
                        tmp = new byte[nMaxNameLength];
                        Array.Copy(trecv_buf, nIdx, tmp, 0, nMaxNameLength);
                        recvData.strName = Zaldetor.Scale.Language.GetUnicodStringOfBuffer(tmp, nLanguage, -1).Trim('\0');
                        // PC Num
                        if (recvData.nNo == 0)
                        {
                            // A returned number of 0 sets sendProhibition and 65535 sets
                            // UnknownResult. The decoded name is stored in both cases.
                            nCommState = (int)EResult4ScaleInterface.sendProhibition;
                        }
                        else if (recvData.nNo == 65535)
                        {
                            nCommState = (int)EResult4ScaleInterface.UnknownResult;
                        }
                    }
                }
                else
                {
                    nCommState = (int)EResult4ScaleInterface.RecvCheckSumProbleam;
                    // As in the other interpreters, a bad checksum still counts as a finished
                    // exchange.
                    nResult = (int)EResult.eSucceed;
                }
            }
            else
            {
                usError = BitConverter.ToUInt16((byte[])trecv_buf, 7);
                // The error code is taken from offset 14 when the length field is 5 and is
                // negated, so a code byte of 3 gives -3. Unlike the write and delete interpreters,
                // no remapping follows, and the backed-up record's number is cleared.
                nCommState = (usError == 5) ? -trecv_buf[14] : (int)EResult4ScaleInterface.UnknownWorkErr;
                recvData.nNo = 0x00;
                nResult = (int)EResult.eSucceed;
            }
            return recvData;
        }

        /// <summary>
        /// Interprets the reply to a delete using the same rules as Interprete4Dowlnoad. nNo is 1
        /// for a ResMain/ResClerk reply with a valid checksum and 0 otherwise, with the reason in
        /// nCommState.
        /// </summary>
        public Zaldetor.Scale.Data.IData Interprete4DeleteOne(int nLanguage, byte[] btNowBuffer, int nNowSize, ref IConnect scaleConnect, ref int nResult, ref int nCommState)
        {
            Zaldetor.Scale.Data.Structure.Clerk recvData = new Zaldetor.Scale.Data.Structure.Clerk();

            if (btNowBuffer == null || nNowSize == 0)
            {
                nCommState = (int)EResult4ScaleInterface.ResponseProblem;
                recvData.nNo = 0x00;
                return recvData;
            }

            nResult = CheckRecvPacket(btNowBuffer, nNowSize, ref scaleConnect);
            if (nResult != 1)
            {
                return recvData;
            }

            byte sum;
            byte[] trecv_buf = null;
            int trecv_size = 0;
            if (scaleConnect.GetKind() == (int)EConnectionType.eSocketClient)
            {
                trecv_size = ((Zaldetor.ScaleDevice)scaleConnect).m_nRecvCurSize;
                trecv_buf = ((Zaldetor.ScaleDevice)scaleConnect).m_arrRecvBuffer;
            }
            else if (scaleConnect.GetKind() == (int)EConnectionType.eSerialPort)
            {
                trecv_size = ((Zaldetor.ScaleDevice)scaleConnect).m_nRecvCurSize;
                trecv_buf = ((Zaldetor.ScaleDevice)scaleConnect).m_arrRecvBuffer;
            }

            // The checksum byte is read at trecv_size - 2, just before the closing 0x0D.
            if (trecv_buf[0] == ECommand.ResMain && trecv_buf[1] == ECommand.ResClerk)
            {
                sum = Zaldetor.CHECKSUM.GetBccSum(trecv_buf, 2, trecv_size - 4);
                if (trecv_buf[trecv_size - 2] == sum)
                {
                    nCommState = (int)EResult4ScaleInterface.OK;
                    recvData.nNo = 0x01;
                }
                else
                {
                    nCommState = (int)EResult4ScaleInterface.RecvCheckSumProbleam;
                    recvData.nNo = 0x00;
                    nResult = (int)EResult.eSucceed;
                }
            }
            else
            {
                UInt16 usError = 0;

                // When the error reply has data length 5, its code is at offset 14; the three
                // listed codes are then remapped below.
                usError = BitConverter.ToUInt16((byte[])trecv_buf, 7);
                if (usError == 5)
                {
                    nCommState = trecv_buf[14];
                }
                else
                {
                    nCommState = (int)EResult4ScaleInterface.UnknownWorkErr;
                }

                switch (nCommState)
                {
                    case (int)EResult4ScaleInterface.CanNotChangeByteMode:
                        nCommState = (int)EResult4ScaleInterface.nSendNG;
                        break;
                    case (int)EResult4ScaleInterface.PacketBufferOverFlow:
                        nCommState = (int)EResult4ScaleInterface.UnknownResult;
                        break;
                    case (int)EResult4ScaleInterface.EtcErr:
                        nCommState = (int)EResult4ScaleInterface.RecvCheckSumProbleam;
                        break;
                }

                recvData.nNo = 0x00;
                nResult = (int)EResult.eSucceed;
            }

            return recvData;
        }

        /// <summary>
        /// Appends one received piece to the device's receive buffer and works out when the frame
        /// is complete. m_nRecvCurSize counts the bytes gathered so far; m_nRecvExpectSize holds
        /// the full frame size and stays 0 until known. Returns eSucceed once enough bytes are
        /// present and eReceiving while more are needed or nothing arrived. Returns eFailed after
        /// clearing the buffer and both counters when a piece cannot fit or the frame starts with
        /// an unexpected byte.
        /// </summary>
        private int CheckRecvPacket(byte[] btRecvBuffer, int nRecvSize, ref IConnect scaleConnect)
        {
            int nResult = (int)EResult.eReceiving;

            int nTotalRecvSize = 0;
            int nExpectRecvSize = 0;
            int nWorkType = 0;
            byte[] trecv_buf = null;

            if (scaleConnect.GetKind() == (int)EConnectionType.eSocketClient)
            {
                nTotalRecvSize = ((Zaldetor.ScaleDevice)scaleConnect).m_nRecvCurSize;
                nExpectRecvSize = ((Zaldetor.ScaleDevice)scaleConnect).m_nRecvExpectSize;
                nWorkType = ((Zaldetor.ScaleDevice)scaleConnect).WorkType;
                trecv_buf = ((Zaldetor.ScaleDevice)scaleConnect).m_arrRecvBuffer;
            }
            else if (scaleConnect.GetKind() == (int)EConnectionType.eSerialPort)
            {
                nTotalRecvSize = ((Zaldetor.ScaleDevice)scaleConnect).m_nRecvCurSize;
                nExpectRecvSize = ((Zaldetor.ScaleDevice)scaleConnect).m_nRecvExpectSize;
                nWorkType = ((Zaldetor.ScaleDevice)scaleConnect).WorkType;
                trecv_buf = ((Zaldetor.ScaleDevice)scaleConnect).m_arrRecvBuffer;
            }
            // This applies only to a positive size: a null source or receive buffer, a size larger
            // than the source array, a negative count, or a piece that would run past the end of
            // the receive buffer discards everything gathered. Example: a buffer of length 1024
            // already holding 1000 bytes rejects a 30-byte piece.
            if (nRecvSize > 0 && (btRecvBuffer == null || trecv_buf == null || nRecvSize > btRecvBuffer.Length || nTotalRecvSize < 0 || nRecvSize > trecv_buf.Length - nTotalRecvSize))
            {
                if (trecv_buf != null)
                {
                    Array.Clear(trecv_buf, 0, trecv_buf.Length);
                }
                if (scaleConnect.GetKind() == (int)EConnectionType.eSocketClient)
                {
                    ((Zaldetor.ScaleDevice)scaleConnect).m_nRecvCurSize = 0x00;
                    ((Zaldetor.ScaleDevice)scaleConnect).m_nRecvExpectSize = 0x00;
                }
                else if (scaleConnect.GetKind() == (int)EConnectionType.eSerialPort)
                {
                    ((Zaldetor.ScaleDevice)scaleConnect).m_nRecvCurSize = 0x00;
                    ((Zaldetor.ScaleDevice)scaleConnect).m_nRecvExpectSize = 0x00;
                }
                return (int)EResult.eFailed;
            }
            // A nonzero count means a frame is in progress, so the piece is appended. Otherwise
            // the piece starts a new frame at offset 0 after leftovers are cleared. A size of 0 or
            // less returns eReceiving with nothing changed.
            if (nTotalRecvSize > 0 && nRecvSize > 0)
            {
                Array.Copy(btRecvBuffer, 0, trecv_buf, nTotalRecvSize, nRecvSize);
                nTotalRecvSize += nRecvSize;
            }
            else if (nRecvSize > 0)
            {
                Array.Clear(trecv_buf, 0, trecv_buf.Length);
                Array.Copy(btRecvBuffer, 0, trecv_buf, 0, nRecvSize);
                nTotalRecvSize = nRecvSize;
            }
            else
            {
                return nResult;
            }

            // The new count is saved on the device before the header checks, so a later failure
            // resets it explicitly.
            if (scaleConnect.GetKind() == (int)EConnectionType.eSocketClient)
            {
                ((Zaldetor.ScaleDevice)scaleConnect).m_nRecvCurSize = nTotalRecvSize;
            }
            else if (scaleConnect.GetKind() == (int)EConnectionType.eSerialPort)
            {
                ((Zaldetor.ScaleDevice)scaleConnect).m_nRecvCurSize = nTotalRecvSize;
            }


            // The expected size is worked out only once, as soon as more than the 10 header bytes
            // are in. Until then the expected size stays 0 and the result stays eReceiving.
            if (nExpectRecvSize == 0x00 && nTotalRecvSize > 10)
            {
                // Indicator work types accept a frame that starts with ResWrite or ResSimpleRead;
                // all other work types accept ResMain or ResSimpleRead. Any other first byte wipes
                // the buffer and counters and fails, so the next piece starts a new frame.
                if (nWorkType == (Int32)EWorkType.eSetIndicator || nWorkType == (Int32)EWorkType.eGetIndicator || nWorkType == (Int32)EWorkType.eGetIndicatorAll)
                {
                    if (trecv_buf[0] != ECommand.ResWrite && trecv_buf[0] != ECommand.ResSimpleRead)
                    {
                        if (scaleConnect.GetKind() == (int)EConnectionType.eSocketClient)
                        {
                            Array.Clear(trecv_buf, 0, trecv_buf.Length);
                            ((Zaldetor.ScaleDevice)scaleConnect).m_nRecvCurSize = 0x00;
                            ((Zaldetor.ScaleDevice)scaleConnect).m_nRecvExpectSize = 0x00;
                        }
                        else if (scaleConnect.GetKind() == (int)EConnectionType.eSerialPort)
                        {
                            Array.Clear(trecv_buf, 0, trecv_buf.Length);
                            ((Zaldetor.ScaleDevice)scaleConnect).m_nRecvCurSize = 0x00;
                            ((Zaldetor.ScaleDevice)scaleConnect).m_nRecvExpectSize = 0x00;
                        }
                        return (int)EResult.eFailed;
                    }
                }
                else
                {
                    if (trecv_buf[0] != ECommand.ResMain && trecv_buf[0] != ECommand.ResSimpleRead)
                    {
                        if (scaleConnect.GetKind() == (int)EConnectionType.eSocketClient)
                        {
                            Array.Clear(trecv_buf, 0, trecv_buf.Length);
                            ((Zaldetor.ScaleDevice)scaleConnect).m_nRecvCurSize = 0x00;
                            ((Zaldetor.ScaleDevice)scaleConnect).m_nRecvExpectSize = 0x00;
                        }
                        else if (scaleConnect.GetKind() == (int)EConnectionType.eSerialPort)
                        {
                            Array.Clear(trecv_buf, 0, trecv_buf.Length);
                            ((Zaldetor.ScaleDevice)scaleConnect).m_nRecvCurSize = 0x00;
                            ((Zaldetor.ScaleDevice)scaleConnect).m_nRecvExpectSize = 0x00;
                        }

                        return (int)EResult.eFailed;
                    }
                }

                                
                // A frame is 10 header bytes, the data, then colon, checksum and 0x0D, hence
                // length + 10 + 3. A data length of 28 expects 41 bytes, which is the size
                // Make4Download produces.
                Int32 nCheckSumSize = 3; // sum + ext
                UInt16 usRightPartLength = 0;
                // Only byte 7 of the length field is read, giving a length of 0 to 255.
                usRightPartLength = Convert.ToUInt16(trecv_buf[7]);
                
                if (nWorkType == (Int32)EWorkType.eSetIndicator || nWorkType == (Int32)EWorkType.eGetIndicator || nWorkType == (Int32)EWorkType.eGetIndicatorAll)
                {
                    // Example: a data length of 40 expects 36 bytes, and a length of 20 expects
                    // 33.
                    if (trecv_buf[0] == ECommand.ResWrite && trecv_buf[1] == ECommand.ResClerk)
                    {
                        // For these work types, a write-clerk reply longer than 36 bytes is capped
                        // at 36. Otherwise it expects its length + 13 bytes like any other reply.
                        nExpectRecvSize = (usRightPartLength > 36) ? 36 : usRightPartLength + 10 + nCheckSumSize; // mode send ok -> read all data
                    }
                    else
                    {
                        nExpectRecvSize = usRightPartLength + 10 + nCheckSumSize;
                    }
                }
                else
                {
                    nExpectRecvSize = usRightPartLength + 10 + nCheckSumSize;
                }



                // The expected size is stored on the device, so later pieces skip the header
                // checks and are only counted.
                if (scaleConnect.GetKind() == (int)EConnectionType.eSocketClient)
                {
                    ((Zaldetor.ScaleDevice)scaleConnect).m_nRecvExpectSize = nExpectRecvSize;
                }
                else if (scaleConnect.GetKind() == (int)EConnectionType.eSerialPort)
                {
                    ((Zaldetor.ScaleDevice)scaleConnect).m_nRecvExpectSize = nExpectRecvSize;
                }
            }

            // The size must be above 0 because an unknown size of 0 would otherwise pass the
            // comparison. A frame with extra bytes past the expected size also counts as complete.
            if (nTotalRecvSize >= nExpectRecvSize && nExpectRecvSize > 0)
            {
                nResult = (int)EResult.eSucceed;
            }

                
            return nResult;
        }
    }
}
