/*
 * Builds request frames and interprets reply frames for group records (a number plus a 32-byte
 * name) sent to and read from a scale over an Ethernet client or a serial port connection.
 * MakePacket and RecvPacket read the connection's WorkType and hand off to the download, upload or
 * delete-one builder and interpreter. Each request is laid out as opcode byte, process byte, a
 * 4-byte field, comma, 2-byte length, colon, data, colon, BCC checksum byte and CR. Replies can
 * arrive in chunks, so CheckRecvPacket appends each chunk to the connection's own receive buffer
 * and updates m_nRecvCurSize and m_nRecvExpectSize there. The interpreters then read the assembled
 * frame from the connection rather than from the chunk they were passed. For uploads, the record
 * number asked for comes from the connection's CountOnMultiSend, and the record that is filled in
 * comes from its BackupSendData.
 */
using System;
using System.Diagnostics;
using System.Text;

using static Zaldetor.Scale.Data;
using static Zaldetor.Scale.Data.Structure;

namespace Cl5kJr
{
    //######################################################################
    //Group class
    //----------------------------------------------------------------------
    class Group
    {
        //----------------------------------------------------------------------
        //private constance member variables
        //----------------------------------------------------------------------
        private const int m_nSizeOfByte = sizeof(byte);
        /// <summary>
        /// Only m_nSizeOfByte is used in the shown code, as the copy count for each single-byte
        /// field.
        /// </summary>
        private const int m_nSizeOfUInt16 = sizeof(UInt16);
        private const int m_nSizeOfUInt32 = sizeof(UInt32);

        //----------------------------------------------------------------------
        //private member variables
        //----------------------------------------------------------------------
        private int UserLevel;
        

        //######################################################################
        //constructor and destructor
        //----------------------------------------------------------------------
        public Group(int nUserLevel)
        {
            // The level is stored as given; nothing in the shown code reads it back.
            UserLevel = nUserLevel;
        }

        //######################################################################
        //public methods
        //----------------------------------------------------------------------
        public byte[] MakePacket(int nLanguage,
           Zaldetor.IConnect scaleConnect,
           IData sendData,
           ref int nResult)
        {
            byte[] ret = null;

            // The work type is read from whichever of the two connection classes this is. Any
            // other connection kind leaves it at 0, and the value then decides which builder runs.
            int nWorkType = 0;
            if (scaleConnect.GetKind() == (int)Zaldetor.E_KIND.ETH_CLIENT)
            {
                nWorkType = ((Zaldetor.Ethernet.Client)scaleConnect).WorkType;
            }
            else if (scaleConnect.GetKind() == (int)Zaldetor.E_KIND.SERIAL_PORT)
            {
                nWorkType = ((Zaldetor.Serial.Port)scaleConnect).WorkType;
            }

            // If no case matches, null is returned and nResult keeps whatever value the caller
            // passed in.
            switch (nWorkType)
            {
                case (int)CL6K_T_LISTTYPE.T_GROUP_DOWNLOAD:
                    ret = Make4Download(nLanguage,
                        scaleConnect,
                        sendData,
                        ref nResult);
                    break;

                case (int)CL6K_T_LISTTYPE.T_GROUP_UPLOAD:
                    // This must run before Make4Upload because it overwrites the record number
                    // that Make4Upload puts in the request. For example, with CountOnMultiSend at
                    // 3, the request asks for record 4.
                    SetNextUploadNo(scaleConnect, ref sendData);
                    ret = Make4Upload(nLanguage,
                       scaleConnect,
                       sendData,
                       ref nResult
                       );
                    break;
                case (int)CL6K_T_LISTTYPE.T_GROUP_DELETEONE:
                    ret = Make4DeleteOne(nLanguage,
                                    scaleConnect,
                                    sendData,
                                    ref nResult);
                    break;
            } 
           
            return ret;
        }

        public IData RecvPacket(int nLanguage,
            byte[] btRecvBuffer,
            int nRecvSize,
            ref Zaldetor.IConnect scaleConnect,
            ref int nResult,
            ref int nCommState)
        {
            IData recvData = null;

            // Dispatch mirrors MakePacket, so the connection's WorkType must still hold the same
            // value when the reply arrives as it did when the request was built.
            int nWorkType = 0;
            if (scaleConnect.GetKind() == (int)Zaldetor.E_KIND.ETH_CLIENT)
            {
                nWorkType = ((Zaldetor.Ethernet.Client)scaleConnect).WorkType;
            }
            else if (scaleConnect.GetKind() == (int)Zaldetor.E_KIND.SERIAL_PORT)
            {
                nWorkType = ((Zaldetor.Serial.Port)scaleConnect).WorkType;
            }
            switch (nWorkType)
            {
                case (int)CL6K_T_LISTTYPE.T_GROUP_DOWNLOAD:
                    recvData = Interprete4Dowlnoad(nLanguage,
                                                   btRecvBuffer,
                                                   nRecvSize,
                                                   ref scaleConnect,
                                                   ref nResult,
                                                   ref nCommState
                        );
                    break;

                case (int)CL6K_T_LISTTYPE.T_GROUP_UPLOAD:
                    recvData = Interprete4Upload(nLanguage,
                        btRecvBuffer,
                        nRecvSize,
                        ref scaleConnect,
                        ref nResult,
                        ref nCommState
                        );
                    // Only the upload result is remapped, after the interpreter has set its state,
                    // so a reply saying the record does not exist is reported to the caller as
                    // E_COMM_COMPLETE.
                    nCommState = ChangeStateForUploadAll(nCommState);
                    break;
                case (int)CL6K_T_LISTTYPE.T_GROUP_DELETEONE:
                    recvData = Interprete4DeleteOne(nLanguage,
                                                    btRecvBuffer,
                                                    nRecvSize,
                                                    ref scaleConnect,
                                                    ref nResult,
                                                    ref nCommState
                        );
                    break;
            }
            
            return recvData;
        }

