/*
 * Builds and parses the scale's store-record packets for three jobs picked by the device's
 * WorkType: writing one record (1000), reading records one after another (2002) and deleting one
 * record (5000). MakePacket and RecvPacket read WorkType from the connection, which is either an
 * Ethernet client (kind 1) or a serial port (kind 2). They then hand off to a Make4… builder or an
 * Interprete4… parser. Incoming chunks are merged by CheckRecvPacket into the device's shared
 * receive buffer and counters (m_arrRecvBuffer, m_nRecvCurSize, m_nRecvExpectSize), and the
 * parsers only read that buffer after CheckRecvPacket returns 1 for a complete packet. For
 * multi-record reads, SetNextUploadNo runs before each request and ChangeStateForUploadAll after
 * each reply, so the caller gets -101 while records keep coming and 1 once the record numbered 0
 * arrives.
 */
using System;

using Zaldetor;
using Zaldetor.Scale;
using static Zaldetor.Scale.Data;
using static Zaldetor.Scale.Data.Structure;


namespace Cl5kJr
{
    /// <summary>
    /// Holds no per-packet data between calls apart from UserLevel; all receive progress is kept on
    /// the device object passed in with each call.
    /// </summary>
    class Store
    {
        /// <summary>
        /// Byte widths used as copy counts: 1, 2 and 4. Every Buffer.BlockCopy of a BitConverter
        /// result takes only this many bytes, so a char contributes its low byte and ushort or uint
        /// values are laid out in the machine's byte order.
        /// </summary>
        const int m_nSizeOfByte   = (int)sizeof(Byte);
        const int m_nSizeOfUInt16 = (int)sizeof(UInt16);
        const int m_nSizeOfUInt32 = (int)sizeof(UInt32);


        int UserLevel;

        public Store(int nUserLevel)
        {
            UserLevel = nUserLevel;
        }


        /// <summary>
        /// Returns the request bytes for the device's current WorkType. A connection whose kind is
        /// neither 1 nor 2, or a WorkType other than 1000, 2002 or 5000, leaves nWorkType at 0, and
        /// the method then returns null without touching nResult.
        /// </summary>
        public byte[] MakePacket(int nLanguage, IConnect scaleConnect, IData sendData, ref int nResult)
        {
            byte[] sendBytes = null;
            int nWorkType = 0;

            // Kind 1 is handled as an Ethernet client and kind 2 as a serial port, and both are
            // cast on to ScaleDevice to read the shared WorkType; the same two-way test recurs in
            // every method below.
            if (scaleConnect.GetKind() == 1)
                nWorkType = ((ScaleDevice)(Zaldetor.Ethernet.Client)scaleConnect).WorkType;
            else if (scaleConnect.GetKind() == 2)
                nWorkType = ((ScaleDevice)(Zaldetor.Serial.Port)scaleConnect).WorkType;

            switch (nWorkType)
            {
                case 1000 :
                    sendBytes = Make4Download(nLanguage, scaleConnect, sendData, ref nResult);
                    break;

                case 2002 :
                    SetNextUploadNo(scaleConnect, ref sendData);    // 다수의 항목자료를 통신할 때는 다음 번호를 미리 설정해야 한다.
                    // By now nNo holds CountOnMultiSend + 1, so the read request asks for the next
                    // record in sequence.
                    sendBytes = Make4Upload(nLanguage, scaleConnect, sendData, ref nResult);
                    break;

                case 5000 :
                    sendBytes = Make4DeleteOne(nLanguage, scaleConnect, sendData, ref nResult);
                    break;
            }

            return sendBytes;
        }


        /// <summary>
        /// Passes a received chunk to the parser for the current WorkType and returns what it
        /// builds: a new Store for write and delete replies, or the saved request item (possibly
        /// null) for reads. The same fallbacks as MakePacket give null and leave nResult and
        /// nCommState as passed.
        /// </summary>
        public IData RecvPacket(int nLanguage, byte[] btRecvBuffer, int nRecvSize, ref IConnect scaleConnect, ref int nResult, ref int nCommState)
        {
            IData recvStore = null;
            int nWorkType = 0;

            if (scaleConnect.GetKind() == 1)
                nWorkType = ((ScaleDevice)(Zaldetor.Ethernet.Client)scaleConnect).WorkType;
            else if (scaleConnect.GetKind() == 2)
                nWorkType = ((ScaleDevice)(Zaldetor.Serial.Port)scaleConnect).WorkType;

            switch (nWorkType)
            {
                case 1000 :
                    recvStore = Interprete4Download(nLanguage, btRecvBuffer, nRecvSize, ref scaleConnect, ref nResult, ref nCommState);
                    break;

                case 2002 :
                    recvStore = Interprete4Upload(nLanguage, btRecvBuffer, nRecvSize, ref scaleConnect, ref nResult, ref nCommState);
                    // Runs after every read reply. Only states 1 and -99 are changed, so error
                    // states such as -84, -254 or a negated scale code reach the caller exactly as
                    // the parser set them.
                    nCommState = ChangeStateForUploadAll(nCommState);
                    break;

                case 5000 :
                    recvStore = Interprete4Delete(nLanguage, btRecvBuffer, nRecvSize, ref scaleConnect, ref nResult, ref nCommState);
                    break;
            }

            return recvStore;
        }


        /// <summary>
        /// Writes CountOnMultiSend + 1 into the nNo of the Store that sendData refers to, so with 0
        /// records done the scale is asked for record 1 and after 3 for record 4. The ushort cast
        /// wraps, so a count of 65535 gives 0. If the kind is neither 1 nor 2, the count stays 0
        /// and record 1 is requested.
        /// </summary>
        void SetNextUploadNo(IConnect scaleConnect, ref IData sendData)
        {
            int nCurCount = 0;

            if (scaleConnect.GetKind() == 1)
                nCurCount = ((ScaleDevice)(Zaldetor.Ethernet.Client)scaleConnect).CountOnMultiSend;
            else if (scaleConnect.GetKind() == 2)
                nCurCount = ((ScaleDevice)(Zaldetor.Serial.Port)scaleConnect).CountOnMultiSend;

            ((Zaldetor.Scale.Data.Structure.Store)sendData).nNo = (ushort)(nCurCount + 1);
        }

