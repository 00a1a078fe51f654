/*
 * Builds request packets for a scale's parameter records and parses the scale's replies, over a
 * connection that is either an Ethernet client or a serial port. MakePacket and RecvPacket read
 * the work type stored on the connection and route to the download writer or to the upload reader.
 * Received bytes are appended, chunk by chunk, into the connection's own receive buffer and size
 * counters by CheckRecvPacket. The interpreters parse only once it reports a complete reply.
 * Upload parsing stores the last record ID on the connection, and SetNextUploadNo reads it so the
 * next upload request asks for the following ID.
 */
using System;
using RecvHandler = Cl5kJr.RecvHandler;

namespace Cl5k
{
    /// <summary>
    /// Holds no state of its own; all progress between calls lives on the connection object passed
    /// in.
    /// </summary>
    public static class Parameter8000
    {
        /// <summary>
        /// Returns null for the two check work types and for any work type not listed, leaving
        /// nResult untouched in those cases, so callers must test for null before sending.
        /// </summary>
        public static byte[] MakePacket(int nLanguage, Zaldetor.IConnect scaleConnect, Zaldetor.Scale.Data.IData sendData, ref int nResult)
        {
            byte[] btSendBuffer = null;
            int nWorkType = 0;
            // The work type is kept on the concrete connection, so the connection is cast
            // according to its kind; a kind that is neither leaves nWorkType at 0.
            if (scaleConnect.GetKind() == (int)Zaldetor.Define.Kind.Ethernet)
            {
                nWorkType = ((Zaldetor.Ethernet.Client)scaleConnect).WorkType;
            }
            else if (scaleConnect.GetKind() == (int)Zaldetor.Define.Kind.Serial)
            {
                nWorkType = ((Zaldetor.Serial.Port)scaleConnect).WorkType;
            }
            switch (nWorkType)
            {
                case Zaldetor.Define.WORKTYPE_DOWNLOAD:
                    btSendBuffer = Make4Download(nLanguage, scaleConnect, sendData, ref nResult);
                    break;
                case Zaldetor.Define.WORKTYPE_UPLOAD:
                case Zaldetor.Define.WORKTYPE_RELOAD:
                case Zaldetor.Define.WORKTYPE_UPLOADALL:
                    // Must run before Make4Upload: it may overwrite the nId of sendData, which
                    // Make4Upload then writes into the request text.
                    SetNextUploadNo(scaleConnect, ref sendData);
                    btSendBuffer = Make4Upload(nLanguage, scaleConnect, sendData, ref nResult);
                    break;
                case Zaldetor.Define.WORKTYPE_DOWNLOADCHECK:
                case Zaldetor.Define.WORKTYPE_RELOADCHECK:
                    break;
                default:
                    break;
            }
            return btSendBuffer;
        }

        /// <summary>
        /// Called with each received chunk. While a non-empty chunk still leaves the reply
        /// incomplete, the interpreters return an empty record and leave nCommState as it was.
        /// Returns null for the check work types.
        /// </summary>
        public static Zaldetor.Scale.Data.IData RecvPacket(int nLanguage, byte[] btRecvBuffer, int nRecvSize, ref Zaldetor.IConnect scaleConnect, ref int nResult, ref int nCommState)
        {
            Zaldetor.Scale.Data.IData outData = null;
            int nWorkType = 0;
            if (scaleConnect.GetKind() == (int)Zaldetor.Define.Kind.Ethernet)
            {
                nWorkType = ((Zaldetor.Ethernet.Client)scaleConnect).WorkType;
            }
            else if (scaleConnect.GetKind() == (int)Zaldetor.Define.Kind.Serial)
            {
                nWorkType = ((Zaldetor.Serial.Port)scaleConnect).WorkType;
            }
            switch (nWorkType)
            {
                case Zaldetor.Define.WORKTYPE_DOWNLOAD:
                    outData = Interprete4Download(nLanguage, btRecvBuffer, nRecvSize, ref scaleConnect, ref nResult, ref nCommState);
                    break;
                case Zaldetor.Define.WORKTYPE_UPLOAD:
                case Zaldetor.Define.WORKTYPE_RELOAD:
                    outData = Interprete4Upload(nLanguage, btRecvBuffer, nRecvSize, ref scaleConnect, ref nResult, ref nCommState);
                    break;
                case Zaldetor.Define.WORKTYPE_UPLOADALL:
                    outData = Interprete4Upload(nLanguage, btRecvBuffer, nRecvSize, ref scaleConnect, ref nResult, ref nCommState);
                    // Upload-all reuses the single upload parser and then remaps the state; for
                    // example, an 'R' reply with code 153 becomes -99 in Interprete4Upload and
                    // then 1 here.
                    nCommState = ChangeStateForUploadAll(nCommState);
                    break;
                case Zaldetor.Define.WORKTYPE_DOWNLOADCHECK:
                case Zaldetor.Define.WORKTYPE_RELOADCHECK:
                    break;
                default:
                    break;
            }
            return outData;
        }

