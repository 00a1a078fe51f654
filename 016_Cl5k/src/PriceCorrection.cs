/*
 * Builds short text commands that write, read and delete records on a scale, and interprets the
 * scale's replies, over either an Ethernet client or a serial port. Each record holds a numeric
 * code, a key name and a price. MakePacket and RecvPacket pick a builder or an interpreter from
 * the WorkType stored on the connection, and results come back through the ref parameters nResult
 * and nCommState. The connection object also holds the shared state. CheckRecvPacket uses its
 * receive buffer and its current and expected sizes to join partial replies across calls.
 * Interprete4Upload writes LastUploadNo, which SetNextUploadNo reads so that each upload-all
 * request asks for the next code.
 */
using System;
using RecvHandler = Cl5kJr.RecvHandler;
using System.Text;
using System.IO.Ports;

using Zaldetor;

using Zaldetor.Serial;

namespace Cl5k
{
    /// <summary>
    /// Holds no state of its own. Everything that must survive between calls lives on the
    /// Zaldetor.Ethernet.Client or Zaldetor.Serial.Port passed in, so the same connection object
    /// must be used for a request and for every chunk of its reply.
    /// </summary>
    public static class PriceCorrection
    {
        /// <summary>
        /// These work-type values are compared with the connection's WorkType, both for dispatch
        /// and in CheckRecvPacket. There, the three upload values choose the W/R reply framing and
        /// every other value chooses the ':'-terminated framing.
        /// </summary>
        private const int PACKET_TYPE_DOWNLOAD = 1000;
        private const int PACKET_TYPE_UPLOAD = 2000;
        private const int PACKET_TYPE_UPLOAD_ONE = 2001;
        private const int PACKET_TYPE_UPLOAD_ALL = 2002;
        private const int PACKET_TYPE_DELETE_ONE = 5000;
        private const int PACKET_TYPE_DELETE_ALL = 5001;

        /// <summary>
        /// This is the value written to nCommState when a reply reports success.
        /// ChangeStateForUploadAll also matches it.
        /// </summary>
        private const int SCALE_INTERFACE_COMPLETE = 1;

        /// <summary>
        /// Returns null, and leaves nResult untouched, when WorkType matches none of the six packet
        /// types. The same happens when the connection is neither Ethernet nor serial, because
        /// nWorkType then stays 0. Otherwise nResult is set by the chosen builder.
        /// </summary>
        public static Byte[] MakePacket(int nLanguage, Zaldetor.IConnect scaleConnect, Zaldetor.Scale.Data.IData sendData, ref int nResult)
        {
            Byte[] btValue = null;

            int nWorkType = 0;

            if (scaleConnect.GetKind() == Connect.KIND_ETHERNET)
                nWorkType = ((Zaldetor.Ethernet.Client)scaleConnect).WorkType;
            else if (scaleConnect.GetKind() == Connect.KIND_SERIAL)
                nWorkType = ((Zaldetor.Serial.Port)scaleConnect).WorkType;

            switch (nWorkType)
            {
                case PACKET_TYPE_DOWNLOAD:
                    btValue = Make4Download(nLanguage, scaleConnect, sendData, ref nResult);
                    break;
                case PACKET_TYPE_UPLOAD:
                    btValue = Make4Upload(nLanguage, scaleConnect, sendData, ref nResult);
                    break;
                case PACKET_TYPE_UPLOAD_ONE:
                    btValue = Make4UploadOne(nLanguage, scaleConnect, sendData, ref nResult);
                    break;
                case PACKET_TYPE_UPLOAD_ALL:
                    // For upload-all, the request code is replaced before building. It becomes
                    // LastUploadNo + 1, so the sendData object passed by the caller is changed in
                    // place.
                    SetNextUploadNo(scaleConnect, ref sendData);
                    btValue = Make4Upload(nLanguage, scaleConnect, sendData, ref nResult);
                    break;
                case PACKET_TYPE_DELETE_ONE:
                    btValue = Make4DeleteOne(nLanguage, scaleConnect, sendData, ref nResult);
                    break;
                case PACKET_TYPE_DELETE_ALL:
                    btValue = Make4DeleteAll(nLanguage, scaleConnect, sendData, ref nResult);
                    break;
                default:
                    break;
            }

            return btValue;
        }

        /// <summary>
        /// Upload, upload-one and upload-all replies all go through Interprete4Upload. Only
        /// upload-all also remaps the resulting state. The connection is passed by ref because the
        /// interpreters append to, read from and reset its receive buffer fields.
        /// </summary>
        public static Zaldetor.Scale.Data.IData RecvPacket(int nLanguage, Byte[] btRecvBuffer, int nRecvSize, ref Zaldetor.IConnect scaleConnect, ref int nResult, ref int nCommState)
        {
            Zaldetor.Scale.Data.IData recvData = null;

            int nWorkType = 0;

            if (scaleConnect.GetKind() == Connect.KIND_ETHERNET)
                nWorkType = ((Zaldetor.Ethernet.Client)scaleConnect).WorkType;
            else if (scaleConnect.GetKind() == Connect.KIND_SERIAL)
                nWorkType = ((Zaldetor.Serial.Port)scaleConnect).WorkType;

            switch (nWorkType)
            {
                case PACKET_TYPE_DOWNLOAD:
                    recvData = Interprete4Download(nLanguage, btRecvBuffer, nRecvSize, ref scaleConnect, ref nResult, ref nCommState);
                    break;
                case PACKET_TYPE_UPLOAD:
                    recvData = Interprete4Upload(nLanguage, btRecvBuffer, nRecvSize, ref scaleConnect, ref nResult, ref nCommState);
                    break;
                case PACKET_TYPE_UPLOAD_ONE:
                    recvData = Interprete4Upload(nLanguage, btRecvBuffer, nRecvSize, ref scaleConnect, ref nResult, ref nCommState);
                    break;
                case PACKET_TYPE_UPLOAD_ALL:
                    recvData = Interprete4Upload(nLanguage, btRecvBuffer, nRecvSize, ref scaleConnect, ref nResult, ref nCommState);
                    // This runs after the interpreter, so it sees the state the reply just
                    // produced. For example, an 'R' reply carrying 99 hex gives -99 here, which
                    // then becomes SCALE_INTERFACE_COMPLETE.
                    nCommState = ChangeStateForUploadAll(nCommState);
                    break;
                case PACKET_TYPE_DELETE_ONE:
                    recvData = Interprete4Delete(nLanguage, btRecvBuffer, nRecvSize, ref scaleConnect, ref nResult, ref nCommState);
                    break;
                case PACKET_TYPE_DELETE_ALL:
                    recvData = Interprete4DeleteAll(nLanguage, btRecvBuffer, nRecvSize, ref scaleConnect, ref nResult, ref nCommState);
                    break;
                default:
                    break;
            }

            return recvData;
        }

