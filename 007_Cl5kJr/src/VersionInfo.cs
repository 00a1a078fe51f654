/*
 * Builds the version-upload request sent to a scale, then reassembles and parses the scale's reply
 * into a Zaldetor.Scale.Data.Structure.VersionInfo. MakePacket and RecvPacket read the
 * connection's work type and act only for CW_UP_VERSION. They hand off to Make4Upload and
 * Interprete4Upload, which pick a frame format by scale model: either an ASCII "R88A" request with
 * a tagged text reply, or a binary "RV" frame with a checksummed binary reply. Received chunks are
 * first gathered by CheckRecvPacket in the connection's own receive buffer and counters
 * (m_arrRecvBuffer, m_nRecvCurSize, m_nRecvExpectSize). Both parsers read that shared buffer
 * rather than the chunk passed in, so CheckRecvPacket must report success before either parser
 * runs.
 */
using System;
using System.Collections.Generic;
using Zaldetor;
using Zaldetor.Scale;
using Scale = Zaldetor.Scale;
using static Zaldetor.Scale.Data;
using static Zaldetor.Scale.Data.Structure;

namespace Cl5kJr
{
    /// <summary>
    /// Keeps no receive state of its own: partial frames and their size counters live on the
    /// connection object passed to each call.
    /// </summary>
    class VersionInfo
    {
        #region Other Variables
        /// <summary>
        /// Maps the two-letter nation text read from a binary reply to the number stored in
        /// nNation; for example "RU" becomes 5. Codes not listed here leave nNation unchanged.
        /// </summary>
        static Dictionary<string, uint> m_dicScaleNationNo = new Dictionary<string, uint> { { "EU", 3u }, { "RU", 5u } };
        #endregion

        /// <summary>
        /// Set once by the constructor.
        /// </summary>
        private int UserLevel = 0;

        #region Construct Functions
        public VersionInfo(int nUserLevel)
        {
            this.UserLevel = nUserLevel;
        }
        #endregion

        #region Communication Functions
        /// <summary>
        /// Returns the request bytes for the connection's current work type. The work type is read
        /// through a ScaleDevice cast for both Ethernet and serial connections, and any other
        /// connection kind leaves it at 0. Any work type other than CW_UP_VERSION returns null
        /// without touching nResult.
        /// </summary>
        public byte[] MakePacket(int nLanguage, IConnect scaleConnect, IData sendData, ref int nResult)
        {
            byte[] btSendBuffer = null;
            int nWorkType = 0;
            if (scaleConnect.GetKind() == Kind.CE_ETHERNET)
            {
                nWorkType = ((ScaleDevice)scaleConnect).WorkType;
            }
            else if (scaleConnect.GetKind() == Kind.CE_SERIAL)
            {
                nWorkType = ((ScaleDevice)scaleConnect).WorkType;
            }

            switch (nWorkType)
            {                
                case WorkType.CW_UP_VERSION:
                    btSendBuffer = Make4Upload(nLanguage, scaleConnect, sendData, ref nResult);
                    break;                
            }
            return btSendBuffer;
        }

        /// <summary>
        /// Routes a received chunk to the parser for the connection's work type, read the same way
        /// as in MakePacket. It returns null, leaving nResult and nCommState unchanged, for any
        /// work type other than CW_UP_VERSION. The connection is passed by ref because the receive
        /// helpers update its buffer counters.
        /// </summary>
        public IData RecvPacket(int nLanguage, byte[] btRecvBuffer, int nRecvSize, ref IConnect scaleConnect, ref int nResult, ref int nCommState)
        {
            IData interpreteData = null;
            int nWorkType = 0;
            if (scaleConnect.GetKind() == Kind.CE_ETHERNET)
            {
                nWorkType = ((ScaleDevice)scaleConnect).WorkType;
            }
            else if (scaleConnect.GetKind() == Kind.CE_SERIAL)
            {
                nWorkType = ((ScaleDevice)scaleConnect).WorkType;
            }

            switch (nWorkType)
            {               
                case WorkType.CW_UP_VERSION:
                    interpreteData = Interprete4Upload(nLanguage, btRecvBuffer, nRecvSize, ref scaleConnect, ref nResult, ref nCommState);
                    break;              
            }
            return interpreteData;
        }

