/*
 * Builds the byte packets that write, read and delete numbered labels with a 20-byte name on a
 * scale, and interprets the scale's replies, over either an Ethernet Client or a serial Port.
 * MakePacket and RecvPacket read the WorkType held on the connection and route to one builder or
 * parser per operation, so the connection's WorkType must be set before either call. Received
 * bytes may arrive in pieces: each parser hands them to CheckRecvPacket, which keeps the partial
 * packet, its fill and its expected length on the connection itself, and parsing proceeds only
 * once the whole packet is in. Reading all labels is driven by the connection's send count, which
 * SetNextUploadNo turns into the next label number to request, and by ChangeStateForUploadAll,
 * which rewrites the outcome of each reply.
 */
using System;
using System.Text;
using Zaldetor;
using static Zaldetor.Scale.Data.Structure;
using Zaldetor.Scale;
using static Zaldetor.Scale.Data;
using Zaldetor.Ethernet;
using Zaldetor.Serial;

namespace Cl5kJr
{
    /// <summary>
    /// Apart from UserLevel the class keeps nothing between calls; all receive progress lives in
    /// the connection object passed to each method, so one instance can serve any connection.
    /// </summary>
    class LabelCaption
    {
        /// <summary>
        /// Field widths in bytes, used to advance the write position nPos as each packet field is
        /// laid down and to total the fixed header in CheckRecvPacket.
        /// </summary>
        const int m_nSizeOfByte = 1;
        const int m_nSizeOfUInt16 = 2;
        const int m_nSizeOfUInt32 = 4;

        /// <summary>
        /// Level handed to the constructor; the packet builders and parsers below do not consult
        /// it.
        /// </summary>
        int UserLevel;

        public LabelCaption(int nUserLevel)
        {
            UserLevel = nUserLevel;
        }

        /// <summary>
        /// The WorkType values handled are DOWNLOAD_LABEL (write one label), UPLOAD_ALLLABEL
        /// (request the next label in a multi-label read) and DELETE_ONELABEL. A connection that is
        /// neither Ethernet nor serial leaves type at 0, which matches no case, so the method
        /// returns null and nResult keeps whatever the caller passed in.
        /// </summary>
        public byte[] MakePacket(int nLanguage,
            Zaldetor.IConnect scaleConnect, 
            Zaldetor.Scale.Data.IData sendData, ref int nResult)
        {
            byte[] btArray = null;
            int type = 0;
            // WorkType is read through a cast to the class that matches GetKind; if the kind and
            // the actual class disagree, the cast throws InvalidCastException.
            if (scaleConnect.GetKind() == (int)KConnectKind.CONNECT_KIND.ETHERNET)
            {
                type = ((Client)scaleConnect).WorkType;
            }
            else if (scaleConnect.GetKind() == (int)KConnectKind.CONNECT_KIND.SERIAL)
            {
                type = ((Port)scaleConnect).WorkType;
            }

            int type1 = type;

            switch (type1)
            {
                case (int)WORKTYPE.DOWNLOAD_LABEL:
                    btArray = Make4Download(nLanguage, scaleConnect, sendData, ref nResult);
                    break;
                case (int)WORKTYPE.UPLOAD_ALLLABEL:
                    // Must run before Make4Upload, because it overwrites the number in sendData
                    // with the next one to request, and the builder copies that number into bytes
                    // 10–13 of the packet.
                    SetNextUploadNo(scaleConnect, ref sendData);
                    btArray = Make4Upload(nLanguage, scaleConnect, sendData, ref nResult);
                    break;
                case (int)WORKTYPE.DELETE_ONELABEL:
                    btArray = Make4DeleteOne(nLanguage, scaleConnect, sendData, ref nResult);
                    break;
            }

            return btArray;
        }

        /// <summary>
        /// Dispatches a received chunk to the parser matching WorkType. Each parser first feeds the
        /// chunk into the connection's accumulating buffer through CheckRecvPacket, so a partial
        /// packet makes the parser return early with nResult not SUCCESS, and the caller is
        /// expected to call again with the next chunk. An unknown connection kind returns null and
        /// leaves nResult and nCommState untouched.
        /// </summary>
        public Zaldetor.Scale.Data.IData RecvPacket(int nLanguage,
            byte[] btRecvBuffer, int nRecvSize, 
            ref Zaldetor.IConnect scaleConnect, ref int nResult, ref int nCommState)
        {
            Zaldetor.Scale.Data.IData reciveData = null;
            int type = 0;
            if (scaleConnect.GetKind() == (int)KConnectKind.CONNECT_KIND.ETHERNET)
            {
                type = ((Client)scaleConnect).WorkType;
            }
            else if (scaleConnect.GetKind() == (int)KConnectKind.CONNECT_KIND.SERIAL)
            {
                type = ((Port)scaleConnect).WorkType;
            }

            int type1 = type;

            switch (type1)
            {
                case (int)WORKTYPE.DOWNLOAD_LABEL:
                    reciveData = Interprete4Dowlnoad(nLanguage,
                        btRecvBuffer, nRecvSize, ref scaleConnect, ref nResult, ref nCommState);
                    break;
                case (int)WORKTYPE.UPLOAD_ALLLABEL:
                    reciveData = Interprete4Upload(nLanguage,
                        btRecvBuffer, nRecvSize, ref scaleConnect, ref nResult, ref nCommState);
                    // For upload-all, the state set by the single-reply parser is translated into
                    // the multi-step states by ChangeStateForUploadAll before being handed back.
                    nCommState = ChangeStateForUploadAll(nCommState);
                    break;
                case (int)WORKTYPE.DELETE_ONELABEL:
                    reciveData = Interprete4DeleteOne(nLanguage,
                        btRecvBuffer, nRecvSize, ref scaleConnect, ref nResult, ref nCommState);
                    break;
            }

            return reciveData;
        }

