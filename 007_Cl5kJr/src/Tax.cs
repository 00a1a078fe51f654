/*
 * Builds and parses the byte packets that download, read back (upload) and delete a single tax
 * record, meaning its number, type and value, over either an Ethernet client or a serial port
 * connection. MakePacket and RecvPacket read the connection's WorkType (1000 download, 2002
 * upload, 5000 delete-one) and dispatch to the matching Make4 or Interprete4 method; any other
 * work type or connection kind yields null. Each received chunk first goes through
 * CheckRecvPacket, which appends it to the connection's own receive buffer and counters. The
 * Interprete methods then parse that accumulated buffer rather than the chunk they were handed.
 * Results come back through ref parameters: nResult carries 1 for built or complete, 0 for a
 * reset, 8 while bytes are missing and -1003 for a refused record, and nCommState carries the
 * protocol status.
 */
using System;
using System.Text;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using System.IO.Ports;
using System.Timers;

namespace Cl5kJr
{
    /// <summary>
    /// Keeps no per-packet state of its own; all receive progress lives on the connection passed
    /// in, in m_arrRecvBuffer, m_nRecvCurSize and m_nRecvExpectSize.
    /// </summary>
    class Tax
    {
        private const int m_nSizeOfByte = 1;
        private const int m_nSizeOfUInt16 = 2;
        private const int m_nSizeOfUInt32 = 4;

        private int UserLevel;

        public Tax(int nUserLevel)
        {
            UserLevel = nUserLevel;
        }
        
        /// <summary>
        /// Picks the builder from the connection's WorkType, read by casting on GetKind() (1
        /// Ethernet client, 2 serial port). A kind other than 1 or 2 leaves the work type at 0. A
        /// work type outside 1000, 2002 and 5000 returns null with nResult unchanged, so callers
        /// need to check for null as well as nResult.
        /// </summary>
        public byte[] MakePacket(int nLanguage, Zaldetor.IConnect scaleConnect, Zaldetor.Scale.Data.IData sendData, ref int nResult)
        {
            byte[] arrayByte = null;
            int workType = 0;

            if (scaleConnect.GetKind() == 1)
            {
                workType = ((Zaldetor.Ethernet.Client)scaleConnect).WorkType;
            }
            else if (scaleConnect.GetKind() == 2)
            {
                workType = ((Zaldetor.Serial.Port)scaleConnect).WorkType;
            }

            switch (workType)
            {
                case 1000:
                    arrayByte = Make4Download(nLanguage, scaleConnect, sendData, ref nResult);
                    break;

                case 2002:
                    // The upload record number is overwritten before building, so any nNo the
                    // caller put in sendData is ignored: with CountOnMultiSend 0 the packet asks
                    // for record 1, and with 4 it asks for record 5.
                    SetNextUploadNo(scaleConnect, ref sendData);
                    arrayByte = Make4Upload(nLanguage, scaleConnect, sendData, ref nResult);
                    break;

                case 5000:
                    arrayByte = Make4DeleteOne(nLanguage, scaleConnect, sendData, ref nResult);
                    break;
            }

            return arrayByte;
        }

        /// <summary>
        /// Dispatches a received chunk to the parser for the connection's WorkType; an unknown kind
        /// or work type returns null and leaves nResult and nCommState as passed in. The connection
        /// goes by ref because the parsers update its receive buffer and counters.
        /// </summary>
        public Zaldetor.Scale.Data.IData RecvPacket(int nLanguage, byte[] btRecvBuffer, int nRecvSize, ref Zaldetor.IConnect scaleConnect, ref int nResult, ref int nCommState)
        {
            Zaldetor.Scale.Data.IData recvData = null;
            int workType = 0;

            if (scaleConnect.GetKind() == 1)
            {
                workType = ((Zaldetor.Ethernet.Client)scaleConnect).WorkType;
            }
            else if (scaleConnect.GetKind() == 2)
            {
                workType = ((Zaldetor.Serial.Port)scaleConnect).WorkType;
            }

            switch (workType)
            {
                case 1000:
                    recvData = Interprete4Dowlnoad(nLanguage, btRecvBuffer, nRecvSize, ref scaleConnect, ref nResult, ref nCommState);
                    break;

                case 2002:
                    recvData = Interprete4Upload(nLanguage, btRecvBuffer, nRecvSize, ref scaleConnect, ref nResult, ref nCommState);
                    // The upload state is remapped only after parsing, so the parser's own -99 and
                    // 1 never reach the caller unchanged.
                    nCommState = ChangeStateForUploadAll(nCommState);
                    break;

                case 5000:
                    recvData = Interprete4DeleteOne(nLanguage, btRecvBuffer, nRecvSize, ref scaleConnect, ref nResult, ref nCommState);
                    break;
            }

            return recvData;
        }