        /// <summary>
        /// Turns the last uploaded ID stored on the connection into the next request ID, so
        /// LastUploadNo 7 gives nId 8. While it is still 0, sendData keeps the ID the caller set.
        /// sendData must be a Parameter8000 and is changed in place; the ref itself is never
        /// reassigned.
        /// </summary>
        private static void SetNextUploadNo(Zaldetor.IConnect scaleConnect, ref Zaldetor.Scale.Data.IData sendData)
        {
            int nNum = 0;
            if (scaleConnect.GetKind() == (int)Zaldetor.Define.Kind.Ethernet)
            {
                nNum = ((Zaldetor.Ethernet.Client)scaleConnect).LastUploadNo;
            }
            else if (scaleConnect.GetKind() == (int)Zaldetor.Define.Kind.Serial)
            {
                nNum = ((Zaldetor.Serial.Port)scaleConnect).LastUploadNo;
            }
            if (nNum == 0)
                return;

            ((Zaldetor.Scale.Data.Structure.Parameter8000)sendData).nId = (uint)(nNum + 1);
        }

        /// <summary>
        /// Only two states are remapped, -99 to 1 and 1 to -101; every other state passes through
        /// unchanged.
        /// </summary>
        private static int ChangeStateForUploadAll(int nCommState)
        {
            int nState = nCommState;
            switch (nCommState)
            {
                case -99:
                    nState = 1;
                    break;
                case 1:
                    nState = -101;
                    break;
                default:
                    break;
            }
            return nState;
        }

        /// <summary>
        /// Builds a write request from three parts. The header is "W86A", the ID as 8 hex digits,
        /// ",0001L", the body length as 4 hex digits and ":". The body is "D=", the value length as
        /// 2 hex digits, ".", and the value bytes. A final check byte from CHECKSUM.GetBcc covers
        /// the body. All text is encoded with the code page for nLanguage.
        /// </summary>
        public static byte[] Make4Download(int nLanguage, Zaldetor.IConnect scaleConnect, Zaldetor.Scale.Data.IData sendData, ref int nResult)
        {
            byte[] btTemp = null;
            byte[] btReturn = null;
            // Staging area for the body; the 5-byte "D=XX." prefix, the value and the check byte
            // must fit in its 4096 bytes.
            byte[] btData = new byte[4096];
            string strVersion = "";
            if (scaleConnect.GetKind() == (int)Zaldetor.Define.Kind.Ethernet)
            {
                int nModel = ((Zaldetor.Ethernet.Client)scaleConnect).ScaleInfo.GetModel();
                strVersion = ((Zaldetor.Ethernet.Client)scaleConnect).ScaleInfo.GetVersion();
            }
            else if (scaleConnect.GetKind() == (int)Zaldetor.Define.Kind.Serial)
            {
                int nModel = ((Zaldetor.Serial.Port)scaleConnect).ScaleInfo.GetModel();
                strVersion = ((Zaldetor.Serial.Port)scaleConnect).ScaleInfo.GetVersion();
            }
            Zaldetor.Scale.Data.Structure.Parameter8000 data = (Zaldetor.Scale.Data.Structure.Parameter8000)sendData;
            uint nId = data.nId;
            int nSize = 0;
            int nAddr = 0;
            int nNation = Zaldetor.VERSION.GetNation(strVersion);
            int nDataVer = Zaldetor.VERSION.GetIntDataVer(strVersion);
            int nMainVer = Zaldetor.VERSION.GetIntMainVer(strVersion);

            // IDs start at 1. An ID of 0 is rejected with RESULT_0_DATANO_INVALID and a null
            // packet before anything is encoded.
            if (data.nId < 1)
            {
                nResult = (int)Zaldetor.Define.RESULT_0_DATANO_INVALID;
                return btReturn;
            }

            // A null value is replaced by an empty string on the caller's own object. An empty
            // value still sends "D=00." with no data bytes.
            if (string.IsNullOrEmpty(data.strValue))
                data.strValue = "";

            byte[] btValue = Zaldetor.Scale.Language.GetBufferAsCodePage(data.strValue, nLanguage);
            // The length is counted in encoded bytes, not characters, so a multi-byte code page
            // gives a larger count than the string length.
            nSize = btValue.Length;
            btTemp = Zaldetor.Scale.Language.GetBufferAsCodePage(string.Format("D={0:X2}.", nSize), nLanguage);
            Buffer.BlockCopy(btTemp, 0, btData, nAddr, btTemp.Length);
            nAddr += btTemp.Length;

            Buffer.BlockCopy(btValue, 0, btData, nAddr, nSize);
            nAddr += nSize;

            nSize = nAddr;
            // The check byte covers only the body, from "D=" through the last value byte. It is
            // not counted in the length that goes into the header.
            btData[nAddr] = Zaldetor.CHECKSUM.GetBcc(btData, 0, nSize);
            nAddr++;

            // Example: ID 5 and value "AB" in a single-byte code page give the 7-byte body
            // "D=02.AB" and the header "W86A00000005,0001L0007:". The packet is then 23 header
            // bytes, 7 body bytes and the check byte, 31 bytes in all.
            string strAddr = string.Format("W86A{0:X8},0001L{1:X4}:", nId, nSize);
            // From here nSize means the body length including the check byte, which is the amount
            // copied into the packet below.
            nSize = nAddr;
            nAddr = 0;
            btTemp = Zaldetor.Scale.Language.GetBufferAsCodePage(strAddr, nLanguage);

            if (btReturn == null)
            {
                btReturn = new byte[nSize + btTemp.Length];
            }

            Buffer.BlockCopy(btTemp, 0, btReturn, nAddr, btTemp.Length);
            nAddr += btTemp.Length;

            Buffer.BlockCopy(btData, 0, btReturn, nAddr, nSize);
            nAddr += nSize;
            nResult = (int)Zaldetor.Define.RESULT_SUCCESS;
            return btReturn;
        }

