/*
 * Builds and parses the byte packets that write, read back and delete records on a device over an
 * Ethernet or serial connection. Each record holds serving text fields and seventeen 16-bit
 * values. MakePacket and RecvPacket read the connection's work type and hand off to one builder or
 * interpreter per operation. Each builder fills a 4096-byte scratch buffer field by field, appends
 * a checksum byte and a carriage return (13), and returns a copy trimmed to the bytes written.
 * Incoming bytes first go through CheckRecvPacket, which reassembles fragments in the connection's
 * own receive buffer and counters, so that state persists between calls. Only once it reports a
 * complete packet do the interpreters decode the reply into a data object and a communication
 * state code.
 */
using System;
using System.Text;
using Zaldetor;
using static Zaldetor.Scale.Data;
using static Zaldetor.Scale.Data.Structure;
using Zaldetor.Ethernet;

using Zaldetor.Scale;

namespace Cl5kJr
{
    /// <summary>
    /// Holds no per-transfer state of its own. Receive progress lives in the connection object
    /// passed to every call, so one instance can serve any connection.
    /// </summary>
    internal class Nutrition
    {
        private const int m_nSizeOfByte = sizeof(byte);
        /// <summary>
        /// Step used to advance the read offset over each 16-bit field when a record reply is
        /// decoded.
        /// </summary>
        private const int m_nSizeOfUInt16 = sizeof(UInt16);
        private const int m_nSizeOfUInt32 = sizeof(UInt32);

        private int UserLevel;
        public Nutrition(int nUserLevel)
        {
            UserLevel = nUserLevel;
        }



        /// <summary>
        /// Returns the request bytes for the connection's current work type, or null when the work
        /// type matches none of the three cases. In that null case nResult is left as the caller
        /// passed it. On success the builders set nResult to SEND_EVENT.NOTIFY.
        /// </summary>
        public byte[] MakePacket(int nLanguage, IConnect scaleConnect, IData sendData, ref int nResult)
        {
            byte[] btResult = null;
            int nWorkType = 0;
            // Only Ethernet clients and serial ports carry a work type. Any other connection kind
            // leaves it at 0, and that is handled like any other unmatched value.
            if (scaleConnect.GetKind() == (int)CONNECTION.ETHERNET)
                nWorkType = (scaleConnect as Zaldetor.Ethernet.Client).WorkType;
            else if (scaleConnect.GetKind() == (int)CONNECTION.SERIAL)
                nWorkType = (scaleConnect as Zaldetor.Serial.Port).WorkType;

            switch (nWorkType)
            {
                case (int)WORK_TYPE.DOWNLOAD:
                    btResult = this.Make4Download(nLanguage, scaleConnect, sendData, ref nResult);
                    break;
                // The record number must be filled in before the packet is built, because
                // Make4Upload copies nNo straight into the request.
                case (int)WORK_TYPE.UPLOAD_ALL:
                    // get next upload number and SET
                    SetNextUploadNo(scaleConnect, ref sendData);
                    // create packet
                    btResult = this.Make4Upload(nLanguage, scaleConnect, sendData, ref nResult);
                    break;
                case (int)WORK_TYPE.DELETE_ONE:
                    btResult = this.Make4DeleteOne(nLanguage, scaleConnect, sendData, ref nResult);
                    break;
                default:
                    break;
            }

            return btResult;
        }

        /// <summary>
        /// Feeds the received chunk to the interpreter for the current work type. It returns that
        /// interpreter's data object, or null for an unmatched work type. nResult and nCommState
        /// come back through the ref parameters.
        /// </summary>
        public IData RecvPacket(int nLanguage, byte[] btRecvBuffer, int nRecvSize, ref IConnect scaleConnect, ref int nResult, ref int nCommState)
        {
            IData recvData = null;
            int nWorkType = 0;
            if (scaleConnect.GetKind() == (int)CONNECTION.ETHERNET)
                nWorkType = (scaleConnect as Zaldetor.Ethernet.Client).WorkType;
            else if (scaleConnect.GetKind() == (int)CONNECTION.SERIAL)
                nWorkType = (scaleConnect as Zaldetor.Serial.Port).WorkType;

            switch (nWorkType)
            {
                case (int)WORK_TYPE.DOWNLOAD:
                    recvData = this.Interprete4Dowlnoad(nLanguage, btRecvBuffer, nRecvSize, ref scaleConnect, ref nResult, ref nCommState);
                    break;
                case (int)WORK_TYPE.UPLOAD_ALL:
                    recvData = this.Interprete4Upload(nLanguage, btRecvBuffer, nRecvSize, ref scaleConnect, ref nResult, ref nCommState);
                    // After a read-all reply the state is rewritten. A reply flagged as holding no
                    // record (-99) becomes SEND_SUCESS, and an ordinary successful record becomes
                    // -101. Every other state passes through unchanged.
                    nCommState = ChangeStateForUploadAll(nCommState);
                    break;
                case (int)WORK_TYPE.DELETE_ONE:
                    recvData = this.Interprete4DeleteOne(nLanguage, btRecvBuffer, nRecvSize, ref scaleConnect, ref nResult, ref nCommState);
                    break;
                default:
                    break;
            }

            return recvData;
        }

        /// <summary>
        /// Requests the record after the ones already sent in this multi-send run. For example, a
        /// CountOnMultiSend of 0 asks for record 1, and 4 asks for record 5. The object that
        /// sendData refers to is changed in place. The UInt16 cast is unchecked, so a count of
        /// 65535 wraps to 0.
        /// </summary>
        private void SetNextUploadNo(IConnect scaleConnect, ref IData sendData)
        {
            int nCountOnMultiSend = 0;

            if (scaleConnect.GetKind() == (int)CONNECTION.ETHERNET)
                nCountOnMultiSend = (scaleConnect as Zaldetor.Ethernet.Client).CountOnMultiSend;
            else if (scaleConnect.GetKind() == (int)CONNECTION.SERIAL)
                nCountOnMultiSend = (scaleConnect as Zaldetor.Serial.Port).CountOnMultiSend;

            ((Zaldetor.Scale.Data.Structure.Nutrition)sendData).nNo = (UInt16)(nCountOnMultiSend + 1);

        }
        /// <summary>
        /// Maps only two inputs: -99 becomes SEND_SUCESS, and SEND_SUCESS becomes -101. Any other
        /// state is returned as it came in.
        /// </summary>
        private int ChangeStateForUploadAll(int nCommState)
        {
            int nResult = nCommState;

            switch (nCommState)
            {
                case -99:
                    nResult = (int)LAST_EVENT.SEND_SUCESS;
                    break;
                case (int)LAST_EVENT.SEND_SUCESS:
                    nResult = -101;
                    break;
                default:
                    break;
            }
            return nResult;
        }