        /// <summary>
        /// Derives the label number to request from how many sends the connection has counted so
        /// far: a count of 0 requests label 1, a count of 4 requests label 5. The object behind
        /// sendData is changed in place, and the cast to ushort wraps, so a count of 65535 yields
        /// 0. The cast to Label_Caption throws if sendData holds another type.
        /// </summary>
        private void SetNextUploadNo(Zaldetor.IConnect scaleConnect, 
            ref Zaldetor.Scale.Data.IData sendData)
        {
            int countOnMultiSend = 0;
            if (scaleConnect.GetKind() == (int)KConnectKind.CONNECT_KIND.ETHERNET)
            {
                countOnMultiSend = ((Client)scaleConnect).CountOnMultiSend;
            }
            else if (scaleConnect.GetKind() == (int)KConnectKind.CONNECT_KIND.SERIAL)
            {
                countOnMultiSend = ((Port)scaleConnect).CountOnMultiSend;
            }

            ((Label_Caption)sendData).nNo = (ushort)(countOnMultiSend + 1);
        }

        /// <summary>
        /// A good reply (COMPLE) becomes COMPLE_MULTI, while RS_ERR_BIN, which Interprete4Upload
        /// sets when the scale returns label number 0, becomes COMPLE. Every other state, including
        /// checksum errors and scale error codes, passes through unchanged.
        /// </summary>
        private int ChangeStateForUploadAll(int nCommState)
        {
            int nEndWork = nCommState;
            switch (nCommState)
            {
                case (int)KScale.COMM_STATE.COMPLE:
                    nEndWork = (int)KScale.COMM_STATE.COMPLE_MULTI;
                    break;
                case (int)KScale.COMM_STATE.RS_ERR_BIN:
                    nEndWork = (int)KScale.COMM_STATE.COMPLE;
                    break;
            }
            return nEndWork;
        }

        /****************************************************************************
        download 
         
        ****************************************************************************/
        public byte[] Make4Download(int nLanguage, 
            Zaldetor.IConnect scaleConnect, 
            Zaldetor.Scale.Data.IData sendData, ref int nResult)
        {
            // Builds a 37-byte write packet: "WX" (0–1), unit number 0 as four bytes (2–5), ','
            // (6), payload length 24 as a UInt16 (7–8), ':' (9), label number as UInt32 (10–13), a
            // 20-byte name field (14–33), ':' (34), checksum (35) and CR (36). The payload length
            // 24 is the 4-byte number plus the 20-byte name. Label number 0 is rejected with
            // PARAMETER_ERR and a null packet before anything is written.
            byte[] arrSend = null;
            byte[] btBufOfString = null;
            // Scratch buffer; a packet here is at most 37 bytes, and because the array is freshly
            // zeroed, name bytes that are not written stay 0.
            byte[] arrTemp = new byte[4096];
            UInt32 pic_no = 0;
            UInt16 size = 0;
            Int32 nData = 0;
            int size1 = 0;
            int nPos = 0;

            Label_Caption label = (Label_Caption)sendData;

            pic_no = label.nNo;
            if (label.nNo < 1)
            {
                nResult = (int)RESULT_STATE.PARAMETER_ERR;
                return arrSend;
            }

            /**** 0~1 "WX",       2바이트 ****/
            Buffer.BlockCopy(BitConverter.GetBytes('W'), 0, arrTemp, nPos, m_nSizeOfByte);
            // GetBytes on a char yields its two UTF-16 bytes, low byte first on little-endian
            // hardware, so copying only one byte writes the ASCII code of the character; the same
            // holds for every 'X', ',' and ':' written below.
            nPos += m_nSizeOfByte;
            Buffer.BlockCopy(BitConverter.GetBytes('X'), 0, arrTemp, nPos, m_nSizeOfByte);
            nPos += m_nSizeOfByte;

            /**** 2~5 unit no,    4바이트 ****/
            nData = (byte)0;
            // The unit number field is written as four zero bytes.
            size1 = sizeof(UInt32);
            Buffer.BlockCopy(BitConverter.GetBytes(nData), 0, arrTemp, nPos, size1);
            nPos += size1;

            /**** 6    ",",       1바이트 ****/
            Buffer.BlockCopy(BitConverter.GetBytes(','), 0, arrTemp, nPos, m_nSizeOfByte);
            nPos += m_nSizeOfByte;


            /**** 7~8  length,    2바이트 ****/
            size = 24;
            size1 = m_nSizeOfUInt16;
            Buffer.BlockCopy(BitConverter.GetBytes(size), 0, arrTemp, nPos, size1);
            nPos += size1;


            /**** 9    ":",       1바이트 ****/
            Buffer.BlockCopy(BitConverter.GetBytes(':'), 0, arrTemp, nPos, m_nSizeOfByte);
            nPos += m_nSizeOfByte;


            /**** a~d  pic_no     4바이트 ****/
            size1 = sizeof(UInt32);
            // The label number, widened to UInt32, fills bytes 10–13.
            Buffer.BlockCopy(BitConverter.GetBytes(pic_no), 0, arrTemp, nPos, size1);
            nPos += size1;

            /**** e~21  label string *****/
            size1 = 20;
            // A null or empty name leaves all 20 bytes zero; nPos still advances by 20 in every
            // case, so the layout after the name never shifts.
            if (!string.IsNullOrEmpty(label.strName))
            {
                // Encoding follows the code page chosen by nLanguage, so the 20-byte limit counts
                // encoded bytes, not characters.
                btBufOfString = Language.GetBufferAsCodePage(label.strName, nLanguage);
                // An encoding of 20 bytes or more is cut: byte 19 is forced to 0 and only the
                // first 20 bytes are copied, so at most 19 bytes of text reach the scale and the
                // field ends in a zero. E.g. a 25-byte encoding keeps bytes 0–18. Shorter
                // encodings are copied whole, with the rest of the field left zero.
                if (btBufOfString.Length >= size1)
                {
                    btBufOfString[19] = 0;
                    Buffer.BlockCopy(btBufOfString, 0, arrTemp, nPos, size1);
                }
                else
                {
                    Buffer.BlockCopy(btBufOfString, 0, arrTemp, nPos, btBufOfString.Length);
                }
            }
            nPos += size1;

            /* ":" */
            Buffer.BlockCopy(BitConverter.GetBytes(':'), 0, arrTemp, nPos, m_nSizeOfByte);
            nPos += m_nSizeOfByte;

            /**** checksum 1바이트 ****/
            size1 = nPos;
            // The checksum starts at offset 2, leaving the "WX" header out, and is called with
            // nPos (35 here) as its third argument; the result is stored at offset 35, right after
            // the closing ':'.
            arrTemp[nPos] = CHECKSUM.GetBccSum(arrTemp, 2, size1);
            nPos += m_nSizeOfByte;

            /**** CR 1바이트  ****/
            arrTemp[nPos] = Convert.ToByte(0x0D);
            nPos += m_nSizeOfByte;

            // arrSend is still null at this point, so the result is exactly nPos bytes long,
            // trimmed from the 4096-byte scratch buffer.
            if (arrSend == null)
            {
                arrSend = new byte[nPos];
            }
            Buffer.BlockCopy(arrTemp, 0, arrSend, 0, nPos);

            nResult = (int)RESULT_STATE.SUCCESS;
            return arrSend;
        }