        /// <summary>
        /// Builds a read request: "R86A", the ID as 8 hex digits, then a line feed byte 0x0A. For
        /// ID 8 that is "R86A00000008" plus 0x0A, 13 bytes with a single-byte code page. Unlike the
        /// write request, it gets no check byte.
        /// </summary>
        public static byte[] Make4Upload(int nLanguage, Zaldetor.IConnect scaleConnect, Zaldetor.Scale.Data.IData sendData, ref int nResult)
        {
            byte[] btResult = null;
            byte[] btReturn = null;
            string strVersion = "";
            if (scaleConnect.GetKind() == (int)Zaldetor.Define.Kind.Ethernet)
            {
                int nModel = ((Zaldetor.Ethernet.Client)scaleConnect).ScaleInfo.GetModel();
                strVersion = ((Zaldetor.Ethernet.Client)scaleConnect).ScaleInfo.GetVersion();
            }
            else if (scaleConnect.GetKind() == (int)Zaldetor.Define.Kind.Serial)
            {
                int nModel = ((Zaldetor.Serial.Port)scaleConnect).ScaleInfo.GetModel();
                strVersion = ((Zaldetor.Serial.Port)scaleConnect).ScaleInfo.GetVersion();
            }
            int nAddr = 0;
            int nNation = Zaldetor.VERSION.GetNation(strVersion);
            int nDataVer = Zaldetor.VERSION.GetIntDataVer(strVersion);
            int nMainVer = Zaldetor.VERSION.GetIntMainVer(strVersion);

            Zaldetor.Scale.Data.Structure.Parameter8000 data = (Zaldetor.Scale.Data.Structure.Parameter8000)sendData;

            btResult = Zaldetor.Scale.Language.GetBufferAsCodePage(string.Format("R86A{0:X8}", data.nId), nLanguage);

            btReturn = new byte[btResult.Length + 1];
            Buffer.BlockCopy(btResult, 0, btReturn, nAddr, btResult.Length);
            btReturn[btResult.Length] = 0x0A;
            if (btReturn.Length != 0)
                nResult = (int)Zaldetor.Define.RESULT_SUCCESS;
            else
                nResult = (int)Zaldetor.Define.RESULT_0_INVALID;
            return btReturn;
        }