        /// <summary>
        /// Turns a per-reply state into a loop signal for reading all records: -99 (a record
        /// numbered 0 came back) becomes 1, a normal record's 1 becomes -101, and every other state
        /// passes through, so -95 for number 65535 or -254 for a bad checksum stay as they are.
        /// </summary>
        int ChangeStateForUploadAll(int nCommState)
        {
            int nState = nCommState;

            switch (nCommState)
            {
                case -99 :
                    nState = 1;    // 상태 코드는 에러가 발생해도 1(성공), 단 등록자료에서 등록번호가 0인 경우만 -99 : 마지막
                    break;

                case 1 :
                    // Negative, like the in-progress states listed in the parsers' nCommState
                    // notes, so a good record that is not the last is not reported as 1.
                    nState = -101;
                    break;
            }

            return nState;
        }

        #region functions for Store (Download = 등록자료)


        ///<summary>
        ///Make a packet for storing in scale.
        ///
        ///PC(Host) --> Scale
        ///Command : WS
        ///
        ///CHECKSUM Range
        ///<-------------------------------------->
        ///[stx](2)|[Unit](nLen))|[BCC](1)|[CR](1)
        ///
        ///Packet Structure
        ///------------------------------------------------------------
        ///[stx   ][2][W] [S] 
        ///[Unit  ][4][0]
        ///[space ][1][,] 
        ///[Length][2][130]
        ///[space ][1][:] 
        ///[No.   ][4][20000000]
        ///[Name  ][26]
        ///[Tel.  ][20]
        ///[Desc. ][80]
        ///[:     ][1]
        ///[BCC   ][1]
        ///[CR    ][1]
        ///------------------------------------------------------------
        /// </summary>
        /// <param name="nLanguage" result="language of DLL"></param>
        /// <param name="scaleConnect" result="connection information of device"></param>
        /// <param name="sendData" result="a item to save"></param>
        /// <param name="nResult" result="result of the called method"></param>
        /// <returns>the byte[] packet is returned. </returns>
        public byte[] Make4Download(int nLanguage, IConnect scaleConnect, IData sendData, ref int nResult)
        {
            // sendBuf is a fresh, all-zero 4096-byte work area; the text fields rely on those
            // zeros as padding, and only the used part is copied out at the end.
            byte[]        sendBytes = null;
            byte[]        buffer    = null;
            byte[]        sendBuf   = new byte[4096];

            uint          nUnit        = 0;
            ushort        nLength      = 0;
            int           nTypeSize    = 0;
            int           nTypeNo      = 0;
            int           nPacketIndex = 0;
            Zaldetor.Scale.Data.Structure.Store si = (Zaldetor.Scale.Data.Structure.Store)sendData;

            // The record number is checked before any byte is written. nNo is compared with 1, so
            // a number of 0 gives nResult -1003 and a null packet.
            nUnit = si.nNo;
            if (si.nNo < 1)    
            {
                nResult = -1003;
                return sendBytes;
            }

            #region Header

            // BitConverter.GetBytes(char) yields two bytes, and copying one keeps the low byte on
            // a little-endian machine, which for the ASCII letters 'W' and 'S' is the letter's
            // code.
            Buffer.BlockCopy(BitConverter.GetBytes('W'), 0, sendBuf, nPacketIndex, m_nSizeOfByte);
            nPacketIndex += m_nSizeOfByte;

            Buffer.BlockCopy(BitConverter.GetBytes('S'), 0, sendBuf, nPacketIndex, m_nSizeOfByte);
            nPacketIndex += m_nSizeOfByte;

            // Unit code field: four zero bytes from the int 0, filling offsets 2 to 5.
            nTypeNo   = 0;
            nTypeSize = m_nSizeOfUInt32;
            Buffer.BlockCopy(BitConverter.GetBytes(nTypeNo), 0, sendBuf, nPacketIndex, nTypeSize);
            nPacketIndex += nTypeSize;

            // ',' goes at offset 6, then the value length at offsets 7 and 8, the same place the
            // reply parsers and CheckRecvPacket read a length from.
            nTypeSize    = m_nSizeOfByte;
            Buffer.BlockCopy(BitConverter.GetBytes(','), 0, sendBuf, nPacketIndex, nTypeSize);
            nPacketIndex += nTypeSize;

            // 130 is the size of the body after the ':': 4 bytes of number plus 26 + 20 + 80 bytes
            // of text. It must change with any field width, and CheckRecvPacket derives the
            // expected reply size from it as 130 + 13.
            nLength       = 130;
            nTypeSize     = m_nSizeOfUInt16;
            Buffer.BlockCopy(BitConverter.GetBytes(nLength), 0, sendBuf, nPacketIndex, nTypeSize);
            nPacketIndex += nTypeSize;

            nTypeSize     = m_nSizeOfByte;
            Buffer.BlockCopy(BitConverter.GetBytes(':'), 0, sendBuf, nPacketIndex, nTypeSize);
            nPacketIndex += nTypeSize;

            // Record number as four bytes at offsets 10 to 13, so the text fields start at offset
            // 14, the same offset Interprete4Upload reads them from.
            nTypeSize     = m_nSizeOfUInt32;
            Buffer.BlockCopy(BitConverter.GetBytes(nUnit), 0, sendBuf, nPacketIndex, nTypeSize);
            nPacketIndex += nTypeSize;

            #endregion Header


            #region Name

            // Clears and drops the previous field's converted bytes before the next conversion.
            // For Name it is still null, but each text region repeats the step.
            if (buffer != null)
            {
                Array.Clear(buffer, 0, buffer.Length);
                buffer = null;
            }

            // Each text field has a fixed width. A converted string at least as long as the field
            // is cut to width with its last byte forced to 0, so 30 bytes give 25 bytes plus a 0.
            // A shorter one is copied whole and followed by a 0, so 10 bytes take offsets 0 to 9
            // of the field and a 0 lands at 10. The rest stays zero from the fresh sendBuf.
            nTypeSize = 26;
            if (si.strName != null)
            {
                // The length of the converted byte array, not the string's character count, is
                // what is compared with the field width.
                buffer = Language.GetBufferAsCodePage(si.strName, nLanguage);
                if (buffer.Length >= nTypeSize) // 길이 설정이 어긋나지 않게 한다.
                {
                    buffer[nTypeSize - 1] = 0;
                    Buffer.BlockCopy(buffer, 0, sendBuf, nPacketIndex, nTypeSize);
                }
                else
                {
                    Buffer.BlockCopy(buffer, 0, sendBuf, nPacketIndex, buffer.Length);
                    sendBuf[nPacketIndex + buffer.Length] = 0;
                }
            }

            // The index moves by the full field width even when the string is null, so a missing
            // field leaves zeros and the later fields keep their offsets.
            nPacketIndex += nTypeSize;

            #endregion


            #region Tel.

            if (buffer != null)
            {
                Array.Clear(buffer, 0, buffer.Length);
                buffer = null;
            }

            // Tel. field: 20 bytes at offsets 40 to 59, filled under the same cut-or-terminate
            // rule as Name.
            nTypeSize = 20;
            if (si.strTel != null)
            {
                buffer = Language.GetBufferAsCodePage(si.strTel, nLanguage);
                if (buffer.Length >= nTypeSize) // 길이 설정이 어긋나지 않게 한다.
                {
                    buffer[nTypeSize - 1] = 0;
                    Buffer.BlockCopy(buffer, 0, sendBuf, nPacketIndex, nTypeSize);
                }
                else
                {
                    Buffer.BlockCopy(buffer, 0, sendBuf, nPacketIndex, buffer.Length);
                    sendBuf[nPacketIndex + buffer.Length] = 0;
                }
            }

            nPacketIndex += nTypeSize;

            #endregion


            #region Desc.

            if (buffer != null)
            {
                Array.Clear(buffer, 0, buffer.Length);
                buffer = null;
            }

            // Description field: 80 bytes at offsets 60 to 139, ending the 130-byte body announced
            // in the header.
            nTypeSize = 80;
            if (si.strDescription != null)
            {
                buffer = Language.GetBufferAsCodePage(si.strDescription, nLanguage);
                if (buffer.Length >= nTypeSize) // 길이 설정이 어긋나지 않게 한다.
                {
                    buffer[nTypeSize - 1] = 0;
                    Buffer.BlockCopy(buffer, 0, sendBuf, nPacketIndex, nTypeSize);
                }
                else
                {
                    Buffer.BlockCopy(buffer, 0, sendBuf, nPacketIndex, buffer.Length);
                    sendBuf[nPacketIndex + buffer.Length] = 0;
                }
            }

            nPacketIndex += nTypeSize;

            #endregion
           

            #region Tail

            // Closing ':' at offset 140, which makes nPacketIndex 141 before the checksum.
            nTypeSize    = m_nSizeOfByte;
            Buffer.BlockCopy(BitConverter.GetBytes(':'), 0, sendBuf, nPacketIndex, nTypeSize);
            nPacketIndex += nTypeSize;

            // BCC
            nTypeSize                  = nPacketIndex;
            // The BCC byte goes at offset 141. GetBccSum is given start offset 2 and nPacketIndex
            // (141) here, so the two command bytes before offset 2 are outside the sum.
            sendBuf[nPacketIndex]      = CHECKSUM.GetBccSum(sendBuf, 2, nTypeSize);
            nPacketIndex += m_nSizeOfByte;

            // CR
            sendBuf[nPacketIndex]      = 13;
            nPacketIndex += m_nSizeOfByte;

            #endregion Tail


            // After the CR (13) the packet is 143 bytes, which matches the size CheckRecvPacket
            // expects for a reply whose length byte is 130. Only those used bytes are copied into
            // the returned array.
            if (sendBytes == null)
                sendBytes = new byte[nPacketIndex];
            Buffer.BlockCopy(sendBuf, 0, sendBytes, 0, nPacketIndex);

            nResult = 1;
            return sendBytes;
        }