        /// <summary>
        /// Changes the record object in place; the ref parameter is never given a new object. The
        /// sum is computed as an int and then cast to UInt16, so a count of 65535 wraps the number
        /// to 0.
        /// </summary>
        private void SetNextUploadNo(Zaldetor.IConnect scaleConnect, ref IData sendData)
        {
            int listcount = 0;

            if (scaleConnect.GetKind() == (int)Zaldetor.E_KIND.ETH_CLIENT)
            {
                listcount = ((Zaldetor.Ethernet.Client)scaleConnect).CountOnMultiSend;
            }
            else if (scaleConnect.GetKind() == (int)Zaldetor.E_KIND.SERIAL_PORT)
            {
                listcount = ((Zaldetor.Serial.Port)scaleConnect).CountOnMultiSend;
            }

            ((Zaldetor.Scale.Data.Structure.Group)sendData).nNo = (UInt16)(listcount + 1);
        }

        /// <summary>
        /// E_LIST_NOT_EXIST becomes E_COMM_COMPLETE, and E_COMM_COMPLETE becomes -101. Every other
        /// state passes through unchanged, including E_LIST_END and the negative NAK codes from
        /// Interprete4Upload.
        /// </summary>
        private int ChangeStateForUploadAll(int nCommState)
        {
            int CommState = nCommState;

            switch (nCommState)
            {
                case (int)CL6K_E_RESULT.E_LIST_NOT_EXIST:
                    CommState = (int)CL6K_E_RESULT.E_COMM_COMPLETE;
                    break;
                case (int)CL6K_E_RESULT.E_COMM_COMPLETE:
                    CommState = -101;
                    break;
            }

            return CommState;
        }

        //Make Request Packet
        public byte[] Make4Download(int nLanguage,
            Zaldetor.IConnect scaleConnect,
          IData sendData,
          ref int nResult)
        {
            byte[] ret = null;
            byte[] recvBuffer = null;

            // The frame is assembled in a zero-filled 4096-byte scratch array, so any bytes that
            // are skipped rather than written stay 0. Only the used prefix is returned.
            byte[] sendBuffer = new byte[4096];

            UInt32 nNo = 0;
            UInt16 nLength = 0;
            int nDPointsToResize = 0;

            int nSendBufferCount = 0;
            int nCheckSumCalLength = 0;

            Zaldetor.Scale.Data.Structure.Group WItem 
                = (Zaldetor.Scale.Data.Structure.Group)sendData;

            nNo = WItem.nNo;

            // A record number below 1 makes the method set CL6K_INVALID_LIST and return null,
            // without building any frame.
            if (WItem.nNo < 1)
            {
                nResult = (int)CL6K_E_ERROR.CL6K_INVALID_LIST;
                return ret;
            }

            // BitConverter.GetBytes on a char yields two bytes. On a little-endian machine the
            // first of them is the character code, and only that one byte is copied.
            Buffer.BlockCopy(
                BitConverter.GetBytes('W'),
                0,
                sendBuffer,
                nSendBufferCount,
                m_nSizeOfByte);
            ++nSendBufferCount;

            Buffer.BlockCopy(
                 BitConverter.GetBytes('Q'),
                 0,
                 sendBuffer,
                 nSendBufferCount,
                 m_nSizeOfByte);
            ++nSendBufferCount;

            // The 4-byte field after the opcode and process bytes is always zero in a group
            // download request.
            nDPointsToResize = 4;
            Buffer.BlockCopy(
                 BitConverter.GetBytes((UInt32)0),//0
                 0,
                 sendBuffer,
                 nSendBufferCount,
                 nDPointsToResize);
            nSendBufferCount += nDPointsToResize;

            Buffer.BlockCopy(
                BitConverter.GetBytes((byte)CL6K_CMD_DELIMETER.COMMA),//44
                0,
                sendBuffer,
                nSendBufferCount,
                m_nSizeOfByte);
            ++nSendBufferCount;

            // This length counts the data section between the colons: 4 bytes of number plus 32
            // bytes of name.
            nLength = (UInt16)CL6K_T_LIST_LENGTH.T_GROUP;//36
            nDPointsToResize = 2;

            Buffer.BlockCopy(
                BitConverter.GetBytes(nLength),
                0,
                sendBuffer,
                nSendBufferCount,
                nDPointsToResize);
            nSendBufferCount += nDPointsToResize;

            Buffer.BlockCopy(
                BitConverter.GetBytes((byte)CL6K_CMD_DELIMETER.COLON),//58
                0,
                sendBuffer,
                nSendBufferCount,
                m_nSizeOfByte);
            ++nSendBufferCount;

            // nNo is widened to UInt32, so the number always takes exactly 4 bytes in byte order
            // of the machine.
            nDPointsToResize = 4;
            Buffer.BlockCopy(
                BitConverter.GetBytes(nNo),
                0,
                sendBuffer,
                nSendBufferCount,
                nDPointsToResize);
            nSendBufferCount += nDPointsToResize;


            //단체명
            nDPointsToResize = 32;

            // A null or empty name writes nothing here, which leaves 32 zero bytes in the name
            // field.
            if (!String.IsNullOrEmpty(WItem.strName))
            {
                recvBuffer
                    = Zaldetor.Scale.Language.GetBufferAsCodePage(WItem.strName, nLanguage);

                // An encoded name of 32 bytes or more is cut to 31 bytes, and byte 31 is set to 0
                // as a terminator. For example, 40 encoded bytes send their first 31 bytes and
                // then a 0.
                if (recvBuffer.Length >= nDPointsToResize)
                {
                    recvBuffer[nDPointsToResize-1] = (byte)0;
                    Buffer.BlockCopy(
                        recvBuffer,
                        0,
                        sendBuffer,
                        nSendBufferCount,
                        nDPointsToResize);
                }
                else
                {
                    // A shorter name is copied whole, and the scratch array's zeros pad it out to
                    // 32 bytes.
                    Buffer.BlockCopy(
                        recvBuffer,
                        0,
                        sendBuffer,
                        nSendBufferCount,
                        recvBuffer.Length);
                }             
            }
            // The offset moves by the full 32 bytes whatever the name length, so the closing colon
            // always lands at index 45.
            nSendBufferCount += nDPointsToResize;

            Buffer.BlockCopy(
                BitConverter.GetBytes((byte)CL6K_CMD_DELIMETER.COLON),//58
                0,
                sendBuffer,
                nSendBufferCount,
                m_nSizeOfByte);
            ++nSendBufferCount;


            // At this point 47 bytes have been written: 2 + 4 + 1 + 2 + 1 + 4 + 32 + 1. GetBccSum
            // gets start 2 and 47, the checksum goes to index 47, CR to index 48, and the frame is
            // 49 bytes long.
            nCheckSumCalLength = nSendBufferCount;
            sendBuffer[nSendBufferCount] = Zaldetor.CHECKSUM.GetBccSum(sendBuffer,
                2,
                nCheckSumCalLength);
            ++nSendBufferCount;

            sendBuffer[nSendBufferCount] = (byte)CL6K_CMD_DELIMETER.CR;
            ++nSendBufferCount;

            if (ret == null)
            {
                // ret is always null here, so a new array sized exactly to the written bytes is
                // made, and the used prefix of the scratch array is copied into it.
                ret = new byte[nSendBufferCount];
            }

            Buffer.BlockCopy(sendBuffer, 0, ret, 0, nSendBufferCount);

            nResult = (int)CL6K_E_RESULT.E_RET_TRUE;
            return ret;
        }