        #region Version Make And interprete
        /// <summary>
        /// Builds a fixed 13-byte binary request: header "RV", a 4-byte zero, a comma, a 2-byte
        /// zero, two colons, a checksum byte and a carriage return.
        /// </summary>
        public byte[] Make4UploadToCL5KJ(int nLanguage, IConnect scaleConnect, IData sendData, ref int nResult)
        {
            uint value = 0;
            ushort wReserve = 0;
            byte[] btPacket = null;
            // Scratch buffer much larger than the frame; only the first nIndex bytes are copied
            // into the returned array.
            byte[] btSendBuffer = new byte[4096];
            int nIndex = 0, nLength = 0;

            // The cast throws InvalidCastException if sendData is some other IData type.
            Zaldetor.Scale.Data.Structure.VersionInfo data = (Zaldetor.Scale.Data.Structure.VersionInfo)sendData;

            /// HEADER (2Bytes)
            Buffer.BlockCopy(BitConverter.GetBytes(Convert.ToChar("R")), 0, btSendBuffer, nIndex, sizeof(byte));   // 0x52
            nIndex++;
            // BitConverter.GetBytes turns each char into two bytes, and copying one byte takes the
            // first of them. On a little-endian machine that is the ASCII code: 0x56 here, after
            // the 0x52 written just before.
            Buffer.BlockCopy(BitConverter.GetBytes(Convert.ToChar("V")), 0, btSendBuffer, nIndex, sizeof(byte));   // 0x56
            nIndex++;

            /// Payload (weight 4Bytes)
            value = 0;
            // Four zero bytes fill the weight field, moving nIndex from 2 to 6.
            nLength = sizeof(uint);
            Buffer.BlockCopy(BitConverter.GetBytes(value), 0, btSendBuffer, nIndex, nLength);
            nIndex += nLength;

            /// Payload (comma 1Byte)
            Buffer.BlockCopy(BitConverter.GetBytes(Convert.ToChar(",")), 0, btSendBuffer, nIndex, sizeof(byte)); // 0x2c
            // The comma sits at index 6, so nIndex becomes 7.
            nIndex++;

            /// Payload (keyPad 2Bytes)
            wReserve = 0;
            // Two zero bytes fill indexes 7 and 8.
            nLength = sizeof(ushort);
            Buffer.BlockCopy(BitConverter.GetBytes(wReserve), 0, btSendBuffer, nIndex, nLength);
            nIndex += nLength;

            /// Payload (colon 2Bytes)
            Buffer.BlockCopy(BitConverter.GetBytes(Convert.ToChar(":")), 0, btSendBuffer, nIndex, sizeof(byte)); // 0x3a
            // The first colon goes at index 9.
            nIndex++;
            // The second colon goes at index 10, leaving nIndex at 11.
            Buffer.BlockCopy(BitConverter.GetBytes(Convert.ToChar(":")), 0, btSendBuffer, nIndex, sizeof(byte)); // 0x3a
            nIndex++;

            // CHECKSUM.GetBccSum runs over the 9 bytes from index 2 to index 10, so the "RV"
            // header is left out. The result is stored at index 11.
            nLength = nIndex;

            /// CHECK SUM (1Byte)
            btSendBuffer[nIndex] = CHECKSUM.GetBccSum(btSendBuffer, 2, (nLength - 2));
            nIndex++;

            /// FOOTER (1Byte)
            btSendBuffer[nIndex] = 0x0d;
            // The carriage return at index 12 ends the frame, so nIndex finishes at 13 and the
            // packet is 13 bytes long.
            nIndex++;

            // btPacket is still null here, so the array is allocated with exactly nIndex bytes.
            if ((btPacket == null) || (btPacket.Length != nIndex))
            {
                btPacket = new byte[nIndex];
            }
            Buffer.BlockCopy(btSendBuffer, 0, btPacket, 0, nIndex);
            // The length is 13 at this point, so nResult ends as SUCCESS.
            if (btPacket.Length > 0)
            {
                nResult = (int)Result.SUCCESS;
            }
            else
            {
                nResult = 0;
            }
            return btPacket;
        }

        /// <summary>
        /// Builds the ASCII request "R88A" followed by a line feed, encoded with
        /// Language.GetBufferAsCodePage for the given language.
        /// </summary>
        public byte[] Make4UploadToCL5K(int nLanguage, IConnect scaleConnect, IData sendData, ref int nResult)
        {
            byte[] btPacket = null;
            byte[] btMsg = null;
            string str = "";

            string strScaleVersion = "";

            // For Ethernet and serial connections the model and version string come from the
            // device's ScaleInfo. For any other kind, strScaleVersion stays empty when it is
            // handed to the VERSION helpers.
            if (scaleConnect.GetKind() == Kind.CE_ETHERNET)
            {
                int nScaleModel = ((ScaleDevice)scaleConnect).ScaleInfo.GetModel();
                strScaleVersion = ((ScaleDevice)scaleConnect).ScaleInfo.GetVersion();
            }
            else if (scaleConnect.GetKind() == Kind.CE_SERIAL)
            {
                int nScaleModel = ((ScaleDevice)scaleConnect).ScaleInfo.GetModel();
                strScaleVersion = ((ScaleDevice)scaleConnect).ScaleInfo.GetVersion();
            }

            int nScaleNation = VERSION.GetNation(strScaleVersion);
            int nScaleMainVersion = VERSION.GetIntMainVer(strScaleVersion);
            int nScaleDataBase = VERSION.GetIntDataVer(strScaleVersion);
            int nIndex = 0;

            str = "R88A";

            btMsg = Language.GetBufferAsCodePage(str, nLanguage);
            // One extra byte is reserved for the 0x0A terminator written after the encoded text.
            // With a one-byte-per-character code page the packet is 5 bytes.
            btPacket = new byte[btMsg.Length + 1];
            Buffer.BlockCopy(btMsg, 0, btPacket, nIndex, btMsg.Length);
            btPacket[btMsg.Length] = 0x0A;

            // nResult is SUCCESS whenever the packet is non-empty, which the added terminator
            // guarantees.
            if ((btPacket != null) && (btPacket.Length > 0))
            {
                nResult = (int)Result.SUCCESS;
            }
            else
            {
                nResult = 0;
            }
            return btPacket;
        }