        /// <summary>
        /// The record is modified in place through the cast, which throws InvalidCastException if
        /// sendData is not a Structure.Tax. The UInt16 cast is unchecked by default, so a count of
        /// 65535 wraps the number to 0.
        /// </summary>
        private void SetNextUploadNo(Zaldetor.IConnect scaleConnect, ref Zaldetor.Scale.Data.IData sendData)
        {
            int countOnMultiSend = 0;

            if (scaleConnect.GetKind() == 1)
            {
                countOnMultiSend = ((Zaldetor.Ethernet.Client)scaleConnect).CountOnMultiSend;
            }
            else if (scaleConnect.GetKind() == 2)
            {
                countOnMultiSend = ((Zaldetor.Serial.Port)scaleConnect).CountOnMultiSend;
            }

            ((Zaldetor.Scale.Data.Structure.Tax)sendData).nNo = (UInt16)(countOnMultiSend + 1);
        }

        /// <summary>
        /// Translates the parsed upload state: -99 (the reply's record number field was 0) becomes
        /// 1, and 1 (checksum passed) becomes -101. Every other state, such as -95, -254 or -84,
        /// passes through. The switch applies one mapping only, so -99 ends as 1 and not as -101.
        /// </summary>
        private int ChangeStateForUploadAll(int nCommState)
        {
            int nRetCommState = nCommState;

            switch (nCommState)
            {
                case -99:
                    nRetCommState = 1;
                    break;

                case 1:
                    nRetCommState = -101;
                    break;
            }

            return nRetCommState;
        }


        /// <summary>
        /// Serialises the record's nNo, nType and nValue into the layout the offset comments show.
        /// With 1-, 2- and 4-byte DkPacket sizes, that is 21 bytes of header, data and closing
        /// marker, then a checksum byte and a terminator, 23 bytes in all. A record number of 0 is
        /// refused with nResult -1003 and a null return.
        /// </summary>
        public byte[] Make4Download(int nLanguage, Zaldetor.IConnect scaleConnect, Zaldetor.Scale.Data.IData sendData, ref int nResult)
        {
            byte[] arrayByte = null;
            // Scratch space only; just the first nCurSize bytes are copied into the returned
            // array, so this size merely bounds the packet length.
            byte[] arrayPacketBuffer = new byte[4096];
            uint nNo = 0;
            UInt16 nType = 0;
            UInt16 nChecksum = 0;
            uint nValue = 0;
            int nSize = 0;
            int nCurSize = 0;

            Zaldetor.Scale.Data.Structure.Tax TaxList = (Zaldetor.Scale.Data.Structure.Tax)sendData;

            // Widened to uint so the number is written as a four-byte field at offsets 10-13.
            nNo = TaxList.nNo;

            if (TaxList.nNo < 1)
            {
                nResult = -1003;
                return arrayByte;
            }

            // 0 - 1 : Command
            Buffer.BlockCopy(BitConverter.GetBytes(Zaldetor.DkPacket.commandW), 0, arrayPacketBuffer, nCurSize, Zaldetor.DkPacket.size_byte);
            nCurSize += Zaldetor.DkPacket.size_byte;
            Buffer.BlockCopy(BitConverter.GetBytes(Zaldetor.DkPacket.commandt), 0, arrayPacketBuffer, nCurSize, Zaldetor.DkPacket.size_byte);
            nCurSize += Zaldetor.DkPacket.size_byte;

            // 2 - 5 : Key
            nValue = 0;
            nSize = Zaldetor.DkPacket.size_uint32;
            Buffer.BlockCopy(BitConverter.GetBytes(nValue), 0, arrayPacketBuffer, nCurSize, nSize);
            nCurSize += nSize;

            // 6 : ,
            Buffer.BlockCopy(BitConverter.GetBytes(Zaldetor.DkPacket.divide), 0, arrayPacketBuffer, nCurSize, Zaldetor.DkPacket.size_byte);
            nCurSize += Zaldetor.DkPacket.size_byte;

            // 7 - 8 : String Length
            nChecksum = 10;
            nSize = Zaldetor.DkPacket.size_uint16;
            Buffer.BlockCopy(BitConverter.GetBytes(nChecksum), 0, arrayPacketBuffer, nCurSize, nSize);
            nCurSize += nSize;

            // 9 : :
            Buffer.BlockCopy(BitConverter.GetBytes(Zaldetor.DkPacket.start_of_data), 0, arrayPacketBuffer, nCurSize, Zaldetor.DkPacket.size_byte);
            nCurSize += Zaldetor.DkPacket.size_byte;

            // 10 - 13 : TaxList.nNo
            nSize = Zaldetor.DkPacket.size_uint32;
            Buffer.BlockCopy(BitConverter.GetBytes(nNo), 0, arrayPacketBuffer, nCurSize, nSize);
            nCurSize += nSize;

            // 14 - 15 : TaxList.nType
            nType = TaxList.nType;
            nSize = Zaldetor.DkPacket.size_uint16;
            Buffer.BlockCopy(BitConverter.GetBytes(nType), 0, arrayPacketBuffer, nCurSize, nSize);
            nCurSize += nSize;

            // 16 - 19 : TaxList.nValue
            nValue = TaxList.nValue;
            nSize = Zaldetor.DkPacket.size_uint32;
            Buffer.BlockCopy(BitConverter.GetBytes(nValue), 0, arrayPacketBuffer, nCurSize, nSize);
            nCurSize += nSize;

            // 20 : :
            Buffer.BlockCopy(BitConverter.GetBytes(Zaldetor.DkPacket.start_of_data), 0, arrayPacketBuffer, nCurSize, Zaldetor.DkPacket.size_byte);
            nCurSize += Zaldetor.DkPacket.size_byte;

            nSize = nCurSize;

            // The checksum byte goes right after the closing marker. GetBccSum gets start offset
            // 2, which skips the two command bytes, and nSize (21 here) as its third argument.
            arrayPacketBuffer[nCurSize] = Zaldetor.CHECKSUM.GetBccSum(arrayPacketBuffer, Zaldetor.DkPacket.size_byte * 2, nSize);
            nCurSize += Zaldetor.DkPacket.size_byte;

            // cr
            arrayPacketBuffer[nCurSize] = Zaldetor.DkPacket.cr;
            nCurSize += Zaldetor.DkPacket.size_byte;


            // arrayByte is still null here, so this always allocates a copy sized exactly to the
            // packet.
            if (arrayByte == null)
            {
                arrayByte = new byte[nCurSize];
            }

            Buffer.BlockCopy(arrayPacketBuffer, 0, arrayByte, 0, nCurSize);

            nResult = 1;

            return arrayByte;
        }