        ///<summary>
        ///Make a packet for reading a store from scale.
        ///
        ///PC(Host) --> Scale
        ///Command : RS
        ///
        ///CHECKSUM Range
        ///<---------------->
        ///[stx]|[Unit]|[BCC]|[CR]
        ///
        ///Packet Structure
        ///------------------------------------------------------------
        ///[stx   ][2][R] [S] 
        ///[Unit  ][4][0]
        ///[space ][1][,]
        ///[Length][2][4]
        ///[space ][1][:]
        ///[No.   ][4][0003]
        ///[:     ][1]
        ///[BCC   ][1]
        ///[CR    ][1]
        ///------------------------------------------------------------
        /// </summary>
        /// <param name="nLanguage" result="language of DLL"></param>
        /// <param name="scaleConnect" result="connection information of device"></param>
        /// <param name="sendData" result="a item to read"></param>
        /// <param name="nResult" result="result of the called method"></param>
        /// <returns>the byte[] packet is returned. </returns>
        public byte[] Make4Upload(int nLanguage, IConnect scaleConnect, IData sendData, ref int nResult)
        {
            byte[]            sendBytes  = null;
            byte[]            sendBuf    = new byte[4096];

            uint              nUnit        = 0;
            ushort            nLength      = 0;
            Zaldetor.Scale.Data.Structure.Store si = (Zaldetor.Scale.Data.Structure.Store)sendData;
            int nPacketIndex = 0;
            int nTypeSize = 0;

            // Command
            Buffer.BlockCopy(BitConverter.GetBytes('R'), 0, sendBuf, nPacketIndex, m_nSizeOfByte);
            // Read request: 'R','S', then the same unit, ',' and length layout as the write
            // packet.
            nPacketIndex += m_nSizeOfByte;

            // Sub Command
            Buffer.BlockCopy(BitConverter.GetBytes('S'), 0, sendBuf, nPacketIndex, m_nSizeOfByte);
            nPacketIndex += m_nSizeOfByte;

            // Unit Code
            nUnit = 0;
            // The unit code is sent as four zero bytes, and nUnit is then reused for the record
            // number.
            nTypeSize    = m_nSizeOfUInt32;
            Buffer.BlockCopy(BitConverter.GetBytes(nUnit), 0, sendBuf, nPacketIndex, nTypeSize);
            nPacketIndex += nTypeSize;

            nTypeSize    = m_nSizeOfByte;
            Buffer.BlockCopy(BitConverter.GetBytes(','), 0, sendBuf, nPacketIndex, nTypeSize);
            nPacketIndex += nTypeSize;

            // Value Length
            nLength      = 4;
            // Value length 4, since the body is only the four-byte record number.
            nTypeSize    = m_nSizeOfUInt16;
            Buffer.BlockCopy(BitConverter.GetBytes(nLength), 0, sendBuf, nPacketIndex, nTypeSize);
            nPacketIndex += nTypeSize;

            nTypeSize    = m_nSizeOfByte;
            Buffer.BlockCopy(BitConverter.GetBytes(':'), 0, sendBuf, nPacketIndex, nTypeSize);
            nPacketIndex += nTypeSize;

            nTypeSize    = m_nSizeOfUInt32;
            // The record to read comes from nNo, which SetNextUploadNo sets when MakePacket runs
            // for work type 2002. Unlike the write and delete builders, this one does not refuse
            // number 0.
            nUnit        = si.nNo;
            Buffer.BlockCopy(BitConverter.GetBytes(nUnit), 0, sendBuf, nPacketIndex, nTypeSize);
            nPacketIndex += nTypeSize;

            nTypeSize    = m_nSizeOfByte;
            Buffer.BlockCopy(BitConverter.GetBytes(':'), 0, sendBuf, nPacketIndex, nTypeSize);
            nPacketIndex += nTypeSize;

            // BCC
            nTypeSize                  = nPacketIndex;
            // BCC at offset 15, computed from offset 2 with 13 (15 - 2) passed as the third
            // argument. After the CR the request is 17 bytes.
            sendBuf[nPacketIndex]      = CHECKSUM.GetBccSum(sendBuf, 2, nTypeSize - 2);
            nPacketIndex += m_nSizeOfByte;

            // CR
            sendBuf[nPacketIndex]      = 13;
            nPacketIndex += m_nSizeOfByte;

            if (sendBytes == null)
                sendBytes = new byte[nPacketIndex];
            Buffer.BlockCopy(sendBuf, 0, sendBytes, 0, nPacketIndex);

            if (sendBytes.Length > 0)
                nResult = 1;
            else
                nResult = 0;


            return sendBytes;
        }


