/*
 * Builds request packets for a scale's symbol table and turns its replies into symbol records,
 * over either an Ethernet client or a serial port. MakePacket and RecvPacket read the connection's
 * WorkType and route to the matching builder or interpreter: download writes one number and name,
 * upload-all asks for one record at a time, and delete-one removes one number. Each interpreter
 * first hands the received chunk to CheckRecvPacket. That method adds it to the receive buffer and
 * byte counts kept on the connection, and parses only once a complete reply has arrived. The
 * results go back through the ref parameters nResult and nCommState and through the returned
 * record.
 */
using System;
using System.Text;

namespace Cl5kJr
{
    class Symbol
    {
        #region variable

        /// <summary>
        /// Byte counts handed to Buffer.BlockCopy when a field is written into a packet, so each
        /// field takes exactly one, two or four bytes.
        /// </summary>
        const int m_nSizeOfByte = 1; // DataBit
        const int m_nSizeOfUInt16 = 2; // DataBit
        const int m_nSizeOfUInt32 = 4; // DataBit

        int UserLevel;

        #endregion variable

        #region Symbol function

        public Symbol(int nUserLevel)
        {
            this.UserLevel = nUserLevel;
        }

        /// <summary>
        /// Returns null, with nResult left as it came in, when the connection is neither Ethernet
        /// nor serial or when its WorkType matches none of the three cases below.
        /// </summary>
        public byte[] MakePacket(int nLanguage, Zaldetor.IConnect scaleConnect, Zaldetor.Scale.Data.IData sendData, ref int nResult)
        {
            byte[] arrByteData = null;

            int nWorkCode = 0;

            // The work code lives on the concrete connection object, so each connection kind has
            // to be cast on its own; any other kind leaves the code at 0.
            if (scaleConnect.GetKind() == Zaldetor.ScaleDevice.KIND_ETH)
                nWorkCode = (scaleConnect as Zaldetor.Ethernet.Client).WorkType;
            else if (scaleConnect.GetKind() == Zaldetor.ScaleDevice.KIND_SERIAL)
                nWorkCode = (scaleConnect as Zaldetor.Serial.Port).WorkType;

            switch (nWorkCode)
            {
                case Zaldetor.ScaleDevice.RUN_DOWNLOAD: // WY:Save Symbp-System
                    arrByteData = this.Make4Download(nLanguage, scaleConnect, sendData, ref nResult);
                    break;

                case Zaldetor.ScaleDevice.RUN_UPLOAD_ALL: // RO:Request Symbol-System
                    // The record number is filled in before the packet is built, because
                    // Make4Upload reads symbol.nNo as the number to request.
                    this.SetNextUploadNo(scaleConnect, ref sendData);
                    arrByteData = this.Make4Upload(nLanguage, scaleConnect, sendData, ref nResult);
                    break;

                case Zaldetor.ScaleDevice.RUN_DELETE1: // DY:Delete
                    arrByteData = this.Make4DeleteOne(nLanguage, scaleConnect, sendData, ref nResult);
                    break;
            }

            return arrByteData;
        }

        /// <summary>
        /// Each call passes one received chunk. A null return or an unchanged nCommState can mean
        /// the reply is still incomplete, so the caller feeds the next chunk into the same
        /// connection.
        /// </summary>
        public Zaldetor.Scale.Data.IData RecvPacket(int nLanguage, byte[] btRecvBuffer, int nRecvSize
                                                  , ref Zaldetor.IConnect scaleConnect, ref int nResult, ref int nCommState)
        {
            Zaldetor.Scale.Data.IData sendData = null;

            int nWorkCode = 0;

            if (scaleConnect.GetKind() == Zaldetor.ScaleDevice.KIND_ETH)
                nWorkCode = (scaleConnect as Zaldetor.Ethernet.Client).WorkType;
            else if (scaleConnect.GetKind() == Zaldetor.ScaleDevice.KIND_SERIAL)
                nWorkCode = (scaleConnect as Zaldetor.Serial.Port).WorkType;

            switch (nWorkCode)
            {
                case Zaldetor.ScaleDevice.RUN_DOWNLOAD: // WY:Save Symbp-System
                    sendData = this.Interprete4Dowlnoad(nLanguage, btRecvBuffer, nRecvSize, ref scaleConnect, ref nResult, ref nCommState);
                    break;

                case Zaldetor.ScaleDevice.RUN_UPLOAD_ALL: // RO:Request Symbol-System
                    sendData = this.Interprete4Upload(nLanguage, btRecvBuffer, nRecvSize, ref scaleConnect, ref nResult, ref nCommState);
                    // The upload interpreter's state is remapped here so that a good record reads
                    // as "continue" and the no-data reply reads as the single success that ends
                    // the run.
                    nCommState = ChangeStateForUploadAll(nCommState);
                    break;

                case Zaldetor.ScaleDevice.RUN_DELETE1: // DY:Delete
                    sendData = this.Interprete4DeleteOne(nLanguage, btRecvBuffer, nRecvSize, ref scaleConnect, ref nResult, ref nCommState);
                    break;
            }
            return sendData;
        }