        /// <summary>
        /// Builds the request for one record by number: command bytes, zero key, a length of 4,
        /// then nNo as four bytes between two start-of-data markers, then the checksum and cr. That
        /// is 17 bytes with 1-, 2- and 4-byte DkPacket sizes. Unlike the other two builders it does
        /// not refuse a number of 0; the number is whatever SetNextUploadNo just wrote.
        /// </summary>
        public byte[] Make4Upload(int nLanguage, Zaldetor.IConnect scaleConnect, Zaldetor.Scale.Data.IData sendData, ref int nResult)
        {
            byte[] arrayByte = null;
            byte[] arrayPacketBuffer = new byte[4096];
            uint nNo = 0;
            UInt16 nChecksum = 0;
            int nSize = 0;
            int nCurSize = 0;


            Zaldetor.Scale.Data.Structure.Tax Data = (Zaldetor.Scale.Data.Structure.Tax)sendData;


            // 0 - 1 : Command
            Buffer.BlockCopy(BitConverter.GetBytes(Zaldetor.DkPacket.commandR), 0, arrayPacketBuffer, nCurSize, Zaldetor.DkPacket.size_byte);
            nCurSize += Zaldetor.DkPacket.size_byte;
            Buffer.BlockCopy(BitConverter.GetBytes(Zaldetor.DkPacket.commandO), 0, arrayPacketBuffer, nCurSize, Zaldetor.DkPacket.size_byte);
            nCurSize += Zaldetor.DkPacket.size_byte;

            // 2 - 5 : Key
            nNo = 0;
            nSize = Zaldetor.DkPacket.size_uint32;
            Buffer.BlockCopy(BitConverter.GetBytes(nNo), 0, arrayPacketBuffer, nCurSize, nSize);
            nCurSize += nSize;

            // 6 : ,
            Buffer.BlockCopy(BitConverter.GetBytes(Zaldetor.DkPacket.divide), 0, arrayPacketBuffer, nCurSize, Zaldetor.DkPacket.size_byte);
            nCurSize += Zaldetor.DkPacket.size_byte;

            // 7 - 8 : String Length
            nChecksum = 4;
            nSize = Zaldetor.DkPacket.size_uint16;
            Buffer.BlockCopy(BitConverter.GetBytes(nChecksum), 0, arrayPacketBuffer, nCurSize, nSize);
            nCurSize += nSize;

            // 9 : :
            Buffer.BlockCopy(BitConverter.GetBytes(Zaldetor.DkPacket.start_of_data), 0, arrayPacketBuffer, nCurSize, Zaldetor.DkPacket.size_byte);
            nCurSize += Zaldetor.DkPacket.size_byte;

            // 10 - 13 : Data.nNo
            nNo = Data.nNo;
            nSize = Zaldetor.DkPacket.size_uint32;
            Buffer.BlockCopy(BitConverter.GetBytes(nNo), 0, arrayPacketBuffer, nCurSize, nSize);
            nCurSize += nSize;

            // 14 : :
            Buffer.BlockCopy(BitConverter.GetBytes(Zaldetor.DkPacket.start_of_data), 0, arrayPacketBuffer, nCurSize, Zaldetor.DkPacket.size_byte);
            nCurSize += Zaldetor.DkPacket.size_byte;

            nSize = nCurSize;

            // The third checksum argument here is nSize - 2, which is 13 for the 15 bytes written
            // so far; Make4Download and Make4DeleteOne pass nSize unchanged.
            arrayPacketBuffer[nCurSize] = Zaldetor.CHECKSUM.GetBccSum(arrayPacketBuffer, Zaldetor.DkPacket.size_byte * 2, nSize - 2);
            nCurSize += Zaldetor.DkPacket.size_byte;

            // cr
            arrayPacketBuffer[nCurSize] = Zaldetor.DkPacket.cr;
            nCurSize += Zaldetor.DkPacket.size_byte;


            if (arrayByte == null)
            {
                arrayByte = new byte[nCurSize];
            }

            Buffer.BlockCopy(arrayPacketBuffer, 0, arrayByte, 0, nCurSize);

            if (arrayByte.Length > 0)
            {
                nResult = 1;
            }
            else
            {
                nResult = 0;
            }

            return arrayByte;
        }