        ///<summary>
        ///Make a packet for deleting a store in scale.
        ///
        ///PC(Host) --> Scale
        ///Command : WS
        ///
        ///CHECKSUM Range
        ///<-------------------------------------->
        ///[stx](2)|[Unit](nLen))|[BCC](1)|[CR](1)
        ///
        ///Packet Structure
        ///------------------------------------------------------------
        ///[stx   ][2][W] [S] 
        ///[Unit  ][4][0]
        ///[space ][1][,] 
        ///[Length][2][4]
        ///[space ][1][:] 
        ///[No.   ][4][20000000]
        ///[:     ][1]
        ///[BCC   ][1]
        ///[CR    ][1]
        ///------------------------------------------------------------
        /// </summary>
        /// <param name="nLanguage" result="language of DLL"></param>
        /// <param name="scaleConnect" result="connection information of device"></param>
        /// <param name="sendData" result="a item to delete"></param>
        /// <param name="nResult" result="result of the called method"></param>
        /// <returns>the byte[] packet is returned. </returns>
        public byte[] Make4DeleteOne(int nLanguage, IConnect scaleConnect, IData sendData, ref int nResult)
        {
            // Uses the same 'W','S' header as Make4Download with unit 0, but the value length is 4
            // and only the record number follows, so the body carries no name, telephone or
            // description.
            byte[]        sendBytes = null;
            byte[]        sendBuf   = new byte[4096];

            int           nTypeSize    = 0;
            int           nPacketIndex = 0;
            uint          nUnit        = 0;
            ushort        nLength      = 0;
            Zaldetor.Scale.Data.Structure.Store         si = (Zaldetor.Scale.Data.Structure.Store)sendData;

            // A number of 0 is refused with -1003 and a null packet before anything is built.
            if (si.nNo < 1)    
            {
                nResult = -1003;
                return sendBytes;
            }
            nUnit = si.nNo;

            #region Header

            Buffer.BlockCopy(BitConverter.GetBytes('W'), 0, sendBuf, nPacketIndex, m_nSizeOfByte);
            nPacketIndex += m_nSizeOfByte;

            Buffer.BlockCopy(BitConverter.GetBytes('S'), 0, sendBuf, nPacketIndex, m_nSizeOfByte);
            nPacketIndex += m_nSizeOfByte;

            nTypeSize    = m_nSizeOfUInt32;
            // GetBytes(0) is the int overload, so four zero bytes fill the unit code at offsets 2
            // to 5.
            Buffer.BlockCopy(BitConverter.GetBytes(0), 0, sendBuf, nPacketIndex, nTypeSize);
            nPacketIndex += nTypeSize;

            nTypeSize    = m_nSizeOfByte;
            Buffer.BlockCopy(BitConverter.GetBytes(','), 0, sendBuf, nPacketIndex, nTypeSize);
            nPacketIndex += nTypeSize;

            nLength       = 4;
            nTypeSize     = m_nSizeOfUInt16;
            Buffer.BlockCopy(BitConverter.GetBytes(nLength), 0, sendBuf, nPacketIndex, nTypeSize);
            nPacketIndex += nTypeSize;

            nTypeSize     = m_nSizeOfByte;
            Buffer.BlockCopy(BitConverter.GetBytes(':'), 0, sendBuf, nPacketIndex, nTypeSize);
            nPacketIndex += nTypeSize;

            nTypeSize     = m_nSizeOfUInt32;
            // Record number at offsets 10 to 13, followed by ':' at 14.
            Buffer.BlockCopy(BitConverter.GetBytes(nUnit), 0, sendBuf, nPacketIndex, nTypeSize);
            nPacketIndex += nTypeSize;

            nTypeSize     = m_nSizeOfByte;
            Buffer.BlockCopy(BitConverter.GetBytes(':'), 0, sendBuf, nPacketIndex, nTypeSize);
            nPacketIndex += nTypeSize;

            #endregion Header


            #region Tail

            nTypeSize                  = nPacketIndex;
            // BCC at offset 15 over the bytes from offset 2, with nPacketIndex (15) passed as the
            // third argument. After the CR the packet is 17 bytes.
            sendBuf[nPacketIndex]      = CHECKSUM.GetBccSum(sendBuf, 2, nTypeSize);
            nPacketIndex += m_nSizeOfByte;

            sendBuf[nPacketIndex]      = 13;
            nPacketIndex += m_nSizeOfByte;

            #endregion Tail


            if (sendBytes == null)
                sendBytes = new byte[nPacketIndex];
            Buffer.BlockCopy(sendBuf, 0, sendBytes, 0, nPacketIndex);

            nResult = 1;
            return sendBytes;
        }