        /// <summary>
        /// Sets the record number from the connection's multi-send counter plus one: a count of 0
        /// asks for record 1 and a count of 4 asks for record 5. sendData must be a symbol
        /// structure, otherwise the cast gives null and the assignment throws.
        /// </summary>
        private void SetNextUploadNo(Zaldetor.IConnect scaleConnect, ref Zaldetor.Scale.Data.IData sendData)
        {
            int nMulSend = 0;

            if (scaleConnect.GetKind() == Zaldetor.ScaleDevice.KIND_ETH)
                nMulSend = (scaleConnect as Zaldetor.Ethernet.Client).CountOnMultiSend;
            else if (scaleConnect.GetKind() == Zaldetor.ScaleDevice.KIND_SERIAL)
                nMulSend = (scaleConnect as Zaldetor.Serial.Port).CountOnMultiSend;

            (sendData as Zaldetor.Scale.Data.Structure.Symbol).nNo = (UInt16)(nMulSend + 1);
        }

        /// <summary>
        /// COMM_FINISH, which the upload interpreter sets when the scale answers with number 0,
        /// becomes COMM_SUCCESS_ONE. COMM_SUCCESS_ONE, a normal record, becomes COMM_CONTINUE.
        /// Every other state, errors included, passes through unchanged.
        /// </summary>
        private int ChangeStateForUploadAll(int nCommState)
        {
            int nState = nCommState;

            switch (nCommState)
            {
                case Zaldetor.ScaleDevice.COMM_FINISH: // finished
                    nState = Zaldetor.ScaleDevice.COMM_SUCCESS_ONE;
                    break;

                case Zaldetor.ScaleDevice.COMM_SUCCESS_ONE: // continue
                    nState = Zaldetor.ScaleDevice.COMM_CONTINUE;
                    break;
            }

            return nState;
        }

        /// <summary>
        /// Pack Download packet
        /// </summary>
        /// <returns>byte []</returns>
        public byte[] Make4Download(int nLanguage, Zaldetor.IConnect scaleConnect, Zaldetor.Scale.Data.IData sendData, ref int nResult)
        {
            byte[] arrByteData = null;
            byte[] btData = null;
            // A zeroed 4 KB work buffer, far larger than the 27 bytes this packet uses. Only the
            // used prefix is copied out at the end, and any name bytes left unwritten stay zero.
            byte[] btPacket = new byte[(int)1024 * 4];

            UInt32 nNo = 0;
            UInt16 nDataSize = 0;

            int nPacketSize = 0;
            int nSize = 0;
            int nPos = 0;

            Zaldetor.Scale.Data.Structure.Symbol symbol = (Zaldetor.Scale.Data.Structure.Symbol)sendData;
            nNo = symbol.nNo;
            // A record number of 0 is rejected before anything is packed: nResult gets
            // ERROR_INVALIDX and the method returns null.
            if (symbol.nNo < 1)
            {
                nResult = Zaldetor.ScaleDevice.ERROR_INVALIDX;
                return arrByteData;
            }

            // "W"
            System.Buffer.BlockCopy(BitConverter.GetBytes('W'), 0, btPacket, nPos, m_nSizeOfByte);
            // GetBytes on a char yields its two UTF-16 bytes. Copying only the first puts the
            // ASCII code in the packet on a little-endian machine.
            nPos++;

            // "Y"
            System.Buffer.BlockCopy(BitConverter.GetBytes('Y'), 0, btPacket, nPos, m_nSizeOfByte);
            nPos++;

            // ADDRESS
            nSize = 0;
            // The address field is four zero bytes at offsets 2 to 5.
            nPacketSize = m_nSizeOfUInt32;
            System.Buffer.BlockCopy(BitConverter.GetBytes(nSize), 0, btPacket, nPos, nPacketSize);
            nPos += nPacketSize;

            // ","
            System.Buffer.BlockCopy(BitConverter.GetBytes(','), 0, btPacket, nPos, m_nSizeOfByte);
            nPos++;

            // FORMAT
            nDataSize = 14;
            // The length of the data part at offsets 7 to 8: 14 = 4 bytes of number plus 10 bytes
            // of name. The delete packet sends 4 here under the same "WY" command.
            nPacketSize = m_nSizeOfUInt16;
            System.Buffer.BlockCopy(BitConverter.GetBytes(nDataSize), 0, btPacket, nPos, nPacketSize);
            nPos += nPacketSize;

            // ":"
            System.Buffer.BlockCopy(BitConverter.GetBytes(':'), 0, btPacket, nPos, m_nSizeOfByte);
            nPos++;

            // NO
            nPacketSize = m_nSizeOfUInt32;
            // The record number takes four bytes at offsets 10 to 13, in the machine's byte order.
            System.Buffer.BlockCopy(BitConverter.GetBytes(nNo), 0, btPacket, nPos, nPacketSize);
            nPos += nPacketSize;

            // NAME (Ten chars)
            nPacketSize = 10;
            // A null or empty name leaves the 10 name bytes at offsets 14 to 23 all zero.
            if (!string.IsNullOrEmpty(symbol.strName))
            {
                btData = Zaldetor.Scale.Language.GetBufferAsCodePage(symbol.strName, nLanguage);
                if (btData.Length >= nPacketSize)
                {
                    // An encoded name of 10 or more bytes is cut to 9 bytes plus a zero in the
                    // tenth byte. Because this writes into btData, the zero lands in the encoder's
                    // result before the copy. Shorter names are copied as they are and padded by
                    // the zeroed buffer.
                    btData[9] = 0x00;
                    System.Buffer.BlockCopy(btData, 0, btPacket, nPos, nPacketSize);
                }
                else
                {
                    System.Buffer.BlockCopy(btData, 0, btPacket, nPos, btData.Length);
                }
            }
            // The position always moves past the full 10-byte name field, whatever the name's
            // length, so the closing ':' is at offset 24.
            nPos += nPacketSize;

            // ":"
            System.Buffer.BlockCopy(BitConverter.GetBytes(':'), 0, btPacket, nPos, m_nSizeOfByte);
            nPos++;

            //  add BCC
            nPacketSize = nPos;
            // The check byte is computed from offset 2, which skips the two command letters, with
            // nPos (25 here) as the second argument, and is stored at offset 25.
            btPacket[nPos] = Zaldetor.CHECKSUM.GetBccSum(btPacket, 2, nPacketSize);
            nPos++;

            // Packet Tail
            btPacket[nPos] = 0x0D;
            nPos++;

            // Result
            if (arrByteData == null)
            {
                arrByteData = new byte[nPos];
            }

            // The result is 27 bytes: 25 bytes of body, the check byte and the 0x0D terminator.
            System.Buffer.BlockCopy(btPacket, 0, arrByteData, 0, nPos);
            nResult = Zaldetor.ScaleDevice.RUN_SUCCESS;
            return arrByteData;
        }