        /// <summary>
        /// LastUploadNo is written only by Interprete4Upload when it parses a W reply. A reply must
        /// therefore be interpreted before this runs, or the request reuses whatever number the
        /// connection held. Example: a last reply for code 4 makes the next request ask for code 5.
        /// sendData must be a Structure.PriceCorrection, or the cast throws InvalidCastException.
        /// </summary>
        static private void SetNextUploadNo(Zaldetor.IConnect scaleConnect, ref Zaldetor.Scale.Data.IData sendData)
        {
            int nLastUploadNo = 0;

            if (scaleConnect.GetKind() == Connect.KIND_ETHERNET)
                nLastUploadNo = ((Zaldetor.Ethernet.Client)scaleConnect).LastUploadNo;
            else if (scaleConnect.GetKind() == Connect.KIND_SERIAL)
                nLastUploadNo = ((Zaldetor.Serial.Port)scaleConnect).LastUploadNo;

            ((Zaldetor.Scale.Data.Structure.PriceCorrection)sendData).nCode = (UInt32)(nLastUploadNo + 1);
        }


        /// <summary>
        /// Maps -99 to SCALE_INTERFACE_COMPLETE and SCALE_INTERFACE_COMPLETE to -101. Every other
        /// state passes through unchanged.
        /// </summary>
        static private int ChangeStateForUploadAll(int nCommState)
        {
            int nDestState = nCommState;

            switch (nCommState)
            {
                case -99:
                    nDestState = SCALE_INTERFACE_COMPLETE;
                    break;
                case SCALE_INTERFACE_COMPLETE:
                    nDestState = -101;
                    break;
                default:
                    break;
            }
            return nDestState;
        }
        #region Make

        /// <summary>
        /// Builds a write command as a 16-character header "W32F0A,{code:X4}L{len:X3}:" followed by
        /// a body and one BCC byte. The body holds an optional name block and an optional price
        /// block. Returns null with nResult -1003 when the code is outside 1..10. On success
        /// nResult is 1.
        /// </summary>
        static public Byte[] Make4Download(int nLanguage, Zaldetor.IConnect scaleConnect, Zaldetor.Scale.Data.IData sendData, ref int nResult)
        {
            Byte[] btResult = null;
            Byte[] btPacketLength = null;
            Byte[] btContents = new Byte[4096];

            string strVersion = "";
            string strNation = "";

            if (scaleConnect.GetKind() == Connect.KIND_ETHERNET)
            {
                strNation = ((Zaldetor.Ethernet.Client)scaleConnect).ScaleInfo.GetModel().ToString();
                strVersion = ((Zaldetor.Ethernet.Client)scaleConnect).ScaleInfo.GetVersion();
            }
            else if (scaleConnect.GetKind() == Connect.KIND_SERIAL)
            {
                strNation = ((Zaldetor.Serial.Port)scaleConnect).ScaleInfo.GetModel().ToString();
                strVersion = ((Zaldetor.Serial.Port)scaleConnect).ScaleInfo.GetVersion();
            }

            int nLength = 0;
            int nContentPosition = 0;
            // The country value taken from the version string decides how the Unicode key name is
            // encoded into bytes. Both the Ethernet and serial branches feed it the same way.
            int nCountry = Zaldetor.VERSION.GetNation(strVersion);
            int nDataVersion = Zaldetor.VERSION.GetIntDataVer(strVersion);
            int nMainVersion = Zaldetor.VERSION.GetIntMainVer(strVersion);

            Zaldetor.Scale.Data.Structure.PriceCorrection sendPacket =
                                                        (Zaldetor.Scale.Data.Structure.PriceCorrection)sendData;

            // Only codes 1 through 10 (0x01..0x0a) may be written. Make4Upload and the delete
            // builders check only the lower bound.
            if (sendPacket.nCode < 0x01 || sendPacket.nCode > 0x0a)
            {
                nResult = -1003;
                return btResult;
            }

            // The name block is "P=" plus the encoded byte length as two hex digits and '.', then
            // the bytes themselves. Example: a name that encodes to 5 bytes adds "P=05." plus 5
            // bytes, which is 10 bytes. An empty or null name leaves the block out entirely.
            if (!string.IsNullOrEmpty(sendPacket.strKeyName))
            {
                Byte[] btSendName = Zaldetor.Scale.Language.GetBufferFromUniCode(sendPacket.strKeyName, nLanguage, nCountry);
                nLength = btSendName.Length;

                btPacketLength = Zaldetor.Scale.Language.GetBufferAsCodePage(string.Format("P={0:X02}.", nLength), nLanguage);

                Buffer.BlockCopy(btPacketLength, 0, btContents, nContentPosition, btPacketLength.Length);
                nContentPosition += btPacketLength.Length;

                Buffer.BlockCopy(btSendName, 0, btContents, nContentPosition, nLength);
                nContentPosition += nLength;
            }

            // The price block is "Q=4." followed by the first four bytes of
            // BitConverter.GetBytes(nPrice), in the machine's byte order. Interprete4Upload reads
            // price bytes back lowest byte first, which matches a little-endian machine.
            if (sendPacket.nPrice >= 0)
            {
                nLength = 4;

                btPacketLength = Zaldetor.Scale.Language.GetBufferAsCodePage(string.Format("Q={0:X01}.", nLength), nLanguage);

                Buffer.BlockCopy(btPacketLength, 0, btContents, nContentPosition, btPacketLength.Length);
                nContentPosition += btPacketLength.Length;

                Buffer.BlockCopy(BitConverter.GetBytes(sendPacket.nPrice), 0, btContents, nContentPosition, nLength);
                nContentPosition += nLength;
            }

            // The length placed in the header counts only the body, so it is taken before the BCC
            // byte is appended. Example: a 5-byte name plus a price gives 10 + 8 = 18 bytes,
            // written as "L012".
            nLength = nContentPosition;

            // The BCC covers body bytes 0 through nLength-1 only, not the header. It is written
            // into the same scratch buffer just past the body.
            btContents[nContentPosition] = Zaldetor.CHECKSUM.GetBcc(btContents, 0, nLength);
            nContentPosition++;

            // Example: code 3 with a 13-byte body gives "W32F0A,0003L00D:". The code is padded to
            // four hex digits, which the fixed offset 12 in CheckRecvPacket relies on when reading
            // replies.
            string strCmd = string.Format("W32F0A,{0:X04}L{1:X03}:", sendPacket.nCode, nLength);

            // nLength now includes the BCC byte. Continuing the example, code 3 yields the header
            // "W32F0A,0003L012:" followed by 19 content bytes, 35 bytes in total when each header
            // character is one byte.
            nLength = nContentPosition;
            nContentPosition = 0;

            btPacketLength = Zaldetor.Scale.Language.GetBufferAsCodePage(strCmd, nLanguage);

            if (btResult == null)
            {
                btResult = new Byte[nLength + btPacketLength.Length];
            }

            Buffer.BlockCopy(btPacketLength, 0, btResult, nContentPosition, btPacketLength.Length);
            nContentPosition += btPacketLength.Length;

            Buffer.BlockCopy(btContents, 0, btResult, nContentPosition, nLength);
            nContentPosition += nLength;

            nResult = 1;
            return btResult;
        }