        ///<summary>
        ///Interprete the answer of scale for storing.
        ///
        ///PC(Host) --> Scale
        ///Command : WS
        ///Result  : GS+BCC, NS0505+BCC
        ///
        ///Packet Structure
        ///------------------------------------------------------------
        ///[stx   ][2][G] [S]
        ///[BCC   ][1]
        ///[CR    ][1]
        ///------------------------------------------------------------
        /// </summary>
        /// <param name="nLanguage" result="language of DLL"></param>
        /// <param name="scaleConnect" result="connection information of device"></param>
        /// <param name="btNowBuffer" result="packet received from serial port"></param>
        /// <param name="nNowSize" result="total size of btNowBuffer"></param>
        /// <param name="nResult" result="result of the called method"></param>
        /// <param name="nCommState" result="state for RW" examples="[+] (1:모두전송) / [-] (0:전송중, -11:검량중, -20:통신오류, -97:응답없음)"></param>
        /// <returns>the interpreted receipt is returned. </returns>
        public IData Interprete4Download(int nLanguage, byte[] btNowBuffer, int nNowSize, ref IConnect scaleConnect, ref int nResult, ref int nCommState)
        {
            Zaldetor.Scale.Data.Structure.Store         recvItem;
            byte          cResult;
            byte[]        btRecvBuffer = null;
            int           nTotalSize   = 0;

            // A new Store is returned in every case, and its nNo doubles as the outcome: 1 for an
            // acknowledged write and 0 otherwise.
            recvItem            = new Zaldetor.Scale.Data.Structure.Store();

            // No data at all counts as no answer, giving state -97. nResult is left as the caller
            // passed it.
            if (btNowBuffer == null || nNowSize == 0)
            {
                nCommState      = -97;
                recvItem.nNo    = 0;
                return recvItem;
            }

            // CheckRecvPacket appends this chunk to the device's receive buffer. Any result but 1
            // (8 while incomplete, 0 after a reset) returns the empty item with nCommState
            // untouched, so the caller can feed the next chunk.
            nResult = CheckRecvPacket(btNowBuffer, nNowSize, ref scaleConnect);
            if (nResult != 1)
                return recvItem;


            // From here on only the merged buffer on the device is parsed, not btNowBuffer,
            // because a reply may arrive in several chunks.
            if (scaleConnect.GetKind() == 1)
            {
                nTotalSize = ((ScaleDevice)(Zaldetor.Ethernet.Client)scaleConnect).m_nRecvCurSize;
                btRecvBuffer = ((ScaleDevice)(Zaldetor.Ethernet.Client)scaleConnect).m_arrRecvBuffer;
            }
            else if (scaleConnect.GetKind() == 2)
            {
                nTotalSize = ((ScaleDevice)(Zaldetor.Serial.Port)scaleConnect).m_nRecvCurSize;
                btRecvBuffer = ((ScaleDevice)(Zaldetor.Serial.Port)scaleConnect).m_arrRecvBuffer;
            }


            // A merged size under 4 cannot hold two command bytes, BCC and CR, and one larger than
            // the buffer would read past it. Both give -84 with nResult 1, so the reply counts as
            // handled.
            if (btRecvBuffer == null || nTotalSize < 4 || nTotalSize > btRecvBuffer.Length)
            {
                nCommState      = -84;
                recvItem.nNo    = 0;
                nResult         = 1;
                return recvItem;
            }

            // 통신 성공 처리
            if (btRecvBuffer[0] == 'G' &&
                btRecvBuffer[1] == 'S')
            {
                // In an acknowledgement the BCC sits just before the final CR at nTotalSize - 2
                // and is computed from offset 2 over nTotalSize - 4 bytes. For a bare 4-byte "GS"
                // + BCC + CR reply that count is 0.
                cResult         = CHECKSUM.GetBccSum(btRecvBuffer, 2, nTotalSize - 4);
                if ((btRecvBuffer[nTotalSize - 2] & 0xFF) == cResult)
                {
                    nCommState   = 1;
                    recvItem.nNo = 1;
                }
                else
                {
                    // A checksum mismatch gives -254, the same state that the scale's own code 254
                    // maps to below.
                    nCommState      = -254;
                    recvItem.nNo    = 0;
                    nResult         = 1;
                }
            }
            else
            {
                // Any other reply is read as a refusal. The length at offset 7 is read only when
                // more than 14 bytes arrived. A length of 5 means byte 14 holds the scale's code;
                // otherwise the code is -84.
                UInt16 nLen = 0;
                int nCode;
                if (nTotalSize > 14)
                    nLen = BitConverter.ToUInt16(btRecvBuffer, 7);
                if (nLen == 5)
                    nCode = btRecvBuffer[14];
                else
                    nCode = -84;
                // Codes 153, 149 and 254 map to -89, -95 and -254. Any other code is stored as it
                // is, so a code byte of 5 gives state 5, and the -84 fallback stays -84.
                switch (nCode)
                {
                    case 153 : nCommState = -89;
                        break;
                    case 149 : nCommState = -95;
                        break;
                    case 254 : nCommState = -254;
                        break;
                    default : nCommState = nCode;
                        break;
                }
                recvItem.nNo = 0;
                nResult = 1;
            }

            return recvItem;
        }