        /// <summary>
        /// Pack Upload packet
        /// </summary>
        /// <returns>byte []</returns>
        public byte[] Make4Upload(int nLanguage, Zaldetor.IConnect scaleConnect, Zaldetor.Scale.Data.IData sendData, ref int nResult)
        {
            byte[] arrByteData = null;
            // The layout is "RO", a 4-byte zero address, ',', a 2-byte length of 4, ':', the
            // 4-byte record number at offsets 10 to 13, and ':' at offset 14. The check byte and
            // 0x0D follow, for 17 bytes in total.
            byte[] btPacket = new byte[(int)1024 * 4];

            UInt32 nIndex = 0;
            UInt16 nDataSize = 0;

            int nPacketSize = 0;
            int nPos = 0;

            Zaldetor.Scale.Data.Structure.Symbol symbol = (Zaldetor.Scale.Data.Structure.Symbol)sendData;

            // "R"
            System.Buffer.BlockCopy(BitConverter.GetBytes('R'), 0, btPacket, nPos, m_nSizeOfByte);
            nPos++;

            // "O"
            System.Buffer.BlockCopy(BitConverter.GetBytes('O'), 0, btPacket, nPos, m_nSizeOfByte);
            nPos++;

            // ADDRESS
            nIndex = 0;
            nPacketSize = m_nSizeOfUInt32;
            // The address is always zero here. The same local is reused below for the record
            // number.
            System.Buffer.BlockCopy(BitConverter.GetBytes(nIndex), 0, btPacket, nPos, nPacketSize);
            nPos += nPacketSize;

            // ","
            System.Buffer.BlockCopy(BitConverter.GetBytes(','), 0, btPacket, nPos, m_nSizeOfByte);
            nPos++;

            // FORMAT
            nDataSize = 4;
            nPacketSize = m_nSizeOfUInt16;
            System.Buffer.BlockCopy(BitConverter.GetBytes(nDataSize), 0, btPacket, nPos, nPacketSize);
            nPos += nPacketSize;

            // ":"
            System.Buffer.BlockCopy(BitConverter.GetBytes(':'), 0, btPacket, nPos, m_nSizeOfByte);
            nPos++;

            // PACKET NO
            nIndex = symbol.nNo;
            nPacketSize = m_nSizeOfUInt32;
            // symbol.nNo here is the value SetNextUploadNo set just before, when MakePacket calls
            // this method.
            System.Buffer.BlockCopy(BitConverter.GetBytes(nIndex), 0, btPacket, nPos, nPacketSize);
            nPos += nPacketSize;

            // ":"
            System.Buffer.BlockCopy(BitConverter.GetBytes(':'), 0, btPacket, nPos, m_nSizeOfByte);
            nPos++;

            // add BCC
            nPacketSize = nPos;
            // Unlike the download and delete builders, the second argument here is nPos - 2 (13),
            // which matches how the reply interpreters call GetBccSum: the count of bytes after
            // the two command letters.
            btPacket[nPos] = Zaldetor.CHECKSUM.GetBccSum(btPacket, 2, nPacketSize - 2);
            nPos++;

            // Packet Tail
            btPacket[nPos] = 0x0D;
            nPos++;

            // result
            if (arrByteData == null)
            {
                arrByteData = new byte[nPos];
            }
            System.Buffer.BlockCopy(btPacket, 0, arrByteData, 0, nPos);

            // The array is created with nPos (17) bytes just above, so in practice this branch
            // sets RUN_SUCCESS.
            if (arrByteData.Length > 0)
                nResult = Zaldetor.ScaleDevice.RUN_SUCCESS;
            else
                nResult = Zaldetor.ScaleDevice.RUN_FAIL;

            return arrByteData;
        }