        /// <summary>
        /// Builds a read request as "R33F0A," plus the code in four hex digits and a trailing 0x0A.
        /// Codes below 1 return null with nResult -1003. There is no upper limit here, so
        /// upload-all can keep incrementing past 10.
        /// </summary>
        static public Byte[] Make4Upload(int nLanguage, Zaldetor.IConnect scaleConnect, Zaldetor.Scale.Data.IData sendData, ref int nResult)
        {
            Byte[] btBuffer = null;
            Byte[] btPacketLength = null;

            string strVersion = "";
            string strNation = "";

            if (scaleConnect.GetKind() == Connect.KIND_ETHERNET)
            {
                strNation = ((Zaldetor.Ethernet.Client)scaleConnect).ScaleInfo.GetModel().ToString();
                strVersion = ((Zaldetor.Ethernet.Client)scaleConnect).ScaleInfo.GetVersion();
            }
            else if (scaleConnect.GetKind() == Connect.KIND_SERIAL)
            {
                strNation = ((Zaldetor.Serial.Port)scaleConnect).ScaleInfo.GetModel().ToString();
                strVersion = ((Zaldetor.Serial.Port)scaleConnect).ScaleInfo.GetVersion();
            }
            
            int nContentPosition = 0;
            int nCountry = Zaldetor.VERSION.GetNation(strVersion);
            int nDataVersion = Zaldetor.VERSION.GetIntDataVer(strVersion);
            int nMainVersion = Zaldetor.VERSION.GetIntMainVer(strVersion);

            Zaldetor.Scale.Data.Structure.PriceCorrection sendPacket =
                                                        (Zaldetor.Scale.Data.Structure.PriceCorrection)sendData;

            if (sendPacket.nCode < 0x01 )
            {
                nResult = -1003;
                return btBuffer;
            }

            // Example: code 5 gives "R33F0A,0005". With the line feed appended below, the buffer
            // is 12 bytes.
            btPacketLength = Zaldetor.Scale.Language.GetBufferAsCodePage(string.Format("R33F0A,{0:X04}", sendPacket.nCode), nLanguage);

            btBuffer = new Byte[btPacketLength.Length + 1];

            Buffer.BlockCopy(btPacketLength, 0, btBuffer, nContentPosition, btPacketLength.Length);

            // The line feed goes in the extra slot allocated one past the encoded text.
            btBuffer[btPacketLength.Length] = 0x0a;

            if (btBuffer.Length > 0)
            {
                nResult = 1;
            }
            else
            {
                nResult = 0;
            }

            return btBuffer;
        }

        static public Byte[] Make4UploadOne(int nLanguage, Zaldetor.IConnect scaleConnect, Zaldetor.Scale.Data.IData sendData, ref int nResult)
        {
            Byte[] btBuffer = null;

            return btBuffer;

        }

        /// <summary>
        /// Builds a delete request for one code as "C41F33,0A" plus the code in four hex digits and
        /// 0x0A. Codes below 1 return null with nResult -1003.
        /// </summary>
        static public Byte[] Make4DeleteOne(int nLanguage, Zaldetor.IConnect scaleConnect, Zaldetor.Scale.Data.IData sendData, ref int nResult)
        {
            Byte[] btBuffer = null;
            Byte[] btPacketLength = null;

            string strVersion = "";
            string strNation = "";

            if (scaleConnect.GetKind() == Connect.KIND_ETHERNET)
            {
                strNation = ((Zaldetor.Ethernet.Client)scaleConnect).ScaleInfo.GetModel().ToString();
                strVersion = ((Zaldetor.Ethernet.Client)scaleConnect).ScaleInfo.GetVersion();
            }
            else if (scaleConnect.GetKind() == Connect.KIND_SERIAL)
            {
                strNation = ((Zaldetor.Serial.Port)scaleConnect).ScaleInfo.GetModel().ToString();
                strVersion = ((Zaldetor.Serial.Port)scaleConnect).ScaleInfo.GetVersion();
            }
            
            int nContentPosition = 0;
            int nCountry = Zaldetor.VERSION.GetNation(strVersion);
            int nDataVersion = Zaldetor.VERSION.GetIntDataVer(strVersion);
            int nMainVersion = Zaldetor.VERSION.GetIntMainVer(strVersion);

            Zaldetor.Scale.Data.Structure.PriceCorrection sendPacket =
                                                        (Zaldetor.Scale.Data.Structure.PriceCorrection)sendData;

            if (sendPacket.nCode < 0x01)
            {
                nResult = -1003;
                return btBuffer;
            }

            // Example: code 31 gives "C41F33,0A001F" followed by 0x0A.
            btPacketLength = Zaldetor.Scale.Language.GetBufferAsCodePage(string.Format("C41F33,0A{0:X04}", sendPacket.nCode), nLanguage);

            btBuffer = new Byte[btPacketLength.Length + 1];

            Buffer.BlockCopy(btPacketLength, 0, btBuffer, nContentPosition, btPacketLength.Length);

            btBuffer[btPacketLength.Length] = 0x0a;

            if (btBuffer.Length > 0)
            {
                nResult = 1;
            }
            else
            {
                nResult = 0;
            }

            return btBuffer;
        }