        /// <summary>
        /// Builds the write request for one record. The layout is: 'W','C', a 4-byte zero, ',', a
        /// 2-byte length, ':', then 76 data bytes, ':', the checksum and 13. The data bytes are the
        /// 4-byte record number, the 2-byte type, a 20-byte and a 10-byte text field, three 2-byte
        /// serving values and seventeen 2-byte values. The packet is 89 bytes in all.
        /// </summary>
        public byte[] Make4Download(int nLanguage, IConnect scaleConnect, IData sendData, ref int nResult)
        {
            byte[] btResult = null;
            byte[] btTemp = null;

            byte[] btSendPacket = new byte[4096];

            UInt32 uiNecNPNo = 0;
            UInt16 usLength = 0;
            UInt32 uiCategory = 0;
            int nSize = 0, j = 0;
            int nOffset = 0;

            Zaldetor.Scale.Data.Structure.Nutrition Nutrition = (Zaldetor.Scale.Data.Structure.Nutrition)sendData;
            uiNecNPNo = Nutrition.nNo;
            // A record number of 0 is rejected before any byte is written. The method then returns
            // null with nResult set to NUTR_ERROR_NO_ZERO.
            if (Nutrition.nNo < 1)
            {
                nResult = (int)ERROR.NUTR_ERROR_NO_ZERO;
                return btResult;
            }

            // BitConverter.GetBytes(char) yields two bytes, and only the first is copied. The same
            // pattern produces every single-character marker below.
            Buffer.BlockCopy(BitConverter.GetBytes('W'), 0, btSendPacket, nOffset, 1);
            nOffset += 1;

            Buffer.BlockCopy(BitConverter.GetBytes('C'), 0, btSendPacket, nOffset, 1);
            nOffset += 1;

            ////////////////////////////////////////////////////////////////////////////////        
            // nec no
            uiCategory = 0;
            // These four bytes are always zero in a write request. The record number goes in the
            // data section instead.
            nSize = sizeof(UInt32);
            Buffer.BlockCopy(BitConverter.GetBytes(uiCategory), 0, btSendPacket, nOffset, nSize);
            nOffset += nSize;

            ////////////////////////////////////////////////////////////////////////////////        
            //comment1
            Buffer.BlockCopy(BitConverter.GetBytes(','), 0, btSendPacket, nOffset, 1);
            nOffset += 1;

            ////////////////////////////////////////////////////////////////////////////////        
            // length
            usLength = 76;
            nSize = sizeof(UInt16);
            // 76 is the size of the data section that follows the ':' at offset 9: 4 + 2 + 20 + 10
            // + 2 + 2 + 2 + 17 × 2 = 76. Adding or removing a field requires changing this value
            // and the receive-side expectations together.
            Buffer.BlockCopy(BitConverter.GetBytes(usLength), 0, btSendPacket, nOffset, nSize);
            nOffset += nSize;


            ////////////////////////////////////////////////////////////////////////////////        
            //comment2
            Buffer.BlockCopy(BitConverter.GetBytes(':'), 0, btSendPacket, nOffset, 1);
            nOffset += 1;

            ////////////////////////////////////////////////////////////////////////////////        
            // n/p no
            nSize = sizeof(UInt32);
            // The record number lands at offset 10. This is the same offset Interprete4Upload
            // reads it back from.
            Buffer.BlockCopy(BitConverter.GetBytes(uiNecNPNo), 0, btSendPacket, nOffset, nSize);
            nOffset += nSize;

            // 자료구분
            uiCategory = Nutrition.nType;
            // uiCategory is a UInt32, so GetBytes yields four bytes, but only the first two are
            // copied into this 2-byte field. Every later 2-byte field is written the same way.
            nSize = sizeof(UInt16);
            Buffer.BlockCopy(BitConverter.GetBytes(uiCategory), 0, btSendPacket, nOffset, nSize);
            nOffset += nSize;

            // Serving Size
            if (btTemp != null)
            {
                Array.Clear(btTemp, 0, btTemp.Length);
                btTemp = null;
            }

            // Fixed 20-byte field at offset 16. Longer encoded text is cut to 20 bytes. Shorter or
            // null text leaves the remaining bytes zero, because the scratch buffer is freshly
            // allocated. The offset always advances by 20, whatever the length of the text.
            nSize = 20;
            if (null != Nutrition.strServingSize)
            {
                btTemp = Language.GetBufferAsCodePage(Nutrition.strServingSize, nLanguage);
                if (btTemp.Length > nSize)
                    Buffer.BlockCopy(btTemp, 0, btSendPacket, nOffset, nSize);
                else
                    Buffer.BlockCopy(btTemp, 0, btSendPacket, nOffset, btTemp.Length);
            }
            nOffset += nSize;

            // Serving comment1
            if (btTemp != null)
            {
                // Clears and drops the previous encoded text before the next field reuses the
                // variable.
                Array.Clear(btTemp, 0, btTemp.Length);
                btTemp = null;
            }
            // Fixed 10-byte field at offset 36, truncated or zero-padded in the same way as the
            // 20-byte field.
            nSize = 10;
            if (null != Nutrition.strServingPer)
            {
                btTemp = Language.GetBufferAsCodePage(Nutrition.strServingPer, nLanguage);
                if (btTemp.Length > nSize)
                    Buffer.BlockCopy(btTemp, 0, btSendPacket, nOffset, nSize);
                else
                    Buffer.BlockCopy(btTemp, 0, btSendPacket, nOffset, btTemp.Length);
            }
            nOffset += nSize;

            // Serving unit
            uiCategory = Nutrition.nServingUnit;
            nSize = sizeof(UInt16);
            Buffer.BlockCopy(BitConverter.GetBytes(uiCategory), 0, btSendPacket, nOffset, nSize);
            nOffset += nSize;

            //Serving size
            uiCategory = Nutrition.nServingSize;
            nSize = sizeof(UInt16);
            Buffer.BlockCopy(BitConverter.GetBytes(uiCategory), 0, btSendPacket, nOffset, nSize);
            nOffset += nSize;

            // Base size
            uiCategory = Nutrition.nBaseSize;
            nSize = sizeof(UInt16);
            Buffer.BlockCopy(BitConverter.GetBytes(uiCategory), 0, btSendPacket, nOffset, nSize);
            nOffset += nSize;

            // Nutrition
            uiCategory = Nutrition.arrValue[0];
            // The seventeen values occupy offsets 52 to 85, in array order. arrValue must hold at
            // least 17 entries.
            nSize = sizeof(UInt16);
            Buffer.BlockCopy(BitConverter.GetBytes(uiCategory), 0, btSendPacket, nOffset, nSize);
            nOffset += nSize;

            uiCategory = Nutrition.arrValue[1];
            nSize = sizeof(UInt16);
            Buffer.BlockCopy(BitConverter.GetBytes(uiCategory), 0, btSendPacket, nOffset, nSize);
            nOffset += nSize;

            uiCategory = Nutrition.arrValue[2];
            nSize = sizeof(UInt16);
            Buffer.BlockCopy(BitConverter.GetBytes(uiCategory), 0, btSendPacket, nOffset, nSize);
            nOffset += nSize;

            uiCategory = Nutrition.arrValue[3];
            nSize = sizeof(UInt16);
            Buffer.BlockCopy(BitConverter.GetBytes(uiCategory), 0, btSendPacket, nOffset, nSize);
            nOffset += nSize;

            uiCategory = Nutrition.arrValue[4];
            nSize = sizeof(UInt16);
            Buffer.BlockCopy(BitConverter.GetBytes(uiCategory), 0, btSendPacket, nOffset, nSize);
            nOffset += nSize;

            uiCategory = Nutrition.arrValue[5];
            nSize = sizeof(UInt16);
            Buffer.BlockCopy(BitConverter.GetBytes(uiCategory), 0, btSendPacket, nOffset, nSize);
            nOffset += nSize;

            uiCategory = Nutrition.arrValue[6];
            nSize = sizeof(UInt16);
            Buffer.BlockCopy(BitConverter.GetBytes(uiCategory), 0, btSendPacket, nOffset, nSize);
            nOffset += nSize;

            uiCategory = Nutrition.arrValue[7];
            nSize = sizeof(UInt16);
            Buffer.BlockCopy(BitConverter.GetBytes(uiCategory), 0, btSendPacket, nOffset, nSize);
            nOffset += nSize;

            uiCategory = Nutrition.arrValue[8];
            nSize = sizeof(UInt16);
            Buffer.BlockCopy(BitConverter.GetBytes(uiCategory), 0, btSendPacket, nOffset, nSize);
            nOffset += nSize;

            uiCategory = Nutrition.arrValue[9];
            nSize = sizeof(UInt16);
            Buffer.BlockCopy(BitConverter.GetBytes(uiCategory), 0, btSendPacket, nOffset, nSize);
            nOffset += nSize;

            uiCategory = Nutrition.arrValue[10];
            nSize = sizeof(UInt16);
            Buffer.BlockCopy(BitConverter.GetBytes(uiCategory), 0, btSendPacket, nOffset, nSize);
            nOffset += nSize;

            uiCategory = Nutrition.arrValue[11];
            nSize = sizeof(UInt16);
            Buffer.BlockCopy(BitConverter.GetBytes(uiCategory), 0, btSendPacket, nOffset, nSize);
            nOffset += nSize;

            uiCategory = Nutrition.arrValue[12];
            nSize = sizeof(UInt16);
            Buffer.BlockCopy(BitConverter.GetBytes(uiCategory), 0, btSendPacket, nOffset, nSize);
            nOffset += nSize;

            uiCategory = Nutrition.arrValue[13];
            nSize = sizeof(UInt16);
            Buffer.BlockCopy(BitConverter.GetBytes(uiCategory), 0, btSendPacket, nOffset, nSize);
            nOffset += nSize;

            uiCategory = Nutrition.arrValue[14];
            nSize = sizeof(UInt16);
            Buffer.BlockCopy(BitConverter.GetBytes(uiCategory), 0, btSendPacket, nOffset, nSize);
            nOffset += nSize;

            uiCategory = Nutrition.arrValue[15];
            nSize = sizeof(UInt16);
            Buffer.BlockCopy(BitConverter.GetBytes(uiCategory), 0, btSendPacket, nOffset, nSize);
            nOffset += nSize;

            uiCategory = Nutrition.arrValue[16];
            nSize = sizeof(UInt16);
            Buffer.BlockCopy(BitConverter.GetBytes(uiCategory), 0, btSendPacket, nOffset, nSize);
            nOffset += nSize;

            ////////////////////////////////////////////////////////////////////////////////
            Buffer.BlockCopy(BitConverter.GetBytes(':'), 0, btSendPacket, nOffset, 1);
            // Closing ':' at offset 86, which brings nOffset to 87.
            nOffset += 1;

            // set Cum
            j = nOffset;
            // The checksum is computed from offset 2 onward, with the current offset (87) as the
            // third argument. It is stored at offset 87, and the terminator 13 at offset 88.
            btSendPacket[nOffset] = CHECKSUM.GetBccSum(btSendPacket, 2, j);
            nOffset += 1;

            // etx
            btSendPacket[nOffset] = 13;
            nOffset += 1;

            // Result
            if (btResult == null)
                btResult = new byte[nOffset];

            // Only the bytes written are returned (89 for this packet), not the whole 4096-byte
            // scratch buffer.
            Buffer.BlockCopy(btSendPacket, 0, btResult, 0, nOffset);

            ////////////////////////////////////////////////////////////////////////////////
            // set Send data
            nResult = (int)SEND_EVENT.NOTIFY;

            return btResult;
        }