        /// <summary>
        /// Chooses the request format from the model returned by sendData.GetSubData(). CL5000J,
        /// CL5200J_IC, CL5500 and CL7200 get the text request, while 100 and CL5010J_IT get the
        /// binary "RV" frame. Any other value returns null and leaves nResult as the caller set it.
        /// </summary>
        public byte[] Make4Upload(int nLanguage, IConnect scaleConnect, IData sendData, ref int nResult)
        {
            byte[] btPacket = null;
            switch (sendData.GetSubData())
            {
                case Scale.ScaleModel.CL5000J:
                case Scale.ScaleModel.CL5200J_IC:
                case Scale.ScaleModel.CL5500:
                case Scale.ScaleModel.CL7200:
                    {
                        btPacket = Make4UploadToCL5K(nLanguage, scaleConnect, sendData, ref nResult);
                    }
                    break;

                case 100:
                case Scale.ScaleModel.CL5010J_IT:
                    {
                        btPacket = Make4UploadToCL5KJ(nLanguage, scaleConnect, sendData, ref nResult);
                    }
                    break;

                default:
                    break;
            }
            return btPacket;
        }

        /// <summary>
        /// Feeds the chunk to CheckRecvPacket and returns null until that reports a complete frame.
        /// Meanwhile nResult carries its status: 0 after a reset, 8 while incomplete. Once the
        /// frame is complete, a parser is picked by model.
        /// </summary>
        public IData Interprete4Upload(int nLanguage, byte[] btRecvBuffer, int nRecvSize, ref IConnect scaleConnect, ref int nResult, ref int nCommState)
        {
            IData recvData = null;

            UInt16 nScaleModel = 0;

            int nSubData = 0;
            // CheckRecvPacket also reports, through nScaleModel, the model detected from the frame
            // header. It is used below only when the requested model is not positive.
            nResult = CheckRecvPacket(btRecvBuffer, nRecvSize, ref scaleConnect, out nScaleModel);

            if (nResult != (int)Result.SUCCESS)
            {
                return recvData;
            }
                  
            // The requested model is taken from the first entry of the device's BackupSendData, so
            // the reply format follows the same model list used in Make4Upload.
            if (scaleConnect.GetKind() == Kind.CE_ETHERNET)
            {
                nSubData = ((ScaleDevice)scaleConnect).BackupSendData.arrData[0].GetSubData();
            }
            else if (scaleConnect.GetKind() == Kind.CE_SERIAL)
            {
                nSubData = ((ScaleDevice)scaleConnect).BackupSendData.arrData[0].GetSubData();
            }

            // A positive requested model decides the parser and returns here, even when it matches
            // no case and recvData stays null. Only 0 or less falls through to the detected model.
            if (nSubData > 0)
            {
                switch (nSubData)
                {
                    case Scale.ScaleModel.CL5000J:
                    case Scale.ScaleModel.CL5200J_IC:
                    case Scale.ScaleModel.CL5500:
                    case Scale.ScaleModel.CL7200:
                        {
                            recvData = Interprete4UploadFromCL5K(nLanguage, ref scaleConnect, ref nResult, ref nCommState);
                        }
                        break;

                    case 100:
                    case Scale.ScaleModel.CL5010J_IT:
                        {
                            recvData = Interprete4UploadFromCL5KJ(nLanguage, ref scaleConnect, ref nResult, ref nCommState);
                        }
                        break;

                    default:
                        break;
                }
                return recvData;
            }

            // Fallback on the model detected by CheckRecvPacket; unlike the list above, this one
            // also accepts CL5210J.
            switch (nScaleModel)
            {
                case Scale.ScaleModel.CL5000J:
                case Scale.ScaleModel.CL5200J_IC:
                case Scale.ScaleModel.CL5210J:
                case Scale.ScaleModel.CL5500:
                case Scale.ScaleModel.CL7200:
                    {
                        recvData = Interprete4UploadFromCL5K(nLanguage, ref scaleConnect, ref nResult, ref nCommState);
                    }
                    break;

                case 100:
                case Scale.ScaleModel.CL5010J_IT:
                    {
                        recvData = Interprete4UploadFromCL5KJ(nLanguage, ref scaleConnect, ref nResult, ref nCommState);
                    }
                    break;

                default:
                    break;
            }
            return recvData;
        }

        /// <summary>
        /// Parses one ASCII character as a hexadecimal digit: byte 0x41 ('A') gives 10 and '7'
        /// gives 7. A character that is not a hex digit makes Convert.ToInt32 throw
        /// FormatException.
        /// </summary>
        public int Char2HexInt(byte cc)
        {
            int nVal = 0;
            String s = String.Format("{0}", (char)cc);


            nVal = Convert.ToInt32(s, 16);

            return nVal;
        }

        /// <summary>
        /// Takes the string two characters at a time, reads each pair as a decimal number,
        /// subtracts 30 and appends the result as text. For "3132", the pairs 31 and 32 give "1"
        /// and "2", so the result is "12". A trailing odd character is dropped, and an empty input
        /// gives an empty string.
        /// </summary>
        public string HexStrToIntStr(string strHex)
        {
            int i1 = 0;
            string sData = "";
            string ret = "";

            for (int i = 0; i < strHex.Length; i++)
            {
                i1++;
                sData += strHex.Substring(i, 1);


                if (i1 == 2)
                {
                    ret += (Convert.ToInt32(sData) - 30);
                    i1 = 0;
                    sData = "";
                }
            }
            return ret;
        }