        /// <summary>
        /// Builds a packet with the same 17-byte shape as the upload request but a different
        /// command pair, carrying only the record number. Its checksum argument is nSize (15)
        /// rather than nSize - 2. A number of 0 returns null with nResult -1003.
        /// </summary>
        public byte[] Make4DeleteOne(int nLanguage, Zaldetor.IConnect scaleConnect, Zaldetor.Scale.Data.IData sendData, ref int nResult)
        {
            byte[] arrayByte = null;
            byte[] arrayPacketBuffer = new byte[4096];
            int nCurSize = 0;
            int nSize = 0;
            uint nKey = 0;
            UInt16 nChecksum = 0;
            uint nNo = 0;

            Zaldetor.Scale.Data.Structure.Tax DataList = (Zaldetor.Scale.Data.Structure.Tax)sendData;

            if (DataList.nNo < 1)
            {
                nResult = -1003;
                return arrayByte;
            }

            nNo = DataList.nNo;
            // 0 - 1 : Command
            Buffer.BlockCopy(BitConverter.GetBytes(Zaldetor.DkPacket.commandW), 0, arrayPacketBuffer, nCurSize, Zaldetor.DkPacket.size_byte);
            nCurSize += Zaldetor.DkPacket.size_byte;
            Buffer.BlockCopy(BitConverter.GetBytes(Zaldetor.DkPacket.commandO), 0, arrayPacketBuffer, nCurSize, Zaldetor.DkPacket.size_byte);
            nCurSize += Zaldetor.DkPacket.size_byte;

            // 2 - 5 : Key
            nKey = 0;
            nSize = Zaldetor.DkPacket.size_uint32;
            Buffer.BlockCopy(BitConverter.GetBytes(nKey), 0, arrayPacketBuffer, nCurSize, nSize);
            nCurSize += nSize;

            // 6 : ,
            Buffer.BlockCopy(BitConverter.GetBytes(Zaldetor.DkPacket.divide), 0, arrayPacketBuffer, nCurSize, Zaldetor.DkPacket.size_byte);
            nCurSize += Zaldetor.DkPacket.size_byte;

            // 7 - 8 : String Length
            nChecksum = 4;
            nSize = Zaldetor.DkPacket.size_uint16;
            Buffer.BlockCopy(BitConverter.GetBytes(nChecksum), 0, arrayPacketBuffer, nCurSize, nSize);
            nCurSize += nSize;

            // 9 : :
            Buffer.BlockCopy(BitConverter.GetBytes(Zaldetor.DkPacket.start_of_data), 0, arrayPacketBuffer, nCurSize, Zaldetor.DkPacket.size_byte);
            nCurSize += Zaldetor.DkPacket.size_byte;

            // 10 - 13 : DataList.nNo
            nSize = Zaldetor.DkPacket.size_uint32;
            Buffer.BlockCopy(BitConverter.GetBytes(nNo), 0, arrayPacketBuffer, nCurSize, nSize);
            nCurSize += nSize;

            // 14 : :
            Buffer.BlockCopy(BitConverter.GetBytes(Zaldetor.DkPacket.start_of_data), 0, arrayPacketBuffer, nCurSize, Zaldetor.DkPacket.size_byte);
            nCurSize += Zaldetor.DkPacket.size_byte;

            nSize = nCurSize;

            arrayPacketBuffer[nCurSize] = Zaldetor.CHECKSUM.GetBccSum(arrayPacketBuffer, Zaldetor.DkPacket.size_byte * 2, nSize);
            nCurSize += Zaldetor.DkPacket.size_byte;

            // cr
            arrayPacketBuffer[nCurSize] = Zaldetor.DkPacket.cr;
            nCurSize += Zaldetor.DkPacket.size_byte;

            if (arrayByte == null)
            {
                arrayByte = new byte[nCurSize];
            }

            Buffer.BlockCopy(arrayPacketBuffer, 0, arrayByte, 0, nCurSize);

            nResult = 1;

            return arrayByte;
        }