        /// <summary>
        /// Builds the read request for the record number already placed in nNo. The layout is:
        /// 'R','C', a 4-byte zero, ',', length 4, ':', the 4-byte record number, ':', the checksum
        /// and 13, for 17 bytes. No zero-number check is made here.
        /// </summary>
        public byte[] Make4Upload(int nLanguage, IConnect scaleConnect, IData sendData, ref int nResult)
        {
            byte[] btResult = null;
            byte[] btSendPacket = new byte[4096];

            UInt32 uiNecNPNo = 0;
            UInt16 usLength = 0;
            int nOffset = 0;

            Zaldetor.Scale.Data.Structure.Nutrition Nutrition = (Zaldetor.Scale.Data.Structure.Nutrition)sendData;

            Buffer.BlockCopy(BitConverter.GetBytes('R'), 0, btSendPacket, nOffset, 1);
            nOffset += 1;

            Buffer.BlockCopy(BitConverter.GetBytes('C'), 0, btSendPacket, nOffset, 1);
            nOffset += 1;

            //nec no
            uiNecNPNo = 0;

            int nSize = sizeof(UInt32);
            Buffer.BlockCopy(BitConverter.GetBytes(uiNecNPNo), 0, btSendPacket, nOffset, nSize);
            nOffset += nSize;

            //comment1
            Buffer.BlockCopy(BitConverter.GetBytes(','), 0, btSendPacket, nOffset, 1);
            nOffset += 1;

            // length
            usLength = 4;
            // The length counts only the 4-byte record number.
            Buffer.BlockCopy(BitConverter.GetBytes(usLength), 0, btSendPacket, nOffset, sizeof(UInt16));
            nOffset += sizeof(UInt16);

            //comment2
            Buffer.BlockCopy(BitConverter.GetBytes(':'), 0, btSendPacket, nOffset, 1);
            nOffset += 1;

            // n/p no
            uiNecNPNo = Nutrition.nNo;
            // The record number sits at offsets 10 to 13, followed by ':' at 14.
            Buffer.BlockCopy(BitConverter.GetBytes(uiNecNPNo), 0, btSendPacket, nOffset, sizeof(UInt32));
            nOffset += sizeof(UInt32);

            //comment3
            Buffer.BlockCopy(BitConverter.GetBytes(':'), 0, btSendPacket, nOffset, 1);
            nOffset += 1;

            // set Cum
            int j = nOffset;
            // Here the third checksum argument is the offset minus 2 (15 − 2 = 13). The delete
            // builder instead passes the offset itself. The checksum byte is at offset 15.
            btSendPacket[nOffset] = CHECKSUM.GetBccSum(btSendPacket, 2, j - 2);
            nOffset += 1;

            // etx
            btSendPacket[nOffset] = 13;
            nOffset += 1;

            // Result
            if (btResult == null)
                btResult = new byte[nOffset];

            Buffer.BlockCopy(btSendPacket, 0, btResult, 0, nOffset);

            ////////////////////////////////////////////////////////////////////////////////
            // set Send data
            if (btResult.Length > 0)
                nResult = (int)SEND_EVENT.NOTIFY;
            else
                nResult = (int)SEND_EVENT.ERROR;

            return btResult;
        }