        /// <summary>
        /// Parses the scale's answer to a write request. The returned record carries no data from
        /// the reply. The outcome goes into nCommState, while nResult only says whether a complete
        /// reply could be read.
        /// </summary>
        public static Zaldetor.Scale.Data.IData Interprete4Download(int nLanguage, byte[] btNowBuffer, int nNowSize, ref Zaldetor.IConnect scaleConnect, ref int nResult, ref int nCommState)
        {
            Zaldetor.Scale.Data.Structure.Parameter8000 outData = new Zaldetor.Scale.Data.Structure.Parameter8000();
            // An empty chunk reports DATAEMPTY without touching the bytes already held or nResult.
            if (btNowBuffer == null || nNowSize == 0)
            {
                nCommState = (int)Zaldetor.Define.WK_DOWNLOAD_DATAEMPTY;
                return outData;
            }
            // Appends this chunk to the connection's buffer. On anything but success, whether
            // incomplete or rejected, the empty record is returned and nCommState is left as it
            // was.
            nResult = CheckRecvPacket(btNowBuffer, nNowSize, ref scaleConnect);
            if (nResult != (int)Zaldetor.Define.RESULT_SUCCESS)
                return outData;

            byte[] btBuffer = null;
            int nCurrentSize = 0;
            // From here on, the whole accumulated reply held on the connection is parsed, not just
            // the latest chunk.
            if (scaleConnect.GetKind() == (int)Zaldetor.Define.Kind.Ethernet)
            {
                nCurrentSize = ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvCurSize;
                btBuffer = ((Zaldetor.Ethernet.Client)scaleConnect).m_arrRecvBuffer;
            }
            else if (scaleConnect.GetKind() == (int)Zaldetor.Define.Kind.Serial)
            {
                nCurrentSize = ((Zaldetor.Serial.Port)scaleConnect).m_nRecvCurSize;
                btBuffer = ((Zaldetor.Serial.Port)scaleConnect).m_arrRecvBuffer;
            }
            byte[] btAnswer;
            int nSize = 0;
            int nAnswerNum = 0;
            // The result of GetDataPosition is used as the index of the answer's first byte. If
            // that index is not inside the received bytes, no state is set, and nResult stays at
            // the success value from CheckRecvPacket.
            int nAddr = RecvHandler.GetDataPosition(btBuffer, nCurrentSize);
            if (nAddr < nCurrentSize)
            {
                // An 'O' answer carries four hex digits after the 'O', and the fourth digit
                // selects the branch. "O0001" gives 1 and state 1, while "O0011" gives 17, which
                // passes through as state 17.
                if (btBuffer[nAddr] == 'O' && btBuffer[nAddr + 4] == '1')
                {
                    nAddr += 1;
                    nSize = 4;
                    // Rejects a reply too short to hold the four digits after the 'O'.
                    if (nSize > nCurrentSize - nAddr)
                    {
                        nResult = (int)Zaldetor.Define.RESULT_0_INVALID;
                        return outData;
                    }
                    btAnswer = new byte[nSize];
                    Buffer.BlockCopy(btBuffer, nAddr, btAnswer, 0, nSize);
                    // Convert.ToInt32 with base 16 throws FormatException on a non-hex digit;
                    // nothing here catches it.
                    nAnswerNum = Convert.ToInt32(Zaldetor.Scale.Language.GetStringOfBuffer(btAnswer), 16);
                    switch (nAnswerNum)
                    {
                        case 1:
                            nCommState = 1;
                            break;
                        case 150:
                            nCommState = -96;
                            break;
                        case 151:
                            nCommState = -97;
                            break;
                        case 153:
                            nCommState = -89;
                            break;
                        default:
                            nCommState = nAnswerNum;
                            break;
                    }
                }
                else if (btBuffer[nAddr] == 'O' && btBuffer[nAddr + 4] == '0')
                {
                    // An 'O' answer whose fourth digit is '0', such as "O0000", is reported as the
                    // maximum menu count state.
                    nCommState = (int)Zaldetor.Define.WK_DOWNLOAD_MAX_MENU_OVER;
                }
                else if (btBuffer[nAddr + 3] == '8' && btBuffer[nAddr + 4] == '2')
                {
                    nCommState = (int)Zaldetor.Define.WK_DOWNLOAD_MAX_DATA_OVER;
                }
                else if (btBuffer[nAddr] == 'E')
                {
                    nAddr += 1;
                    nSize = 2;
                    if (nSize > nCurrentSize - nAddr)
                    {
                        nResult = (int)Zaldetor.Define.RESULT_0_INVALID;
                        return outData;
                    }
                    btAnswer = new byte[nSize];
                    Buffer.BlockCopy(btBuffer, nAddr, btAnswer, 0, nSize);
                    nAnswerNum = Convert.ToInt32(Zaldetor.Scale.Language.GetStringOfBuffer(btAnswer), 16);
                    switch (nAnswerNum)
                    {
                        case 151:
                            nCommState = -97;
                            break;
                        case 254:
                            nCommState = -254;
                            break;
                        default:
                            nCommState = nAnswerNum;
                            break;
                    }
                    outData.nId = 0;
                }
                else
                {
                    // Any other first byte is reported as an empty answer.
                    nCommState = (int)Zaldetor.Define.WK_DOWNLOAD_DATAEMPTY;
                }
                // The remaining steps adjust the state using the list of records kept in
                // BackupSendData on the connection and its CountOnMultiSend count.
                int nMulti = 0;
                int nCount = 0;
                bool blReboot = false;
                if (scaleConnect.GetKind() == (int)Zaldetor.Define.Kind.Ethernet)
                {
                    nCount = ((Zaldetor.Ethernet.Client)scaleConnect).BackupSendData.arrData.Count;
                    nMulti = ((Zaldetor.Ethernet.Client)scaleConnect).CountOnMultiSend;
                    // Only the Ethernet path reads the reboot flag, taken from the first backed-up
                    // record, so that list must not be empty. On a serial port blReboot stays
                    // false, so SCALERESET is never set there.
                    blReboot = ((Zaldetor.Scale.Data.Structure.Parameter8000)((Zaldetor.Ethernet.Client)scaleConnect).BackupSendData.arrData[0]).blRebootScale;
                }
                else if (scaleConnect.GetKind() == (int)Zaldetor.Define.Kind.Serial)
                {
                    nCount = ((Zaldetor.Serial.Port)scaleConnect).BackupSendData.arrData.Count;
                    nMulti = ((Zaldetor.Serial.Port)scaleConnect).CountOnMultiSend;
                }
                // With more than one backed-up record, the two limit states are turned into
                // WK_DOWNLOAD_OK.
                if (nCount > 1)
                {
                    if (nCommState == (int)Zaldetor.Define.WK_DOWNLOAD_MAX_MENU_OVER || nCommState == (int)Zaldetor.Define.WK_DOWNLOAD_MAX_DATA_OVER)
                    {
                        nCommState = (int)Zaldetor.Define.WK_DOWNLOAD_OK;
                    }
                }
                // Applies when the list holds at most CountOnMultiSend + 1 records, for example 3
                // records with CountOnMultiSend 2. The reboot flag then overrides whatever state
                // the answer produced.
                if (nCount <= nMulti + 1)
                {
                    if (blReboot)
                    {
                        nCommState = (int)Zaldetor.Define.WK_DOWNLOAD_SCALERESET;
                    }
                }
                nResult = (int)Zaldetor.Define.RESULT_SUCCESS;
            }
            return outData;
        }