        /// <summary>
        /// Parses the reply to a download packet. The returned record carries no downloaded data:
        /// its nNo serves as a flag, 1 when a reply starting with commandG, commandt passes its
        /// checksum and 0 otherwise, while nCommState carries the detail.
        /// </summary>
        public Zaldetor.Scale.Data.IData Interprete4Dowlnoad(int nLanguage, byte[] btNowBuffer, int nNowSize, ref Zaldetor.IConnect scaleConnect, ref int nResult, ref int nCommState)
        {
            Zaldetor.Scale.Data.Structure.Tax TaxList = new Zaldetor.Scale.Data.Structure.Tax();

            // A null or empty chunk sets state -97 without touching nResult or the connection's
            // buffer.
            if (btNowBuffer == null || nNowSize == 0)
            {
                nCommState = -97;
                TaxList.nNo = 0;
                return TaxList;
            }
            else
            {
                // Appends the chunk on the connection. Any result but 1 (0 after a reset, 8 while
                // bytes are still missing) returns at once with nCommState unchanged, so a caller
                // keeps seeing 8 until the whole reply has arrived.
                nResult = CheckRecvPacket(btNowBuffer, nNowSize, ref scaleConnect);
                if (nResult != 1)
                {
                    return TaxList;
                }
            }

            int nRecvPos = 0;
            int nRecvSize = 0;
            byte[] arrayRecvBuffer = null;

            // The parse uses the connection's accumulated buffer and total size rather than
            // btNowBuffer, because CheckRecvPacket may have joined several chunks into one reply.
            if (scaleConnect.GetKind() == 1)
            {
                nRecvSize = ((Zaldetor.Ethernet.Client)(scaleConnect)).m_nRecvCurSize;
                arrayRecvBuffer = ((Zaldetor.Ethernet.Client)(scaleConnect)).m_arrRecvBuffer;
            }
            else if (scaleConnect.GetKind() == 2)
            {
                nRecvSize = ((Zaldetor.Serial.Port)(scaleConnect)).m_nRecvCurSize;
                arrayRecvBuffer = ((Zaldetor.Serial.Port)(scaleConnect)).m_arrRecvBuffer;
            }

            // Check Sum 검사
            if ((arrayRecvBuffer[nRecvPos] == Zaldetor.DkPacket.commandG) && (arrayRecvBuffer[nRecvPos + 1] == Zaldetor.DkPacket.commandt))
            {
                byte btCheckSum = 0;

                // The sum is taken from offset 2 with nRecvSize - 4 as the span argument and
                // compared with the byte just before the final cr. For a 23-byte reply, that is
                // the byte at index 21, with 19 passed as the span.
                btCheckSum = Zaldetor.CHECKSUM.GetBccSum(arrayRecvBuffer, Zaldetor.DkPacket.size_byte * 2, nRecvSize - 4);
                if ((arrayRecvBuffer[nRecvSize - 2] & 255) != btCheckSum)
                {
                    nCommState = -254;
                    TaxList.nNo = 0;
                    // nResult is 1 even on a checksum error, so callers tell failure from success
                    // by nCommState (-254) and the nNo flag.
                    nResult = 1;
                    return TaxList;
                }
                else
                {
                    // Checksum OK
                    nCommState = 1;
                    TaxList.nNo = 1;
                }
            }
            else
            {
                UInt16 bidSize;

                // Any other reply is handled as an error reply. The two bytes at offset 7 hold its
                // data length, and only a length of 5 leads to reading a status code from byte 14,
                // the last of the five data bytes after the marker at 9.
                bidSize = System.BitConverter.ToUInt16(arrayRecvBuffer, 7);
                int nRecvCommand;
                if (bidSize == 5)
                {
                    nRecvCommand = arrayRecvBuffer[14];
                }
                else
                {
                    nRecvCommand = -84;
                }

                // Known codes become fixed states: 153 to -89, 149 to -95 and 254 to -254. Other
                // codes pass through as the raw positive byte, so 17 stays 17. A length other than
                // 5 reaches the default branch as -84.
                switch (nRecvCommand)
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
                        nCommState = nRecvCommand;
                        break;
                }

                TaxList.nNo = 0;
                nResult = 1;
            }

            return TaxList;
        }