        //Make Request Packet
        public byte[] Make4Upload(int nLanguage,
            Zaldetor.IConnect scaleConnect,
            IData sendData,
            ref int nResult)
        {
            byte[] ret = null;

            UInt32 nNo = 0;
            UInt16 nLength = 0;
            int nDPointsToResize = 0;

            // The upload request carries no name, only the record number. This gives 15 bytes
            // before the checksum, and 17 bytes in all with the checksum and CR.
            byte[] sendBuffer = new byte[4096];

            int nSendBufferCount = 0;
            int nCheckSumCalLength = 0;

            Zaldetor.Scale.Data.Structure.Group RItem
                = (Zaldetor.Scale.Data.Structure.Group)sendData;

            Buffer.BlockCopy(
                BitConverter.GetBytes('R'),
                0,
                sendBuffer,
                nSendBufferCount,
                m_nSizeOfByte);
            ++nSendBufferCount;

            Buffer.BlockCopy(
                 BitConverter.GetBytes('Q'),
                 0,
                 sendBuffer,
                 nSendBufferCount,
                 m_nSizeOfByte);
            ++nSendBufferCount;

            // The 4-byte field after 'R' and 'Q' is zero here, just as in the download request.
            nNo = 0;
            nDPointsToResize = 4;
            Buffer.BlockCopy(
                 BitConverter.GetBytes(nNo),//0
                 0,
                 sendBuffer,
                 nSendBufferCount,
                 nDPointsToResize);
            nSendBufferCount += nDPointsToResize;

            Buffer.BlockCopy(
                BitConverter.GetBytes((byte)CL6K_CMD_DELIMETER.COMMA),//44
                0,
                sendBuffer,
                nSendBufferCount,
                m_nSizeOfByte);
            ++nSendBufferCount;

            // This length covers the 4-byte record number that forms the whole data section.
            nLength = (UInt16)CL6K_T_LIST_LENGTH.T_GROUP_UPLOAD_REQUEST;//4
            nDPointsToResize = 2;

            Buffer.BlockCopy(
                BitConverter.GetBytes(nLength),
                0,
                sendBuffer,
                nSendBufferCount,
                nDPointsToResize);
            nSendBufferCount += nDPointsToResize;
            
            Buffer.BlockCopy(
                BitConverter.GetBytes((byte)CL6K_CMD_DELIMETER.COLON),//58
                0,
                sendBuffer,
                nSendBufferCount,
                m_nSizeOfByte);
            ++nSendBufferCount;

            // The number written is the one SetNextUploadNo stored, when the call comes through
            // MakePacket.
            nNo = RItem.nNo;
            nDPointsToResize = 4;

            Buffer.BlockCopy(
                BitConverter.GetBytes(nNo),
                0,
                sendBuffer,
                nSendBufferCount,
                nDPointsToResize);
            nSendBufferCount += nDPointsToResize;

            Buffer.BlockCopy(
                BitConverter.GetBytes((byte)CL6K_CMD_DELIMETER.COLON),//58
                0,
                sendBuffer,
                nSendBufferCount,
                m_nSizeOfByte);
            ++nSendBufferCount;

            // Unlike the download and delete builders, GetBccSum gets start 2 and the written
            // count minus 2, which is 13 for the 15 bytes written. The checksum byte itself still
            // goes at index 15.
            nCheckSumCalLength = nSendBufferCount;
            sendBuffer[nSendBufferCount] = Zaldetor.CHECKSUM.GetBccSum(sendBuffer,
                2, 
                nCheckSumCalLength - 2);
            ++nSendBufferCount;

            sendBuffer[nSendBufferCount] = (byte)CL6K_CMD_DELIMETER.CR;
            ++nSendBufferCount;

            if (ret == null)
            {
                ret = new byte[nSendBufferCount];
            }

            Buffer.BlockCopy(sendBuffer, 0, ret, 0, nSendBufferCount);

            // The frame always holds at least the opcode, checksum and CR bytes, so nResult comes
            // out as E_RET_TRUE.
            if(ret.Length > 0)
            {
                nResult = (int)CL6K_E_RESULT.E_RET_TRUE;
            }
            else
            {
                nResult = 0;
            }
            return ret;
        }