        /// <summary>
        /// Builds the delete request for one record. Its layout matches the read request, apart
        /// from the leading 'W'. The packet is 17 bytes, and a record number of 0 is rejected as in
        /// Make4Download.
        /// </summary>
        public byte[] Make4DeleteOne(int nLanguage, IConnect scaleConnect, IData sendData, ref int nResult)
        {
            byte[] btResult = null;
            byte[] btSendPacket = new byte[4096];

            int nPosition = 0;
            int nOffset = 0;
            int nSize;
            UInt16 usLength = 0;
            UInt32 uiNecNPNo = 0;

            Zaldetor.Scale.Data.Structure.Nutrition Nutrition = (Zaldetor.Scale.Data.Structure.Nutrition)sendData;
            if (Nutrition.nNo < 1)
            {
                nResult = (int)ERROR.NUTR_ERROR_NO_ZERO;
                return btResult;
            }
            uiNecNPNo = Nutrition.nNo;

            Buffer.BlockCopy(BitConverter.GetBytes('W'), 0, btSendPacket, nOffset, 1);
            nOffset += 1;

            Buffer.BlockCopy(BitConverter.GetBytes('C'), 0, btSendPacket, nOffset, 1);
            nOffset += 1;

            ////////////////////////////////////////////////////////////////////////////////        
            // nec no
            nPosition = 0;
            nSize = sizeof(UInt32);
            // An int is four bytes, so all four are copied, giving the same zero field the other
            // builders write.
            Buffer.BlockCopy(BitConverter.GetBytes(nPosition), 0, btSendPacket, nOffset, nSize);
            nOffset += nSize;

            ////////////////////////////////////////////////////////////////////////////////        
            //comment1
            Buffer.BlockCopy(BitConverter.GetBytes(','), 0, btSendPacket, nOffset, 1);
            nOffset += 1;

            ////////////////////////////////////////////////////////////////////////////////        
            // length
            usLength = 4;
            nSize = sizeof(UInt16);
            Buffer.BlockCopy(BitConverter.GetBytes(usLength), 0, btSendPacket, nOffset, nSize);
            nOffset += nSize;


            ////////////////////////////////////////////////////////////////////////////////        
            //comment2
            Buffer.BlockCopy(BitConverter.GetBytes(':'), 0, btSendPacket, nOffset, 1);
            nOffset += 1;

            ////////////////////////////////////////////////////////////////////////////////        
            // n/p no
            nSize = sizeof(UInt32);
            Buffer.BlockCopy(BitConverter.GetBytes(uiNecNPNo), 0, btSendPacket, nOffset, nSize);
            nOffset += nSize;


            ////////////////////////////////////////////////////////////////////////////////
            Buffer.BlockCopy(BitConverter.GetBytes(':'), 0, btSendPacket, nOffset, 1);
            nOffset += 1;

            // set Cum
            int j = nOffset;
            // The checksum call receives the offset (15) unreduced, and the result is stored at
            // offset 15.
            btSendPacket[nOffset] = CHECKSUM.GetBccSum(btSendPacket, 2, j);
            nOffset += 1;

            // etx
            btSendPacket[nOffset] = 13;
            nOffset += 1;

            // Result
            if (btResult == null)
                btResult = new byte[nOffset];

            Buffer.BlockCopy(btSendPacket, 0, btResult, 0, nOffset);

            ////////////////////////////////////////////////////////////////////////////////
            // set Send data
            nResult = (int)SEND_EVENT.NOTIFY;

            return btResult;
        }