        /// <summary>
        /// Pack a Delete packet
        /// </summary>
        /// <returns>byte []</returns>
        public byte[] Make4DeleteOne(int nLanguage, Zaldetor.IConnect scaleConnect, Zaldetor.Scale.Data.IData sendData, ref int nResult)
        {
            byte[] arrByteData = null;
            // Uses the same "WY" command as a download but with a data length of 4 and no name,
            // giving a 17-byte packet: the number sits at offsets 10 to 13, ':' at 14, then the
            // check byte and 0x0D.
            byte[] btPacket = new byte[(int)1024 * 4];

            int nPos = 0;
            int nSize = 0;

            UInt16 nDataSize = 0;
            UInt32 nNo = 0;

            Zaldetor.Scale.Data.Structure.Symbol symbol = (Zaldetor.Scale.Data.Structure.Symbol)sendData;

            // ERROR: No is 0
            if (symbol.nNo < 1)
            {
                // Number 0 is refused with ERROR_INVALIDX and a null packet, as in Make4Download.
                nResult = Zaldetor.ScaleDevice.ERROR_INVALIDX;
                return arrByteData;
            }
            else
            {
                nNo = symbol.nNo;
            }

            // "W"
            System.Buffer.BlockCopy(BitConverter.GetBytes('W'), 0, btPacket, nPos, m_nSizeOfByte);
            nPos++;

            // "Y"
            System.Buffer.BlockCopy(BitConverter.GetBytes('Y'), 0, btPacket, nPos, m_nSizeOfByte);
            nPos++;

            // ADDRESS
            nSize = m_nSizeOfUInt32;
            // GetBytes(0) on an int literal gives four bytes, so the zero address fills offsets 2
            // to 5.
            System.Buffer.BlockCopy(BitConverter.GetBytes(0), 0, btPacket, nPos, nSize);
            nPos += nSize;

            // ","
            System.Buffer.BlockCopy(BitConverter.GetBytes(','), 0, btPacket, nPos, m_nSizeOfByte);
            nPos++;

            // FORMAT
            nDataSize = 4;
            nSize = m_nSizeOfUInt16;
            // A length of 4 covers only the 4-byte number that follows.
            System.Buffer.BlockCopy(BitConverter.GetBytes(nDataSize), 0, btPacket, nPos, nSize);
            nPos += nSize;

            // ":"
            System.Buffer.BlockCopy(BitConverter.GetBytes(':'), 0, btPacket, nPos, m_nSizeOfByte);
            nPos++;

            // NO_1
            nSize = m_nSizeOfUInt32;
            System.Buffer.BlockCopy(BitConverter.GetBytes(nNo), 0, btPacket, nPos, nSize);
            nPos += nSize;

            // ":"
            System.Buffer.BlockCopy(BitConverter.GetBytes(':'), 0, btPacket, nPos, m_nSizeOfByte);
            nPos++;

            // add BCC
            nSize = nPos;
            // As in Make4Download, the full position (15) is passed as the second argument. The
            // check byte goes at offset 15 and the 0x0D at offset 16.
            btPacket[nPos] = Zaldetor.CHECKSUM.GetBccSum(btPacket, 2, nSize);
            nPos++;

            // Packet Tail Add
            btPacket[nPos] = 0x0D;
            nPos++;

            // Result
            if (arrByteData == null)
            {
                arrByteData = new byte[nPos];
            }
            System.Buffer.BlockCopy(btPacket, 0, arrByteData, 0, nPos);
            nResult = Zaldetor.ScaleDevice.RUN_SUCCESS;
            return arrByteData;
        }

        /// <summary>
        /// Interprete4Dowlnoad
        /// </summary>
        /// <returns>IData</returns>
        public Zaldetor.Scale.Data.IData Interprete4Dowlnoad(int nLanguage, byte[] btNowBuffer, int nNowSize, ref Zaldetor.IConnect scaleConnect, ref int nResult, ref int nCommState)
        {
            // A new record is returned in every case. Its nNo is 1 when the scale confirmed the
            // write and SYMBOL_NOT_STORED on any reported failure.
            Zaldetor.Scale.Data.Structure.Symbol symbol = new Zaldetor.Scale.Data.Structure.Symbol();
            byte[] arrByteData = null;

            int nRecvCurSize = 0;

            // ERROR: recv Data Size 
            if (btNowBuffer == null || nNowSize == 0)
            {
                // An empty chunk sets nCommState to -97 and returns without touching the
                // connection's receive state or nResult.
                nCommState = -97;
                symbol.nNo = (UInt32)Zaldetor.ScaleDevice.SYMBOL_NOT_STORED;

                return symbol;
            }

            // Interpretation
            nResult = CheckRecvPacket(btNowBuffer, nNowSize, ref scaleConnect);
            // Anything but RUN_SUCCESS means the reply is incomplete or was rejected and reset.
            // The record comes back with its default nNo and nCommState is left unchanged.
            if (nResult != Zaldetor.ScaleDevice.RUN_SUCCESS)
            {
                return symbol;
            }

            // From here on, parsing uses the whole reply gathered on the connection, not the last
            // chunk passed in.
            if (scaleConnect.GetKind() == Zaldetor.ScaleDevice.KIND_ETH)
            {
                nRecvCurSize = (scaleConnect as Zaldetor.Ethernet.Client).m_nRecvCurSize;
                arrByteData = (scaleConnect as Zaldetor.Ethernet.Client).m_arrRecvBuffer;
            }
            else if (scaleConnect.GetKind() == Zaldetor.ScaleDevice.KIND_SERIAL)
            {
                nRecvCurSize = (scaleConnect as Zaldetor.Serial.Port).m_nRecvCurSize;
                arrByteData = (scaleConnect as Zaldetor.Serial.Port).m_arrRecvBuffer;
            }

            // "GY" is the acknowledgement. Any other reply that got past CheckRecvPacket (one
            // beginning with 'N') is read as an error report.
            if (arrByteData[0] == 'G' && arrByteData[1] == 'Y')
            {
                byte nCheckSum = (byte)0;
                // The check byte covers the reply from offset 2 with a count of total length - 4,
                // and is compared with the byte just before the final 0x0D. For a 17-byte reply
                // the count is 13 and the byte at offset 15 is compared.
                nCheckSum = Zaldetor.CHECKSUM.GetBccSum(arrByteData, 2, (nRecvCurSize - 4));
                if ((arrByteData[nRecvCurSize - 2] & 0xFF) == nCheckSum)
                {
                    nCommState = Zaldetor.ScaleDevice.COMM_SUCCESS_ONE;
                    symbol.nNo = 1;
                }
                else
                {
                    nCommState = Zaldetor.ScaleDevice.ERROR_CHECKSUM; ;
                    symbol.nNo = (UInt32)Zaldetor.ScaleDevice.SYMBOL_NOT_STORED;
                    // A checksum mismatch still sets nResult to RUN_SUCCESS, so the caller has to
                    // read nCommState to tell that it failed.
                    nResult = Zaldetor.ScaleDevice.RUN_SUCCESS;
                }

            }
            else
            {
                UInt16 nDataLength = 0;
                // Reads the two-byte length field at offsets 7 to 8. Only a length of 5 is taken
                // to carry an error code, which is the byte at offset 14. Any other length becomes
                // -84.
                nDataLength = BitConverter.ToUInt16(arrByteData, 7);

                int nResultError;
                if (nDataLength == 5)
                    nResultError = arrByteData[14];
                else
                    nResultError = -84;

                // Three device error codes are turned into this library's states, and any other
                // code, -84 included, is passed through as the state itself.
                switch (nResultError)
                {
                    case Zaldetor.ScaleDevice.ERROR_SPACE_UNAVAILABLE: // Symbol-System space unavailable
                        nCommState = Zaldetor.ScaleDevice.ERROR_NOT_FREECAPA;
                        break;
                    case Zaldetor.ScaleDevice.ERROR_PROHIBIT_WRITE: // Write Protect
                        nCommState = Zaldetor.ScaleDevice.ERROR_WRITE_PROTECT;
                        break;
                    case Zaldetor.ScaleDevice.ERROR_NAK: // NAK
                        nCommState = -254;
                        break;
                    default:
                        nCommState = nResultError;
                        break;
                }

                // Every error reply is reported with nResult RUN_SUCCESS and the record marked not
                // stored. The failure is carried only in nCommState.
                symbol.nNo = (UInt32)Zaldetor.ScaleDevice.SYMBOL_NOT_STORED;
                nResult = Zaldetor.ScaleDevice.RUN_SUCCESS;
            }

            return symbol;
        }