        /****************************************************************************
        upload 
        ****************************************************************************/
        public byte[] Make4Upload(int nLanguage,
            Zaldetor.IConnect scaleConnect,
            Zaldetor.Scale.Data.IData sendData, ref int nResult)
        {
            // Builds a 17-byte read request: "RX", four zero bytes of unit number, ',', length 4,
            // ':', the label number as UInt32 (10–13), ':' (14), checksum (15) and CR (16). Unlike
            // the download and delete builders, it does not reject label number 0. In the
            // upload-all flow the number comes from SetNextUploadNo.
            byte[] arrSend = null;
            byte[] arrTemp = new byte[4096];
            UInt32 nData = 0;
            UInt16 size = 0;
            int nSizeOfData = 0;
            int nPos = 0;

            Label_Caption label = (Label_Caption)sendData;

            /**** 0~1 "RX",       2바이트 ****/
            Buffer.BlockCopy(BitConverter.GetBytes('R'), 0, arrTemp, nPos, m_nSizeOfByte);
            nPos += m_nSizeOfByte;
            Buffer.BlockCopy(BitConverter.GetBytes('X'), 0, arrTemp, nPos, m_nSizeOfByte);
            nPos += m_nSizeOfByte;

            /**** 2~5 unit no,    4바이트 ****/
            nData = 0;
            nSizeOfData = m_nSizeOfUInt32;
            Buffer.BlockCopy(BitConverter.GetBytes(nData), 0, arrTemp, nPos, nSizeOfData);
            nPos += nSizeOfData;

            /**** 6    ",",       1바이트 ****/
            Buffer.BlockCopy(BitConverter.GetBytes(','), 0, arrTemp, nPos, m_nSizeOfByte);
            nPos += m_nSizeOfByte;

            /**** 7~8  length,    2바이트 ****/
            size = 4;
            nSizeOfData = m_nSizeOfUInt16;
            Buffer.BlockCopy(BitConverter.GetBytes(size), 0, arrTemp, nPos, nSizeOfData);
            nPos += nSizeOfData;


            /**** 9    ":",       1바이트 ****/
            Buffer.BlockCopy(BitConverter.GetBytes(':'), 0, arrTemp, nPos, m_nSizeOfByte);
            nPos += m_nSizeOfByte;

            /**** a~d  nNo      4바이트 ****/
            nData = label.nNo;
            nSizeOfData = m_nSizeOfUInt32;
            Buffer.BlockCopy(BitConverter.GetBytes(nData), 0, arrTemp, nPos, nSizeOfData);
            nPos += nSizeOfData;

            /**** e    ":"  1바이트    ****/
            Buffer.BlockCopy(BitConverter.GetBytes(':'), 0, arrTemp, nPos, m_nSizeOfByte);
            nPos += m_nSizeOfByte;

            nSizeOfData = nPos;
            // The checksum starts at offset 2 like the other builders, but here the third argument
            // is nPos - 2, i.e. 13 for this packet, while Make4Download and Make4DeleteOne pass
            // nPos itself.
            arrTemp[nPos] = CHECKSUM.GetBccSum(arrTemp, 2, nSizeOfData - 2);
            nPos += m_nSizeOfByte;

            /**** CR 1바이트  ****/
            arrTemp[nPos] = Convert.ToByte(0x0D);
            nPos += m_nSizeOfByte;

            if (arrSend == null)
            {
                arrSend = new byte[nPos];
            }
            Buffer.BlockCopy(arrTemp, 0, arrSend, 0, nPos);

            if (arrSend.Length > 0)
            {
                nResult = (int)RESULT_STATE.SUCCESS;
            }
            else
            {
                nResult = (int)RESULT_STATE.FAIL;
            }
            return arrSend;
        }