        //Make Request Packet
        public byte[] Make4DeleteOne(int nLanguage,
            Zaldetor.IConnect scaleConnect,
            IData sendData,
            ref int nResult)
        {
            byte[] ret = null;

            // The frame has the same layout as the upload request, but with opcode 'W', the
            // delete-request length and the record number to remove. That is 15 bytes before the
            // checksum and 17 bytes in all.
            byte[] sendBuffer = new byte[4096];

            int nCommIndex = 0;
            int nLen = 0;
            int nDataSize = 0;
            UInt16 length = 0;

            UInt32 unNo = 0;

            Zaldetor.Scale.Data.Structure.Group WItem =
                (Zaldetor.Scale.Data.Structure.Group)sendData;

            // As in Make4Download, a record number below 1 returns null with CL6K_INVALID_LIST,
            // before anything is built.
            if (WItem.nNo < 1)
            {
                nResult = (int)CL6K_E_ERROR.CL6K_INVALID_LIST;
                return ret;
            }
            unNo = WItem.nNo;

            Buffer.BlockCopy(
                BitConverter.GetBytes('W'),
                0,
                sendBuffer,
                nCommIndex,
                m_nSizeOfByte);
            ++nCommIndex;

            Buffer.BlockCopy(
                 BitConverter.GetBytes('Q'),
                 0,
                 sendBuffer,
                 nCommIndex,
                 m_nSizeOfByte);
            ++nCommIndex;

            nDataSize = 4;
            // nLen is an int, so GetBytes yields exactly the 4 bytes copied, and all of them are
            // 0.
            nLen = 0;
            Buffer.BlockCopy(
                 BitConverter.GetBytes(nLen),
                 0,
                 sendBuffer,
                 nCommIndex,
                 nDataSize);
            nCommIndex += nDataSize;

            Buffer.BlockCopy(
                BitConverter.GetBytes((byte)CL6K_CMD_DELIMETER.COMMA),
                0,
                sendBuffer,
                nCommIndex,
                m_nSizeOfByte);
            ++nCommIndex;

            length = (UInt16)CL6K_T_LIST_LENGTH.T_GROUP_DELETE_REQUEST;
            nDataSize = 2;
            Buffer.BlockCopy(
                BitConverter.GetBytes(length),
                0,
                sendBuffer,
                nCommIndex,
                nDataSize);
            nCommIndex += nDataSize;

            Buffer.BlockCopy(
                BitConverter.GetBytes((byte)CL6K_CMD_DELIMETER.COLON),
                0,
                sendBuffer,
                nCommIndex,
                m_nSizeOfByte);
            ++nCommIndex;

            nDataSize = 4;
            Buffer.BlockCopy(
                BitConverter.GetBytes(unNo),
                0,
                sendBuffer,
                nCommIndex,
                nDataSize); 
            nCommIndex += nDataSize;
  

            Buffer.BlockCopy(
                BitConverter.GetBytes((byte)CL6K_CMD_DELIMETER.COLON),
                0,
                sendBuffer,
                nCommIndex,
                m_nSizeOfByte);
            ++nCommIndex;

            // Here GetBccSum gets start 2 and the full written count, 15, the same way
            // Make4Download calls it.
            nDataSize = nCommIndex;

            sendBuffer[nCommIndex] = Zaldetor.CHECKSUM.GetBccSum(sendBuffer, 2, nDataSize);
            ++nCommIndex;

            sendBuffer[nCommIndex] = (byte)CL6K_CMD_DELIMETER.CR;
            ++nCommIndex;

            if (ret == null)
            {
                ret = new byte[nCommIndex];
            }

            Buffer.BlockCopy(sendBuffer, 0, ret, 0, nCommIndex);
            
            nResult = (int)CL6K_E_RESULT.E_RET_TRUE;
            return ret;
        }