        /// <summary>
        /// Parses a record returned for an upload request and writes its number, type and value
        /// into the record the connection kept from the last send. It returns that same object.
        /// While CheckRecvPacket has not reported a complete packet, it returns null, since the
        /// record is fetched only afterwards.
        /// </summary>
        public Zaldetor.Scale.Data.IData Interprete4Upload(int nLanguage, byte[] btNowBuffer, int nNowSize, ref Zaldetor.IConnect scaleConnect, ref int nResult, ref int nCommState)
        {
            Zaldetor.Scale.Data.IData reciveData = null;
            Zaldetor.Scale.Data.Structure.Tax TaxList = null;
            byte btCheckSum = 0;
            uint nNo = 0;
            UInt16 bidSize = 0;

            nResult = CheckRecvPacket(btNowBuffer, nNowSize, ref scaleConnect);
            if (nResult != 1)
            {
                return TaxList;
            }

            byte[] arrayRecvBuffer = null;
            int nRecvSize = 0;

            if (scaleConnect.GetKind() == 1)
            {
                nRecvSize = ((Zaldetor.Ethernet.Client)(scaleConnect)).m_nRecvCurSize;
                arrayRecvBuffer = ((Zaldetor.Ethernet.Client)(scaleConnect)).m_arrRecvBuffer;
                // The reply is decoded into the very record that was sent, so the sent object is
                // changed in place and is what comes back; the cast below throws if that element
                // is not a Structure.Tax.
                reciveData = ((Zaldetor.Ethernet.Client)scaleConnect).BackupSendData.arrData[0];
            }
            else if (scaleConnect.GetKind() == 2)
            {
                nRecvSize = ((Zaldetor.Serial.Port)(scaleConnect)).m_nRecvCurSize;
                arrayRecvBuffer = ((Zaldetor.Serial.Port)(scaleConnect)).m_arrRecvBuffer;
                reciveData = ((Zaldetor.Serial.Port)scaleConnect).BackupSendData.arrData[0];
            }

            TaxList = (Zaldetor.Scale.Data.Structure.Tax)reciveData;
            int nRecvPos = 0;

            // Check Sum
            if (arrayRecvBuffer[nRecvPos] == Zaldetor.DkPacket.commandW)
            {
                // The number is read from offsets 10-13 before the checksum is known; it is stored
                // only if the checksum passes and the second byte is commandt.
                nNo = System.BitConverter.ToUInt32(arrayRecvBuffer, 10);
                bidSize = System.BitConverter.ToUInt16(arrayRecvBuffer, 7);

                btCheckSum = Zaldetor.CHECKSUM.GetBccSum(arrayRecvBuffer, Zaldetor.DkPacket.size_byte * 2, nRecvSize - 4);
                // On a mismatch the state is -254 and the record goes back still holding the
                // values from the send.
                if ((arrayRecvBuffer[nRecvSize - 2] & 255) != btCheckSum)
                {
                    nCommState = -254;
                    nResult = 1;
                    return TaxList;
                }
                else
                {
                    // Checksum OK
                    nCommState = 1;
                    // A reply starting with commandW but carrying a different second byte keeps
                    // state 1 and leaves the record as sent.
                    if (arrayRecvBuffer[nRecvPos + 1] == Zaldetor.DkPacket.commandt)
                    {

                        // 14-15 : type
                        TaxList.nNo = Convert.ToUInt16(nNo);
                        // The type sits at 14-15 and the value at 16-19. Convert.ToUInt16 in the
                        // assignment above throws OverflowException when the four-byte number
                        // exceeds 65535.
                        nRecvPos = 14;
                        TaxList.nType = System.BitConverter.ToUInt16(arrayRecvBuffer, nRecvPos);
                        nRecvPos += Zaldetor.DkPacket.size_uint16;

                        // Value
                        TaxList.nValue = System.BitConverter.ToUInt32(arrayRecvBuffer, nRecvPos);
                        nRecvPos += Zaldetor.DkPacket.size_uint32;

                        // Number 0 sets -99 and 65535 sets -95. RecvPacket then turns -99 into 1
                        // and a remaining 1 into -101, while -95 passes through.
                        if (TaxList.nNo == 0)
                        {
                            nCommState = -99;
                        }
                        else if (TaxList.nNo == 65535)
                        {
                            nCommState = -95;
                        }
                    }
                }
            }
            else
            {
                bidSize = System.BitConverter.ToUInt16(arrayRecvBuffer, 7);
                // With a length of 5, the status byte at 14 is negated, so 153 becomes -153 rather
                // than the -89 the other two parsers map it to; any other length gives -84.
                if (bidSize == 5)
                {
                    nCommState = -arrayRecvBuffer[14];
                }
                else
                {
                    nCommState = -84;
                }

                // The returned record is the sent one with its number zeroed; type and value keep
                // their sent values.
                TaxList.nNo = 0;
                nResult = 1;
            }

            return TaxList;
        }

        /// <summary>
        /// Parses a delete reply by the same rules as Interprete4Dowlnoad: nNo is 1 only for a
        /// commandG, commandt reply whose checksum matches, otherwise 0. The state is -97 for an
        /// empty chunk and -254 for a bad checksum, and error replies use the same status-code
        /// mapping.
        /// </summary>
        public Zaldetor.Scale.Data.IData Interprete4DeleteOne(int nLanguage, byte[] btNowBuffer, int nNowSize, ref Zaldetor.IConnect scaleConnect, ref int nResult, ref int nCommState)
        {
            Zaldetor.Scale.Data.Structure.Tax TaxList = new Zaldetor.Scale.Data.Structure.Tax();

            if (btNowBuffer == null || nNowSize == 0)
            {
                nCommState = -97;
                TaxList.nNo = 0;
                return TaxList;
            }
            else
            {
                nResult = CheckRecvPacket(btNowBuffer, nNowSize, ref scaleConnect);
                if (nResult != 1)
                {
                    return TaxList;
                }
            }

            int nRecvPos = 0;
            int nRecvSize = 0;
            byte[] arrayRecvBuffer = null;

            if (scaleConnect.GetKind() == 1)
            {
                nRecvSize = ((Zaldetor.Ethernet.Client)(scaleConnect)).m_nRecvCurSize;
                arrayRecvBuffer = ((Zaldetor.Ethernet.Client)(scaleConnect)).m_arrRecvBuffer;
            }
            else if (scaleConnect.GetKind() == 2)
            {
                nRecvSize = ((Zaldetor.Serial.Port)(scaleConnect)).m_nRecvCurSize;
                arrayRecvBuffer = ((Zaldetor.Serial.Port)(scaleConnect)).m_arrRecvBuffer;
            }

            // Check Sum 검사
            if ((arrayRecvBuffer[nRecvPos] == Zaldetor.DkPacket.commandG) && (arrayRecvBuffer[nRecvPos + 1] == Zaldetor.DkPacket.commandt))
            {
                byte btCheckSum = 0;

                // Same span as the download parser: from offset 2 with nRecvSize - 4, checked
                // against the byte before the final cr.
                btCheckSum = Zaldetor.CHECKSUM.GetBccSum(arrayRecvBuffer, Zaldetor.DkPacket.size_byte * 2, nRecvSize - 4);
                if ((arrayRecvBuffer[nRecvSize - 2] & 255) != btCheckSum)
                {
                    nCommState = -254;
                    TaxList.nNo = 0;
                    nResult = 1;
                    return TaxList;
                }
                else
                {
                    // Checksum OK
                    nCommState = 1;
                    TaxList.nNo = 1;
                }
            }
            else
            {
                UInt16 bidSize;

                bidSize = System.BitConverter.ToUInt16(arrayRecvBuffer, 7);
                int nRecvCommand;
                if (bidSize == 5)
                {
                    nRecvCommand = arrayRecvBuffer[14];
                }
                else
                {
                    nRecvCommand = -84;
                }

                // 153, 149 and 254 map to -89, -95 and -254; any other code, or -84 for a length
                // other than 5, is stored as is.
                switch (nRecvCommand)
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
                        nCommState = nRecvCommand;
                        break;
                }

                TaxList.nNo = 0;
                nResult = 1;
            }