        /// <summary>
        /// Parses the tagged text reply held in the connection's receive buffer, which must start
        /// with 0x57 0x38. Each field is a tag letter, usually followed by '=' and a value ended by
        /// '.'. The loop is a state machine in nTemp: 0 waits for a tag, the tens states read
        /// values, and 1 skips unknown fields. nResult is always SUCCESS; nCommState reports
        /// success, or -97 when the header does not match.
        /// </summary>
        public IData Interprete4UploadFromCL5K(int nLanguage, ref IConnect scaleConnect, ref int nResult, ref int nCommState)
        {
            Zaldetor.Scale.Data.Structure.VersionInfo recvData = new Zaldetor.Scale.Data.Structure.VersionInfo();
            String st = "";

            byte[] btRecvBuffer = null;
            int nRecvCurSize = 0;

            // Only Ethernet and serial connections supply the buffer and size; for any other kind
            // btRecvBuffer stays null.
            if (scaleConnect.GetKind() == Kind.CE_ETHERNET)
            {
                nRecvCurSize = ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvCurSize;
                btRecvBuffer = ((Zaldetor.Ethernet.Client)scaleConnect).m_arrRecvBuffer;
            }
            else if (scaleConnect.GetKind() == Kind.CE_SERIAL)
            {
                nRecvCurSize = ((Zaldetor.Serial.Port)scaleConnect).m_nRecvCurSize;
                btRecvBuffer = ((Zaldetor.Serial.Port)scaleConnect).m_arrRecvBuffer;
            }
            int nSignal = 1, nIndex = 0, nData = 0, nHper = 0, nTemp = 0;
            
            byte btMsg;
            string strvalue = "";

            if (btRecvBuffer[0] == 0x57 && btRecvBuffer[1] == 0x38)
            {
                // The model defaults to CL5000J before any 'M' field refines it.
                recvData.nScaleModel = Scale.ScaleModel.CL5000J;
                // The scan starts at index 0, so the leading 'W' is itself read as the 'W' tag.
                // State 50 then sees '8', which is not '=', and returns to 0, so the header
                // consumes no field.
                for (; nIndex < nRecvCurSize; nIndex++)
                {
                    btMsg = btRecvBuffer[nIndex];

                    switch (nTemp)
                    {
                        case 0:
                            {
                                // nData is cleared whenever a new tag starts, so each numeric
                                // field accumulates from zero.
                                nData = 0;
                                switch (Convert.ToChar(btMsg))
                                {
                                    case 'L':
                                        {
                                            nTemp = 10;
                                        }
                                        break;

                                    case 'V':
                                        {
                                            nTemp = 20;
                                        }
                                        break;

                                    case 'C':
                                        {
                                            nTemp = 30;
                                        }
                                        break;

                                    case 'S':
                                        {
                                            nTemp = 40;
                                        }
                                        break;

                                    case 'W':
                                        {
                                            nTemp = 50;
                                        }
                                        break;

                                    case 'M':
                                        {
                                            nTemp = 60;
                                        }
                                        break;

                                    case 'D':
                                        {
                                            nTemp = 70;
                                        }
                                        break;

                                    case '^':
                                        {
                                            nTemp = 100;
                                        }
                                        break;

                                    default:
                                        {
                                            // Any other byte switches to state 1, which drops
                                            // bytes up to and including the next '.'.
                                            nTemp = 1;
                                        }
                                        break;
                                }
                            }
                            break;

                        case 1:
                            {
                                if (btMsg == '.')
                                {
                                    nTemp = 0;
                                }
                                continue;
                            }
                            break;

                        case 10:
                            {

                                // The 'L' field is hex digits ended by ':' rather than '.'. Each
                                // digit is shifted into nHper four bits at a time, so "1A" gives
                                // 0x1A = 26.
                                if (btMsg == ':')
                                {
                                    nTemp = 0;
                                    continue;
                                }
                                nHper <<= 4;
                                nHper |= Char2HexInt(btMsg);

                            }
                            break;

                        case 20:
                            {
                                // In every '=' state, a missing '=' sends the parser back to state
                                // 0 with this byte consumed. The byte right after the tag must
                                // therefore be '=' for the value to be read.
                                if (btMsg == '=')
                                {
                                    ++nTemp;
                                }
                                else
                                {
                                    nTemp = 0;
                                }

                                continue;
                            }
                            break;

                        case 21:
                            {
                                // Digits build nData in decimal until '.', and the decimal text is
                                // then decoded pair by pair by HexStrToIntStr. For example
                                // "=3132." gives nData 3132 and nMainVer 12.
                                if (btMsg == '.')
                                {
                                    nData *= nSignal;
                                    strvalue = String.Format("{0}", nData);
                                    recvData.nMainVer = Convert.ToUInt32(HexStrToIntStr(strvalue));
                                    nTemp = 0;

                                    continue;
                                }
                                else if (btMsg == '-')
                                {
                                    nSignal = -1;
                                }
                                nData *= 10;
                                nData += btMsg - '0';
                            }
                            break;

                        case 30:
                            {
                                if (btMsg == '=')
                                {
                                    ++nTemp;
                                }
                                else
                                {
                                    nTemp = 0;
                                }

                                continue;
                            }
                            break;

                        case 31:
                            {
                                if (btMsg == '.')
                                {
                                    nData *= nSignal;
                                    // The 'C' value is stored as plain decimal, without the pair
                                    // decoding used for the version fields, so "=3." gives nNation
                                    // 3.
                                    recvData.nNation = (uint)nData;
                                    nTemp = 0;

                                    continue;
                                }
                                else if (btMsg == '-')
                                {
                                    nSignal = -1;
                                }
                                nData *= 10;
                                nData += btMsg - '0';
                            }
                            break;

                        case 40:
                            {
                                if (btMsg == '=')
                                {
                                    ++nTemp;
                                }
                                else
                                {
                                    nTemp = 0;
                                }

                                continue;
                            }
                            break;

                        case 41:
                            {
                                if (btMsg == '.')
                                {
                                    nData *= nSignal;
                                    strvalue = String.Format("{0}", nData);
                                    // Same pair decoding as the main version, stored in nSubVer.
                                    recvData.nSubVer = Convert.ToUInt32(HexStrToIntStr(strvalue));
                                    nTemp = 0;

                                    continue;
                                }
                                else if (btMsg == '-')
                                {
                                    nSignal = -1;
                                }
                                nData *= 10;
                                nData += btMsg - '0';
                            }
                            break;

                        case 50:
                            {
                                if (btMsg == '=')
                                {
                                    ++nTemp;
                                }
                                else
                                {
                                    nTemp = 0;
                                }

                                continue;
                            }
                            break;

                        case 51:
                            {
                                if (btMsg == '.')
                                {
                                    nData *= nSignal;

                                    strvalue = String.Format("{0}", nData);
                                    // Same pair decoding again, stored in nDataVer.
                                    recvData.nDataVer = Convert.ToUInt32(HexStrToIntStr(strvalue));
                                    nTemp = 0;

                                    continue;
                                }
                                else if (btMsg == '-')
                                {
                                    nSignal = -1;
                                }
                                nData *= 10;
                                nData += btMsg - '0';
                            }
                            break;

                        case 60:
                            {
                                if (btMsg == '=')
                                {
                                    ++nTemp;
                                }
                                else
                                {
                                    nTemp = 0;
                                }

                                continue;
                            }
                            break;

                        case 61:
                            {
                                if (btMsg == '.')
                                {
                                    // On '.', the collected text picks the model. "CL" and "C5"
                                    // depend on nMainVer, so the 'V' field must come before the
                                    // 'M' field to count: a main version of 260 gives CL5500,
                                    // while 120 gives CL5000J. Text matching none of the cases
                                    // keeps the model set earlier.
                                    if (st == "CL" || st == "C5")
                                    {
                                        if (recvData.nMainVer > 250)
                                        {
                                            recvData.nScaleModel = Scale.ScaleModel.CL5500;
                                        }
                                        else
                                        {
                                            recvData.nScaleModel = Scale.ScaleModel.CL5000J;
                                        }

                                    }
                                    else if (st == "LN")
                                    {
                                        recvData.nScaleModel = 210;
                                    }
                                    else if (st == "7000")
                                    {
                                        recvData.nScaleModel = 7000;
                                    }
                                    else if (st == "C3")
                                    {
                                        recvData.nScaleModel = Scale.ScaleModel.CL3500;
                                    }
                                    else if (st == "C4")
                                    {
                                        recvData.nScaleModel = Scale.ScaleModel.CL5200J_IC;
                                    }
                                    else if (st == "C7")
                                    {
                                        recvData.nScaleModel = Scale.ScaleModel.CL7200;
                                    }
                                    nTemp = 0;

                                    continue;
                                }

                                // Every byte before '.' is appended to st, which is declared once
                                // per call.
                                st += Convert.ToChar(btMsg);

                            }
                            break;

                        case 70:
                            {
                                // The 'D' field's content is skipped up to ':'.
                                if (btMsg == ':')
                                {
                                    nTemp = 0;
                                }
                                continue;
                            }
                            break;

                        case 100:
                            {
                                if (btMsg == '=')
                                {
                                    ++nTemp;
                                }
                                else
                                {
                                    nTemp = 0;
                                }

                                continue;
                            }
                            break;

                        case 101:
                            {
                                // The '^' value is stored as plain decimal in nScaleId, so "=12."
                                // gives 12.
                                if (btMsg == '.')
                                {
                                    nData *= nSignal;
                                    recvData.nScaleId = (uint)nData;
                                    nTemp = 0;

                                    continue;
                                }
                                else if (btMsg == '-')
                                {
                                    nSignal = -1;
                                }
                                nData *= 10;
                                nData += btMsg - '0';
                            }
                            break;
                    }
                }
               
                // nCommState reports SUCCESS once the whole held buffer has been scanned, whether
                // or not every field was found.
                nCommState = (int)Result.SUCCESS;
            }
            else
            {
                nCommState = -97;
            }

            nResult = (int)Result.SUCCESS;

            return recvData;
        }