        /****************************************************************************
        delete 
        ****************************************************************************/
        public byte[] Make4DeleteOne(int nLanguage,
            Zaldetor.IConnect scaleConnect,
            Zaldetor.Scale.Data.IData sendData, ref int nResult)
        {
            // Builds a 17-byte delete packet with the same "WX" header as a download, but with
            // length 4 and only the label number as payload: bytes 10–13 hold the number, 14 is
            // ':', 15 the checksum and 16 the CR. Number 0 is refused with PARAMETER_ERR and a
            // null packet.
            byte[] arrSend = null;
            byte[] arrTemp = new byte[4096];
            int sizeOfData = 0;
            int nPos = 0;
            UInt16 size = 0;
            Int32 nData = 0;
            UInt32 label_no = 0;


            Label_Caption label = (Label_Caption)sendData;

            if (label.nNo < 1)
            {
                nResult = (int)RESULT_STATE.PARAMETER_ERR;
                return arrSend;
            }

            label_no = (UInt32)(label.nNo);

            /**** 0~1 "WX",       2바이트 ****/
            Buffer.BlockCopy(BitConverter.GetBytes('W'), 0, arrTemp, nPos, m_nSizeOfByte);
            nPos += m_nSizeOfByte;
            Buffer.BlockCopy(BitConverter.GetBytes('X'), 0, arrTemp, nPos, m_nSizeOfByte);
            nPos += m_nSizeOfByte;

            /**** 2~5 unit no,    4바이트 ****/
            nData = 0;
            sizeOfData = m_nSizeOfUInt32;
            Buffer.BlockCopy(BitConverter.GetBytes(nData), 0, arrTemp, nPos, sizeOfData);
            nPos += sizeOfData;

            /**** 6    ",",       1바이트 ****/
            Buffer.BlockCopy(BitConverter.GetBytes(','), 0, arrTemp, nPos, m_nSizeOfByte);
            nPos += m_nSizeOfByte;

            /**** 7~8  length,    2바이트 ****/
            size = 4;
            sizeOfData = m_nSizeOfUInt16;
            Buffer.BlockCopy(BitConverter.GetBytes(size), 0, arrTemp, nPos, sizeOfData);
            nPos += sizeOfData;

            /**** 9    ":",       1바이트 ****/
            Buffer.BlockCopy(BitConverter.GetBytes(':'), 0, arrTemp, nPos, m_nSizeOfByte);
            nPos += m_nSizeOfByte;

            /**** a~d  nNo      4바이트 ****/
            sizeOfData = sizeof(UInt32);
            Buffer.BlockCopy(BitConverter.GetBytes(label_no), 0, arrTemp, nPos, sizeOfData);
            nPos += sizeOfData;

            /**** e    ":"  1바이트    ****/
            Buffer.BlockCopy(BitConverter.GetBytes(':'), 0, arrTemp, nPos, m_nSizeOfByte);
            nPos += m_nSizeOfByte;

            sizeOfData = nPos;
            // The checksum starts at offset 2 and takes nPos (15 here) as its third argument, the
            // same way Make4Download does.
            arrTemp[nPos] = CHECKSUM.GetBccSum(arrTemp, 2, nPos);
            nPos += m_nSizeOfByte;

            /**** CR 1바이트  ****/
            arrTemp[nPos] = Convert.ToByte(0x0D);
            nPos += m_nSizeOfByte;

            if (arrSend == null)
            {
                arrSend = new byte[nPos];
            }
            Buffer.BlockCopy(arrTemp, 0, arrSend, 0, nPos);

            nResult = (int)RESULT_STATE.SUCCESS;

            return arrSend;
        }