        /// <summary>
        /// Parses the scale's answer to a read request. A reply starting with 'W' holds one or more
        /// records. Each record is "W86A", 8 hex ID digits, ",", a field, "L" plus a length and
        /// ":". Then come sections "D=", "M=" and "F=", each with a 2-digit hex length, one
        /// separator byte and that many bytes. All records write into the same result object, so
        /// later records overwrite earlier fields.
        /// </summary>
        public static Zaldetor.Scale.Data.IData Interprete4Upload(int nLanguage, byte[] btNowBuffer, int nNowSize, ref Zaldetor.IConnect scaleConnect, ref int nResult, ref int nCommState)
        {
            Zaldetor.Scale.Data.Structure.Parameter8000 outData = new Zaldetor.Scale.Data.Structure.Parameter8000();
            byte[] btTemp = null;
            string strVersion = "";
            // An empty chunk is not handled apart: CheckRecvPacket then returns its starting value
            // 8 without touching the held bytes.
            nResult = CheckRecvPacket(btNowBuffer, nNowSize, ref scaleConnect);
            if (nResult != (int)Zaldetor.Define.RESULT_SUCCESS)
                return outData;

            byte[] btBuffer = null;
            int nCurrentSize = 0;
            if (scaleConnect.GetKind() == (int)Zaldetor.Define.Kind.Ethernet)
            {
                nCurrentSize = ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvCurSize;
                btBuffer = ((Zaldetor.Ethernet.Client)scaleConnect).m_arrRecvBuffer;
            }
            else if (scaleConnect.GetKind() == (int)Zaldetor.Define.Kind.Serial)
            {
                nCurrentSize = ((Zaldetor.Serial.Port)scaleConnect).m_nRecvCurSize;
                btBuffer = ((Zaldetor.Serial.Port)scaleConnect).m_arrRecvBuffer;
            }

            if (scaleConnect.GetKind() == (int)Zaldetor.Define.Kind.Ethernet)
            {
                strVersion = ((Zaldetor.Ethernet.Client)scaleConnect).ScaleInfo.GetVersion();
            }
            else if (scaleConnect.GetKind() == (int)Zaldetor.Define.Kind.Serial)
            {
                strVersion = ((Zaldetor.Serial.Port)scaleConnect).ScaleInfo.GetVersion();
            }
            string strTemp = "";
            int nSize = 0;
            int nCheckpoint = 0;
            int nStep = 0;
            int nNation = Zaldetor.VERSION.GetNation(strVersion);
            int nDataVer = Zaldetor.VERSION.GetIntDataVer(strVersion);
            int nMainVer = Zaldetor.VERSION.GetIntMainVer(strVersion);
            int nAnswerNum = 0;
            bool blGetData = false;
            int nRecordStart = 0;
            // nCheckpoint is incremented at the top of each pass, so byte 0 is never read again.
            // nRecordStart marks where the current record's 'W' sits, so the 'A' of "W86A" is
            // recognised only 3 bytes after it. The loop stops at the end of the received bytes or
            // at an 'R' in step 6.
            if (btBuffer[nCheckpoint] == 'W')
            {
                while (nCheckpoint < nCurrentSize)
                {
                    nCheckpoint += 1;
                    if (nStep == 0)
                    {
                        // Step 0 collects the hex ID between the 'A' and the ','. For example,
                        // "W86A0000000C," gives ID 12.
                        if (btBuffer[nCheckpoint] == 'A' && nCheckpoint == nRecordStart + 3)
                        {
                            blGetData = true;
                            strTemp = "";
                            nCheckpoint += 1;
                        }
                        else if (btBuffer[nCheckpoint] == ',')
                        {
                            blGetData = false;
                            nStep += 1;
                        }
                        if (blGetData)
                            strTemp += Convert.ToChar(btBuffer[nCheckpoint]).ToString();
                        // The ID is stored on the connection as LastUploadNo as soon as it is
                        // read, so the next upload request asks for 13. With several records the
                        // last one wins. A non-hex ID makes Convert throw FormatException.
                        if (nStep == 1)
                        {
                            outData.nId = Convert.ToUInt32(strTemp, 16);
                            if (scaleConnect.GetKind() == (int)Zaldetor.Define.Kind.Ethernet)
                            {
                                ((Zaldetor.Ethernet.Client)scaleConnect).LastUploadNo = (int)outData.nId;
                            }
                            else if (scaleConnect.GetKind() == (int)Zaldetor.Define.Kind.Serial)
                            {
                                ((Zaldetor.Serial.Port)scaleConnect).LastUploadNo = (int)outData.nId;
                            }
                        }
                    }
                    // The step blocks are not else branches. After a delimiter moves nStep on, the
                    // next block runs on the same byte, so one ',' both ends the ID and starts the
                    // next field.
                    if (nStep == 1)
                    {
                        if (btBuffer[nCheckpoint] == ',')
                        {
                            blGetData = true;
                            strTemp = "";
                            nCheckpoint += 1;
                        }
                        else if (btBuffer[nCheckpoint] == 'L')
                        {
                            blGetData = false;
                            nStep += 1;
                        }
                        if (blGetData)
                            strTemp += Convert.ToChar(btBuffer[nCheckpoint]).ToString();
                        if (nStep == 2)
                        {
                            Convert.ToInt32(strTemp, 16);
                            strTemp = "";
                        }
                    }
                    // Step 2 reads the text between 'L' and ':'. For the first record, this is the
                    // 4-digit length at offset 18 that CheckRecvPacket used to decide the reply
                    // was complete.
                    if (nStep == 2)
                    {
                        if (btBuffer[nCheckpoint] == 'L')
                        {
                            blGetData = true;
                            strTemp = "";
                            nCheckpoint += 1;
                        }
                        else if (btBuffer[nCheckpoint] == ':')
                        {
                            blGetData = false;
                            nStep += 1;
                        }
                        if (blGetData)
                            strTemp += Convert.ToChar(btBuffer[nCheckpoint]).ToString();
                        if (nStep == 2)
                        {
                            Convert.ToUInt16(strTemp, 16);
                        }
                    }
                    // Step 3 skips the ':' and looks for "D=". If the marker is not at the current
                    // byte, the next pass moves one byte on and tries again, so bytes before it
                    // are skipped. Steps 4 and 5 scan for "M=" and "F=" the same way.
                    if (nStep == 3)
                    {
                        if (btBuffer[nCheckpoint] == ':')
                        {
                            strTemp = "";
                            nCheckpoint += 1;
                        }
                        // Testing nCheckpoint + 1 first keeps the two-byte marker check inside the
                        // received bytes.
                        if (nCheckpoint + 1 < nCurrentSize && btBuffer[nCheckpoint] == 'D' && btBuffer[nCheckpoint + 1] == '=')
                        {
                            // Example "D=03.abc": the digits "03" give 3, nCheckpoint moves 3
                            // bytes past "03.", and the bytes "abc" become strValue. They are
                            // decoded with the language and the nation taken from the scale's
                            // version.
                            nSize = 2;
                            nCheckpoint += 2;
                            if (nSize > nCurrentSize - nCheckpoint)
                            {
                                nResult = (int)Zaldetor.Define.RESULT_0_INVALID;
                                return outData;
                            }

                            btTemp = new byte[nSize];
                            Buffer.BlockCopy(btBuffer, nCheckpoint, btTemp, 0, nSize);
                            strTemp = Zaldetor.Scale.Language.GetStringOfBuffer(btTemp);
                            nSize = Convert.ToInt32(strTemp, 16);
                            nCheckpoint += 3;
                            // A length running past the received bytes fails the parse with
                            // RESULT_0_INVALID; fields already filled stay on the returned record.
                            if (nSize < 0 || nSize > nCurrentSize - nCheckpoint)
                            {
                                nResult = (int)Zaldetor.Define.RESULT_0_INVALID;
                                return outData;
                            }
                            btTemp = new byte[nSize];
                            Buffer.BlockCopy(btBuffer, nCheckpoint, btTemp, 0, nSize);
                            strTemp = Zaldetor.Scale.Language.GetUnicodStringOfBuffer(btTemp, nLanguage, nNation);
                            outData.strValue = strTemp;
                            nCheckpoint += nSize;
                            nStep += 1;
                        }
                    }
                    if (nStep == 4)
                    {
                        // The menu text is decoded with GetStringOfBuffer, without the language
                        // and nation used for the value and the caption.
                        if (nCheckpoint + 1 < nCurrentSize && btBuffer[nCheckpoint] == 'M' && btBuffer[nCheckpoint + 1] == '=')
                        {
                            nSize = 2;
                            nCheckpoint += 2;
                            if (nSize > nCurrentSize - nCheckpoint)
                            {
                                nResult = (int)Zaldetor.Define.RESULT_0_INVALID;
                                return outData;
                            }

                            btTemp = new byte[nSize];
                            Buffer.BlockCopy(btBuffer, nCheckpoint, btTemp, 0, nSize);
                            strTemp = Zaldetor.Scale.Language.GetStringOfBuffer(btTemp);
                            nSize = Convert.ToInt32(strTemp, 16);
                            nCheckpoint += 3;
                            if (nSize < 0 || nSize > nCurrentSize - nCheckpoint)
                            {
                                nResult = (int)Zaldetor.Define.RESULT_0_INVALID;
                                return outData;
                            }
                            btTemp = new byte[nSize];
                            Buffer.BlockCopy(btBuffer, nCheckpoint, btTemp, 0, nSize);
                            strTemp = Zaldetor.Scale.Language.GetStringOfBuffer(btTemp);
                            outData.strMenu = strTemp;
                            nCheckpoint += nSize;
                            nStep += 1;
                        }
                    }
                    if (nStep == 5)
                    {
                        // The caption section is read like the value section and is stored in
                        // strCaption.
                        if (nCheckpoint + 1 < nCurrentSize && btBuffer[nCheckpoint] == 'F' && btBuffer[nCheckpoint + 1] == '=')
                        {
                            nSize = 2;
                            nCheckpoint += 2;
                            if (nSize > nCurrentSize - nCheckpoint)
                            {
                                nResult = (int)Zaldetor.Define.RESULT_0_INVALID;
                                return outData;
                            }

                            btTemp = new byte[nSize];
                            Buffer.BlockCopy(btBuffer, nCheckpoint, btTemp, 0, nSize);
                            strTemp = Zaldetor.Scale.Language.GetStringOfBuffer(btTemp);
                            nSize = Convert.ToInt32(strTemp, 16);
                            nCheckpoint += 3;
                            if (nSize < 0 || nSize > nCurrentSize - nCheckpoint)
                            {
                                nResult = (int)Zaldetor.Define.RESULT_0_INVALID;
                                return outData;
                            }
                            btTemp = new byte[nSize];
                            Buffer.BlockCopy(btBuffer, nCheckpoint, btTemp, 0, nSize);
                            strTemp = Zaldetor.Scale.Language.GetUnicodStringOfBuffer(btTemp, nLanguage, nNation);
                            outData.strCaption = strTemp;
                            nCheckpoint += nSize;
                            nStep += 1;
                        }
                    }
                    // Step 6 waits for the next record. An 'R' stops parsing, and a 'W' starts a
                    // new record at this byte; nCheckpoint is stepped back one because the loop
                    // adds one before reading. Any other byte is skipped.
                    if (nStep == 6)
                    {
                        if (btBuffer[nCheckpoint] == 'R')
                            break;
                        else if (btBuffer[nCheckpoint] == 'W')
                        {
                            nRecordStart = nCheckpoint;
                            nCheckpoint -= 1;
                            nStep = 0;
                        }
                    }
                }
                // Set whenever the reply began with 'W', even if the bytes ran out before every
                // section was found.
                nCommState = (int)Zaldetor.Define.WK_UPLOAD_OK;
            }
            else
            {
                // An 'R' answer carries two hex digits after the position given by
                // GetDataPosition. "82" gives 130 and state -82. "99" gives 153 and state -99,
                // which ChangeStateForUploadAll turns into 1 for upload-all.
                if (btBuffer[nCheckpoint] == 'R')
                {
                    int nPos = RecvHandler.GetDataPosition(btBuffer, nCurrentSize);
                    outData.nId = 0;
                    nPos = nPos + 1;
                    nSize = 2;
                    // Also rejects a negative position before it is used as a copy offset.
                    if (nPos < 0 || nSize > nCurrentSize - nPos)
                    {
                        nResult = (int)Zaldetor.Define.RESULT_0_INVALID;
                        return outData;
                    }
                    btTemp = new byte[nSize];
                    Buffer.BlockCopy(btBuffer, nPos, btTemp, 0, nSize);
                    strTemp = Zaldetor.Scale.Language.GetStringOfBuffer(btTemp);
                    nAnswerNum = Convert.ToInt32(strTemp, 16);
                    switch (nAnswerNum)
                    {
                        case 130:
                            nCommState = -82;
                            break;
                        case 153:
                            nCommState = -99;
                            break;
                        default:
                            nCommState = nAnswerNum;
                            break;
                    }
                }
                else
                {
                    // Any other first byte is reported as an empty upload answer.
                    nCommState = (int)Zaldetor.Define.WK_UPLOAD_DATAEMPTY;
                }
            }
            // Reached for both 'W' and 'R' replies, so errors sent by the scale come back in
            // nCommState while nResult reports success.
            nResult = (int)Zaldetor.Define.RESULT_SUCCESS;
            return outData;
        }