        /// <summary>
        /// Builds the delete-all request. sendData is not read, so no code check applies and
        /// nResult is set to 1.
        /// </summary>
        static public Byte[] Make4DeleteAll(int nLanguage, Zaldetor.IConnect scaleConnect, Zaldetor.Scale.Data.IData sendData, ref int nResult)
        {
            Byte[] btBuffer = null;
            Byte[] btPacketLength = null;

            string strVersion = "";
            string strNation = "";

            if (scaleConnect.GetKind() == Connect.KIND_ETHERNET)
            {
                strNation = ((Zaldetor.Ethernet.Client)scaleConnect).ScaleInfo.GetModel().ToString();
                strVersion = ((Zaldetor.Ethernet.Client)scaleConnect).ScaleInfo.GetVersion();
            }
            else if (scaleConnect.GetKind() == Connect.KIND_SERIAL)
            {
                strNation = ((Zaldetor.Serial.Port)scaleConnect).ScaleInfo.GetModel().ToString();
                strVersion = ((Zaldetor.Serial.Port)scaleConnect).ScaleInfo.GetVersion();
            }
            
            int nContentPosition = 0;
            int nCountry = Zaldetor.VERSION.GetNation(strVersion);
            int nDataVersion = Zaldetor.VERSION.GetIntDataVer(strVersion);
            int nMainVersion = Zaldetor.VERSION.GetIntMainVer(strVersion);

            // Same prefix as Make4DeleteOne but with no code digits after it.
            btPacketLength = Zaldetor.Scale.Language.GetBufferAsCodePage(string.Format("C41F33,0A"), nLanguage);

            btBuffer = new Byte[btPacketLength.Length + 1];

            Buffer.BlockCopy(btPacketLength, 0, btBuffer, nContentPosition, btPacketLength.Length);

            btBuffer[btPacketLength.Length] = 0x0a;

            if (btBuffer.Length > 0)
            {
                nResult = 1;
            }
            else
            {
                nResult = 0;
            }

            return btBuffer;

        }
        #endregion

        #region Interprete

        /// <summary>
        /// Interprets the reply to a write. Replies may arrive in pieces: each call hands its new
        /// bytes to CheckRecvPacket, and only a complete reply is decoded. The returned record is
        /// always a fresh object. Only its nCode may be set, to 0, on an error reply.
        /// </summary>
        static public Zaldetor.Scale.Data.IData Interprete4Download(int nLanguage, Byte[] btNowBuffer, int nNowSize, ref Zaldetor.IConnect scaleConnect, ref int nResult, ref int nCommState)
        {
            Zaldetor.Scale.Data.Structure.PriceCorrection recvPacket = new Zaldetor.Scale.Data.Structure.PriceCorrection();

            // An empty chunk sets nCommState to -97 and returns before CheckRecvPacket, so neither
            // nResult nor the connection's buffer is touched.
            if (btNowBuffer == null || nNowSize == 0)
            {
                nCommState = -97; // data error
                return recvPacket;
            }

            // CheckRecvPacket appends this chunk to the connection's buffer. Anything but 1 means
            // the reply is incomplete or was discarded, and nCommState is left as it was.
            nResult = CheckRecvPacket(btNowBuffer, nNowSize, ref scaleConnect);

            if (nResult != 1) //그냥 끝냄
            {
                return recvPacket;
            }
            
            Byte[] btRecvBuffer = null;
            int nRecvSize = 0;

            // From here on the joined buffer stored on the connection is read, not btNowBuffer,
            // because a reply may span several chunks.
            if (scaleConnect.GetKind() == Connect.KIND_ETHERNET)
            {
                nRecvSize = ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvCurSize;
                btRecvBuffer = ((Zaldetor.Ethernet.Client)scaleConnect).m_arrRecvBuffer;
            }
            else if (scaleConnect.GetKind() == Connect.KIND_SERIAL)
            {
                nRecvSize = ((Zaldetor.Serial.Port)scaleConnect).m_nRecvCurSize;
                btRecvBuffer = ((Zaldetor.Serial.Port)scaleConnect).m_arrRecvBuffer;
            }

            int nDataLength = 0;
            Byte[] btDataBuffer;
            int nDataValue = 0;
            int nStartPosition = RecvHandler.GetDataPosition(btRecvBuffer, nRecvSize);

            if (nStartPosition < nRecvSize)
            {
                // An 'O' at the data position is followed by four ASCII hex digits. Example:
                // "O0001" sets SCALE_INTERFACE_COMPLETE, while "O0082" parses as 0x82 and gives
                // -82. Unlisted values are stored as parsed, and digits that are not hex make
                // Convert.ToInt32 throw FormatException.
                if (btRecvBuffer[nStartPosition] == 0x4F)
                {
                    nStartPosition += 1;
                    nDataLength = 4;
                    btDataBuffer = new Byte[nDataLength];
                    Buffer.BlockCopy(btRecvBuffer, nStartPosition, btDataBuffer, 0, nDataLength);
                    nDataValue = Convert.ToInt32(Zaldetor.Scale.Language.GetStringOfBuffer(btDataBuffer), 16);

                    switch (nDataValue)
                    {
                        case 0x01:
                            nCommState = SCALE_INTERFACE_COMPLETE;
                            break;
                        case 0x82:
                            nCommState = -82; // error of transmission
                            break;
                        case 0x99:
                            nCommState = -89; // console is busy
                            break;
                        default:
                            nCommState = nDataValue;
                            break;
                    }
                }
                else if (btRecvBuffer[nStartPosition] == 0x45)
                {
                    // An 'E' reply carries two hex digits instead of four. Example: "E97" gives
                    // -97 and "EFE" gives -254.
                    nStartPosition += 1;
                    nDataLength = 2;
                    btDataBuffer = new Byte[nDataLength];
                    Buffer.BlockCopy(btRecvBuffer, nStartPosition, btDataBuffer, 0, nDataLength);

                    nDataValue = Convert.ToInt32(Zaldetor.Scale.Language.GetStringOfBuffer(btDataBuffer), 16);

                    switch (nDataValue)
                    {
                        case 0x97:
                            nCommState = -97; // packet error
                            break;
                        case 0xFE:
                            nCommState = -254;
                            break;
                        default:
                            nCommState = nDataValue;
                            break;
                    }
                    recvPacket.nCode = 0;
                }
                else
                {
                    // Any other lead byte at the data position is treated as a packet error.
                    nCommState = -97;
                }

                nResult = 1;
            }
            return recvPacket;
        }