        ///<summary>
        ///Interprete the store read from scale.
        ///
        ///PC(Host) --> Scale
        ///Command : RS
        ///Result  : WS+BCC, NS0505+BCC
        ///
        ///CHECKSUM Range
        ///<---------------->
        ///[stx]|[Unit]|[BCC]|[CR]
        ///
        ///Packet Structure
        ///------------------------------------------------------------
        ///[stx   ][2][WS]
        ///[Unit  ][4]
        ///[space ][1][,]
        ///[Length][2][130]
        ///[space ][1][:]
        ///[No.   ][4]
        ///[Name  ][26]
        ///[Tel.  ][20]
        ///[Desc. ][80]
        ///[:     ][1]
        ///[BCC   ][1]
        ///[CR    ][1]
        ///------------------------------------------------------------
        /// </summary>
        /// <param name="nLanguage" result="language of DLL"></param>
        /// <param name="scaleConnect" result="connection information of device"></param>
        /// <param name="btNowBuffer" result="packet received from serial port"></param>
        /// <param name="nNowSize" result="total size of btNowBuffer"></param>
        /// <param name="nResult" result="result of the called method"></param>
        /// <param name="nCommState" result="state for RW" examples="[+] (1:모두전송) / [-] (0:전송중, -11:검량중, -20:통신오류, -97:응답없음)"></param>
        /// <returns>the interpreted receipt is returned. </returns>
        public IData Interprete4Upload(int nLanguage, byte[] btNowBuffer, int nNowSize, ref IConnect scaleConnect, ref int nResult, ref int nCommState)
        {
            // Unlike the write and delete parsers, this one does not return a new Store. It
            // returns the item saved as the first entry of the device's BackupSendData, filled in
            // from the reply.
            IData         recvData = null;
            Zaldetor.Scale.Data.Structure.Store         recvItem = null;

            byte          cResult;
            byte[]        buffer     = null;
            byte[]        btRecvBuffer   = null;
            int           nTotalSize = 0;
            UInt32        nTmp       = 0;
            UInt16        nTmp0      = 0;

            // No null or empty check comes first. CheckRecvPacket returns 8 for a zero-length
            // chunk, so such a call returns null and leaves nCommState untouched.
            nResult = CheckRecvPacket(btNowBuffer, nNowSize, ref scaleConnect);
            if (nResult != 1)
                return recvItem;

            // Besides the merged buffer, the first entry of BackupSendData is fetched: the Store
            // sent with the read request, so the reply fills the same item whose nNo was
            // requested.
            if (scaleConnect.GetKind() == 1)
            {
                nTotalSize = ((ScaleDevice)(Zaldetor.Ethernet.Client)scaleConnect).m_nRecvCurSize;
                btRecvBuffer = ((ScaleDevice)(Zaldetor.Ethernet.Client)scaleConnect).m_arrRecvBuffer;
                recvData = ((ScaleDevice)(Zaldetor.Ethernet.Client)scaleConnect).BackupSendData.arrData[0];
            }
            else if (scaleConnect.GetKind() == 2)
            {
                nTotalSize = ((ScaleDevice)(Zaldetor.Serial.Port)scaleConnect).m_nRecvCurSize;
                btRecvBuffer = ((ScaleDevice)(Zaldetor.Serial.Port)scaleConnect).m_arrRecvBuffer;
                recvData = ((ScaleDevice)(Zaldetor.Serial.Port)scaleConnect).BackupSendData.arrData[0];
            }

            recvItem = (Zaldetor.Scale.Data.Structure.Store)recvData;
            int nIndex      = 0;

            // A read reply needs at least 15 bytes. A shorter or oversized merged size gives -84
            // and sets nNo to 0 on the saved item if there is one.
            if (btRecvBuffer == null || nTotalSize < 15 || nTotalSize > btRecvBuffer.Length)
            {
                nCommState    = -84;
                if (recvItem != null)
                    recvItem.nNo = 0;
                nResult = 1;
                return recvItem;
            }

            //  Receive Success
            if (btRecvBuffer[0] == 'W')
            {
                nTmp0 = BitConverter.ToUInt16(btRecvBuffer, 7);
                // A reply starting with 'W' is taken as data, and its BCC is checked as in the
                // write parser: the byte at nTotalSize - 2 against the sum from offset 2.
                cResult         = CHECKSUM.GetBccSum(btRecvBuffer, 2, nTotalSize - 4);
                if ((btRecvBuffer[nTotalSize - 2] & 0xFF) == cResult)
                {
                    nCommState    = 1;
                    // A 'W' reply with a good checksum sets state 1 even if the fields below are
                    // not parsed. Fields are read only for a 'W','S' reply whose buffer has room
                    // for the 14 header bytes plus the three text fields (140 bytes).
                    if (btRecvBuffer[1] == 'S' && btRecvBuffer.Length >= 14 + 26 + 20 + 80)    // 데이터가 오는 명령이다.
                    {
                        #region Header
                        // The number is the uint32 at offsets 10 to 13. Convert.ToUInt16 throws an
                        // OverflowException for a value above 65535, so a value such as 70000 is
                        // never stored.
                        nTmp = BitConverter.ToUInt32(btRecvBuffer, 10);
                        recvItem.nNo = System.Convert.ToUInt16(nTmp);
                        nIndex = 14;
                        #endregion

                        #region Data
                        // Each text field is copied into its own array and decoded. Trim('\0')
                        // strips NUL padding from both ends, so a 26-byte Name holding ABC
                        // followed by 23 zero bytes comes back as ABC.
                        buffer = new byte[26];
                        Array.Copy(btRecvBuffer, nIndex, buffer, 0, buffer.Length);
                        recvItem.strName = Language.GetUnicodStringOfBuffer(buffer, nLanguage, -1).Trim('\0');
                        nIndex          += buffer.Length;

                        buffer = new byte[20];
                        Array.Copy(btRecvBuffer, nIndex, buffer, 0, buffer.Length);
                        recvItem.strTel = Language.GetUnicodStringOfBuffer(buffer, nLanguage, -1).Trim('\0');
                        nIndex          += buffer.Length;

                        buffer = new byte[80];
                        Array.Copy(btRecvBuffer, nIndex, buffer, 0, buffer.Length);
                        recvItem.strDescription = Language.GetUnicodStringOfBuffer(buffer, nLanguage, -1).Trim('\0');
                        nIndex          += buffer.Length;

                        // Number 0 sets -99 and number 65535 sets -95.
                        if (recvItem.nNo == 0)
                            nCommState  = -99;
                        else if (recvItem.nNo == 65535)
                            nCommState  = -95;
                        #endregion
                    }
                }
                else
                {
                    // A bad checksum gives -254 but, unlike the error branch below, leaves the
                    // saved item's nNo and fields as they were.
                    nCommState    = -254;
                    nResult = 1;
                }
            }
            else
            {
                // Any reply not starting with 'W' is an error reply. Its length at offset 7 must
                // be 5 for byte 14 to hold the code, which is negated here, so a code byte of 5
                // gives -5, rather than being mapped through a switch as in the write and delete
                // parsers.
                UInt16 nLen = 0;
                nLen = BitConverter.ToUInt16(btRecvBuffer, 7);
                if (nLen == 5)
                    nCommState = -btRecvBuffer[14];
                else
                    nCommState    = -84;
                
                // nNo 0 on the saved item marks the read as failed.
                recvItem.nNo = 0;
                nResult = 1;
            }

            return recvItem;
        }