        /// <summary>
        /// Parses the binary reply held in the connection's receive buffer. A reply starting with
        /// 0x57 is checksummed and decoded into fixed-offset fields. Any other first byte is
        /// treated as an error reply: only nCommState carries the outcome, and model and class are
        /// cleared. nResult is SUCCESS on every path, so callers must check nCommState, and nNo on
        /// the 0x57 path.
        /// </summary>
        public IData Interprete4UploadFromCL5KJ(int nLanguage, ref IConnect scaleConnect, ref int nResult, ref int nCommState)
        {            
            Zaldetor.Scale.Data.Structure.VersionInfo recvData = new Zaldetor.Scale.Data.Structure.VersionInfo();
            byte btCheckSum = 0;
            byte[] btTemp = null;
            byte[] btRecvBuffer = null;
            int nRecvCurSize = 0;
            int nIndex = 0;
            uint value = 0;

            if (scaleConnect.GetKind() == Kind.CE_ETHERNET)
            {
                nRecvCurSize = ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvCurSize;
                btRecvBuffer = ((Zaldetor.Ethernet.Client)scaleConnect).m_arrRecvBuffer;
            }
            else if (scaleConnect.GetKind() == Kind.CE_SERIAL)
            {
                nRecvCurSize = ((Zaldetor.Serial.Port)scaleConnect).m_nRecvCurSize;
                btRecvBuffer = ((Zaldetor.Serial.Port)scaleConnect).m_arrRecvBuffer;
            }

            if (btRecvBuffer[nIndex] == 0x57)
            {
                if (nRecvCurSize >= 4)
                {
                    // The checksum covers nRecvCurSize - 4 bytes starting at index 2. It leaves
                    // out the two header bytes and the last two bytes, which are the received
                    // checksum at nRecvCurSize - 2 and one final byte. For a 28-byte reply it
                    // covers indexes 2 to 25.
                    btCheckSum = CHECKSUM.GetBccSum(btRecvBuffer, 2, nRecvCurSize - 4);

                    // At least 26 bytes are required so that reads up to the nation text at
                    // indexes 24 and 25 stay within the data. A short reply or a checksum mismatch
                    // sets nCommState to -97 and nNo to 0.
                    if (nRecvCurSize >= 26 && (btRecvBuffer[(nRecvCurSize - 2)] & 0xff) == btCheckSum)
                    {
                        recvData.nNo = (uint)Result.SUCCESS;
                        // Fields start at index 10: class byte at 10, model 11-12, type 13, id
                        // 14-15, main version 16-17, sub version 18-19, data version 20-21, name
                        // 22-23, nation 24-25. The 16-bit values are read with BitConverter, so
                        // byte order follows the machine.
                        nIndex = 10;

                        recvData.nScaleClass = btRecvBuffer[nIndex];
                        ++nIndex;

                        recvData.nScaleModel = BitConverter.ToUInt16(btRecvBuffer, nIndex);
                        nIndex += 2;

                        recvData.nScaleType = btRecvBuffer[nIndex];
                        ++nIndex;

                        recvData.nScaleId = BitConverter.ToUInt16(btRecvBuffer, nIndex);
                        nIndex += 2;

                        recvData.nMainVer = BitConverter.ToUInt16(btRecvBuffer, nIndex);
                        // Main versions under 20 are multiplied by ten, so a stored 12 becomes 120
                        // while 120 stays 120.
                        if (recvData.nMainVer < 20)
                        {
                            recvData.nMainVer *= 10;

                        }
                        nIndex += 2;

                        recvData.nSubVer = BitConverter.ToUInt16(btRecvBuffer, nIndex);
                        nIndex += 2;

                        recvData.nDataVer = BitConverter.ToUInt16(btRecvBuffer, nIndex);
                        nIndex += 2;

                        btTemp = new byte[2];
                        Array.Copy(btRecvBuffer, nIndex, btTemp, 0, 2);
                        // NUL characters are trimmed from both ends of the two-byte name.
                        recvData.strName = Language.GetStringOfBuffer(btTemp, nLanguage).Trim(new char[] { '\0' });
                        nIndex += 2;

                        // The nation text is read only when both strReserve and strNation are
                        // still empty on the new object; otherwise nIndex stays at 24.
                        if (string.IsNullOrEmpty(recvData.strReserve) && string.IsNullOrEmpty(recvData.strNation))
                        {
                            btTemp = new byte[2];
                            Array.Copy(btRecvBuffer, nIndex, btTemp, 0, 2);
                            recvData.strNation = Language.GetStringOfBuffer(btTemp, nLanguage);
                            nIndex += 2;
                        }

                        // A nation text found in m_dicScaleNationNo, such as "EU", sets nNation to
                        // its number, 3. Text not in the map leaves nNation as it was.
                        if (!string.IsNullOrEmpty(recvData.strNation) && m_dicScaleNationNo.ContainsKey(recvData.strNation) && m_dicScaleNationNo.TryGetValue(recvData.strNation, out value))
                        {
                            recvData.nNation = value;
                        }

                        nCommState = (int)Result.SUCCESS;
                    }
                    else
                    {
                        nCommState = -97;
                        recvData.nNo = 0;
                    }
                }
                else
                {
                    // Fewer than 4 bytes cannot hold header, checksum and final byte, so
                    // nCommState is set to -98.
                    nCommState = -98;
                    recvData.nNo = 0;
                }

                nResult = (int)Result.SUCCESS;
            }
            else
            {
                ushort nScaleModel = 0;
                int nReason = 0;
                // The error reply's 16-bit value at index 7 is read only when more than 14 bytes
                // arrived, which also keeps index 14 in range.
                if (nRecvCurSize > 14)
                {
                    nScaleModel = BitConverter.ToUInt16(btRecvBuffer, 7);
                }
                // Byte 14 supplies the reason only when that value is 5. Otherwise the reason is
                // -84, which passes through the default case unchanged.
                if (nScaleModel == 5)
                {
                    nReason = btRecvBuffer[14];
                }
                else
                {
                    nReason = -84;
                }
                

                // Reasons 153, 149 and 254 map to -89, -95 and -254. Any other reason becomes
                // nCommState as it stands, so 7 gives 7.
                switch (nReason)
                {
                    case 153:
                        {
                            nCommState = -89;
                        }
                        break;

                    case 149:
                        {
                            nCommState = -95;
                        }
                        break;

                    default:
                        {
                            if (nReason == 254)
                            {
                                nCommState = -254;
                            }
                            else
                            {
                                nCommState = nReason;
                            }
                        }
                        break;
                }

                recvData.nScaleClass = 0;
                recvData.nScaleModel = 0;

                nResult = (int)Result.SUCCESS;
            }
            
            return recvData;
        }
        #endregion