        //Interpret Response Packet
        public IData Interprete4Dowlnoad(int nLanguage,
            byte[] btNowBuffer,
            int nNowSize,
           ref Zaldetor.IConnect scaleConnect,
            ref int nResult,
            ref int nCommState
            )
        {
            // A fresh record is returned on every path. Its nNo is 1 for an accepted reply and 0
            // for a rejected one; for an incomplete packet it keeps the record's default value.
            Zaldetor.Scale.Data.Structure.Group recvData 
                = new Zaldetor.Scale.Data.Structure.Group();

            // An empty chunk sets E_RECV_NODATA and returns without touching the connection's
            // receive state or nResult.
            if (btNowBuffer == null || nNowSize == 0)
            {
                nCommState = (int)CL6K_E_RESULT.E_RECV_NODATA;
                recvData.nNo = 0;

                return recvData;
            }

            // The chunk is only added to the connection's buffer here. Any result other than
            // E_RET_TRUE means the frame is not complete yet or was thrown away, and that code is
            // passed back in nResult.
            nResult = CheckRecvPacket(btNowBuffer, nNowSize, ref scaleConnect);
            if (nResult != (int)CL6K_E_RESULT.E_RET_TRUE)
            {
                // Only the byte count gathered so far is written to the debug output. The
                // connection is cast to ScaleDevice for this.
                String strHex = String.Format("packet count:{0}", ((Zaldetor.ScaleDevice)scaleConnect).m_nRecvCurSize);
                System.Diagnostics.Debug.WriteLine(strHex);

                return recvData;
            }

            byte checksum;

            byte[] recvBuffer = null;
            int nRecvSize = 0;

            // From here on, the assembled frame and its total size are read from the connection,
            // not from btNowBuffer.
            if (scaleConnect.GetKind() == (int)Zaldetor.E_KIND.ETH_CLIENT)
            {
                nRecvSize = ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvCurSize;
                recvBuffer = ((Zaldetor.Ethernet.Client)scaleConnect).m_arrRecvBuffer;
            }
            else if (scaleConnect.GetKind() == (int)Zaldetor.E_KIND.SERIAL_PORT)
            {
                nRecvSize = ((Zaldetor.Serial.Port)scaleConnect).m_nRecvCurSize;
                recvBuffer = ((Zaldetor.Serial.Port)scaleConnect).m_arrRecvBuffer;
            }

            // An accepted download reply starts with 'G' followed by 'Q'. Any other start is
            // handled as a refusal or as another interface's frame.
            if ((recvBuffer[(int)CL6K_CMD_INDEX.IDX_OpCode] == 'G')
                && (recvBuffer[(int)CL6K_CMD_INDEX.IDX_Process] == 'Q'))
            {
                // GetBccSum gets start 2 and nRecvSize - 4. Its result is compared with the byte
                // before the last one, which is where a frame ending in checksum and CR keeps its
                // checksum. For example, a 49-byte frame gives 45 and is checked against index 47.
                checksum = Zaldetor.CHECKSUM.GetBccSum(recvBuffer,
                                    2,
                                    (nRecvSize - 4)
                                    );

                if ((recvBuffer[nRecvSize - 2] & 0xff) == checksum)
                {
                    nCommState = (int)CL6K_E_RESULT.E_COMM_DOWNINFO_SUCCESS;
                    // nNo is not a record number here; 1 only flags that the reply was accepted.
                    recvData.nNo = 1;
                }
                else
                {
                    nCommState = (int)CL6K_E_RESULT.E_CHECKSUM_INVALID;
                    recvData.nNo = 0;
                    // nResult is forced to E_RET_TRUE, so the caller treats the packet as finished
                    // and reads the failure from nCommState.
                    nResult = (int)CL6K_E_RESULT.E_RET_TRUE;
                }
            }
            else
            {
                UInt16 nCommand = 0;
                // The two bytes at IDX_Length are read as a little-endian UInt16 and compared with
                // the NAK code.
                nCommand = BitConverter.ToUInt16(recvBuffer, (int)CL6K_CMD_INDEX.IDX_Length);

                if (nCommand == (int)CL6K_E_CASCODE.NAK)
                {
                    // For a NAK, the raw error byte (0 to 255) at IDX_ReqLen + 2 becomes the
                    // state. Any other reply sets E_OTHERINTERFACE, which then passes through the
                    // same switch.
                    nCommState = recvBuffer[(int)CL6K_CMD_INDEX.IDX_ReqLen + 2];
                }
                else
                {
                    nCommState = (int)CL6K_E_RESULT.E_OTHERINTERFACE;
                }

                // Two scale error codes are turned into E_COMM_ states, and 254 becomes
                // E_CHECKSUM_INVALID. Any other value is left as it is, so a raw NAK byte can
                // reach the caller as the state.
                switch (nCommState)
                {
                    case (int)CL6K_CMD_DEF.ER_SCALEMODE:
                        nCommState = (int)CL6K_E_RESULT.E_COMM_COMM_ERR_MODE;
                        break;
                    case (int)CL6K_CMD_DEF.ER_SCALEPARAMETER:
                        nCommState = (int)CL6K_E_RESULT.E_COMM_COMM_ERR_PARAM_WRONG;
                        break;
                    default:
                        if (nCommState == 254)
                        {
                            nCommState = (int)CL6K_E_RESULT.E_CHECKSUM_INVALID;
                        }

                        break;
                }
                // Every path through this branch reports a finished packet with nNo 0, so the
                // caller does not wait for more bytes.
                recvData.nNo = 0;
                nResult = (int)CL6K_E_RESULT.E_RET_TRUE;
            }

            return recvData;
        }