        /// <summary>
        /// Interprete4Upload
        /// </summary>
        /// <returns>IData</returns>
        public Zaldetor.Scale.Data.IData Interprete4Upload(int nLanguage, byte[] btNowBuffer, int nNowSize, ref Zaldetor.IConnect scaleConnect, ref int nResult, ref int nCommState)
        {
            // Unlike the other interpreters, this one returns null while the reply is incomplete.
            // There is no separate check for an empty chunk: CheckRecvPacket returns its not-ready
            // value for a size of 0.
            Zaldetor.Scale.Data.IData sendData = null;
            Zaldetor.Scale.Data.Structure.Symbol symbol = null;

            byte nCheckSum;
            UInt32 nNo;
            UInt16 nResultError;

            // Interpretation
            nResult = CheckRecvPacket(btNowBuffer, nNowSize, ref scaleConnect);
            if (nResult != Zaldetor.ScaleDevice.RUN_SUCCESS)
            {
                return symbol;
            }

            byte[] btRecvBuffer = null;
            int nRecvCurSize = 0;

            if (scaleConnect.GetKind() == Zaldetor.ScaleDevice.KIND_ETH)
            {
                nRecvCurSize = (scaleConnect as Zaldetor.Ethernet.Client).m_nRecvCurSize;
                btRecvBuffer = (scaleConnect as Zaldetor.Ethernet.Client).m_arrRecvBuffer;
                // The record that gets filled is the first entry of the connection's
                // BackupSendData, so the parsed number and name are written into that stored
                // object, not into a new one.
                sendData = (scaleConnect as Zaldetor.Ethernet.Client).BackupSendData.arrData[0];
            }
            else if (scaleConnect.GetKind() == Zaldetor.ScaleDevice.KIND_SERIAL)
            {
                nRecvCurSize = (scaleConnect as Zaldetor.Serial.Port).m_nRecvCurSize;
                btRecvBuffer = (scaleConnect as Zaldetor.Serial.Port).m_arrRecvBuffer;
                sendData = (scaleConnect as Zaldetor.Serial.Port).BackupSendData.arrData[0];
            }

            symbol = (Zaldetor.Scale.Data.Structure.Symbol)sendData;

            int nPos = 0;

            // A reply starting with 'W' carries a record. Anything else, which CheckRecvPacket
            // only lets through when it starts with 'N', is handled below as an error.
            if (btRecvBuffer[0] == 'W')
            {
                nResultError = BitConverter.ToUInt16(btRecvBuffer, 7);
                // Same check-byte rule as the other interpreters: count = total length - 4,
                // compared with the byte before the final 0x0D.
                nCheckSum = Zaldetor.CHECKSUM.GetBccSum(btRecvBuffer, 2, (nRecvCurSize - 4));
                if ((btRecvBuffer[nRecvCurSize - 2] & 0xFF) == nCheckSum)
                {
                    nCommState = Zaldetor.ScaleDevice.COMM_SUCCESS_ONE;
                    if (btRecvBuffer[1] == 'Y')
                    {
                        // The number at offsets 10 to 13 is narrowed to 16 bits with
                        // Convert.ToUInt16, which throws OverflowException for values above 65535.
                        nNo = BitConverter.ToUInt32(btRecvBuffer, 10);
                        symbol.nNo = Convert.ToUInt16(nNo);

                        int nLength = 10;
                        nPos = 14;
                        byte[] btTempBuffer = new byte[nLength];
                        Array.Copy(btRecvBuffer, nPos, btTempBuffer, 0, nLength);
                        // The 10 name bytes at offsets 14 to 23 are decoded with the same language
                        // setting used when sending, and zero padding is trimmed from both ends.
                        symbol.strName = Zaldetor.Scale.Language.GetUnicodStringOfBuffer(btTempBuffer, nLanguage).Trim(new char[] { '\0' });

                        // Number 0 is the scale's no-data answer and sets COMM_FINISH, which
                        // ChangeStateForUploadAll then turns into the final COMM_SUCCESS_ONE.
                        // Number 65535 sets -95 instead.
                        if (symbol.nNo == 0)  // NoData
                            nCommState = Zaldetor.ScaleDevice.COMM_FINISH;
                        else if (symbol.nNo == UInt16.MaxValue)
                            nCommState = -95;// 해당 Index가 존재하지 않을때
                    }
                }
                else
                {
                    nCommState = Zaldetor.ScaleDevice.ERROR_CHECKSUM;
                    nResult = Zaldetor.ScaleDevice.RUN_SUCCESS;
                }

            }
            else // packet.wResultError = [XX]
            {
                // As in the other interpreters, offsets 7 to 8 hold the data length. Only a length
                // of 5 makes the byte at offset 14 the error code.
                nResultError = BitConverter.ToUInt16(btRecvBuffer, 7);

                // Here the error code is negated into nCommState, with no mapping table as in the
                // download and delete interpreters. For example, code 3 becomes state -3.
                if (nResultError == 5) { nCommState = -btRecvBuffer[14]; }
                else nCommState = -84;

                // nNo is set to 0 on an error reply, and nResult is still RUN_SUCCESS.
                symbol.nNo = 0;
                nResult = Zaldetor.ScaleDevice.RUN_SUCCESS;
            }

            return symbol;
        }