        /// <summary>
        /// Turns a write reply into a state code. A 'G','C' reply with a matching checksum gives
        /// SEND_SUCESS and nNo 1. A checksum mismatch gives CHECKSUM_ERROR and nNo 0. Any other
        /// complete reply is handled as a refusal. The returned object only reports the outcome
        /// through nNo and carries no record data.
        /// </summary>
        public IData Interprete4Dowlnoad(int nLanguage, byte[] btNowBuffer, int nNowSize, ref IConnect scaleConnect, ref int nResult, ref int nCommState)
        {
            Zaldetor.Scale.Data.Structure.Nutrition NutritionResponse = new Zaldetor.Scale.Data.Structure.Nutrition();
            byte bchecksum;
            byte[] btRecvPacket = null;
            int nRecvSize = 0;

            // An empty or null chunk gives RECV_ERROR_RETRY without touching the receive buffer.
            // nResult is left unchanged.
            if (btNowBuffer == null || nNowSize == 0)
            {
                nCommState = (int)LAST_EVENT.RECV_ERROR_RETRY;
                NutritionResponse.nNo = (UInt32)0;
                return NutritionResponse;
            }

            // CheckRecvPacket appends the chunk to the connection's buffer. Until it reports a
            // complete packet, the method returns a blank object and leaves nCommState alone, so
            // the caller can wait for more bytes.
            nResult = this.CheckRecvPacket(btNowBuffer, nNowSize, ref scaleConnect);

            if (nResult != (int)RESULT.NOTIFY_PACKET)
            {
                return NutritionResponse;
            }

            // From here on the method works on the reassembled buffer and its total size, not on
            // the chunk passed in.
            if (scaleConnect.GetKind() == (int)CONNECTION.ETHERNET)
            {
                nRecvSize = (scaleConnect as Zaldetor.Ethernet.Client).m_nRecvCurSize;
                btRecvPacket = (scaleConnect as Zaldetor.Ethernet.Client).m_arrRecvBuffer;
            }
            else if (scaleConnect.GetKind() == (int)CONNECTION.SERIAL)
            {
                nRecvSize = (scaleConnect as Zaldetor.Serial.Port).m_nRecvCurSize;
                btRecvPacket = (scaleConnect as Zaldetor.Serial.Port).m_arrRecvBuffer;
            }

            // ACK 인식
            if (btRecvPacket[0] == 'G' && btRecvPacket[1] == 'C')
            {
                // The checksum is computed from offset 2, with the third argument set to total
                // size minus 4. It is compared with the second-to-last byte, the one just before
                // the final terminator.
                bchecksum = CHECKSUM.GetBccSum(btRecvPacket, 2, nRecvSize - 4);
                // get checksum
                if ((btRecvPacket[nRecvSize - 2] & 0xff) == bchecksum)
                {
                    nCommState = (int)LAST_EVENT.SEND_SUCESS;
                    NutritionResponse.nNo = 1;
                }
                else
                {
                    nCommState = (int)LAST_EVENT.CHECKSUM_ERROR;
                    NutritionResponse.nNo = 0;
                    nResult = (int)RESULT.NOTIFY_PACKET;
                }
                return NutritionResponse;
            }
            else
            {
                UInt16 usCategory = 0;
                // cat index 7,8
                usCategory = BitConverter.ToUInt16(btRecvPacket, 7);

                // NAK 인식(Category == 로 간주하여 처리)
                int nValue;
                // A refusal carries its error code in byte 14 only when the 16-bit field at
                // offsets 7 and 8 equals CATEGORY_CODE_ERROR. Otherwise RECV_ERROR_NAK is used as
                // the code.
                if (usCategory == (int)PACKET_CATEGORY.CATEGORY_CODE_ERROR)
                    nValue = btRecvPacket[14];
                else
                    nValue = (int)LAST_EVENT.RECV_ERROR_NAK;

                // The error code is mapped to a state: CATEGORY_UPLOAD_NO_MORE_MESSAGE gives -89,
                // CATEGORY_UPLOAD_MEMORY_EMPTY gives -95, and 254 gives CHECKSUM_ERROR. Any other
                // value becomes the state as it is. For example, a byte-14 code of 7 yields state
                // 7.
                switch (nValue)
                {
                    case (int)PACKET_CATEGORY.CATEGORY_UPLOAD_NO_MORE_MESSAGE:  // 153
                        nCommState = -89;
                        break;
                    case (int)PACKET_CATEGORY.CATEGORY_UPLOAD_MEMORY_EMPTY:  // 149
                        nCommState = -95;
                        break;
                    case 254:
                        nCommState = (int)LAST_EVENT.CHECKSUM_ERROR;
                        break;
                    default:
                        nCommState = nValue;
                        break;
                }

                // Every refusal reports nNo 0 and NOTIFY_PACKET, so the caller can tell it apart
                // from the ack.
                NutritionResponse.nNo = (UInt32)0;
                nResult = (int)RESULT.NOTIFY_PACKET;
            }

            return NutritionResponse;
        }