        /// <summary>
        /// Interprets the reply to a read request. A 'W' reply echoes the write format and may hold
        /// several records. They are parsed in turn into one object, so the last record's fields
        /// win and LastUploadNo ends at the last code seen. An 'R' reply carries a two-digit
        /// status. No record data comes back in that case, and nCode is 0.
        /// </summary>
        static public Zaldetor.Scale.Data.IData Interprete4Upload(int nLanguage, Byte[] btNowBuffer, int nNowSize, ref Zaldetor.IConnect scaleConnect, ref int nResult, ref int nCommState)
        {
            Zaldetor.Scale.Data.Structure.PriceCorrection recvPacket = new Zaldetor.Scale.Data.Structure.PriceCorrection();
            string strDataValue = "";
            int nDataLength = 0;
            int nDataValue = 0;

            // For the upload work types, CheckRecvPacket returns 1 only when the buffer starts
            // with 'W' or 'R'. Those are the two branches below.
            nResult = CheckRecvPacket(btNowBuffer, nNowSize, ref scaleConnect);

            if (nResult != 1) //그냥 끝냄
            {
                return recvPacket;
            }

            Byte[] btRecvBuffer = null;
            int nRecvSize = 0;

            if (scaleConnect.GetKind() == Connect.KIND_ETHERNET)
            {
                nRecvSize = ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvCurSize;
                btRecvBuffer = ((Zaldetor.Ethernet.Client)scaleConnect).m_arrRecvBuffer;
            }
            else if (scaleConnect.GetKind() == Connect.KIND_SERIAL)
            {
                nRecvSize = ((Zaldetor.Serial.Port)scaleConnect).m_nRecvCurSize;
                btRecvBuffer = ((Zaldetor.Serial.Port)scaleConnect).m_arrRecvBuffer;
            }

            Byte[] btDataBuffer;

            string strVersion = "";

            if (scaleConnect.GetKind() == Connect.KIND_ETHERNET)
            {
                strVersion = ((Zaldetor.Ethernet.Client)scaleConnect).ScaleInfo.GetVersion();
            }
            else if (scaleConnect.GetKind() == Connect.KIND_SERIAL)
            {
                strVersion = ((Zaldetor.Serial.Port)scaleConnect).ScaleInfo.GetVersion();
            }

            int nStartPosition = 0;
            int nCountry = Zaldetor.VERSION.GetNation(strVersion);
            int nDataVersion = Zaldetor.VERSION.GetIntDataVer(strVersion);
            int nMainVersion = Zaldetor.VERSION.GetIntMainVer(strVersion);
            // nPriceLength is the parse stage, not a length. Stage 0 collects the code, 1 the
            // header length, 2 handles the optional P= name, 3 the Q= price and 4 looks for the
            // next record. Several stage blocks can run in one loop pass, because the byte that
            // closes one stage also opens the next.
            int nPriceLength = 0;
            int nFieldLength = 0;

            bool bRecv = false;

            // The loop moves one byte per pass, and each stage reads the byte at the current
            // position. Bytes that match no marker, such as a trailing BCC, are stepped over.
            if (btRecvBuffer[nStartPosition] == 0x57) // W
            {
                while (nStartPosition < nRecvSize)
                {
                    nStartPosition++;

                    if (nStartPosition >= nRecvSize)
                    {
                        break;
                    }

                    // After ',' the code digits are gathered until 'L'. For "W32F0A,0001L044:"
                    // this collects "0001".
                    if (nPriceLength == 0)
                    {
                        // W32F0A,0001L044:

                        if (btRecvBuffer[nStartPosition] == 0x2C) // ','
                        {
                            bRecv = true;
                            strDataValue = "";
                            nStartPosition += 1;
                        }
                        else if (btRecvBuffer[nStartPosition] == 0x4C) // 'L'
                        {
                            bRecv = false;
                            nPriceLength += 1;
                        }

                        if (bRecv)
                        {
                            strDataValue = strDataValue + Convert.ToChar(btRecvBuffer[nStartPosition]).ToString();
                        }

                        // The code is parsed as hex in the same pass that sees 'L'. It is then
                        // stored as LastUploadNo on the connection so SetNextUploadNo can ask for
                        // the next one.
                        if (nPriceLength == 1)
                        {
                            recvPacket.nCode = Convert.ToUInt32(strDataValue, 16);

                            if (scaleConnect.GetKind() == Connect.KIND_ETHERNET)
                            {
                                ((Zaldetor.Ethernet.Client)scaleConnect).LastUploadNo = (int)(recvPacket.nCode);
                            }
                            else if (scaleConnect.GetKind() == Connect.KIND_SERIAL)
                            {
                                ((Zaldetor.Serial.Port)scaleConnect).LastUploadNo = (int)(recvPacket.nCode);
                            }
                        }
                    }

                    // The 'L' that ended stage 0 starts this stage in the same pass. Digits are
                    // gathered until ':', giving "044" in the example header.
                    if (nPriceLength == 1)
                    {
                        // W32F0A,0001L044:
                        if (btRecvBuffer[nStartPosition] == 0x4C) // 'L'
                        {
                            bRecv = true;
                            strDataValue = "";
                            nStartPosition += 1;
                        }
                        else if (btRecvBuffer[nStartPosition] == 0x3A) // ':'
                        {
                            bRecv = false;
                            nPriceLength += 1;
                        }

                        if (bRecv)
                        {
                            strDataValue = strDataValue + Convert.ToChar(btRecvBuffer[nStartPosition]).ToString();
                        }

                        if (nPriceLength == 2)
                        {
                            nDataValue = Convert.ToUInt16(strDataValue, 16);
                        }
                    }

                    // Stage 2 first skips the ':' so the position lands on the first body byte. If
                    // neither P= nor Q= is there, the stage stays at 2 and later bytes are
                    // checked.
                    if (nPriceLength == 2)
                    {
                        if (btRecvBuffer[nStartPosition] == 0x3A) // ':'
                        {
                            strDataValue = "";

                            nStartPosition += 1;
                        }

                        // P= is optional. Without it, a Q= at this point moves the stage straight
                        // on to 3.
                        if (nStartPosition + 1 < nRecvSize && btRecvBuffer[nStartPosition] == 0x50 && btRecvBuffer[nStartPosition + 1] == 0x3D) // 'P='
                        {
                            // The name length is two hex digits after "P=". A length that would
                            // run past the received bytes sets -97 and returns early, leaving
                            // nCommState as the packet error.
                            nFieldLength = 2;

                            nStartPosition += 2;

                            if (nStartPosition + nFieldLength > nRecvSize)
                            {
                                nCommState = -97; // packet error
                                return recvPacket;
                            }

                            btDataBuffer = new Byte[nFieldLength];
                            Buffer.BlockCopy(btRecvBuffer, nStartPosition, btDataBuffer, 0, nFieldLength);

                            string strDataXLLenth = Zaldetor.Scale.Language.GetStringOfBuffer(btDataBuffer);

                            nDataLength = Convert.ToInt32(strDataXLLenth, 16);

                            // Skips the two length digits and the '.' that follows them.
                            nStartPosition += 3;

                            if (nDataLength < 0 || nStartPosition + nDataLength > nRecvSize)
                            {
                                nCommState = -97; // packet error
                                return recvPacket;
                            }

                            btDataBuffer = new Byte[nDataLength];
                            Buffer.BlockCopy(btRecvBuffer, nStartPosition, btDataBuffer, 0, nDataLength);

                            string strDataXL = Zaldetor.Scale.Language.GetUnicodStringOfBuffer(btDataBuffer, nLanguage, nCountry);

                            recvPacket.strKeyName = strDataXL;

                            nStartPosition += nDataLength;

                            nPriceLength += 1;

                        }
                        else if (nStartPosition + 1 < nRecvSize && btRecvBuffer[nStartPosition] == 0x51 && btRecvBuffer[nStartPosition + 1] == 0x3D) // Q=
                        {
                            nPriceLength += 1;
                        }
                    }

                    // The price length is a single hex digit after "Q=". Example: "Q=4." announces
                    // four price bytes.
                    if (nPriceLength == 3)
                    {
                        if (nStartPosition + 1 < nRecvSize && btRecvBuffer[nStartPosition] == 0x51 && btRecvBuffer[nStartPosition + 1] == 0x3D) // Q=
                        {
                            nFieldLength = 1;

                            nStartPosition += 2;

                            if (nStartPosition + nFieldLength > nRecvSize)
                            {
                                nCommState = -97; // packet error
                                return recvPacket;
                            }

                            btDataBuffer = new Byte[nFieldLength];
                            Buffer.BlockCopy(btRecvBuffer, nStartPosition, btDataBuffer, 0, nFieldLength);

                            string strDataXLLenth = Zaldetor.Scale.Language.GetStringOfBuffer(btDataBuffer);

                            nDataLength = Convert.ToInt32(strDataXLLenth, 16);
                            nFieldLength = 0;

                            // Skips the one length digit and its '.'.
                            nStartPosition += 2;

                            if (nDataLength < 0 || nStartPosition + nDataLength > nRecvSize)
                            {
                                nCommState = -97; // packet error
                                return recvPacket;
                            }

                            if (nDataLength != 0)
                            {
                                strDataValue = "";
                                // The bytes are read from last to first into a hex string.
                                // Example: bytes 10 27 00 00 become "00002710", which is 10000. A
                                // zero length stores price 0 and reads no bytes.
                                for (int n = nDataLength - 1; n >= 0; n--)
                                {
                                    strDataValue = strDataValue + string.Format("{0:X2}", btRecvBuffer[nStartPosition + n]);
                                }

                                recvPacket.nPrice = Convert.ToUInt32(strDataValue, 16);

                                nStartPosition += nDataLength;
                            }
                            else
                            {
                                recvPacket.nPrice = 0;
                            }

                            nPriceLength += 1;
                        }
                    }

                    // After a record, an 'R' ends the loop and a 'W' restarts stage 0 for another
                    // record. Any other byte is stepped over.
                    if (nPriceLength == 4)
                    {
                        if (btRecvBuffer[nStartPosition] == 0x52) // R
                        {
                            break;
                        }
                        else if (btRecvBuffer[nStartPosition] == 0x57) // W
                        {
                            // Backing up one byte cancels the loop's increment, so the next pass
                            // starts at the 'W'. Stage 0 then scans forward from it to the ','.
                            nStartPosition -= 1;
                            nPriceLength = 0;
                            continue;
                        }
                    }
                }
                // Reached once the loop ends by 'R' or by running out of bytes. A truncated field
                // exits earlier through the -97 returns above.
                nCommState = SCALE_INTERFACE_COMPLETE;
            }
            else if (btRecvBuffer[nStartPosition] == 0x52) // 'R'
            {
                // The status is read from the position RecvHandler.GetDataPosition returns, not
                // from the current index.
                nStartPosition = RecvHandler.GetDataPosition(btRecvBuffer, nRecvSize);
                recvPacket.nCode = 0;

                nStartPosition += 1; //R
                nDataLength = 2;

                btDataBuffer = new Byte[nDataLength];
                Buffer.BlockCopy(btRecvBuffer, nStartPosition, btDataBuffer, 0, nDataLength);

                strDataValue = Zaldetor.Scale.Language.GetStringOfBuffer(btDataBuffer);

                nDataValue = Convert.ToInt32(strDataValue, 16);

                // Example: "R99" gives -99. For upload-all, ChangeStateForUploadAll then turns
                // that into SCALE_INTERFACE_COMPLETE. Other values are stored as parsed.
                switch (nDataValue)
                {
                    case 0x82:
                        nCommState = -82; // error of transmission
                        break;
                    case 0x99:
                        nCommState = -99; // console is busy
                        break;

                    default:
                        nCommState = nDataValue;
                        break;
                }
            }
            else
            {
                nCommState = -97; // packet error
            }

            nResult = 1;
            return recvPacket;
        }