        /// <summary>
        /// Interprete4DeleteOne
        /// </summary>
        /// <returns>IData</returns>
        public Zaldetor.Scale.Data.IData Interprete4DeleteOne(int nLanguage, byte[] btNowBuffer, int nNowSize, ref Zaldetor.IConnect scaleConnect, ref int nResult, ref int nCommState)
        {
            // Mirrors Interprete4Dowlnoad step for step: the same empty-chunk state -97, the same
            // "GY" acknowledgement with a check byte, and the same error mapping.
            Zaldetor.Scale.Data.Structure.Symbol symbol = new Zaldetor.Scale.Data.Structure.Symbol();

            // ERROR: recv Data Size 
            if (btNowBuffer == null || nNowSize == 0)
            {
                // The empty-chunk case leaves nResult and the connection's buffer untouched.
                nCommState = -97;
                symbol.nNo = (UInt32)Zaldetor.ScaleDevice.SYMBOL_NOT_STORED;
                return symbol;
            }

            // Interpretation
            nResult = CheckRecvPacket(btNowBuffer, nNowSize, ref scaleConnect);
            if (nResult != Zaldetor.ScaleDevice.RUN_SUCCESS)
            {
                return symbol;
            }

            byte nCheckSum;
            byte[] arrByteData = null;

            int nRecvCurSize = 0;

            if (scaleConnect.GetKind() == Zaldetor.ScaleDevice.KIND_ETH)
            {
                nRecvCurSize = (scaleConnect as Zaldetor.Ethernet.Client).m_nRecvCurSize;
                arrByteData = (scaleConnect as Zaldetor.Ethernet.Client).m_arrRecvBuffer;
            }
            else if (scaleConnect.GetKind() == Zaldetor.ScaleDevice.KIND_SERIAL)
            {
                nRecvCurSize = (scaleConnect as Zaldetor.Serial.Port).m_nRecvCurSize;
                arrByteData = (scaleConnect as Zaldetor.Serial.Port).m_arrRecvBuffer;
            }

            // A "GY" reply with a matching check byte sets COMM_SUCCESS_ONE and nNo = 1. A
            // mismatch gives ERROR_CHECKSUM.
            if (arrByteData[0] == 'G' && arrByteData[1] == 'Y')
            {
                // Check Sum
                nCheckSum = Zaldetor.CHECKSUM.GetBccSum(arrByteData, 2, (nRecvCurSize - 4));
                if ((arrByteData[nRecvCurSize - 2] & 0xFF) == nCheckSum)
                {
                    nCommState = Zaldetor.ScaleDevice.COMM_SUCCESS_ONE;
                    symbol.nNo = 1;
                }
                else
                {
                    nCommState = Zaldetor.ScaleDevice.ERROR_CHECKSUM; ;
                    symbol.nNo = (UInt32)Zaldetor.ScaleDevice.SYMBOL_NOT_STORED;
                    nResult = Zaldetor.ScaleDevice.RUN_SUCCESS;
                }
            }
            else
            {
                UInt16 nDataLength = 0;
                // The length at offsets 7 to 8 decides whether the byte at offset 14 is an error
                // code (length 5) or whether -84 is used.
                nDataLength = BitConverter.ToUInt16(arrByteData, 7);

                int nResultError;
                if (nDataLength == 5)
                    nResultError = arrByteData[14];
                else
                    nResultError = -84;

                switch (nResultError)
                {
                    case Zaldetor.ScaleDevice.ERROR_SPACE_UNAVAILABLE: // Symbol-System space unavailable
                        nCommState = Zaldetor.ScaleDevice.ERROR_NOT_FREECAPA;
                        break;
                    case Zaldetor.ScaleDevice.ERROR_PROHIBIT_WRITE: // Write Protect
                        nCommState = Zaldetor.ScaleDevice.ERROR_WRITE_PROTECT;
                        break;
                    case Zaldetor.ScaleDevice.ERROR_NAK: // NAK
                        nCommState = -254;
                        break;
                    default:
                        nCommState = nResultError;
                        break;
                }

                // As with downloads, nResult stays RUN_SUCCESS on an error reply, and the failure
                // shows only in nCommState and the SYMBOL_NOT_STORED number.
                symbol.nNo = (UInt32)Zaldetor.ScaleDevice.SYMBOL_NOT_STORED;
                nResult = Zaldetor.ScaleDevice.RUN_SUCCESS;
            }

            return symbol;
        }