        #endregion

        #region Recv Check
        /// <summary>
        /// Appends the new chunk to the connection's receive buffer and keeps the connection's
        /// counters in step. For the version work types, it moves the buffer to start at a frame
        /// header and works out the expected frame length. It returns SUCCESS once the expected
        /// number of bytes is held and 0 after discarding the buffer. It returns its starting value
        /// 8 when nothing arrived, the frame is incomplete or the work type is not handled.
        /// nScaleModel reports the model read from the header, or 0.
        /// </summary>
        private int CheckRecvPacket(byte[] btRecvBuffer, int nRecvSize, ref IConnect scaleConnect, out UInt16 nScaleModel)
        {
            // Stays 8 unless the frame turns out complete.
            int nResult = 8;
            int nRecvCurSize = 0;
            int nRecvExpectSize = 0;
            int nWorkType = 0;
            byte[] btRecvHolder = null;
            byte[] btTemp = null;
            int nCheckLength = 0;
            int nMsgLength = 0;

            UInt16 nScaleError = 0;
            int nCtrlCount = 0;
            nScaleModel = 0;
            if (scaleConnect.GetKind() == Kind.CE_ETHERNET)
            {
                nRecvCurSize = ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvCurSize;
                nRecvExpectSize = ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvExpectSize;
                nWorkType = ((Zaldetor.Ethernet.Client)scaleConnect).WorkType;
                btRecvHolder = ((Zaldetor.Ethernet.Client)scaleConnect).m_arrRecvBuffer;
            }
            else if (scaleConnect.GetKind() == Kind.CE_SERIAL)
            {
                nRecvCurSize = ((Zaldetor.Serial.Port)scaleConnect).m_nRecvCurSize;
                nRecvExpectSize = ((Zaldetor.Serial.Port)scaleConnect).m_nRecvExpectSize;
                nWorkType = ((Zaldetor.Serial.Port)scaleConnect).WorkType;
                btRecvHolder = ((Zaldetor.Serial.Port)scaleConnect).m_arrRecvBuffer;
            }

            // The whole buffer and both counters are reset, and 0 is returned, when any of these
            // holds: the chunk claims more bytes than its own array, the stored size is negative,
            // or the chunk would overflow the holding buffer. The next chunk then starts a new
            // frame.
            if (nRecvSize > 0 && (nRecvSize > btRecvBuffer.Length || nRecvCurSize < 0 || nRecvSize > btRecvHolder.Length - nRecvCurSize))
            {
                Array.Clear(btRecvHolder, 0, btRecvHolder.Length);
                if (scaleConnect.GetKind() == Kind.CE_ETHERNET)
                {
                    ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvCurSize = 0;
                    ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvExpectSize = 0;
                }
                else if (scaleConnect.GetKind() == Kind.CE_SERIAL)
                {
                    ((Zaldetor.Serial.Port)scaleConnect).m_nRecvCurSize = 0;
                    ((Zaldetor.Serial.Port)scaleConnect).m_nRecvExpectSize = 0;
                }
                return 0;
            }

            // With bytes already held, the chunk is appended after them. Otherwise the buffer is
            // cleared and the chunk becomes the start of a new frame. A zero or negative nRecvSize
            // returns 8 with nothing stored.
            if (nRecvCurSize > 0 && nRecvSize > 0)
            {
                Array.Copy(btRecvBuffer, 0, btRecvHolder, nRecvCurSize, nRecvSize);
                nRecvCurSize += nRecvSize;
            }
            else if (nRecvSize > 0)
            {
                Array.Clear(btRecvHolder, 0, btRecvHolder.Length);
                Array.Copy(btRecvBuffer, 0, btRecvHolder, 0, nRecvSize);
                nRecvCurSize = nRecvSize;
            }
            else
            {
                return nResult;
            }

            // btTemp is sized like the holding buffer, so a frame tail of any length can be copied
            // out and back to index 0.
            btTemp = new byte[btRecvHolder.Length];
            // The new size is saved on the connection before any further checks, so it persists
            // even when the frame is still incomplete.
            if (scaleConnect.GetKind() == Kind.CE_ETHERNET)
            {
                ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvCurSize = nRecvCurSize;
            }
            else if (scaleConnect.GetKind() == Kind.CE_SERIAL)
            {
                ((Zaldetor.Serial.Port)scaleConnect).m_nRecvCurSize = nRecvCurSize;
            }

            // Only CW_UP_VERSION and the work types 2001 and 2002 are framed here; any other type
            // returns 8 with the chunk stored.
            if (nWorkType == WorkType.CW_UP_VERSION || nWorkType == 2001 || nWorkType == 2002)
            {
                // A buffer that does not begin with 0x57 or 0x52 is dropped entirely and 0 is
                // returned.
                if (btRecvHolder[0] != 0x57 && btRecvHolder[0] != 0x52)
                {
                    Array.Clear(btRecvHolder, 0, btRecvHolder.Length);
                    if (scaleConnect.GetKind() == Kind.CE_ETHERNET)
                    {
                        ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvCurSize = 0;
                        ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvExpectSize = 0;
                    }
                    else if (scaleConnect.GetKind() == Kind.CE_SERIAL)
                    {
                        ((Zaldetor.Serial.Port)scaleConnect).m_nRecvCurSize = 0;
                        ((Zaldetor.Serial.Port)scaleConnect).m_nRecvExpectSize = 0;
                    }
                    return 0;
                }

                // Looks for a header byte, 0x57 or 0x52, and moves everything from it to the front
                // of the buffer. Index 0 already holds one of these, so on the first pass i is 0
                // and the copy leaves the content in place.
                for (int i = 0; i < nRecvCurSize; i++)
                {
                    if (btRecvHolder[i] == 0x57 || btRecvHolder[i] == 0x52)
                    {
                        nCtrlCount++;
                        nCheckLength = nRecvCurSize - i;

                        if (nCheckLength >= 2)
                        {
                            // For 0x57 0x56 ("WV"), the 16-bit value at offset 11 is taken as the
                            // model. This happens only when 13 bytes are present and a comma
                            // (0x2c) sits at offset 6.
                            if ((btRecvHolder[i] == 0x57 && btRecvHolder[i + 1] == 0x56))
                            {
                                if (nCheckLength >= 13 && btRecvHolder[i + 6] == 0x2c)
                                {
                                    nScaleError = (UInt16)(BitConverter.ToUInt16(btRecvHolder, (i + 11)));
                                }

                                Array.Copy(btRecvHolder, i, btTemp, 0, nCheckLength);
                                Array.Clear(btRecvHolder, 0, btRecvHolder.Length);
                                Array.Copy(btTemp, 0, btRecvHolder, 0, nCheckLength);
                                nRecvCurSize = nCheckLength;
                                break;
                            }
                            else if ((btRecvHolder[i] == 0x57 && btRecvHolder[i + 1] == 0x38))
                            {
                                // For 0x57 0x38 the model is fixed to CL5000J, the same header
                                // that Interprete4UploadFromCL5K checks for.
                                nScaleError = Scale.ScaleModel.CL5000J;
                                Array.Copy(btRecvHolder, i, btTemp, 0, nCheckLength);
                                Array.Clear(btRecvHolder, 0, btRecvHolder.Length);
                                Array.Copy(btTemp, 0, btRecvHolder, 0, nCheckLength);
                                nRecvCurSize = nCheckLength;
                                break;
                            }
                        }
                        else
                        {
                            // A header byte with fewer than two bytes after it is also moved to
                            // the front, so a later chunk can complete the header.
                            Array.Copy(btRecvHolder, i, btTemp, 0, nCheckLength);
                            Array.Clear(btRecvHolder, 0, btRecvHolder.Length);
                            Array.Copy(btTemp, 0, btRecvHolder, 0, nCheckLength);
                            nRecvCurSize = nCheckLength;
                        }
                    }
                    else
                    {
                        if ((i == (nRecvCurSize - 1)) && nCtrlCount == 0)
                        {
                            Array.Clear(btRecvHolder, 0, btRecvHolder.Length);
                            nRecvCurSize = 0;
                        }

                    }
                }

                // Saves the possibly shortened size back on the connection.
                if (scaleConnect.GetKind() == Kind.CE_ETHERNET)
                {
                    ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvCurSize = nRecvCurSize;
                }
                else if (scaleConnect.GetKind() == Kind.CE_SERIAL)
                {
                    ((Zaldetor.Serial.Port)scaleConnect).m_nRecvCurSize = nRecvCurSize;
                }

                // When no "WV" or 0x57 0x38 header was recognised, this stays 0 and no case below
                // runs. The expected size read from the connection at the start is then kept.
                nScaleModel = nScaleError;

                switch (nScaleError)
                {
                    case Scale.ScaleModel.CL3500:
                    case Scale.ScaleModel.CL5000J:
                    case Scale.ScaleModel.CL5200J_IC:
                    case Scale.ScaleModel.CL5210J:
                    case Scale.ScaleModel.CL5500:
                        {
                            // In the text reply, the 'L' tag (0x4C) is followed by four ASCII hex
                            // digits giving the expected frame size, so "L0040" gives 0x40 = 64
                            // bytes. The search runs only once more than 18 bytes are held.
                            if (nRecvCurSize > 18)
                            {
                                for (int i = 0; i + 4 < nRecvCurSize; i++)
                                {
                                    
                                    if (btRecvHolder[i] == 0x4C)
                                    {
                                        i += 1;
                                        byte[] btData = new byte[4];
                                        Buffer.BlockCopy(btRecvHolder, i, btData, 0, 4);
                                        String strValue = Language.GetStringOfBuffer(btData);

                                        // Convert.ToInt32 with base 16 throws FormatException if
                                        // the four bytes are not hex digits.
                                        nRecvExpectSize = Convert.ToInt32(strValue, 16) ;
                                        break;
                                    }
                                }

                            }        
                        }
                        break;
                    case Scale.ScaleModel.CL5010J_IT:
                         {
                             // For the binary reply, the 16-bit length at offset 7 plus 13 gives
                             // the expected size, so a length of 20 expects 33 bytes. It is read
                             // only once more than 10 bytes are held.
                             if (nRecvCurSize > 10)
                             {
                                 nMsgLength = BitConverter.ToInt16(btRecvHolder, 7);
                                 nRecvExpectSize = nMsgLength + 10+3;
                             }
                         }
                         break;
                    default:
                        break;
                }

                // The expected size is written back on every call, so it is recomputed from the
                // held bytes as each chunk arrives.
                if (scaleConnect.GetKind() == Kind.CE_ETHERNET)
                {
                    ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvExpectSize = nRecvExpectSize;
                }
                else if (scaleConnect.GetKind() == Kind.CE_SERIAL)
                {
                    ((Zaldetor.Serial.Port)scaleConnect).m_nRecvExpectSize = nRecvExpectSize;
                }

                // Success needs a known expected size that the held bytes reach or exceed. A zero
                // expected size keeps the result at 8 however many bytes are held.
                if ((nRecvCurSize >= nRecvExpectSize) && (nRecvExpectSize > 0))
                {
                    nResult = Result.SUCCESS;
                }

            }
           
            return nResult;
        }
        #endregion
    }
}