        /// <summary>
        /// Interprets the reply to a single delete. On an 'E' reply the status is mapped and nCode
        /// set to 0. Otherwise the reply counts as success, and the text of its first line is
        /// returned in strKeyName.
        /// </summary>
        static public Zaldetor.Scale.Data.IData Interprete4Delete(int nLanguage, Byte[] btNowBuffer, int nNowSize, ref Zaldetor.IConnect scaleConnect, ref int nResult, ref int nCommState)
        {
            Zaldetor.Scale.Data.Structure.PriceCorrection recvPacket = new Zaldetor.Scale.Data.Structure.PriceCorrection();

            nResult = CheckRecvPacket(btNowBuffer, nNowSize, ref scaleConnect);

            if (nResult != 1) //그냥 끝냄
            {
                return recvPacket;
            }

            Byte[] btRecvBuffer = null;
            int nRecvSize = 0;

            if (scaleConnect.GetKind() == Connect.KIND_ETHERNET)
            {
                nRecvSize = ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvCurSize;
                btRecvBuffer = ((Zaldetor.Ethernet.Client)scaleConnect).m_arrRecvBuffer;
            }
            else if (scaleConnect.GetKind() == Connect.KIND_SERIAL)
            {
                nRecvSize = ((Zaldetor.Serial.Port)scaleConnect).m_nRecvCurSize;
                btRecvBuffer = ((Zaldetor.Serial.Port)scaleConnect).m_arrRecvBuffer;
            }

            // This is checked after CheckRecvPacket has joined the chunks, so it tests the
            // connection's buffer rather than the chunk passed in.
            if (btRecvBuffer == null || nRecvSize == 0)
            {
                nCommState = -97;
                return recvPacket;
            }

            int nDataLength = 0;

            Byte[] btDataBuffer;
            int nDataValue = 0;
            int nStartPosition = 0;

            String strValue = "";
            // The text from RecvHandler.GetStartPosition up to, but not including, the first 0x0A
            // is collected. This stops at the end of the received bytes when no line feed has
            // arrived.
            nStartPosition = RecvHandler.GetStartPosition(btRecvBuffer, nRecvSize);
            for (int i = 0; nStartPosition + i < nRecvSize && btRecvBuffer[nStartPosition + i] != 0x0A; i++)
            {
                strValue += Convert.ToChar(btRecvBuffer[nStartPosition + i]).ToString();
            }

            int nDataPosition = 0;
            nDataPosition = RecvHandler.GetDataPosition(btRecvBuffer, nRecvSize);

            if (nDataPosition < nRecvSize)
            {
                // An 'E' lead byte at the data position is followed by two hex digits. 82 gives
                // -82, 99 gives -99, and other values pass through.
                if (btRecvBuffer[nDataPosition] == 0x45)
                {
                    nDataPosition += 1;
                    nDataLength = 2;

                    btDataBuffer = new Byte[nDataLength];
                    Buffer.BlockCopy(btRecvBuffer, nDataPosition, btDataBuffer, 0, nDataLength);

                    nDataValue = Convert.ToInt32(Zaldetor.Scale.Language.GetStringOfBuffer(btDataBuffer), 16);

                    switch (nDataValue)
                    {
                        case 0x82:
                            nCommState = -82;
                            break;
                        case 0x99:
                            nCommState = -99;
                            break;
                        default:
                            nCommState = nDataValue;
                            break;
                    }

                    recvPacket.nCode = 0;
                }
                else
                {
                    // Any lead byte other than 'E' counts as success. No further check is made on
                    // its content.
                    recvPacket.strKeyName = strValue;
                    nCommState = SCALE_INTERFACE_COMPLETE;
                }

                nResult = 1;
            }
            return recvPacket;

        }