        /// <summary>
        /// Appends a received chunk to the connection's receive buffer and decides whether that
        /// buffer now holds a complete reply. Returns RESULT_SUCCESS when complete and
        /// RESULT_0_INVALID after discarding bad data. Otherwise it returns its starting value 8,
        /// and the interpreters then return without parsing.
        /// </summary>
        private static int CheckRecvPacket(byte[] btRecvBuffer, int nRecvSize, ref Zaldetor.IConnect scaleConnect)
        {
            int nResult = 8;
            int nCurrentSize = 0;
            int nExpectSize = 0;
            int nWorkType = 0;
            byte[] btBuffer = null;
            Zaldetor.Scale.Model.IModel device = null;
            int nTemp = 0;
            if (scaleConnect.GetKind() == (int)Zaldetor.Define.Kind.Ethernet)
            {
                nCurrentSize = ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvCurSize;
                nExpectSize = ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvExpectSize;
                nWorkType = ((Zaldetor.Ethernet.Client)scaleConnect).WorkType;
                btBuffer = ((Zaldetor.Ethernet.Client)scaleConnect).m_arrRecvBuffer;
            }
            else if (scaleConnect.GetKind() == (int)Zaldetor.Define.Kind.Serial)
            {
                nCurrentSize = ((Zaldetor.Serial.Port)scaleConnect).m_nRecvCurSize;
                nExpectSize = ((Zaldetor.Serial.Port)scaleConnect).m_nRecvExpectSize;
                nWorkType = ((Zaldetor.Serial.Port)scaleConnect).WorkType;
                btBuffer = ((Zaldetor.Serial.Port)scaleConnect).m_arrRecvBuffer;
            }
            // A chunk that is null, shorter than nRecvSize claims, or too big to fit after the
            // bytes already held clears the buffer and both counters, then reports
            // RESULT_0_INVALID.
            if (nRecvSize > 0 && (btRecvBuffer == null || nRecvSize > btRecvBuffer.Length || nCurrentSize > btBuffer.Length - nRecvSize))
            {
                ResetRecvBuffer(btBuffer, scaleConnect);
                return (int)Zaldetor.Define.RESULT_0_INVALID;
            }
            // With bytes already held, the chunk is appended. Otherwise the whole buffer is zeroed
            // first, so no bytes of an earlier reply remain after the new data.
            if (nCurrentSize > 0 && nRecvSize > 0)
            {
                Array.Copy(btRecvBuffer, 0, btBuffer, nCurrentSize, nRecvSize);
                nCurrentSize = nCurrentSize + nRecvSize;
            }
            else if (nRecvSize > 0)
            {
                Array.Clear(btBuffer, 0, btBuffer.Length);
                Array.Copy(btRecvBuffer, 0, btBuffer, 0, nRecvSize);
                nCurrentSize = nRecvSize;
            }
            else
            {
                // A chunk size of 0 or less changes nothing and returns the starting value.
                return nResult;
            }
            // The new count is stored back on the connection so the next call appends after it.
            if (scaleConnect.GetKind() == (int)Zaldetor.Define.Kind.Ethernet)
            {
                ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvCurSize = nCurrentSize;
            }
            else if (scaleConnect.GetKind() == (int)Zaldetor.Define.Kind.Serial)
            {
                ((Zaldetor.Serial.Port)scaleConnect).m_nRecvCurSize = nCurrentSize;
            }
            if (nWorkType == (int)Zaldetor.Define.WORKTYPE_UPLOAD || nWorkType == (int)Zaldetor.Define.WORKTYPE_RELOAD || nWorkType == (int)Zaldetor.Define.WORKTYPE_UPLOADALL)
            {
                // Upload replies must begin with 'W' for records or 'R' for an error; anything
                // else throws away all the held bytes.
                if (btBuffer[0] != 'W' && btBuffer[0] != 'R')
                {
                    Array.Clear(btBuffer, 0, btBuffer.Length);
                    if (scaleConnect.GetKind() == (int)Zaldetor.Define.Kind.Ethernet)
                    {
                        ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvCurSize = 0;
                        ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvExpectSize = 0;
                    }
                    else if (scaleConnect.GetKind() == (int)Zaldetor.Define.Kind.Serial)
                    {
                        ((Zaldetor.Serial.Port)scaleConnect).m_nRecvCurSize = 0;
                        ((Zaldetor.Serial.Port)scaleConnect).m_nRecvExpectSize = 0;
                    }
                    return (int)Zaldetor.Define.RESULT_0_INVALID;
                }

                string.Format("expectsize:{0}  cursize:{1}", nExpectSize, nCurrentSize);
                if (btBuffer[0] == 'W')
                {
                    // The expected size is worked out once, when at least 22 bytes are in: the
                    // four hex digits at offsets 18 to 21 plus 18. Those digits are the length
                    // after "W86A", 8 ID digits, ",", 4 characters and "L". For example "L0010"
                    // gives 16 + 18 = 34, so success comes once 34 bytes are held. The size is
                    // kept on the connection until a reset sets it back to 0.
                    if (nExpectSize == 0 && nCurrentSize >= 22)
                    {
                        byte[] btTemp = new byte[4];
                        Buffer.BlockCopy(btBuffer, 18, btTemp, 0, 4);
                        nExpectSize = Convert.ToInt32(Zaldetor.Scale.Language.GetStringOfBuffer(btTemp), 16);
                        nExpectSize = nExpectSize + 18;
                        if (scaleConnect.GetKind() == (int)Zaldetor.Define.Kind.Ethernet)
                        {
                            ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvExpectSize = nExpectSize;
                        }
                        else if (scaleConnect.GetKind() == (int)Zaldetor.Define.Kind.Serial)
                        {
                            ((Zaldetor.Serial.Port)scaleConnect).m_nRecvExpectSize = nExpectSize;
                        }
                    }
                }
                else if (btBuffer[0] == 'R')
                {
                    // An 'R' answer counts as complete at 8 bytes; this size is not stored on the
                    // connection.
                    nExpectSize = 8;
                }

                // While the expected size is still 0, nothing is reported as complete.
                if (nCurrentSize >= nExpectSize && nExpectSize > 0)
                {
                    nResult = (int)Zaldetor.Define.RESULT_SUCCESS;
                }
            }
            else
            {
                string.Format("check count:{0}", nCurrentSize);

                if (nCurrentSize > 0)
                {
                    // Download answers must start with '^', 'C' or 'R'; anything else clears the
                    // buffer and both counters.
                    if (btBuffer[0] != '^' && btBuffer[0] != 'C' && btBuffer[0] != 'R')
                    {
                        if (scaleConnect.GetKind() == (int)Zaldetor.Define.Kind.Ethernet)
                        {
                            Array.Clear(btBuffer, 0, btBuffer.Length);
                            ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvCurSize = 0;
                            ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvExpectSize = 0;
                        }
                        else if (scaleConnect.GetKind() == (int)Zaldetor.Define.Kind.Serial)
                        {
                            Array.Clear(btBuffer, 0, btBuffer.Length);
                            ((Zaldetor.Serial.Port)scaleConnect).m_nRecvCurSize = 0;
                            ((Zaldetor.Serial.Port)scaleConnect).m_nRecvExpectSize = 0;
                        }
                        return (int)Zaldetor.Define.RESULT_0_INVALID;
                    }

                    // A download answer is complete once some byte after the first ':' is neither
                    // a digit nor an ASCII letter. A reply ending ":O0001" stays incomplete, while
                    // the same reply followed by a carriage return is complete.
                    nTemp = 0;
                    for (; nTemp < nCurrentSize; nTemp++)
                    {
                        char cs = Convert.ToChar(btBuffer[nTemp]);
                        if (cs == ':')
                        {
                            nTemp = nTemp + 1;
                            for (; nTemp < nCurrentSize; nTemp++)
                            {
                                char ch = Convert.ToChar(btBuffer[nTemp]);
                                if (ch < '0' || ch > '9')
                                {
                                    if (ch < 'a' || ch > 'z')
                                    {
                                        if (ch < 'A' || ch > 'Z')
                                        {
                                            nResult = (int)Zaldetor.Define.RESULT_SUCCESS;
                                            return nResult;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return nResult;
        }

        /// <summary>
        /// Zeroes every byte of the receive buffer and sets the current and expected sizes on the
        /// connection to 0, so the next chunk starts a fresh reply.
        /// </summary>
        private static void ResetRecvBuffer(byte[] btBuffer, Zaldetor.IConnect scaleConnect)
        {
            Array.Clear(btBuffer, 0, btBuffer.Length);
            if (scaleConnect.GetKind() == (int)Zaldetor.Define.Kind.Ethernet)
            {
                ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvCurSize = 0;
                ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvExpectSize = 0;
            }
            else if (scaleConnect.GetKind() == (int)Zaldetor.Define.Kind.Serial)
            {
                ((Zaldetor.Serial.Port)scaleConnect).m_nRecvCurSize = 0;
                ((Zaldetor.Serial.Port)scaleConnect).m_nRecvExpectSize = 0;
            }
        }
    }
}