            return TaxList;
        }

        ///////////////////////////////////////////////////////////////////////////////
        // 상태 판단 함수
        private int CheckRecvPacket(byte[] btRecvBuffer, int nRecvSize, ref Zaldetor.IConnect scaleConnect)
        {
            // Returns 8 while more bytes are needed, 0 after discarding everything received, and 1
            // once the held byte count reaches a known expected size. Starting at 8 means every
            // path that neither resets nor completes reports "waiting".
            int nRetCode = 8;
            int nRecvCurSize = 0;
            int nRecvExpectSize = 0;
            int nWorkType = 0;
            byte[] btRecvPacket = null;

            // Working copies of the counters are read here and written back later. btRecvPacket is
            // the connection's own array, so copies into it change the connection's buffer
            // directly.
            if (scaleConnect.GetKind() == 1)
            {
                nRecvCurSize = ((Zaldetor.Ethernet.Client)(scaleConnect)).m_nRecvCurSize;
                nRecvExpectSize = ((Zaldetor.Ethernet.Client)(scaleConnect)).m_nRecvExpectSize;
                nWorkType = ((Zaldetor.Ethernet.Client)(scaleConnect)).WorkType;
                btRecvPacket = ((Zaldetor.Ethernet.Client)(scaleConnect)).m_arrRecvBuffer;
            }
            else if (scaleConnect.GetKind() == 2)
            {
                nRecvCurSize = ((Zaldetor.Serial.Port)(scaleConnect)).m_nRecvCurSize;
                nRecvExpectSize = ((Zaldetor.Serial.Port)(scaleConnect)).m_nRecvExpectSize;
                nWorkType = ((Zaldetor.Serial.Port)(scaleConnect)).WorkType;
                btRecvPacket = ((Zaldetor.Serial.Port)(scaleConnect)).m_arrRecvBuffer;
            }

            if (nRecvSize > 0)
            {
                int nAppendPos = (nRecvCurSize > 0) ? nRecvCurSize : 0;

                // A chunk is refused and all held bytes discarded when either buffer is missing,
                // the chunk size exceeds its own array, or it would not fit after the bytes
                // already held. For example, with 4000 bytes held in a 4096-byte buffer, a
                // 100-byte chunk resets everything and returns 0.
                if ((btRecvBuffer == null) || (btRecvPacket == null)
                    || (nRecvSize > btRecvBuffer.Length)
                    || (nRecvSize > btRecvPacket.Length - nAppendPos))
                {
                    if (btRecvPacket != null)
                    {
                        Array.Clear(btRecvPacket, 0, btRecvPacket.Length);
                    }

                    if (scaleConnect.GetKind() == 1)
                    {
                        ((Zaldetor.Ethernet.Client)(scaleConnect)).m_nRecvCurSize = 0;
                        ((Zaldetor.Ethernet.Client)(scaleConnect)).m_nRecvExpectSize = 0;
                    }
                    else if (scaleConnect.GetKind() == 2)
                    {
                        ((Zaldetor.Serial.Port)(scaleConnect)).m_nRecvCurSize = 0;
                        ((Zaldetor.Serial.Port)(scaleConnect)).m_nRecvExpectSize = 0;
                    }
                    return 0;
                }
            }

            // A chunk continues the current packet whenever bytes are already held; only when none
            // are held is the buffer cleared and the chunk copied to offset 0. This method zeroes
            // the counters only on its reset paths, so a fresh packet starts at offset 0 only when
            // m_nRecvCurSize is 0 on entry.
            if ((nRecvCurSize > 0) && (nRecvSize > 0))
            {
                Array.Copy(btRecvBuffer, 0, btRecvPacket, nRecvCurSize, nRecvSize);
                nRecvCurSize += nRecvSize;
            }
            else if (nRecvSize > 0)
            {
                Array.Clear(btRecvPacket, 0, btRecvPacket.Length);
                Array.Copy(btRecvBuffer, 0, btRecvPacket, 0, nRecvSize);
                nRecvCurSize = nRecvSize;
            }
            else
            {
                // A zero or negative size returns 8 without touching the buffer or the counters.
                return nRetCode;
            }

            // Written back before sizing so the held count survives even when the packet is not
            // yet complete.
            if (scaleConnect.GetKind() == 1)
            {
                ((Zaldetor.Ethernet.Client)(scaleConnect)).m_nRecvCurSize = nRecvCurSize;
            }
            else if (scaleConnect.GetKind() == 2)
            {
                ((Zaldetor.Serial.Port)(scaleConnect)).m_nRecvCurSize = nRecvCurSize;
            }

            // 1 단계 packet length check
            if ((nRecvExpectSize == 0) && (nRecvCurSize > 10))
            {
                // The expected size is worked out once, when it is still 0 and more than 10 bytes
                // are in, so that the length field at 7-8 is present. Upload work types (2000,
                // 2001, 2002) need a first byte of commandW or 'N', and all others need commandG
                // or 'N'; anything else clears the buffer and returns 0.
                if ((nWorkType == 2000) || (nWorkType == 2001) || (nWorkType == 2002))
                {
                    if ((btRecvPacket[0] != Zaldetor.DkPacket.commandW) && (btRecvPacket[0] != 'N')) // Upload는 받은 데이터를 다시 보내준다.
                    {
                        if (scaleConnect.GetKind() == 1)
                        {
                            Array.Clear(btRecvPacket, 0, btRecvPacket.Length);

                            ((Zaldetor.Ethernet.Client)(scaleConnect)).m_nRecvCurSize = 0;
                            ((Zaldetor.Ethernet.Client)(scaleConnect)).m_nRecvExpectSize = 0;
                        }
                        else if (scaleConnect.GetKind() == 2)
                        {
                            Array.Clear(btRecvPacket, 0, btRecvPacket.Length);

                            ((Zaldetor.Serial.Port)(scaleConnect)).m_nRecvCurSize = 0;
                            ((Zaldetor.Serial.Port)(scaleConnect)).m_nRecvExpectSize = 0;
                        }
                        return 0;
                    }
                }
                else
                {
                    if ((btRecvPacket[0] != Zaldetor.DkPacket.commandG) && (btRecvPacket[0] != 'N'))
                    {
                        if (scaleConnect.GetKind() == 1)
                        {
                            Array.Clear(btRecvPacket, 0, btRecvPacket.Length);

                            ((Zaldetor.Ethernet.Client)(scaleConnect)).m_nRecvCurSize = 0;
                            ((Zaldetor.Ethernet.Client)(scaleConnect)).m_nRecvExpectSize = 0;
                        }
                        else if (scaleConnect.GetKind() == 2)
                        {
                            Array.Clear(btRecvPacket, 0, btRecvPacket.Length);

                            ((Zaldetor.Serial.Port)(scaleConnect)).m_nRecvCurSize = 0;
                            ((Zaldetor.Serial.Port)(scaleConnect)).m_nRecvExpectSize = 0;
                        }
                        return 0;
                    }
                }

                // The tail is three single bytes after the data: the closing start-of-data marker,
                // the checksum and cr.
                int nTailLength = Zaldetor.DkPacket.size_byte
                    + Zaldetor.DkPacket.size_byte
                    + Zaldetor.DkPacket.size_byte;

                UInt16 btLength2 = 0;
                // Only byte 7, the first of the two length bytes, is used, so the expected size is
                // that byte plus 10 header bytes plus the tail. A 10-byte download reply gives 10
                // + 10 + 3 = 23, and an error reply of length 5 gives 18.
                btLength2 = Convert.ToUInt16(btRecvPacket[7]);

                if ((nWorkType == 2000) || (nWorkType == 2001) || (nWorkType == 2002))
                {
                    if ((btRecvPacket[0] == Zaldetor.DkPacket.commandW) && (btRecvPacket[1] == Zaldetor.DkPacket.commandt))
                    {
                        // An upload data reply is complete once its header, data and tail have
                        // all arrived.
                        nRecvExpectSize = btLength2 + 10 + nTailLength;
                    }
                    else
                    {
                        nRecvExpectSize = btLength2 + 10 + nTailLength;
                    }
                }
                else
                {
                    nRecvExpectSize = btLength2 + 10 + nTailLength;
                }

                // Stored on the connection so later chunks of the same packet skip the sizing step
                // and are only compared against it.
                if (scaleConnect.GetKind() == 1)
                {
                    ((Zaldetor.Ethernet.Client)(scaleConnect)).m_nRecvExpectSize = nRecvExpectSize;
                }
                else if (scaleConnect.GetKind() == 2)
                {
                    ((Zaldetor.Serial.Port)(scaleConnect)).m_nRecvExpectSize = nRecvExpectSize;
                }
            }

            // Holding more bytes than expected also counts as complete, for example 25 held
            // against 23 expected returns 1. Until the expected size is known, with 10 or fewer
            // bytes held, the result stays 8.
            if ((nRecvCurSize >= nRecvExpectSize) && (nRecvExpectSize > 0))
            {
                nRetCode = 1;
            }

            return nRetCode;
        }
    }
}