        //Interpret Response Packet
        public IData Interprete4Upload(int nLanguage,
            byte[] btNowBuffer,
            int nNowSize,
            ref Zaldetor.IConnect scaleConnect,
            ref int nResult,
            ref int nCommState
            )
        {
            // No new record is made here. The record that is filled in and returned is the one
            // kept in the connection's BackupSendData, and null is returned while the frame is
            // incomplete.
            IData recvData = null;

            Zaldetor.Scale.Data.Structure.Group RItem = null;

            byte[] strinfo = null;
            
            byte checksum = 0;

            UInt16 command = 0;
            UInt32 unNo = 0;
          
            int count = 0;
            int offset = 0;
            
            // Unlike the other interpreters, there is no empty-chunk check first. A zero-size
            // chunk goes straight to CheckRecvPacket, which then returns its default code without
            // changing anything.
            nResult = CheckRecvPacket(btNowBuffer, nNowSize, ref scaleConnect);
            if(nResult != (int)CL6K_E_RESULT.E_RET_TRUE)
            {
                return RItem;
            }

            byte[] recvBuffer = null;
            int nRecvSize = 0;

            if (scaleConnect.GetKind() == (int)Zaldetor.E_KIND.ETH_CLIENT)
            {
                nRecvSize = ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvCurSize;
                recvBuffer = ((Zaldetor.Ethernet.Client)scaleConnect).m_arrRecvBuffer;
                // The record to fill is the entry of BackupSendData.arrData at index IDX_OpCode.
                // Its number and name are overwritten in place.
                recvData = ((Zaldetor.Ethernet.Client)scaleConnect).BackupSendData.arrData[(int)CL6K_CMD_INDEX.IDX_OpCode];
            }
            else if (scaleConnect.GetKind() == (int)Zaldetor.E_KIND.SERIAL_PORT)
            {
                nRecvSize = ((Zaldetor.Serial.Port)scaleConnect).m_nRecvCurSize;
                recvBuffer = ((Zaldetor.Serial.Port)scaleConnect).m_arrRecvBuffer;
                recvData = ((Zaldetor.Serial.Port)scaleConnect).BackupSendData.arrData[(int)CL6K_CMD_INDEX.IDX_OpCode];
            }
            RItem = (Zaldetor.Scale.Data.Structure.Group)recvData;

            // An upload reply is expected to begin with 'W'. Any other opcode, including 'N', is
            // read as a NAK or as another interface's reply.
            if (recvBuffer[(int)CL6K_CMD_INDEX.IDX_OpCode] == 'W')
            {   
                command = BitConverter.ToUInt16(recvBuffer, (int)CL6K_CMD_INDEX.IDX_Length);
                checksum = Zaldetor.CHECKSUM.GetBccSum(recvBuffer,
                    2,
                    (nRecvSize - 4)
                    );

                // The checksum is checked at the same place as in the download reply: start 2 and
                // nRecvSize - 4, compared with byte nRecvSize - 2.
                if ((recvBuffer[nRecvSize - 2] & 0xff) == checksum)
                {
                    nCommState = (int)CL6K_E_RESULT.E_COMM_UPINFO_SUCCESS;
                    // With a valid checksum but a process byte other than 'Q', the state stays
                    // E_COMM_UPINFO_SUCCESS and the record is left unchanged.
                    if (recvBuffer[(int)CL6K_CMD_INDEX.IDX_Process] == 'Q')
                    {
                        unNo = BitConverter.ToUInt32(recvBuffer, (int)CL6K_CMD_INDEX.IDX_UniNo);

                        // Convert.ToUInt16 throws an OverflowException when the 4-byte number read
                        // from the reply is above 65535.
                        RItem.nNo = Convert.ToUInt16(unNo);

                        // The name is read as a fixed block of T_GROUP_NAME bytes starting at
                        // IDX_Info, decoded with the language's code page, and then stripped of
                        // '\0' at both ends.
                        count = (int)CL6K_T_LIST_LENGTH.T_GROUP_NAME;
                        offset = (int)CL6K_CMD_INDEX.IDX_Info;
                        strinfo = new byte[count];
                        Array.Copy(recvBuffer, offset, strinfo, 0, count);
                        RItem.strName = Zaldetor.Scale.Language.GetUnicodStringOfBuffer(strinfo, (int)nLanguage).Trim('\0');

                        // These checks come after the success state is set and replace it. Number
                        // 0 means E_LIST_NOT_EXIST, which RecvPacket then turns into
                        // E_COMM_COMPLETE; number 0xFFFF means E_LIST_END.
                        if (RItem.nNo == 0)
                        {
                            nCommState = (int)CL6K_E_RESULT.E_LIST_NOT_EXIST;
                        }
                        else if (RItem.nNo == 0xFFFF)
                        {
                            nCommState = (int)CL6K_E_RESULT.E_LIST_END;
                        }
                    }
                }
                else
                {
                    nCommState = (int)CL6K_E_RESULT.E_CHECKSUM_INVALID;
                    // As in the other interpreters, a bad checksum still marks the packet as
                    // finished, so the caller stops waiting and sees E_CHECKSUM_INVALID.
                    nResult = (int)CL6K_E_RESULT.E_RET_TRUE;
                }
            }
            else
            {
                command = BitConverter.ToUInt16(recvBuffer, (int)CL6K_CMD_INDEX.IDX_Length);
                // For a NAK, the state is the negated byte at index 14 (24 - 10). This keeps
                // upload refusals negative, whereas the download and delete interpreters keep the
                // raw byte.
                nCommState = command == (int)CL6K_E_CASCODE.NAK ? -recvBuffer[(24 - 10)] : (int)CL6K_E_RESULT.E_OTHERINTERFACE;

                RItem.nNo = 0;
                nResult = (int)CL6K_E_RESULT.E_RET_TRUE;
            }

            return RItem;
        }
        //Interpret Response Packet
        public IData Interprete4DeleteOne(int nLanguage,
            byte[] btNowBuffer,
            int nNowSize,
            ref Zaldetor.IConnect scaleConnect,
            ref int nResult,
            ref int nCommState
            )
        {
            // Works step for step like Interprete4Dowlnoad. An accepted 'G' 'Q' reply with a valid
            // checksum also reports E_COMM_DOWNINFO_SUCCESS, with nNo 1 as the flag.
            Zaldetor.Scale.Data.Structure.Group recvData 
                = new Zaldetor.Scale.Data.Structure.Group();

            if (btNowBuffer == null || nNowSize == 0)
            {
                nCommState = (int)CL6K_E_RESULT.E_RECV_NODATA;
                recvData.nNo = 0;

                return recvData;
            }

            nResult = CheckRecvPacket(btNowBuffer, nNowSize, ref scaleConnect);
            if (nResult != (int)CL6K_E_RESULT.E_RET_TRUE)
            {
                String strHex = String.Format("packet count:{0}", ((Zaldetor.ScaleDevice)scaleConnect).m_nRecvCurSize);
                System.Diagnostics.Debug.WriteLine(strHex);

                return recvData;
            }

            byte checksum;

            byte[] recvBuffer = null;
            int nRecvSize = 0;

            if (scaleConnect.GetKind() == (int)Zaldetor.E_KIND.ETH_CLIENT)
            {
                nRecvSize = ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvCurSize;
                recvBuffer = ((Zaldetor.Ethernet.Client)scaleConnect).m_arrRecvBuffer;
            }
            else if (scaleConnect.GetKind() == (int)Zaldetor.E_KIND.SERIAL_PORT)
            {
                nRecvSize = ((Zaldetor.Serial.Port)scaleConnect).m_nRecvCurSize;
                recvBuffer = ((Zaldetor.Serial.Port)scaleConnect).m_arrRecvBuffer;
            }

            // The checksum is read at the same place as in the other interpreters, so the reply
            // must end with the checksum byte and one more byte.
            if ((recvBuffer[(int)CL6K_CMD_INDEX.IDX_OpCode] == 'G')
                && (recvBuffer[(int)CL6K_CMD_INDEX.IDX_Process] == 'Q'))
            {
                checksum = Zaldetor.CHECKSUM.GetBccSum(recvBuffer,
                                                  2,
                                                  (nRecvSize - 4)
                                                  );

                if ((recvBuffer[nRecvSize - 2] & 0xff) == checksum)
                {
                    nCommState = (int)CL6K_E_RESULT.E_COMM_DOWNINFO_SUCCESS;
                    recvData.nNo = 1;
                }
                else
                {
                    nCommState = (int)CL6K_E_RESULT.E_CHECKSUM_INVALID;
                    recvData.nNo = 0;
                    nResult = (int)CL6K_E_RESULT.E_RET_TRUE;
                }
            }
            else
            {
                UInt16 nCommand = 0;
                nCommand = BitConverter.ToUInt16(recvBuffer, (int)CL6K_CMD_INDEX.IDX_Length);

                if (nCommand == (int)CL6K_E_CASCODE.NAK)
                {
                    // As in the download reply, the NAK error byte at IDX_ReqLen + 2 is kept as a
                    // positive value and then mapped by the switch below.
                    nCommState = recvBuffer[(int)CL6K_CMD_INDEX.IDX_ReqLen + 2];
                }
                else
                {
                    nCommState = (int)CL6K_E_RESULT.E_OTHERINTERFACE;
                }

                switch (nCommState)
                {
                    case (int)CL6K_CMD_DEF.ER_SCALEMODE:
                        nCommState = (int)CL6K_E_RESULT.E_COMM_COMM_ERR_MODE;
                        break;
                    case (int)CL6K_CMD_DEF.ER_SCALEPARAMETER:
                        nCommState = (int)CL6K_E_RESULT.E_COMM_COMM_ERR_PARAM_WRONG;
                        break;
                    default:
                        // 254 is mapped to E_CHECKSUM_INVALID here too; other raw codes pass
                        // through unchanged.
                        if (nCommState == 254)
                        {
                            nCommState = (int)CL6K_E_RESULT.E_CHECKSUM_INVALID;
                        }

                        break;
                }
                recvData.nNo = 0;
                nResult = (int)CL6K_E_RESULT.E_RET_TRUE;
            }

            return recvData;
        }