        /****************************************************************************
                복자결과 Parsing
        ****************************************************************************/
        public Zaldetor.Scale.Data.IData Interprete4Dowlnoad(int nLanguage,
            byte[] btNowBuffer, int nNowSize,
            ref Zaldetor.IConnect scaleConnect, ref int nResult, ref int nCommState)
        {
            // The returned label carries no name; nNo works as a flag, 1 for an accepted write and
            // 0 otherwise, and the detailed outcome goes into nCommState. nResult is set to
            // SUCCESS whenever a complete reply was parsed, even a refused one, so callers must
            // read nCommState to tell success from failure.
            Label_Caption label = new Label_Caption();

            byte btELData = 0x0D;
            byte[] arrTempRecvBuffer = null;
            int nRecvCurSize = 0;

            // Nothing received: the state becomes RS_NONE and nResult is left as passed in.
            if ((btNowBuffer == null) || (nNowSize == 0))
            {
                nCommState = (int)KScale.COMM_STATE.RS_NONE;
                label.nNo = 0;
                return label;
            }
            // Returns early until CheckRecvPacket reports a full packet. The parsing below reads
            // the connection's accumulated buffer, not btNowBuffer, because a reply may arrive
            // split over several calls.
            nResult = CheckRecvPacket(btNowBuffer, nNowSize, ref scaleConnect);
            if (nResult != (int)RESULT_STATE.SUCCESS)
            {
                return label;
            }

            if (scaleConnect.GetKind() == (int)KConnectKind.CONNECT_KIND.ETHERNET)
            {
                nRecvCurSize = ((Client)scaleConnect).m_nRecvCurSize;
                arrTempRecvBuffer = ((Client)scaleConnect).m_arrRecvBuffer;
            }
            else if (scaleConnect.GetKind() == (int)KConnectKind.CONNECT_KIND.SERIAL)
            {
                nRecvCurSize = ((Port)scaleConnect).m_nRecvCurSize;
                arrTempRecvBuffer = ((Port)scaleConnect).m_arrRecvBuffer;
            }

            // A "GX" reply acknowledges the request. Its checksum is recomputed from offset 2 with
            // nRecvCurSize - 4 as the third argument, then compared to the byte at nRecvCurSize -
            // 2, the one just before the last byte; e.g. for an 18-byte reply the stored checksum
            // is byte 16.
            if (arrTempRecvBuffer[0] == 'G' && arrTempRecvBuffer[1] == 'X')
            {
                btELData = CHECKSUM.GetBccSum(arrTempRecvBuffer, 2, nRecvCurSize - 4);
                if ((arrTempRecvBuffer[nRecvCurSize - 2] & 0xFF) == btELData)
                {
                    //성공
                    nCommState = (int)KScale.COMM_STATE.COMPLE;
                    label.nNo = 1;
                }
                else
                {
                    nCommState = (int)KScale.COMM_STATE.RS_ERR_SUM;
                    label.nNo = 0;
                    nResult = (int)RESULT_STATE.SUCCESS;
                }
            }
            else//fail
            {
                // Any other reply counts as a refusal. Bytes 7–8 hold its length; a length of 5
                // means byte 14 carries the scale's error code, and any other length gives
                // PACKET_ERR as the state.
                UInt16 nLength = 0;
                Int32 size = 0;
                nLength = Convert.ToUInt16(BitConverter.ToUInt16(arrTempRecvBuffer, 7));
                if (nLength == 5)
                {
                    size = arrTempRecvBuffer[14];
                }
                else
                {
                    size = (int)RESULT_STATE.PACKET_ERR;
                }

                // Error code mapping: 0x99 becomes -89, 0x95 becomes -95, 0xFE becomes RS_ERR_SUM,
                // and any other code is passed through as its positive byte value, e.g. 0x10 gives
                // 16. Unlike Interprete4Upload, the default case here is not negated.
                switch (size)
                {
                    case 0x99:
                        nCommState = -89;
                        break;

                    case 0x95:
                        nCommState = -95;
                        break;

                    case 0xFE:
                        nCommState = (int)KScale.COMM_STATE.RS_ERR_SUM;
                        break;

                    default:
                        nCommState = size;
                        break;
                }

                label.nNo = 0;
                nResult = (int)RESULT_STATE.SUCCESS;
            }
            return label;
        }

        /****************************************************************************
        upload 결과 Parsing
        ****************************************************************************/
        public Zaldetor.Scale.Data.IData Interprete4Upload(int nLanguage,
                    byte[] btNowBuffer, int nNowSize,
                    ref Zaldetor.IConnect scaleConnect, ref int nResult, ref int nCommState)
        {
            // Parses a reply to an "RX" request into the very object that was sent, taken from the
            // connection's BackupSendData.arrData[0], so that request object is overwritten with
            // the scale's number and name. It returns null until CheckRecvPacket reports a full
            // packet. It has no separate check for a null or empty chunk; a chunk size of zero
            // ends in CheckRecvPacket's PROCEEDING result.
            byte[] arrTempRecvBuffer = null;
            Label_Caption backup_label = null;
            Zaldetor.Scale.Data.IData sendData = null;
            byte[] temp_name = null;

            byte tempData = 0;
            UInt32 nData2 = 0;
            UInt16 nLength = 0;
            int nSizeOfData = 0;
            int nRecvCurSize = 0;

            nResult = CheckRecvPacket(btNowBuffer, nNowSize, ref scaleConnect);
            if (nResult != (int)RESULT_STATE.SUCCESS)
            {
                return backup_label;
            }

            if (scaleConnect.GetKind() == (int)KConnectKind.CONNECT_KIND.ETHERNET)
            {
                nRecvCurSize = ((Client)scaleConnect).m_nRecvCurSize;
                arrTempRecvBuffer = ((Client)scaleConnect).m_arrRecvBuffer;
                sendData = ((Client)scaleConnect).BackupSendData.arrData[0];
            }
            else if (scaleConnect.GetKind() == (int)KConnectKind.CONNECT_KIND.SERIAL)
            {
                nRecvCurSize = ((Port)scaleConnect).m_nRecvCurSize;
                arrTempRecvBuffer = ((Port)scaleConnect).m_arrRecvBuffer;
                sendData = ((Port)scaleConnect).BackupSendData.arrData[0];
            }
            backup_label = (Label_Caption)sendData;

            int nOffSetForString = 0;
            // Replies beginning with 'W' carry data. Their checksum is verified first, the same
            // way as in Interprete4Dowlnoad, and the fields are read only if the second byte is
            // 'X'. A 'W' reply with another second byte ends as COMPLE with the label left
            // unchanged.
            if (arrTempRecvBuffer[0] == 'W')//이진
            {
                nLength = Convert.ToUInt16(BitConverter.ToUInt16(arrTempRecvBuffer, 7));
                tempData = CHECKSUM.GetBccSum(arrTempRecvBuffer, 2, nRecvCurSize - 4);
                if ((arrTempRecvBuffer[nRecvCurSize - 2] & 0xFF) == tempData)//checksum ok
                {
                    nCommState = (int)KScale.COMM_STATE.COMPLE;

                    if (arrTempRecvBuffer[1] == 'X')//이진
                    {
                        // The label number at bytes 10–13 is read as a UInt32 and narrowed with
                        // Convert.ToUInt16, which throws OverflowException for values above 65535.
                        nData2 = BitConverter.ToUInt32(arrTempRecvBuffer, 10);
                        backup_label.nNo = Convert.ToUInt16(nData2);
                        nOffSetForString = 14;
                        nSizeOfData = 20;
                        temp_name = new byte[nSizeOfData];
                        // The 20-byte name at bytes 14–33 is decoded with the code page for
                        // nLanguage, and NUL characters are trimmed from both ends, removing the
                        // zero padding of the field.
                        Array.Copy(arrTempRecvBuffer, nOffSetForString, temp_name, 0, nSizeOfData);
                        char[] delimiterChars = { '\0' };
                        backup_label.strName
                            = Language.GetStringOfBuffer(temp_name, nLanguage).Trim(delimiterChars);

                        // Number 0 is flagged RS_ERR_BIN, which the upload-all path in RecvPacket
                        // turns into COMPLE; number 0xFFFF sets the state to -95.
                        if (backup_label.nNo == 0)
                        {
                            nCommState = (int)KScale.COMM_STATE.RS_ERR_BIN;
                        }
                        else if (backup_label.nNo == 0xFFFF)
                        {
                            nCommState = -95;
                        }
                    }
                }
                else
                {
                    nCommState = (int)KScale.COMM_STATE.RS_ERR_SUM;
                    nResult = (int)RESULT_STATE.SUCCESS;
                }
            }
            else
            {
                // Non-'W' replies: with length 5 the state is the negated error byte, e.g. 0x95
                // gives -149, and any other length gives PACKET_ERR. nNo is zeroed and nResult is
                // set to SUCCESS, so the failure shows only in nCommState and the label number.
                nLength = Convert.ToUInt16(BitConverter.ToUInt16(arrTempRecvBuffer, 7));
                if (nLength == 5)
                {
                    nCommState = (-1) * arrTempRecvBuffer[14];
                }
                else
                {
                    nCommState = (int)RESULT_STATE.PACKET_ERR;//Packet Size Error
                }
                backup_label.nNo = 0;

                //회신수신 실패
                nResult = (int)RESULT_STATE.SUCCESS;
            }



            return backup_label;
        }