        /// <summary>
        /// Decodes a read reply into a record. It is used for each step of the read-all sequence
        /// that MakePacket drives by record number.
        /// </summary>
        public IData Interprete4Upload(int nLanguage, byte[] btNowBuffer, int nNowSize, ref IConnect scaleConnect, ref int nResult, ref int nCommState)
        {
            IData sendData = null;
            Zaldetor.Scale.Data.Structure.Nutrition NutritionResponse = null;
            byte[] btComment = null;
            byte[] btRecvPacket = null;
            byte bchecksum;
            UInt32 uiNo = 0;
            UInt16 usCategory = 0;
            int nRecvSize = 0;

            // Unlike the write and delete interpreters, there is no empty-chunk check here. The
            // empty case is left to CheckRecvPacket, which then does not report a complete packet.
            nResult = this.CheckRecvPacket(btNowBuffer, nNowSize, ref scaleConnect);

            if (nResult != (int)RESULT.NOTIFY_PACKET)
                return NutritionResponse;

            if (scaleConnect.GetKind() == (int)CONNECTION.ETHERNET)
            {
                nRecvSize = (scaleConnect as Zaldetor.Ethernet.Client).m_nRecvCurSize;
                btRecvPacket = (scaleConnect as Zaldetor.Ethernet.Client).m_arrRecvBuffer;

                // The record that was sent (the first element of the connection's backed-up send
                // data) is reused as the result.
                sendData = (scaleConnect as Zaldetor.Ethernet.Client).BackupSendData.arrData[0];
            }
            else if (scaleConnect.GetKind() == (int)CONNECTION.SERIAL)
            {
                nRecvSize = (scaleConnect as Zaldetor.Serial.Port).m_nRecvCurSize;
                btRecvPacket = (scaleConnect as Zaldetor.Serial.Port).m_arrRecvBuffer;

                sendData = (scaleConnect as Zaldetor.Serial.Port).BackupSendData.arrData[0];
            }
            // The record decoded below overwrites the same object that carried the request,
            // including its nNo.
            NutritionResponse = (Zaldetor.Scale.Data.Structure.Nutrition)sendData;

            int nOffset = 0;
            // Only a reply whose first byte is 'W' carries record data. Any other first byte is
            // handled as a refusal.
            if (btRecvPacket[0] == 'W')
            {
                usCategory = BitConverter.ToUInt16(btRecvPacket, 7);

                // get checksum
                bchecksum = CHECKSUM.GetBccSum(btRecvPacket, 2, nRecvSize - 4);
                // The checksum is checked the same way as for acks. A match sets SEND_SUCESS even
                // before the second byte is checked.
                if ((btRecvPacket[nRecvSize - 2] & 0xff) == bchecksum)
                {
                    nCommState = (int)LAST_EVENT.SEND_SUCESS;
                    // When the second byte is not 'C', the state stays SEND_SUCESS and the object
                    // keeps its request values.
                    if (btRecvPacket[1] == 'C')
                    {
                        // get no
                        uiNo = BitConverter.ToUInt32(btRecvPacket, 10);
                        // Convert.ToUInt16 throws OverflowException if the received 32-bit number
                        // exceeds 65535.
                        NutritionResponse.nNo = Convert.ToUInt16(uiNo);

                        // Offset 14 is where the write request places the type field. From here
                        // the decoding mirrors Make4Download field by field.
                        nOffset = 14;


                        // cat
                        NutritionResponse.nType = BitConverter.ToUInt16(btRecvPacket, nOffset);
                        nOffset += m_nSizeOfUInt16;

                        // Serving Size
                        btComment = new byte[20];
                        // The 20-byte text field is copied out whole, padding included, and the
                        // decode call is left to handle any trailing zero bytes.
                        Array.Copy(btRecvPacket, nOffset, btComment, 0, 20);
                        // Decoded with the same language selection that was used to encode it when
                        // writing.
                        NutritionResponse.strServingSize = Language.GetUnicodStringOfBuffer(btComment, nLanguage, -1);
                        nOffset += 20;

                        // Serving comment
                        btComment = new byte[10];
                        Array.Copy(btRecvPacket, nOffset, btComment, 0, 10);
                        NutritionResponse.strServingPer = Zaldetor.Scale.Language.GetUnicodStringOfBuffer(btComment, nLanguage, -1);
                        nOffset += 10;

                        // Serving unit
                        NutritionResponse.nServingUnit = BitConverter.ToUInt16(btRecvPacket, nOffset);
                        nOffset += m_nSizeOfUInt16;

                        // Serving size
                        NutritionResponse.nServingSize = BitConverter.ToUInt16(btRecvPacket, nOffset);
                        nOffset += m_nSizeOfUInt16;

                        // Base size
                        NutritionResponse.nBaseSize = BitConverter.ToUInt16(btRecvPacket, nOffset);
                        nOffset += m_nSizeOfUInt16;

                        // Nutrition
                        NutritionResponse.arrValue[0] = BitConverter.ToUInt16(btRecvPacket, nOffset);
                        nOffset += m_nSizeOfUInt16;

                        NutritionResponse.arrValue[1] = BitConverter.ToUInt16(btRecvPacket, nOffset);
                        nOffset += m_nSizeOfUInt16;

                        NutritionResponse.arrValue[2] = BitConverter.ToUInt16(btRecvPacket, nOffset);
                        nOffset += m_nSizeOfUInt16;

                        NutritionResponse.arrValue[3] = BitConverter.ToUInt16(btRecvPacket, nOffset);
                        nOffset += m_nSizeOfUInt16;

                        NutritionResponse.arrValue[4] = BitConverter.ToUInt16(btRecvPacket, nOffset);
                        nOffset += m_nSizeOfUInt16;

                        NutritionResponse.arrValue[5] = BitConverter.ToUInt16(btRecvPacket, nOffset);
                        nOffset += m_nSizeOfUInt16;

                        NutritionResponse.arrValue[6] = BitConverter.ToUInt16(btRecvPacket, nOffset);
                        nOffset += m_nSizeOfUInt16;

                        NutritionResponse.arrValue[7] = BitConverter.ToUInt16(btRecvPacket, nOffset);
                        nOffset += m_nSizeOfUInt16;

                        NutritionResponse.arrValue[8] = BitConverter.ToUInt16(btRecvPacket, nOffset);
                        nOffset += m_nSizeOfUInt16;

                        NutritionResponse.arrValue[9] = BitConverter.ToUInt16(btRecvPacket, nOffset);
                        nOffset += m_nSizeOfUInt16;

                        NutritionResponse.arrValue[10] = BitConverter.ToUInt16(btRecvPacket, nOffset);
                        nOffset += m_nSizeOfUInt16;

                        NutritionResponse.arrValue[11] = BitConverter.ToUInt16(btRecvPacket, nOffset);
                        nOffset += m_nSizeOfUInt16;

                        NutritionResponse.arrValue[12] = BitConverter.ToUInt16(btRecvPacket, nOffset);
                        nOffset += m_nSizeOfUInt16;

                        NutritionResponse.arrValue[13] = BitConverter.ToUInt16(btRecvPacket, nOffset);
                        nOffset += m_nSizeOfUInt16;

                        NutritionResponse.arrValue[14] = BitConverter.ToUInt16(btRecvPacket, nOffset);
                        nOffset += m_nSizeOfUInt16;

                        NutritionResponse.arrValue[15] = BitConverter.ToUInt16(btRecvPacket, nOffset);
                        nOffset += m_nSizeOfUInt16;

                        NutritionResponse.arrValue[16] = BitConverter.ToUInt16(btRecvPacket, nOffset);
                        // After the seventeenth value the offset is 86. Then nNo 0 turns the state
                        // into -99, which RecvPacket maps to SEND_SUCESS, and nNo 0xFFFF turns it
                        // into -95.
                        nOffset += m_nSizeOfUInt16;

                        // result이 0이면 메모리에 아무 자료도 없는 상태이다.

                        if (NutritionResponse.nNo == 0x0)
                            nCommState = -99;
                        else if (NutritionResponse.nNo == 0xffff)
                            nCommState = -95;
                    }
                }
                else
                {
                    // On a checksum mismatch, the object still holds the request values.
                    nCommState = (int)LAST_EVENT.CHECKSUM_ERROR;
                    nResult = (int)RESULT.NOTIFY_PACKET;
                }
            }
            else
            {
                // cat index 7,8
                usCategory = BitConverter.ToUInt16(btRecvPacket, 7);

                // NAK 인식
                if (usCategory == (int)PACKET_CATEGORY.CATEGORY_CODE_ERROR)
                    nCommState = (int)(-btRecvPacket[14]);
                else
                    nCommState = (int)LAST_EVENT.RECV_ERROR_NAK;

                // In this path the state is the negated byte-14 code, for example 153 becomes
                // -153. It is not mapped as in the write and delete interpreters. nNo is then
                // cleared.
                NutritionResponse.nNo = (UInt32)0;
                nResult = (int)RESULT.NOTIFY_PACKET;
            }

            return NutritionResponse;
        }