        /// <summary>
        /// Interprets the reply to delete-all in the same way as Interprete4Delete.
        /// </summary>
        static public Zaldetor.Scale.Data.IData Interprete4DeleteAll(int nLanguage, Byte[] btNowBuffer, int nNowSize, ref Zaldetor.IConnect scaleConnect, ref int nResult, ref int nCommState)
        {
            Zaldetor.Scale.Data.Structure.PriceCorrection recvPacket = new Zaldetor.Scale.Data.Structure.PriceCorrection();

            nResult = CheckRecvPacket(btNowBuffer, nNowSize, ref scaleConnect);

            if (nResult != 1) //그냥 끝냄
            {
                return recvPacket;
            }

            Byte[] btRecvBuffer = null;
            int nRecvSize = 0;

            if (scaleConnect.GetKind() == Connect.KIND_ETHERNET)
            {
                nRecvSize = ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvCurSize;
                btRecvBuffer = ((Zaldetor.Ethernet.Client)scaleConnect).m_arrRecvBuffer;
            }
            else if (scaleConnect.GetKind() == Connect.KIND_SERIAL)
            {
                nRecvSize = ((Zaldetor.Serial.Port)scaleConnect).m_nRecvCurSize;
                btRecvBuffer = ((Zaldetor.Serial.Port)scaleConnect).m_arrRecvBuffer;
            }

            if (btRecvBuffer == null || nRecvSize == 0)
            {
                nCommState = -97;
                return recvPacket;
            }

            int nDataLength = 0;

            Byte[] btDataBuffer;
            int nDataValue = 0;
            int nStartPosition = 0;

            String strValue = "";
            nStartPosition = RecvHandler.GetStartPosition(btRecvBuffer, nRecvSize);
            for (int i = 0; nStartPosition + i < nRecvSize && btRecvBuffer[nStartPosition + i] != 0x0A; i++)
            {
                strValue += Convert.ToChar(btRecvBuffer[nStartPosition + i]).ToString();
            }

            int nDataPosition = 0;
            nDataPosition = RecvHandler.GetDataPosition(btRecvBuffer, nRecvSize);

            if (nDataPosition < nRecvSize)
            {
                // Unlike Interprete4Delete, the error branch leaves nCode at its default from the
                // new object.
                if (btRecvBuffer[nDataPosition] == 0x45)
                {
                    nDataPosition += 1;
                    nDataLength = 2;

                    btDataBuffer = new Byte[nDataLength];
                    Buffer.BlockCopy(btRecvBuffer, nDataPosition, btDataBuffer, 0, nDataLength);

                    nDataValue = Convert.ToInt32(Zaldetor.Scale.Language.GetStringOfBuffer(btDataBuffer), 16);

                    switch (nDataValue)
                    {
                        case 0x82:
                            nCommState = -82;
                            break;
                        case 0x99:
                            nCommState = -99;
                            break;
                        default:
                            nCommState = nDataValue;
                            break;
                    }
                }
                else
                {
                    recvPacket.strKeyName = strValue;
                    nCommState = SCALE_INTERFACE_COMPLETE;
                }

                nResult = 1;
            }
            return recvPacket;

        }
        #endregion