        /****************************************************************************
                복자결과 Parsing
        ****************************************************************************/
        public Zaldetor.Scale.Data.IData Interprete4DeleteOne(int nLanguage,
            byte[] btNowBuffer, int nNowSize,
            ref Zaldetor.IConnect scaleConnect, ref int nResult, ref int nCommState)
        {
            // Parses the delete acknowledgement with exactly the rules of Interprete4Dowlnoad: nNo
            // is 1 for a "GX" reply whose checksum matches, otherwise 0, with the outcome in
            // nCommState. A change to the reply format has to be made in both methods.
            Label_Caption label = new Label_Caption();
            
            if ((btNowBuffer == null) || (nNowSize == 0))
            {
                nCommState = (int)KScale.COMM_STATE.RS_NONE;
                label.nNo = 0;
                return label;
            }
            nResult = CheckRecvPacket(btNowBuffer, nNowSize, ref scaleConnect);
            if (nResult != (int)RESULT_STATE.SUCCESS)
            {
                return label;
            }


            byte btELData = 0x0D;
            byte[] arrTempRecvBuffer = null;
            int nRecvCurSize = 0;
            if (scaleConnect.GetKind() == (int)KConnectKind.CONNECT_KIND.ETHERNET)
            {
                nRecvCurSize = ((Client)scaleConnect).m_nRecvCurSize;
                arrTempRecvBuffer = ((Client)scaleConnect).m_arrRecvBuffer;
            }
            else if (scaleConnect.GetKind() == (int)KConnectKind.CONNECT_KIND.SERIAL)
            {
                nRecvCurSize = ((Port)scaleConnect).m_nRecvCurSize;
                arrTempRecvBuffer = ((Port)scaleConnect).m_arrRecvBuffer;
            }

            if (arrTempRecvBuffer[0] == 'G' && arrTempRecvBuffer[1] == 'X')
            {
                btELData = CHECKSUM.GetBccSum(arrTempRecvBuffer, 2, nRecvCurSize - 4);
                if ((arrTempRecvBuffer[nRecvCurSize - 2] & 0xFF) == btELData)
                {
                    //성공
                    nCommState = (int) KScale.COMM_STATE.COMPLE;
                    label.nNo = 1;
                }
                else
                {
                    nCommState = (int)KScale.COMM_STATE.RS_ERR_SUM;
                    label.nNo = 0;
                    nResult = (int)RESULT_STATE.SUCCESS;
                }
            }
            else//fail
            {
                UInt16 nLength = 0;
                Int32 size = 0;
                nLength = Convert.ToUInt16(BitConverter.ToUInt16(arrTempRecvBuffer, 7));
                if (nLength == 5)
                {
                    size = arrTempRecvBuffer[14];
                }
                else
                {
                    size = (int)RESULT_STATE.PACKET_ERR;
                }

                // Same code mapping as the download parser: 0x99 to -89, 0x95 to -95, 0xFE to
                // RS_ERR_SUM, any other byte passed through unchanged as a positive value.
                switch (size)
                {
                    case 0x99:
                        nCommState = -89;
                        break;

                    case 0x95:
                        nCommState = -95;
                        break;

                    case 0xFE:
                        nCommState = (int)KScale.COMM_STATE.RS_ERR_SUM;
                        break;

                    default:
                        nCommState = size;
                        break;
                }
                label.nNo = 0;
                nResult = (int)RESULT_STATE.SUCCESS;
            }
            return label;
        }
        /// <summary>
        /// 수신된 Buffer가 Device에서 수신한 Buffer가 맞는지? 체크 리턴값 1=완전한 패킷
        /// </summary>
        /// <param name="btRecvBuffer"></param>
        /// <param name="nRecvSize"></param>
        /// <param name="scaleConnect"></param>
        /// <returns></returns>
        private int CheckRecvPacket(byte[] btRecvBuffer, int nRecvSize, ref Zaldetor.IConnect scaleConnect)
        {
            // Accumulates chunks in the connection's m_arrRecvBuffer, tracking the fill in
            // m_nRecvCurSize and the full packet size in m_nRecvExpectSize. Both are written back
            // to the connection, so the next call continues where this one stopped. It returns
            // SUCCESS once the fill reaches the expected size, PARSING_FAIL after a reset for
            // overflow or a bad first byte, and PROCEEDING_GET_PACTET while more bytes are needed.
            int nRet = (int)RESULT_STATE.PROCEEDING_GET_PACTET;

            int nRecvCurSize = 0;
            int nRecvExpectSize = 0;
            int nWorkType = 0;
            byte[] arrTempRecvBuffer = null;
            if (scaleConnect.GetKind() == (int)KConnectKind.CONNECT_KIND.ETHERNET)
            {
                nRecvCurSize = ((Client)scaleConnect).m_nRecvCurSize;
                nRecvExpectSize = ((Client)scaleConnect).m_nRecvExpectSize;
                nWorkType = ((Client)scaleConnect).WorkType;
                arrTempRecvBuffer = ((Client)scaleConnect).m_arrRecvBuffer;
            }
            else if (scaleConnect.GetKind() == (int)KConnectKind.CONNECT_KIND.SERIAL)
            {
                nRecvCurSize = ((Port)scaleConnect).m_nRecvCurSize;
                nRecvExpectSize = ((Port)scaleConnect).m_nRecvExpectSize;
                nWorkType = ((Port)scaleConnect).WorkType;
                arrTempRecvBuffer = ((Port)scaleConnect).m_arrRecvBuffer;
            }

            // The fixed header before any payload is 2 + 4 + 1 + 2 + 1 = 10 bytes. The expected
            // size is worked out only once more than 10 bytes are held, so the length field at
            // offset 7 has already arrived.
            int nMinimumOfPacketSize = (m_nSizeOfByte * 2) +       /* header */
                                       (m_nSizeOfUInt32) +       /* unit no */
                                       m_nSizeOfByte +           /* "," */
                                       m_nSizeOfUInt16 +         /* length */
                                       m_nSizeOfByte;            /* ":" */

            if (nRecvSize > 0)
            {
                int nAppendAt = (nRecvCurSize > 0) ? nRecvCurSize : 0;
                // A chunk that claims more bytes than its own array holds, or that would not fit
                // in the room left after the current fill, clears the buffer and both counters and
                // fails, so the next chunk starts a fresh packet. E.g. if the buffer is 1024 bytes
                // long and holds 1000, a 30-byte chunk is refused.
                if (nRecvSize > btRecvBuffer.Length ||
                    nRecvSize > arrTempRecvBuffer.Length - nAppendAt)
                {
                    Array.Clear(arrTempRecvBuffer, 0, arrTempRecvBuffer.Length);
                    if (scaleConnect.GetKind() == (int)KConnectKind.CONNECT_KIND.ETHERNET)
                    {
                        ((Client)scaleConnect).m_nRecvCurSize = 0;
                        ((Client)scaleConnect).m_nRecvExpectSize = 0;
                    }
                    else if (scaleConnect.GetKind() == (int)KConnectKind.CONNECT_KIND.SERIAL)
                    {
                        ((Port)scaleConnect).m_nRecvCurSize = 0;
                        ((Port)scaleConnect).m_nRecvExpectSize = 0;
                    }

                    return (int)RESULT_STATE.PARSING_FAIL;
                }
            }

            // When bytes are already held, the chunk is appended; otherwise it starts a new
            // packet, and the buffer is cleared first to drop leftovers from an earlier reply. A
            // chunk size of zero or less changes nothing and reports PROCEEDING_GET_PACTET.
            if (nRecvCurSize > 0 && nRecvSize > 0)
            {
                Array.Copy(btRecvBuffer, 0, arrTempRecvBuffer, nRecvCurSize, nRecvSize);
                nRecvCurSize += nRecvSize;
            }
            else if (nRecvSize > 0)
            {
                Array.Clear(arrTempRecvBuffer, 0, arrTempRecvBuffer.Length);
                Array.Copy(btRecvBuffer, 0, arrTempRecvBuffer, 0, nRecvSize);
                nRecvCurSize = nRecvSize;
            }
            else
            {
                return nRet;
            }


            if (scaleConnect.GetKind() == (int)KConnectKind.CONNECT_KIND.ETHERNET)
            {
                ((Client)scaleConnect).m_nRecvCurSize = nRecvCurSize;
            }
            else if (scaleConnect.GetKind() == (int)KConnectKind.CONNECT_KIND.SERIAL)
            {
                ((Port)scaleConnect).m_nRecvCurSize = nRecvCurSize;
            }


            // The expected size is computed once per packet, while it is still 0; later chunks
            // only add to the fill.
            if (nRecvExpectSize == 0 && nRecvCurSize > nMinimumOfPacketSize)
            {
                // Work types 2000, 2001 and 2002 expect replies starting with 'W' or 'N', and
                // every other work type expects 'G' or 'N'. Any other first byte discards the
                // buffer and counters and fails parsing.
                if (nWorkType == 2000 ||
                    nWorkType == 2001 ||
                nWorkType == 2002)
                {
                    if (arrTempRecvBuffer[0] != 'W' && arrTempRecvBuffer[0] != 'N')
                    {//PACKET_ERR
                        if (scaleConnect.GetKind() == (int)KConnectKind.CONNECT_KIND.ETHERNET)
                        {
                            Array.Clear(arrTempRecvBuffer, 0, arrTempRecvBuffer.Length);
                            ((Client)scaleConnect).m_nRecvCurSize = 0;
                            ((Client)scaleConnect).m_nRecvExpectSize = 0;
                        }
                        else if (scaleConnect.GetKind() == (int)KConnectKind.CONNECT_KIND.SERIAL)
                        {
                            Array.Clear(arrTempRecvBuffer, 0, arrTempRecvBuffer.Length);
                            ((Port)scaleConnect).m_nRecvCurSize = 0;
                            ((Port)scaleConnect).m_nRecvExpectSize = 0;
                        }

                        return (int)RESULT_STATE.PARSING_FAIL;
                    }
                }
                else
                {
                    if (arrTempRecvBuffer[0] != 'G' && arrTempRecvBuffer[0] != 'N')
                    {//PACKET_ERR
                        if (scaleConnect.GetKind() == (int)KConnectKind.CONNECT_KIND.ETHERNET)
                        {
                            Array.Clear(arrTempRecvBuffer, 0, arrTempRecvBuffer.Length);
                            ((Client)scaleConnect).m_nRecvCurSize = 0;
                            ((Client)scaleConnect).m_nRecvExpectSize = 0;
                        }
                        else if (scaleConnect.GetKind() == (int)KConnectKind.CONNECT_KIND.SERIAL)
                        {
                            Array.Clear(arrTempRecvBuffer, 0, arrTempRecvBuffer.Length);
                            ((Port)scaleConnect).m_nRecvCurSize = 0;
                            ((Port)scaleConnect).m_nRecvExpectSize = 0;
                        }

                        return (int)RESULT_STATE.PARSING_FAIL;
                    }


                }

                int nNormalCheckSum = 3;
                UInt16 nLength = 0;
                // Only the byte at offset 7 is taken as the length; the byte at offset 8 is not
                // read here.
                nLength = Convert.ToUInt16(arrTempRecvBuffer[7]);
                if (nWorkType == 2000 ||
                    nWorkType == 2001 ||
                nWorkType == 2002)
                {
                    if ((arrTempRecvBuffer[0] == 'W') && (arrTempRecvBuffer[1] == 'X'))
                    {
                        // A "WX" reply longer than 24 declares 24 as its expected size. Otherwise
                        // it expects its length + 13 bytes.
                        if (nLength > 24)
                        {
                            nRecvExpectSize = 24;
                        }
                        else
                        {
                            // E.g. a length of 24 gives 24 + 10 + 3 = 37 bytes: the 10-byte
                            // header, the 24-byte payload, ':', the checksum and the CR.
                            nRecvExpectSize = nLength + 10 + nNormalCheckSum;
                        }
                    }
                    else
                    {
                        // This sum also comes to length + 13 (2 + 4 + 1 + 1 + 1 + 3 + 1), so a
                        // reply declaring length 5, such as an error reply, is expected to be 18
                        // bytes long.
                        nRecvExpectSize = nLength + m_nSizeOfUInt16 /* length */
                                                  + m_nSizeOfUInt32 /* PicNo */
                                                  + m_nSizeOfByte /* ":" */
                                                  + m_nSizeOfByte /* sub_routine  */
                                                  + m_nSizeOfByte /* ":" */
                                                  + nNormalCheckSum + 1;
                    }
                }
                else
                {
                    nRecvExpectSize = nLength + m_nSizeOfUInt16 /* length */
                                              + m_nSizeOfUInt32 /* PicNo */
                                              + m_nSizeOfByte /* ":" */
                                              + m_nSizeOfByte /* sub_routine  */
                                              + m_nSizeOfByte /* ":" */
                                              + nNormalCheckSum + 1;
                }
                // Stored on the connection so that later calls skip this computation and only
                // compare the growing fill against it.
                if (scaleConnect.GetKind() == (int)KConnectKind.CONNECT_KIND.ETHERNET)
                {
                    ((Client)scaleConnect).m_nRecvExpectSize = nRecvExpectSize;
                }
                else if (scaleConnect.GetKind() == (int)KConnectKind.CONNECT_KIND.SERIAL)
                {
                    ((Port)scaleConnect).m_nRecvExpectSize = nRecvExpectSize;
                }
            }
            // SUCCESS requires a nonzero expected size; while it is still 0, which holds as long
            // as 10 bytes or fewer have arrived, the result stays PROCEEDING_GET_PACTET. This
            // method does not reset the counters on success.
            if (nRecvCurSize >= nRecvExpectSize && nRecvExpectSize > 0)
            {
                nRet = (int)RESULT_STATE.SUCCESS;                
            }
            return nRet;
        }
    }
}