        #endregion Symbol function

        #region SUPPORT function

        //해당 패킷을 Serial, Tcp로 보낸 후 Recieve한 패킷의 유효성을 검사한다.
        private int CheckRecvPacket(byte[] btRecvBuffer, int nRecvSize, ref Zaldetor.IConnect scaleConnect)
        {
            // The starting return value means "not complete yet". It comes back for an empty chunk
            // or while the expected size has not been reached. RUN_FAIL means the buffer was
            // discarded.
            int nRtn = 8;

            int nRecvCurSize = 0;
            int nRecvExpectSize = 0;
            int nWorkType = 0;

            byte[] arrByteData = null;

            if (scaleConnect.GetKind() == Zaldetor.ScaleDevice.KIND_ETH)
            {
                nRecvCurSize = (scaleConnect as Zaldetor.Ethernet.Client).m_nRecvCurSize;
                nRecvExpectSize = (scaleConnect as Zaldetor.Ethernet.Client).m_nRecvExpectSize;
                nWorkType = (scaleConnect as Zaldetor.Ethernet.Client).WorkType;
                arrByteData = (scaleConnect as Zaldetor.Ethernet.Client).m_arrRecvBuffer;
            }
            else if (scaleConnect.GetKind() == Zaldetor.ScaleDevice.KIND_SERIAL)
            {
                nRecvCurSize = (scaleConnect as Zaldetor.Serial.Port).m_nRecvCurSize;
                nRecvExpectSize = (scaleConnect as Zaldetor.Serial.Port).m_nRecvExpectSize;
                nWorkType = (scaleConnect as Zaldetor.Serial.Port).WorkType;
                arrByteData = (scaleConnect as Zaldetor.Serial.Port).m_arrRecvBuffer;
            }

            // A chunk larger than its own array, or one that would run past the end of the
            // connection's buffer, clears the buffer and both counters. The sum is taken as long
            // so that a large count cannot wrap, and Math.Max treats a negative current size as 0.
            if (nRecvSize > 0 && (nRecvSize > btRecvBuffer.Length || (long)Math.Max(nRecvCurSize, 0) + nRecvSize > arrByteData.Length))
            {
                System.Array.Clear(arrByteData, 0, arrByteData.Length);
                if (scaleConnect.GetKind() == Zaldetor.ScaleDevice.KIND_ETH)
                {
                    (scaleConnect as Zaldetor.Ethernet.Client).m_nRecvCurSize = 0;
                    (scaleConnect as Zaldetor.Ethernet.Client).m_nRecvExpectSize = 0;
                }
                else if (scaleConnect.GetKind() == Zaldetor.ScaleDevice.KIND_SERIAL)
                {
                    (scaleConnect as Zaldetor.Serial.Port).m_nRecvCurSize = 0;
                    (scaleConnect as Zaldetor.Serial.Port).m_nRecvExpectSize = 0;
                }

                return Zaldetor.ScaleDevice.RUN_FAIL; // INCORRECT REPLY
            }

            // A positive current size means a reply is partly received, so the chunk is appended
            // after it. Otherwise the buffer is cleared and the chunk starts a new reply at offset
            // 0.
            if (nRecvCurSize > 0 && nRecvSize > 0)
            {
                System.Array.Copy(btRecvBuffer, 0, arrByteData, nRecvCurSize, nRecvSize);
                nRecvCurSize = nRecvCurSize + nRecvSize;
            }
            else if (nRecvSize > 0)
            {
                System.Array.Clear(arrByteData, 0, arrByteData.Length);
                System.Array.Copy(btRecvBuffer, 0, arrByteData, 0, nRecvSize);
                nRecvCurSize = nRecvSize;
            }
            else
            {
                // A chunk of size 0 or less returns the not-ready value without changing the
                // connection.
                return nRtn; // INCORRECT REPLY
            }

            if (scaleConnect.GetKind() == Zaldetor.ScaleDevice.KIND_ETH)
            {
                (scaleConnect as Zaldetor.Ethernet.Client).m_nRecvCurSize = nRecvCurSize;
            }
            else if (scaleConnect.GetKind() == Zaldetor.ScaleDevice.KIND_SERIAL)
            {
                (scaleConnect as Zaldetor.Serial.Port).m_nRecvCurSize = nRecvCurSize;
            }

            // The expected length is worked out only once per reply: when none is set yet and more
            // than 10 bytes are in, so that the first letter and the length byte at offset 7 can
            // be read.
            if (nRecvExpectSize == 0 && nRecvCurSize > 10) // First Receive
            {
                // For these upload-type work codes a reply must start with 'W' (data) or 'N'. For
                // all others it must start with 'G' (acknowledgement) or 'N'. A wrong first letter
                // discards everything received so far.
                if (nWorkType == Zaldetor.ScaleDevice.RUN_ASCII || nWorkType == Zaldetor.ScaleDevice.RUN_ALL_USERLEVEL || nWorkType == Zaldetor.ScaleDevice.RUN_UPLOAD_ALL)
                {
                    if (arrByteData[0] != 'W' && arrByteData[0] != 'N')
                    {
                        if (scaleConnect.GetKind() == Zaldetor.ScaleDevice.KIND_ETH)
                        {
                            System.Array.Clear(arrByteData, 0, arrByteData.Length);
                            (scaleConnect as Zaldetor.Ethernet.Client).m_nRecvCurSize = 0;
                            (scaleConnect as Zaldetor.Ethernet.Client).m_nRecvExpectSize = 0;
                        }
                        else if (scaleConnect.GetKind() == Zaldetor.ScaleDevice.KIND_SERIAL)
                        {
                            System.Array.Clear(arrByteData, 0, arrByteData.Length);
                            (scaleConnect as Zaldetor.Serial.Port).m_nRecvCurSize = 0;
                            (scaleConnect as Zaldetor.Serial.Port).m_nRecvExpectSize = 0;
                        }

                        return Zaldetor.ScaleDevice.RUN_FAIL; // INCORRECT REPLY
                    }
                }
                else
                {
                    if (arrByteData[0] != 'G' && arrByteData[0] != 'N')
                    {
                        if (scaleConnect.GetKind() == Zaldetor.ScaleDevice.KIND_ETH)
                        {
                            System.Array.Clear(arrByteData, 0, arrByteData.Length);
                            (scaleConnect as Zaldetor.Ethernet.Client).m_nRecvCurSize = 0;
                            (scaleConnect as Zaldetor.Ethernet.Client).m_nRecvExpectSize = 0;
                        }
                        else if (scaleConnect.GetKind() == Zaldetor.ScaleDevice.KIND_SERIAL)
                        {
                            System.Array.Clear(arrByteData, 0, arrByteData.Length);
                            (scaleConnect as Zaldetor.Serial.Port).m_nRecvCurSize = 0;
                            (scaleConnect as Zaldetor.Serial.Port).m_nRecvExpectSize = 0;
                        }

                        return Zaldetor.ScaleDevice.RUN_FAIL; // INCORRECT REPLY
                    }
                }

                // Besides the length, a reply has 10 header bytes (two letters, 4-byte address,
                // ',', 2-byte length, ':') and 3 trailing bytes (':', check byte, 0x0D). A length
                // of 4 therefore expects 17 bytes, and a length of 14 expects 27.
                int nSizeOfCommand = 3;
                UInt16 nSizeOfPacket = 0;

                // Only the low byte of the two-byte length at offsets 7 to 8 is read here, so
                // lengths above 255 are not seen in full.
                nSizeOfPacket = Convert.ToUInt16(arrByteData[7]);

                // For the upload-type work codes, a "WY" reply with a length above 14 caps the
                // expectation at 14; otherwise it expects its length + 13 bytes like any other
                // reply.
                if ((nWorkType == Zaldetor.ScaleDevice.RUN_ASCII || nWorkType == Zaldetor.ScaleDevice.RUN_ALL_USERLEVEL || nWorkType == Zaldetor.ScaleDevice.RUN_UPLOAD_ALL)
                    && arrByteData[0] == 'W' && arrByteData[1] == 'Y')
                {
                    // 해당 Index가 존재하지 않을때
                    if (nSizeOfPacket > 14)
                    {
                        nRecvExpectSize = 14;
                    }
                    else // ACK
                    {
                        nRecvExpectSize = nSizeOfPacket + 10 + nSizeOfCommand;
                    }
                }
                else
                {
                    // For example, an 'N' reply with length 5 expects 5 + 10 + 3 = 18 bytes.
                    nRecvExpectSize = nSizeOfPacket + 10 + nSizeOfCommand;
                }

                if (scaleConnect.GetKind() == Zaldetor.ScaleDevice.KIND_ETH)
                {
                    (scaleConnect as Zaldetor.Ethernet.Client).m_nRecvExpectSize = nRecvExpectSize;
                }
                else if (scaleConnect.GetKind() == Zaldetor.ScaleDevice.KIND_SERIAL)
                {
                    (scaleConnect as Zaldetor.Serial.Port).m_nRecvExpectSize = nRecvExpectSize;
                }
            }

            // Success needs an expected size to be set and at least that many bytes received.
            // Extra bytes past the expected end do not block success.
            if (nRecvCurSize >= nRecvExpectSize && nRecvExpectSize > 0)
            {
                nRtn = Zaldetor.ScaleDevice.RUN_SUCCESS;
            }

            // Returns RUN_SUCCESS when complete and the not-ready value otherwise. The received
            // bytes and both counters stay on the connection for the next call.
            return nRtn;
        }

        #endregion SUPPORT function
    }
}