        /// <summary>
        /// Adds one chunk to the connection's receive buffer and works out, once, how long the
        /// whole frame should be. It returns E_RET_TRUE only when at least that many bytes have
        /// been gathered. Both the buffer and the two counters live on the connection, so they
        /// carry over between calls for the same frame.
        /// </summary>
        private int CheckRecvPacket(byte[] btRecvBuffer,
                                      int nRecvSize,
                                      ref Zaldetor.IConnect scaleConnect)
        {
            // 8 is the code returned when the frame is still incomplete, or when the chunk is
            // empty.
            int nResult = 8;

            // Check packet
            int nRecvCurSize = 0;
            int nRecvExpectSize = 0;
            int nWorkType = 0;

            byte[] recvBuffer = null;

            if (scaleConnect.GetKind() == (int)Zaldetor.E_KIND.ETH_CLIENT)
            {
                nRecvCurSize = ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvCurSize;
                nRecvExpectSize = ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvExpectSize;
                nWorkType = ((Zaldetor.Ethernet.Client)scaleConnect).WorkType;
                recvBuffer = ((Zaldetor.Ethernet.Client)scaleConnect).m_arrRecvBuffer;
            }
            else if (scaleConnect.GetKind() == (int)Zaldetor.E_KIND.SERIAL_PORT)
            {
                nRecvCurSize = ((Zaldetor.Serial.Port)scaleConnect).m_nRecvCurSize;
                nRecvExpectSize = ((Zaldetor.Serial.Port)scaleConnect).m_nRecvExpectSize;
                nWorkType = ((Zaldetor.Serial.Port)scaleConnect).WorkType;
                recvBuffer = ((Zaldetor.Serial.Port)scaleConnect).m_arrRecvBuffer;
            }

            // A non-empty chunk that cannot be appended resets everything. For example, with a
            // 1024-byte buffer already holding 1000 bytes, a 30-byte chunk fails the last test (30
            // > 24) and the partial frame is thrown away.
            if (nRecvSize > 0
                && (btRecvBuffer == null
                    || nRecvSize > btRecvBuffer.Length
                    || nRecvCurSize < 0
                    || nRecvCurSize > recvBuffer.Length
                    || nRecvSize > recvBuffer.Length - nRecvCurSize))
            {
                // Clearing the buffer and setting both counters to zero makes the next chunk start
                // a new frame; the call itself returns E_RET_FALSE.
                Array.Clear(recvBuffer,
                    0,
                    recvBuffer.Length
                    );

                if (scaleConnect.GetKind() == (int)Zaldetor.E_KIND.ETH_CLIENT)
                {
                    ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvCurSize = 0;
                    ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvExpectSize = 0;
                }
                else if (scaleConnect.GetKind() == (int)Zaldetor.E_KIND.SERIAL_PORT)
                {
                    ((Zaldetor.Serial.Port)scaleConnect).m_nRecvCurSize = 0;
                    ((Zaldetor.Serial.Port)scaleConnect).m_nRecvExpectSize = 0;
                }
                return (int)CL6K_E_RESULT.E_RET_FALSE;
            }

            // When bytes are already held, the chunk is appended right after them. An empty chunk
            // returns 8 without changing any stored state.
            if (nRecvCurSize > 0)
            {
                if (nRecvSize > 0)
                {
                    Array.Copy(btRecvBuffer,
                        0,
                        recvBuffer,
                        nRecvCurSize,
                        nRecvSize
                        );
                    nRecvCurSize += nRecvSize;
                }
                else
                {
                    return nResult;
                }
            }
            else
            {
                if (nRecvSize > 0)
                {
                    // With nothing held, the buffer is cleared first, so no bytes left from an
                    // earlier frame sit after the new data.
                    Array.Clear(recvBuffer,
                        0,
                        recvBuffer.Length
                        );
                    Array.Copy(btRecvBuffer,
                        0,
                        recvBuffer,
                        0,
                        nRecvSize);

                    nRecvCurSize = nRecvSize;
                }
                else
                {
                    return nResult;
                }
            }

            
            // The new byte count is saved on the connection before the frame is checked, so it
            // counts even if a later step returns early.
            if (scaleConnect.GetKind() == (int)Zaldetor.E_KIND.ETH_CLIENT)
            {
                ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvCurSize = nRecvCurSize;
            }
            else if (scaleConnect.GetKind() == (int)Zaldetor.E_KIND.SERIAL_PORT)
            {
                ((Zaldetor.Serial.Port)scaleConnect).m_nRecvCurSize = nRecvCurSize;
            }
          
          
            // The expected size is set only once per frame: when it is still 0 and more than 10
            // bytes are held. With 10 or fewer bytes, the expected size stays 0, so the final test
            // cannot pass and 8 is returned.
            if (nRecvExpectSize == 0 && nRecvCurSize > 10)
            {
                // Work types 2000, 2001 and the group upload type take replies starting with 'W'
                // or 'N'. Every other work type takes 'G' or 'N'.
                if ((nWorkType == 2000)
                  || (nWorkType == 2001)
                  || (nWorkType == (int)CL6K_T_LISTTYPE.T_GROUP_UPLOAD))
                {
                    // A wrong first byte discards the whole buffer and resets both counters on the
                    // connection, and E_RET_FALSE is returned.
                    if ((recvBuffer[(int)CL6K_CMD_INDEX.IDX_OpCode] != 'W')
                        && (recvBuffer[(int)CL6K_CMD_INDEX.IDX_OpCode] != 'N'))
                    {
                        if (scaleConnect.GetKind() == (int)Zaldetor.E_KIND.ETH_CLIENT)
                        {
                            Array.Clear(recvBuffer,
                                   0,
                                   recvBuffer.Length
                                   );

                            ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvCurSize = 0;
                            ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvExpectSize = 0;
                        }
                        else if (scaleConnect.GetKind() == (int)Zaldetor.E_KIND.SERIAL_PORT)
                        {
                            Array.Clear(recvBuffer,
                                  0,
                                  recvBuffer.Length
                                  );

                            ((Zaldetor.Serial.Port)scaleConnect).m_nRecvCurSize = 0;
                            ((Zaldetor.Serial.Port)scaleConnect).m_nRecvExpectSize = 0;
                        }   
                        return (int)CL6K_E_RESULT.E_RET_FALSE;
                    }
                }
                else
                {
                    // Same reset as above, for the work types that expect a 'G' or 'N' reply.
                    if ((recvBuffer[(int)CL6K_CMD_INDEX.IDX_OpCode] != 'G')
                        && (recvBuffer[(int)CL6K_CMD_INDEX.IDX_OpCode] != 'N'))
                    {
                        if (scaleConnect.GetKind() == (int)Zaldetor.E_KIND.ETH_CLIENT)
                        {
                            Array.Clear(recvBuffer,
                                   0,
                                   recvBuffer.Length
                                   );

                            ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvCurSize = 0;
                            ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvExpectSize = 0;
                        }
                        else if (scaleConnect.GetKind() == (int)Zaldetor.E_KIND.SERIAL_PORT)
                        {
                            Array.Clear(recvBuffer,
                                  0,
                                  recvBuffer.Length
                                  );

                            ((Zaldetor.Serial.Port)scaleConnect).m_nRecvCurSize = 0;
                            ((Zaldetor.Serial.Port)scaleConnect).m_nRecvExpectSize = 0;
                        }   
                        return (int)CL6K_E_RESULT.E_RET_FALSE;
                    }
                }

                // The expected size adds the header size and the empty-info size to the reply's
                // length field.
                int nAddResizeLength = (int)CL6K_CMD_DEF.HEADER;
                UInt16 nLen = 0;
                // Only the single byte at IDX_Length is taken as the length. The interpreters read
                // two bytes at that index when they look for the NAK code.
                nLen = Convert.ToUInt16(recvBuffer[(int)CL6K_CMD_INDEX.IDX_Length]);

                if ((nWorkType == 2000)
                    || (nWorkType == 2001)
                    || (nWorkType == (int)CL6K_T_LISTTYPE.T_GROUP_UPLOAD))
                {
                    if((recvBuffer[(int)CL6K_CMD_INDEX.IDX_OpCode] == 'W')
                        && (recvBuffer[(int)CL6K_CMD_INDEX.IDX_Process] == 'Q'))
                    {  
                        // For a group record reply on an upload run, the expected size is capped
                        // at 36 bytes. A length field of 36 or less, like every other reply,
                        // expects the length field plus the empty-info size plus the header size.
                        if (nLen > 36)
                        {
                            nRecvExpectSize = 36;
                        }
                        else
                        {
                            nRecvExpectSize = nLen
                                          + (int)CL6K_CMD_DEF.INFO_EMPTY
                                          + nAddResizeLength;
                        }                   
                    }
                    else 
                    {
                        // Replies other than 'W' 'Q' in these work types, such as an 'N' reply,
                        // take the uncapped size.
                        nRecvExpectSize = nLen 
                                      + (int)CL6K_CMD_DEF.INFO_EMPTY 
                                      + nAddResizeLength;
                    }
                }
                else
                {
                    nRecvExpectSize = nLen
                                      + (int)CL6K_CMD_DEF.INFO_EMPTY
                                      + nAddResizeLength;
                }

                // The size is saved on the connection so later chunks of the same frame skip this
                // block and are measured against it.
                if (scaleConnect.GetKind() == (int)Zaldetor.E_KIND.ETH_CLIENT)
                {
                    ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvExpectSize = nRecvExpectSize;
                }
                else if (scaleConnect.GetKind() == (int)Zaldetor.E_KIND.SERIAL_PORT)
                {
                    ((Zaldetor.Serial.Port)scaleConnect).m_nRecvExpectSize = nRecvExpectSize;
                }
            }

            // Bytes held beyond the expected size still count as a complete frame; they are
            // neither cut off nor reported.
            if (nRecvCurSize >= nRecvExpectSize && nRecvExpectSize > 0)
            {
                nResult = (int)CL6K_E_RESULT.E_RET_TRUE;
            }
           
            // The result is either E_RET_TRUE or 8 at this point. The early exits above return
            // E_RET_FALSE or 8.
            return nResult;
        }


    }
}