        #region 공통함수
        /// <summary>
        /// Joins an incoming chunk onto the connection's receive buffer and decides whether a whole
        /// reply is present. Returns 1 when complete and 0 after discarding the buffer. Otherwise
        /// it returns the starting value 8, both for an empty chunk and for an incomplete reply.
        /// The current size is saved back to the connection, and the expected size is saved only
        /// for W replies.
        /// </summary>
        static private int CheckRecvPacket(Byte[] btRecvBuffer, int nRecvSize, ref Zaldetor.IConnect scaleConnect)
        {
            // Callers proceed only on 1. Both 0 and 8 make them return without decoding.
            int nRtnValue = 8;

            int nRecvCurSize = 0;
            int nRecvExpectSize = 0;
            int nWorkType = 0;

            Byte[] btBuffer = null;

            int i = 0;

            if (scaleConnect.GetKind() == Connect.KIND_ETHERNET)
            {
                nRecvCurSize = ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvCurSize;
                nRecvExpectSize = ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvExpectSize;
                nWorkType = ((Zaldetor.Ethernet.Client)scaleConnect).WorkType;
                btBuffer = ((Zaldetor.Ethernet.Client)scaleConnect).m_arrRecvBuffer;
            }
            else if (scaleConnect.GetKind() == Connect.KIND_SERIAL)
            {
                nRecvCurSize = ((Zaldetor.Serial.Port)scaleConnect).m_nRecvCurSize;
                nRecvExpectSize = ((Zaldetor.Serial.Port)scaleConnect).m_nRecvExpectSize;
                nWorkType = ((Zaldetor.Serial.Port)scaleConnect).WorkType;
                btBuffer = ((Zaldetor.Serial.Port)scaleConnect).m_arrRecvBuffer;
            }
            
            // If the chunk would not fit after the bytes already held, the whole buffer is dropped
            // and both counters reset. Example: with a 4096-byte buffer holding 4000 bytes, a
            // 200-byte chunk fails because 200 > 96. A negative current size is also reset here.
            if (nRecvSize > 0 && (nRecvCurSize < 0 || nRecvSize > btBuffer.Length - Math.Max(nRecvCurSize, 0)))
            {
                Array.Clear(btBuffer, 0, btBuffer.Length);

                if (scaleConnect.GetKind() == Connect.KIND_ETHERNET)
                {
                    ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvCurSize = 0;
                    ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvExpectSize = 0;
                }
                else if (scaleConnect.GetKind() == Connect.KIND_SERIAL)
                {
                    ((Zaldetor.Serial.Port)scaleConnect).m_nRecvCurSize = 0;
                    ((Zaldetor.Serial.Port)scaleConnect).m_nRecvExpectSize = 0;
                }
                return 0;
            }

            // With bytes already held, the chunk is appended after them.
            if (nRecvCurSize > 0 && nRecvSize > 0)
            {
                Array.Copy(btRecvBuffer, 0, btBuffer, nRecvCurSize, nRecvSize);
                nRecvCurSize += nRecvSize;
            }
            else if (nRecvSize > 0)
            {
                // With nothing held, the buffer is cleared before copying, so no leftover bytes
                // from an earlier reply stay past the new data.
                Array.Clear(btBuffer, 0, btBuffer.Length);
                Array.Copy(btRecvBuffer, 0, btBuffer, 0, nRecvSize);
                nRecvCurSize = nRecvSize;
            }
            else
            {
                // An empty chunk returns here without changing any connection state.
                return nRtnValue;
            }
            // The new size is saved before any framing checks, so the next call appends after it
            // even when this reply is still incomplete.
            if (scaleConnect.GetKind() == Connect.KIND_ETHERNET)
            {
                ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvCurSize = nRecvCurSize;
            }
            else if (scaleConnect.GetKind() == Connect.KIND_SERIAL)
            {
                ((Zaldetor.Serial.Port)scaleConnect).m_nRecvCurSize = nRecvCurSize;
            }

            // Upload replies are framed by their first byte: 'W' for record data and 'R' for a
            // short status. Any other first byte discards everything and returns 0.
            if ((nWorkType == PACKET_TYPE_UPLOAD ||
                nWorkType == PACKET_TYPE_UPLOAD_ONE ||
                nWorkType == PACKET_TYPE_UPLOAD_ALL))
            {
                if (btBuffer[0] != 0x57 && btBuffer[0] != 0x52) // W 또는 R
                {
                    Array.Clear(btBuffer, 0, btBuffer.Length);

                    if (scaleConnect.GetKind() == Connect.KIND_ETHERNET)
                    {
                        ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvCurSize = 0;
                        ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvExpectSize = 0;
                    }
                    else if (scaleConnect.GetKind() == Connect.KIND_SERIAL)
                    {
                        ((Zaldetor.Serial.Port)scaleConnect).m_nRecvCurSize = 0;
                        ((Zaldetor.Serial.Port)scaleConnect).m_nRecvExpectSize = 0;
                    }
                    return 0;
                }
                string strTest = string.Format("expectsize:{0}  cursize:{1}", nRecvExpectSize, nRecvCurSize);

                if (btBuffer[0] == 0x57)
                {
                    // The expected size is computed once, when at least 16 bytes, a full header,
                    // have arrived and none is stored yet. Later chunks reuse the stored value.
                    // With fewer than 16 bytes it stays 0, so the completion test below fails.
                    if (nRecvExpectSize == 0 && nRecvCurSize >= 16)
                    {
                        #region GetRecvExpectSize
                        Byte[] btDataLength = new Byte[3];

                        // Bytes 12..14 hold the three hex digits after 'L' in a header such as
                        // "W32F0A,0001L044:". This assumes a four-digit code field. The 17 added
                        // below covers the 16 header characters plus one more byte; for "L044" the
                        // total is 0x44 + 17 = 85 bytes.
                        Buffer.BlockCopy(btBuffer, 12, btDataLength, 0, 3);

                        nRecvExpectSize = Convert.ToInt32(Zaldetor.Scale.Language.GetStringOfBuffer(btDataLength), 16);

                        nRecvExpectSize = nRecvExpectSize + 17;

                        if (scaleConnect.GetKind() == Connect.KIND_ETHERNET)
                        {
                            ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvExpectSize = nRecvExpectSize;
                        }
                        else if (scaleConnect.GetKind() == Connect.KIND_SERIAL)
                        {
                            ((Zaldetor.Serial.Port)scaleConnect).m_nRecvExpectSize = nRecvExpectSize;
                        }
                        #endregion
                    }
                }
                else if (btBuffer[0] == 0x52)
                {
                    // An 'R' reply counts as complete at 8 bytes. This value is only local and is
                    // not saved to the connection.
                    nRecvExpectSize = 8;
                }

                // Example: expected 85 with 60 bytes held returns 8, and the next chunk of 25 or
                // more bytes returns 1.
                if (nRecvCurSize >= nRecvExpectSize && nRecvExpectSize > 0)
                {
                    nRtnValue = 1;
                }
            }
            else
            {
                string s = string.Format("check count:{0}", nRecvCurSize);

                if (nRecvCurSize > 0)
                {
                    // For every other work type, a reply must start with '^', 'C' or 'R'. Anything
                    // else clears the buffer and counters and returns 0.
                    if (btBuffer[0] != 0x5E && btBuffer[0] != 0x43 && btBuffer[0] != 0x52)
                    {
                        if (scaleConnect.GetKind() == Connect.KIND_ETHERNET)
                        {
                            Array.Clear(btBuffer, 0, btBuffer.Length);
                            ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvCurSize = 0;
                            ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvExpectSize = 0;
                        }
                        else if (scaleConnect.GetKind() == Connect.KIND_SERIAL)
                        {
                            Array.Clear(btBuffer, 0, btBuffer.Length);
                            ((Zaldetor.Serial.Port)scaleConnect).m_nRecvCurSize = 0;
                            ((Zaldetor.Serial.Port)scaleConnect).m_nRecvExpectSize = 0;
                        }

                        return 0;
                    }

                    i = 0;

                    // Completion means a ':' followed by at least one byte that is not an ASCII
                    // letter or digit. Only the first ':' is examined, because of the break.
                    while (i < nRecvCurSize)
                    {
                        if (btBuffer[i] == 0x3A) 
                        {
                            i++;
                            while (i < nRecvCurSize)
                            {
                                char c = Convert.ToChar(btBuffer[i]);
                                // Example: ':' then '1', '2' and 0x0D returns 1 when 0x0D is
                                // reached. If only ":12" has arrived, the inner loop runs off the
                                // end and 8 is returned.
                                if ((c >= '0' && c <= '9') || (c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z'))
                                {
                                }
                                else
                                {
                                    nRtnValue = 1;
                                    return nRtnValue; 
                                }
                                i++;
                            }
                            break;
                        }

                        i++;
                    }

                }

            }
            // The value is 1 only when a completion test above passed. Otherwise it is still the
            // starting 8.
            return nRtnValue;
        }

        #endregion
    }
}