        ///<summary>
        ///Interprete the answer of scale for deleting.
        ///
        ///PC(Host) --> Scale
        ///Command : WS
        ///Result  : GS+BCC, NS0505+BCC
        ///
        ///Packet Structure
        ///------------------------------------------------------------
        ///[stx   ][2][G] [S]
        ///[BCC   ][1]
        ///[CR    ][1]
        ///------------------------------------------------------------
        /// </summary>
        /// <param name="nLanguage" result="language of DLL"></param>
        /// <param name="scaleConnect" result="connection information of device"></param>
        /// <param name="btNowBuffer" result="packet received from serial port"></param>
        /// <param name="nNowSize" result="total size of btNowBuffer"></param>
        /// <param name="nResult" result="result of the called method"></param>
        /// <param name="nCommState" result="state for RW" examples="[+] (1:모두전송) / [-] (0:전송중, -11:검량중, -20:통신오류, -97:응답없음)"></param>
        /// <returns>the interpreted receipt is returned. </returns>
        public IData Interprete4Delete(int nLanguage, byte[] btNowBuffer, int nNowSize, ref IConnect scaleConnect, ref int nResult, ref int nCommState)
        {
            Zaldetor.Scale.Data.Structure.Store         recvItem;
            byte          cResult;
            byte[]        btRecvBuffer = null;
            int           nTotalSize   = 0;


            // Parsed the same way as the write reply: an acknowledgement with a valid BCC sets nNo
            // to 1 and state 1, while a refusal or malformed reply sets nNo to 0.
            recvItem            = new Zaldetor.Scale.Data.Structure.Store();

            if (btNowBuffer == null || nNowSize == 0)
            {
                nCommState      = -97;
                recvItem.nNo    = 0;
                return recvItem;
            }

            // Until CheckRecvPacket reports a whole packet, an empty item is returned and
            // nCommState is left for the caller's next chunk.
            nResult = CheckRecvPacket(btNowBuffer, nNowSize, ref scaleConnect);
            if (nResult != 1)
                return recvItem;


            if (scaleConnect.GetKind() == 1)
            {
                nTotalSize = ((ScaleDevice)(Zaldetor.Ethernet.Client)scaleConnect).m_nRecvCurSize;
                btRecvBuffer = ((ScaleDevice)(Zaldetor.Ethernet.Client)scaleConnect).m_arrRecvBuffer;
            }
            else if (scaleConnect.GetKind() == 2)
            {
                nTotalSize = ((ScaleDevice)(Zaldetor.Serial.Port)scaleConnect).m_nRecvCurSize;
                btRecvBuffer = ((ScaleDevice)(Zaldetor.Serial.Port)scaleConnect).m_arrRecvBuffer;
            }


            // Sizes under 4 or beyond the buffer give -84 with nResult 1.
            if (btRecvBuffer == null || nTotalSize < 4 || nTotalSize > btRecvBuffer.Length)
            {
                nCommState      = -84;
                recvItem.nNo    = 0;
                nResult         = 1;
                return recvItem;
            }

            // 통신 성공 처리
            if (btRecvBuffer[0] == 'G' &&
                btRecvBuffer[1] == 'S')
            {
                // The BCC byte at nTotalSize - 2 is checked against the sum from offset 2 over
                // nTotalSize - 4 bytes.
                cResult         = CHECKSUM.GetBccSum(btRecvBuffer, 2, nTotalSize - 4);
                if ((btRecvBuffer[nTotalSize - 2] & 0xFF) == cResult)
                {
                    nCommState   = 1;
                    recvItem.nNo = 1;
                }
                else
                {
                    nCommState      = -254;
                    recvItem.nNo    = 0;
                    nResult         = 1;
                }
            }
            else
            {
                // The error code is read from byte 14 only when more than 14 bytes arrived and the
                // length at offset 7 is 5.
                UInt16 nLen = 0;
                int nCode;
                if (nTotalSize > 14)
                    nLen = BitConverter.ToUInt16(btRecvBuffer, 7);
                if (nLen == 5)
                    nCode = btRecvBuffer[14];
                else
                    nCode = -84;
                // Same mapping as the write reply: 153, 149 and 254 become -89, -95 and -254, and
                // other values pass through unchanged.
                switch (nCode)
                {
                    case 153 :    nCommState = -89;
                        break;
                    case 149 :    nCommState = -95;
                        break;
                    case 254 :    nCommState = -254;
                        break;
                    default :    nCommState = nCode;
                        break;
                }
                recvItem.nNo = 0;
                nResult = 1;
            }

            return recvItem;
        }