        /// <summary>
        /// Decodes the reply to a delete request. The ack, checksum and refusal handling is the
        /// same as in Interprete4Dowlnoad, including its error-code mapping and the use of nNo 1 or
        /// 0 as the outcome.
        /// </summary>
        public IData Interprete4DeleteOne(int nLanguage, byte[] btNowBuffer, int nNowSize, ref IConnect scaleConnect, ref int nResult, ref int nCommState)
        {
            Zaldetor.Scale.Data.Structure.Nutrition NutritionResponse = new Zaldetor.Scale.Data.Structure.Nutrition();
            byte bchecksum;
            byte[] btRecvPacket = null;
            int nRecvSize = 0;

            if (btNowBuffer == null || nNowSize == 0)
            {
                nCommState = (int)LAST_EVENT.RECV_ERROR_RETRY;
                NutritionResponse.nNo = (UInt32)0;
                return NutritionResponse;
            }

            nResult = this.CheckRecvPacket(btNowBuffer, nNowSize, ref scaleConnect);

            if (nResult != (int)RESULT.NOTIFY_PACKET)
            {
                return NutritionResponse;
            }

            if (scaleConnect.GetKind() == (int)CONNECTION.ETHERNET)
            {
                nRecvSize = (scaleConnect as Zaldetor.Ethernet.Client).m_nRecvCurSize;
                btRecvPacket = (scaleConnect as Zaldetor.Ethernet.Client).m_arrRecvBuffer;
            }
            else if (scaleConnect.GetKind() == (int)CONNECTION.SERIAL)
            {
                nRecvSize = (scaleConnect as Zaldetor.Serial.Port).m_nRecvCurSize;
                btRecvPacket = (scaleConnect as Zaldetor.Serial.Port).m_arrRecvBuffer;
            }

            // ACK 인식
            if (btRecvPacket[0] == 'G' && btRecvPacket[1] == 'C')
            {
                // The checksum spans from offset 2, with size minus 4 as the third argument, and
                // is compared with the byte before the terminator.
                bchecksum = CHECKSUM.GetBccSum(btRecvPacket, 2, nRecvSize - 4);
                // get checksum
                if ((btRecvPacket[nRecvSize - 2] & 0xff) == bchecksum)
                {
                    nCommState = (int)LAST_EVENT.SEND_SUCESS;
                    NutritionResponse.nNo = 1;
                }
                else
                {
                    nCommState = (int)LAST_EVENT.CHECKSUM_ERROR;
                    NutritionResponse.nNo = 0;
                    nResult = (int)RESULT.NOTIFY_PACKET;
                }
                return NutritionResponse;
            }
            else
            {
                UInt16 usCategory = 0;
                // cat index 7,8
                usCategory = BitConverter.ToUInt16(btRecvPacket, 7);

                // NAK 인식(Category == 로 간주하여 처리)
                int nValue;
                if (usCategory == (int)PACKET_CATEGORY.CATEGORY_CODE_ERROR)
                    nValue = btRecvPacket[14];
                else
                    nValue = (int)LAST_EVENT.RECV_ERROR_NAK;

                // 153 maps to -89, 149 to -95 and 254 to CHECKSUM_ERROR. Any other code is passed
                // through as the state.
                switch (nValue)
                {
                    case (int)PACKET_CATEGORY.CATEGORY_UPLOAD_NO_MORE_MESSAGE:  // 153
                        nCommState = -89;
                        break;
                    case (int)PACKET_CATEGORY.CATEGORY_UPLOAD_MEMORY_EMPTY:  // 149
                        nCommState = -95;
                        break;
                    case 254:
                        nCommState = (int)LAST_EVENT.CHECKSUM_ERROR;
                        break;
                    default:
                        nCommState = nValue;
                        break;
                }

                NutritionResponse.nNo = (UInt32)0;
                nResult = (int)RESULT.NOTIFY_PACKET;
            }

            return NutritionResponse;
        }
        /// <summary>
        /// Reassembles a reply across calls using the connection's receive buffer, its current size
        /// and its expected size. It returns NOTIFY_PACKET once the current size reaches a known
        /// expected size. It returns 0 when it discards the buffer, and 8 while it is still
        /// waiting. Once a packet completes, this method does not reset the counters itself.
        /// </summary>
        private int CheckRecvPacket(byte[] btRecvBuffer, int nRecvSize, ref IConnect scaleConnect)
        {
            // 8 is the "not yet complete" result. It is returned for an empty chunk and while too
            // few bytes have arrived.
            int nResult = 8;
            int nRecvCurSize = 0;
            int nRecvExpectSize = 0;
            int nWorkType = 0;
            byte[] btRecvPacket = null;

            if (scaleConnect.GetKind() == (int)CONNECTION.ETHERNET)
            {
                nRecvCurSize = (scaleConnect as Zaldetor.Ethernet.Client).m_nRecvCurSize;
                nRecvExpectSize = (scaleConnect as Zaldetor.Ethernet.Client).m_nRecvExpectSize;
                nWorkType = (scaleConnect as Zaldetor.Ethernet.Client).WorkType;
                btRecvPacket = (scaleConnect as Zaldetor.Ethernet.Client).m_arrRecvBuffer;
            }
            else if (scaleConnect.GetKind() == (int)CONNECTION.SERIAL)
            {
                nRecvCurSize = (scaleConnect as Zaldetor.Serial.Port).m_nRecvCurSize;
                nRecvExpectSize = (scaleConnect as Zaldetor.Serial.Port).m_nRecvExpectSize;
                nWorkType = (scaleConnect as Zaldetor.Serial.Port).WorkType;
                btRecvPacket = (scaleConnect as Zaldetor.Serial.Port).m_arrRecvBuffer;
            }

            // A non-empty chunk that cannot be copied safely causes the whole partial packet to be
            // discarded. This covers a null array, a stated size larger than the array, a current
            // size out of range, or a chunk that would not fit after the current data. For
            // example, with a 1024-byte buffer holding 1000 bytes, a 30-byte chunk is rejected.
            if (nRecvSize > 0 && (btRecvBuffer == null || nRecvSize > btRecvBuffer.Length
                || nRecvCurSize < 0 || nRecvCurSize > btRecvPacket.Length || nRecvSize > btRecvPacket.Length - nRecvCurSize))
            {
                if (scaleConnect.GetKind() == (int)CONNECTION.ETHERNET)
                {
                    Array.Clear(btRecvPacket, 0, btRecvPacket.Length);
                    (scaleConnect as Zaldetor.Ethernet.Client).m_nRecvCurSize = 0;
                    (scaleConnect as Zaldetor.Ethernet.Client).m_nRecvExpectSize = 0;
                }
                else if (scaleConnect.GetKind() == (int)CONNECTION.SERIAL)
                {
                    Array.Clear(btRecvPacket, 0, btRecvPacket.Length);
                    (scaleConnect as Zaldetor.Serial.Port).m_nRecvCurSize = 0;
                    (scaleConnect as Zaldetor.Serial.Port).m_nRecvExpectSize = 0;
                }
                // Both counters are zeroed and the buffer is cleared, so the next chunk starts a
                // new packet.
                return 0;
            }

            // When a partial packet is present, the chunk is appended after it.
            if (nRecvCurSize > 0 && nRecvSize > 0)
            {
                Array.Copy(btRecvBuffer, 0, btRecvPacket, nRecvCurSize, nRecvSize);
                nRecvCurSize += nRecvSize;
            }
            else if (nRecvSize > 0)
            {
                // With nothing buffered, the chunk starts a new packet. Clearing first leaves no
                // stale bytes after it.
                Array.Clear(btRecvPacket, 0, btRecvPacket.Length);
                Array.Copy(btRecvBuffer, 0, btRecvPacket, 0, nRecvSize);
                nRecvCurSize = nRecvSize;
            }
            else
                return nResult;

            // The new size is written back to the connection so the next call appends at the right
            // place.
            if (scaleConnect.GetKind() == (int)CONNECTION.ETHERNET)
                (scaleConnect as Zaldetor.Ethernet.Client).m_nRecvCurSize = nRecvCurSize;
            else if (scaleConnect.GetKind() == (int)CONNECTION.SERIAL)
                (scaleConnect as Zaldetor.Serial.Port).m_nRecvCurSize = nRecvCurSize;

            ////////////////////////////////////////////////////////////////////////////////
            // data verify
            if (nRecvExpectSize == 0 && nRecvCurSize > 10)
            {
                // The header is checked only once more than 10 bytes are present and no expected
                // size has been set yet. For the weight and read-all work types the first byte
                // must be 'W' or 'N'; for all others it must be 'G' or 'N'. Any other first byte
                // discards the buffer.
                if (nWorkType == (int)WORK_TYPE.IMMEDIATE_WEIGHT || nWorkType == (int)WORK_TYPE.STABLE_WEIGHT || nWorkType == (int)WORK_TYPE.UPLOAD_ALL)
                {
                    if (btRecvPacket[0] != 'W' && btRecvPacket[0] != 'N')
                    {
                        if (scaleConnect.GetKind() == (int)CONNECTION.ETHERNET)
                        {
                            Array.Clear(btRecvPacket, 0, btRecvPacket.Length);
                            (scaleConnect as Zaldetor.Ethernet.Client).m_nRecvCurSize = 0;
                            (scaleConnect as Zaldetor.Ethernet.Client).m_nRecvExpectSize = 0;
                        }
                        else if (scaleConnect.GetKind() == (int)CONNECTION.SERIAL)
                        {
                            Array.Clear(btRecvPacket, 0, btRecvPacket.Length);
                            (scaleConnect as Zaldetor.Serial.Port).m_nRecvCurSize = 0;
                            (scaleConnect as Zaldetor.Serial.Port).m_nRecvExpectSize = 0;
                        }
                        return 0;
                    }
                }
                else
                {
                    if (btRecvPacket[0] != 'G' && btRecvPacket[0] != 'N')
                    {
                        if (scaleConnect.GetKind() == (int)CONNECTION.ETHERNET)
                        {
                            Array.Clear(btRecvPacket, 0, btRecvPacket.Length);
                            (scaleConnect as Zaldetor.Ethernet.Client).m_nRecvCurSize = 0;
                            (scaleConnect as Zaldetor.Ethernet.Client).m_nRecvExpectSize = 0;
                        }
                        else if (scaleConnect.GetKind() == (int)CONNECTION.SERIAL)
                        {
                            Array.Clear(btRecvPacket, 0, btRecvPacket.Length);
                            (scaleConnect as Zaldetor.Serial.Port).m_nRecvCurSize = 0;
                            (scaleConnect as Zaldetor.Serial.Port).m_nRecvExpectSize = 0;
                        }
                        return 0;
                    }
                }

                // Three trailing bytes are added to the ten header bytes when the total size is
                // worked out.
                int nCheckSum = 3;
                UInt16 usLength = 0;
                // index addr = 7,8
                usLength = Convert.ToUInt16(btRecvPacket[7]);

                // Only the byte at offset 7 is read as the length. The expected total is that
                // length plus 13; for example, a length of 4 gives 17 bytes, and 76 gives 89. A
                // 'W','C' reply during these work types is capped at 76 when the length byte
                // exceeds 76.
                if (nWorkType == (int)WORK_TYPE.IMMEDIATE_WEIGHT || nWorkType == (int)WORK_TYPE.STABLE_WEIGHT || nWorkType == (int)WORK_TYPE.UPLOAD_ALL)
                {
                    if (btRecvPacket[0] == 'W' && btRecvPacket[1] == 'C')
                    {
                        // For 'W','C' data, a length above 76 caps the expectation at 76.
                        // Otherwise it expects its length + 13 bytes.
                        if (usLength > 76)
                            nRecvExpectSize = 76; //적어도 받아야 하는 길이 76
                        else
                            nRecvExpectSize = (usLength + 10 + nCheckSum);
                    }
                    else
                        nRecvExpectSize = (usLength + 10 + nCheckSum);
                }
                else
                    nRecvExpectSize = (usLength + 10 + nCheckSum);

                // The expected size is stored once on the connection and not recomputed until the
                // counters are reset.
                if (scaleConnect.GetKind() == (int)CONNECTION.ETHERNET)
                    (scaleConnect as Zaldetor.Ethernet.Client).m_nRecvExpectSize = nRecvExpectSize;
                else if (scaleConnect.GetKind() == (int)CONNECTION.SERIAL)
                    (scaleConnect as Zaldetor.Serial.Port).m_nRecvExpectSize = nRecvExpectSize;
            }

            // With fewer than 11 bytes received, the expected size is still 0, so the packet
            // cannot be reported as complete.
            if (nRecvCurSize >= nRecvExpectSize && nRecvExpectSize > 0)
            {
                nResult = (int)RESULT.NOTIFY_PACKET;
            }

            return nResult;
        }

    }
}