        /// <summary>
        /// 패킷을 분석한다. 패킷의 처음이자 필수 항목은 CMD, SUB, LENGTH 이다. packet count 를 계산하기 위해..
        /// </summary>
        /// <param name="scaleConnect" result="connection information of device"></param>
        /// <param name="btRecvBuffer" result="packet received "></param>
        /// <param name="nRecvSize" result="total size of btRecvBuffer"></param>
        int CheckRecvPacket(byte[] btRecvBuffer, int nRecvSize, ref IConnect scaleConnect)
        {
            // 8 is the "not yet complete" result. Only a finished packet turns it into 1, and
            // every reset path returns 0.
            int nResult       = 8;
            int nRecvCurSize = 0;
            int nRecvExpectSize = 0;
            int nWorkType = 0;
            byte[] recvBuffer = null;

            // Takes a snapshot of the device's receive state. The held size and expected size are
            // written back to the device below, so these locals and the device fields must stay in
            // step.
            if (scaleConnect.GetKind() == 1)
            {
                nRecvCurSize = ((ScaleDevice)(Zaldetor.Ethernet.Client)scaleConnect).m_nRecvCurSize;
                nRecvExpectSize = ((ScaleDevice)(Zaldetor.Ethernet.Client)scaleConnect).m_nRecvExpectSize;
                nWorkType = ((ScaleDevice)(Zaldetor.Ethernet.Client)scaleConnect).WorkType;
                recvBuffer = ((ScaleDevice)(Zaldetor.Ethernet.Client)scaleConnect).m_arrRecvBuffer;
            }
            else if (scaleConnect.GetKind() == 2)
            {
                nRecvCurSize = ((ScaleDevice)(Zaldetor.Serial.Port)scaleConnect).m_nRecvCurSize;
                nRecvExpectSize = ((ScaleDevice)(Zaldetor.Serial.Port)scaleConnect).m_nRecvExpectSize;
                nWorkType = ((ScaleDevice)(Zaldetor.Serial.Port)scaleConnect).WorkType;
                recvBuffer = ((ScaleDevice)(Zaldetor.Serial.Port)scaleConnect).m_arrRecvBuffer;
            }


            // Guards the copies below. A chunk larger than its own array, or than the space left
            // after the bytes already held, would overflow: for example, 30 bytes arriving with
            // 1000 of 1024 held leaves only 24 free. The whole receive state is then cleared and 0
            // returned, so the partial packet is dropped.
            if (nRecvSize > 0 &&
                (recvBuffer == null || btRecvBuffer == null || nRecvSize > btRecvBuffer.Length ||
                 nRecvSize > recvBuffer.Length - (nRecvCurSize > 0 ? nRecvCurSize : 0)))
            {
                if (recvBuffer != null)
                    Array.Clear(recvBuffer, 0, recvBuffer.Length);
                if (scaleConnect.GetKind() == 1)
                {
                    ((ScaleDevice)(Zaldetor.Ethernet.Client)scaleConnect).m_nRecvCurSize   = 0;
                    ((ScaleDevice)(Zaldetor.Ethernet.Client)scaleConnect).m_nRecvExpectSize   = 0;
                }
                else if (scaleConnect.GetKind() == 2)
                {
                    ((ScaleDevice)(Zaldetor.Serial.Port)scaleConnect).m_nRecvCurSize   = 0;
                    ((ScaleDevice)(Zaldetor.Serial.Port)scaleConnect).m_nRecvExpectSize   = 0;
                }
                return 0;
            }

            // 받고 있었던 처리
            if (nRecvCurSize > 0 && nRecvSize > 0)
            {
                // A packet is in progress, so the chunk is appended after the bytes already held.
                Array.Copy(btRecvBuffer, 0, recvBuffer, nRecvCurSize, nRecvSize);
                nRecvCurSize += nRecvSize;
            }
            // 받기 시작하는 처리
            else if (nRecvSize > 0)
            {
                // Nothing is held yet, so the buffer is wiped of any older packet's bytes and the
                // chunk becomes the start of a new packet. A chunk of size 0 or less skips both
                // branches and returns 8 with nothing changed.
                Array.Clear(recvBuffer, 0, recvBuffer.Length);
                Array.Copy(btRecvBuffer, 0, recvBuffer, 0, nRecvSize);
                nRecvCurSize  = nRecvSize;
            }
            else
                return nResult;


            // The new held size is stored on the device before the header checks, so the next call
            // appends after it.
            if (scaleConnect.GetKind() == 1)
                ((ScaleDevice)(Zaldetor.Ethernet.Client)scaleConnect).m_nRecvCurSize = nRecvCurSize;
            else if (scaleConnect.GetKind() == 2)
                ((ScaleDevice)(Zaldetor.Serial.Port)scaleConnect).m_nRecvCurSize = nRecvCurSize;


            // 최계량인 경우 쉬지 않고 들어오기도 하므로, 앞뒤 작업불량가능성을 감안하여, 명령에 따라 다음의 진행이 가능하도록 한다.
            if (nRecvExpectSize == 0 && nRecvCurSize > 10)
            {
                // The header is checked once, when more than 10 bytes are held (enough to reach
                // the length at offset 7) and no size is expected yet. For work types 2000 to 2002
                // the first byte must be 'W' or 'N', and for other work types 'G' or 'N'. Any
                // other first byte means the buffer does not start at a packet, so it is cleared
                // and 0 is returned.
                if (nWorkType == 2000 || nWorkType == 2001 || nWorkType == 2002)
                {
                    if (recvBuffer[0] != 'W' && recvBuffer[0] != 'N')
                    {
                        if (scaleConnect.GetKind() == 1)
                        {
                            Array.Clear(recvBuffer, 0, recvBuffer.Length);
                            ((ScaleDevice)(Zaldetor.Ethernet.Client)scaleConnect).m_nRecvCurSize   = 0;
                            ((ScaleDevice)(Zaldetor.Ethernet.Client)scaleConnect).m_nRecvExpectSize   = 0;
                        }
                        else if (scaleConnect.GetKind() == 2)
                        {
                            Array.Clear(recvBuffer, 0, recvBuffer.Length);
                            ((ScaleDevice)(Zaldetor.Serial.Port)scaleConnect).m_nRecvCurSize   = 0;
                            ((ScaleDevice)(Zaldetor.Serial.Port)scaleConnect).m_nRecvExpectSize   = 0;
                        }
                        return 0;
                    }
                }
                else
                {
                    if (recvBuffer[0] != 'G' && recvBuffer[0] != 'N')
                    {
                        if (scaleConnect.GetKind() == 1)
                        {
                            Array.Clear(recvBuffer, 0, recvBuffer.Length);
                            ((ScaleDevice)(Zaldetor.Ethernet.Client)scaleConnect).m_nRecvCurSize   = 0;
                            ((ScaleDevice)(Zaldetor.Ethernet.Client)scaleConnect).m_nRecvExpectSize   = 0;
                        }
                        else if (scaleConnect.GetKind() == 2)
                        {
                            Array.Clear(recvBuffer, 0, recvBuffer.Length);
                            ((ScaleDevice)(Zaldetor.Serial.Port)scaleConnect).m_nRecvCurSize   = 0;
                            ((ScaleDevice)(Zaldetor.Serial.Port)scaleConnect).m_nRecvExpectSize   = 0;
                        }
                        return 0;
                    }

                }
                int nCamSize = 3;    // Cmd(1) + Sub(1) + Len(1) = 3;
                UInt16 nValSize = 0;
                // Only the low byte of the two-byte length at offsets 7 and 8 is read, which is
                // enough for lengths up to 255.
                nValSize = Convert.ToUInt16(recvBuffer[7]);
                if (nWorkType == 2000 || nWorkType == 2001 || nWorkType == 2002)
                {
                    if (recvBuffer[0] == 'W' && recvBuffer[1] == 'S')
                    {
                        // A "WS" data reply expects at most 130 bytes. If its length byte is 130
                        // or less, it expects its length + 13 bytes.
                        if (nValSize > 130)    // Store 종류일 경우는 길이가 130 을 넘으면 할 수 없이 자르도록 한다. 받을 최대 크기는 130 으로 한다. 대부분 저울에서 제공하지도 않지만.
                            nRecvExpectSize = 130;
                        else
                            nRecvExpectSize = (int)(nValSize + 10 + nCamSize);
                    }
                    else
                        nRecvExpectSize = (int)(nValSize + 10 + nCamSize);    // Stx + Len + Cmd + Sub + Etx + Bcc + CR + nCamSize
                }
                else
                    nRecvExpectSize = (int)(nValSize + 10 + nCamSize);

                // The expected size is stored on the device, so later chunks skip the header step
                // and only the size test below decides completion.
                if (scaleConnect.GetKind() == 1)
                    ((ScaleDevice)(Zaldetor.Ethernet.Client)scaleConnect).m_nRecvExpectSize   = nRecvExpectSize;
                else if (scaleConnect.GetKind() == 2)
                    ((ScaleDevice)(Zaldetor.Serial.Port)scaleConnect).m_nRecvExpectSize   = nRecvExpectSize;
            }
            // 패킷의 수신이 완료되었다.
            if (nRecvCurSize >= nRecvExpectSize && nRecvExpectSize > 0)
                nResult    = 1;

            // The result is 1 once the held bytes reach the expected size: 143 bytes for a full
            // 'WS' record with length 130, or 18 for an error reply with length 5. Otherwise it
            // stays 8.
            return nResult;
        }

        #endregion functions for Store (Download = 등록자료)


    }    //end of Store
}
