/*
 * Builds the binary frames that register, read and delete PLU records on a scale, and turns the
 * scale's replies back into Zaldetor.Scale.Data.Structure.Plu objects. MakePacket and RecvPacket
 * read the WorkType stored on the connection's ScaleDevice and route to a matching Make4… or
 * Interprete4… method. A firmware data version of 206 selects a separate logistics layout for
 * download and upload. Most frames share one shape: a two-character command, a 32-bit counter,
 * ',', a 16-bit payload length, ':', the payload, ':', a BCC checksum byte and a carriage return
 * (13). Long ingredient text is split over several frames, and that progress is kept on the
 * ScaleDevice (TotalSendCount, SendStep, SendCountInOneStep, RecvDataSize, TempData.arrData[0]),
 * written by the Make methods and read back by the Interprete methods. CheckRecvPacket gathers
 * incoming bytes in the device's receive buffer until a whole frame is present, and only then is
 * it parsed.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Cl5kJr;
using Zaldetor;
using Zaldetor.Ethernet;
using Zaldetor.Scale;
using Zaldetor.Serial;
using static Zaldetor.Scale.Data;
using static Zaldetor.Scale.Data.Structure;

namespace Cl5kJr
{
    /// <summary>
    /// Holds no per-frame state of its own: every counter that spans several frames is read from
    /// and written back to the ScaleDevice behind the IConnect, so one Plu instance can serve any
    /// connection.
    /// </summary>
    class Plu
    {
        /// <summary>
        /// Byte widths of the protocol's integer fields (byte, 16-bit, 32-bit); the packet builders
        /// below use sizeof and literal widths directly.
        /// </summary>
        const int m_nSizeOfByte = 1;
        const int m_nSizeOfUInt16 = 2;
        const int m_nSizeOfUInt32 = 4;

        /// <summary>
        /// Both values are stored by the constructor and kept for the lifetime of the instance.
        /// </summary>
        int UserLevel;
        Dictionary<int, Zaldetor.FieldInfo> PluSchema;

        /// <summary>
        /// Keeps the caller's user level and field schema; the dictionary reference is stored as
        /// given, so later changes by the caller are seen here.
        /// </summary>
        public Plu(int nUserLevel, Dictionary<int, FieldInfo> dicPluSchema)
        {
            UserLevel = nUserLevel;
            PluSchema = dicPluSchema;
        }

        /// <summary>
        /// Returns the bytes to send for the connection's current WorkType, or null when the work
        /// type has no case here; nResult reports the outcome of the chosen builder (1 on success,
        /// -1003 on rejected input).
        /// </summary>
        public byte[] MakePacket(int nLanguage, Zaldetor.IConnect scaleConnect, Zaldetor.Scale.Data.IData sendData, ref int nResult)
        {
            byte[] buffer = null;
            int nWorkType = 0;

            // GetKind 1 means the IConnect is a Client and 2 means a Port, and either is cast to
            // ScaleDevice to reach the shared properties; any other kind leaves nWorkType at 0,
            // which falls to the default case and returns null.
            if (scaleConnect.GetKind() == 1)
            {
                nWorkType = ((ScaleDevice)(Client)scaleConnect).WorkType;
            }
            else if (scaleConnect.GetKind() == 2)
            {
                nWorkType = ((ScaleDevice)(Port)scaleConnect).WorkType;
            }

            // 1000 registers a record, 2000 and 2002 read records by position, 2001 reads one
            // record by department and PLU, and 5000/5001 delete.
            switch (nWorkType)
            {
                case 1000: // item to register
                    buffer = Make4Download(nLanguage, scaleConnect, sendData, ref nResult);
                    break;
                case 2000: // item to get
                    buffer = Make4Upload(nLanguage, scaleConnect, sendData, ref nResult);
                    break;
                case 2002: // item to get
                    // Must run before Make4Upload, because it overwrites nNo on the same sendData
                    // object that Make4Upload then writes into the request.
                    SetNextUploadNo(scaleConnect, ref sendData);
                    buffer = Make4Upload(nLanguage, scaleConnect, sendData, ref nResult);
                    break;
                case 2001: // item to get
                    // Unlike the other cases this builds a short ASCII text command rather than a
                    // binary frame.
                    buffer = Make4UploadOne(nLanguage, scaleConnect, sendData, ref nResult);
                    break;
                case 5001: // item to delete
                    buffer = Make4DeleteAll(nLanguage, scaleConnect, sendData, ref nResult);
                    break;
                case 5000: // item to dleete
                    buffer = Make4DeleteOne(nLanguage, scaleConnect, sendData, ref nResult);
                    break;
                // Unknown work types leave buffer null and nResult untouched.
                default:
                    break;
            }

            return buffer;
        }

        /// <summary>
        /// Counterpart of MakePacket: routes received bytes to the parser for the current WorkType
        /// and returns the decoded record, or null for an unknown work type; nResult and nCommState
        /// are written by the parser.
        /// </summary>
        public Zaldetor.Scale.Data.IData RecvPacket(int nLanguage, byte[] btRecvBuffer, int nRecvSize, ref Zaldetor.IConnect scaleConnect, ref int nResult, ref int nCommState)
        {
            Zaldetor.Scale.Data.IData resultData = null;

            int nWorkType = 0;

            if (scaleConnect.GetKind() == 1)
            {
                nWorkType = ((ScaleDevice)(Client)scaleConnect).WorkType;
            }
            else if (scaleConnect.GetKind() == 2)
            {
                nWorkType = ((ScaleDevice)(Port)scaleConnect).WorkType;
            }

            switch (nWorkType)
            {
                case 1000: // item to register
                    resultData = Interprete4Download(nLanguage, btRecvBuffer, nRecvSize, ref scaleConnect, ref nResult, ref nCommState);
                    break;
                case 2000: // item to get
                // Work type 2001 sends a text request but its reply is parsed by the same binary
                // upload parser as 2000.
                case 2001: // item to get
                    resultData = Interprete4Upload(nLanguage, btRecvBuffer, nRecvSize, ref scaleConnect, ref nResult, ref nCommState);
                    break;
                case 2002: // item to get
                    resultData = Interprete4Upload(nLanguage, btRecvBuffer, nRecvSize, ref scaleConnect, ref nResult, ref nCommState);
                    // Runs after the parse so that it sees the state the parser just set; see
                    // ChangeStateForUploadAll for the mapping.
                    nCommState = ChangeStateForUploadAll(nCommState);
                    break;
                case 5000: // item to delete
                    resultData = Interprete4DeleteOne(nLanguage, btRecvBuffer, nRecvSize, ref scaleConnect, ref nResult, ref nCommState);
                    break;
                case 5001: // item to delete
                    resultData = Interprete4DeleteAll(nLanguage, btRecvBuffer, nRecvSize, ref scaleConnect, ref nResult, ref nCommState);
                    break;
                default:
                    break;
            }

            return resultData;
        }

        /// <summary>
        /// Sets the record number to request as CountOnMultiSend + 1, cast to ushort: with a count
        /// of 4 the request asks for record 5. With an unknown connection kind the offset stays 0
        /// and record 1 is asked for.
        /// </summary>
        private void SetNextUploadNo(Zaldetor.IConnect scaleConnect, ref Zaldetor.Scale.Data.IData sendData)
        {
            int nOffset = 0;

            if (scaleConnect.GetKind() == 1)
            {
                nOffset = ((ScaleDevice)(Client)scaleConnect).CountOnMultiSend;
            }
            else if (scaleConnect.GetKind() == 2)
            {
                nOffset = ((ScaleDevice)(Port)scaleConnect).CountOnMultiSend;
            }

            ((Zaldetor.Scale.Data.Structure.Plu)(sendData)).nNo = (ushort)(nOffset + 1);//old value + 1
        }

        /// <summary>
        /// Remaps the communication state during an upload-all run: -99 becomes 1, 1 becomes -101,
        /// and every other value passes through unchanged.
        /// </summary>
        private int ChangeStateForUploadAll(int nCommState)
        {
            int nNextState = nCommState;

            switch (nCommState)
            {
                case -99:
                    nNextState = 1;
                    break;
                case 1:
                    nNextState = -101;
                    break;
                default:
                    break;
            }

            return nNextState;
        }

        /// <summary>
        /// Chooses the download layout from the firmware's data version (GetIntDataVer, despite the
        /// variable's name): 206 uses the logistics record, any other value the basic record.
        /// </summary>
        public byte[] Make4Download(int nLanguage, Zaldetor.IConnect scaleConnect, Zaldetor.Scale.Data.IData sendData, ref int nResult)
        {
            byte[] buffer = null;
            string strVersion = "";

            if (scaleConnect.GetKind() == 1)
            {
                strVersion = ((ScaleDevice)(Client)scaleConnect).ScaleInfo.GetVersion();
            }
            else if (scaleConnect.GetKind() == 2)
            {
                strVersion = ((ScaleDevice)(Port)scaleConnect).ScaleInfo.GetVersion();
            }

            // An empty or unparsable version string goes through VERSION.GetIntDataVer; only a
            // result of exactly 206 selects the logistics path.
            int nMainVer = VERSION.GetIntDataVer(strVersion);
            if (nMainVer == 206)
            {
                buffer = Make4LogisticsPLUDownload(nLanguage, scaleConnect, sendData, ref nResult);
            }
            else
            {
                buffer = Make4BasicPLUDownload(nLanguage, scaleConnect, sendData, ref nResult);
            }

            return buffer;
        }

        /// <summary>
        /// Builds one frame of a basic PLU download. With TotalSendCount at 0 it builds the first
        /// 'WL' frame holding the whole fixed record plus up to 450 ingredient bytes; otherwise it
        /// builds a 'Wl' continuation frame carrying the next slice of ingredient text. Returns
        /// null with nResult -1003 for a department or PLU below 1, or for a continuation whose
        /// text is 450 bytes or shorter.
        /// </summary>
        private byte[] Make4BasicPLUDownload(int nLanguage, Zaldetor.IConnect scaleConnect, Zaldetor.Scale.Data.IData sendData, ref int nResult)
        {
            byte[] sendBuffer = null; // made packet
            byte[] tempBuffer = null; // temporary buffer for string
            byte[] bufferStr = null;
            byte[] bufferStr2 = null;
            // Scratch frame of 4096 bytes; C# zero-fills new arrays, so any field whose text is
            // shorter than its width ends up padded with zeros, and any byte skipped by advancing
            // index stays 0.
            byte[] sendBytes = new byte[4096]; // return temporary buffer linux real implement

            uint l_uiValue = 0;
            ushort s_uiValue = 0;
            ushort s_nLength = 0;
            byte s_ucValue = 0;
            int n_size = 0;
            int nTotalSendCount = 0;// send item count
            int nStep = 0;
            String strModel = "";
            String strVersion = "";

            if (scaleConnect.GetKind() == 1)
            {
                strModel = ((ScaleDevice)(Client)scaleConnect).ScaleInfo.GetModel().ToString();
                strVersion = ((ScaleDevice)(Client)scaleConnect).ScaleInfo.GetVersion();
                nTotalSendCount = ((ScaleDevice)(Client)scaleConnect).TotalSendCount;

            }
            else if (scaleConnect.GetKind() == 2)
            {
                strModel = ((ScaleDevice)(Port)scaleConnect).ScaleInfo.GetModel().ToString();
                strVersion = ((ScaleDevice)(Port)scaleConnect).ScaleInfo.GetVersion();
                nTotalSendCount = ((ScaleDevice)(Port)scaleConnect).TotalSendCount;

            }
            int index = 0;

            // These parts of the version string gate the layout: main/sub version decide the
            // ingredient cap and the tax field, and nUseNation feeds the text encoder.
            int nMainVer = VERSION.GetIntMainVer(strVersion);
            int nSubVer = VERSION.GetIntSubVer(strVersion);
            int nDataVer = VERSION.GetIntDataVer(strVersion);
            int nUseNation = VERSION.GetNation(strVersion);
            string strFwVer = VERSION.GetStrFwVer(strVersion);

            Zaldetor.Scale.Data.Structure.Plu pluData = (Zaldetor.Scale.Data.Structure.Plu)sendData;

            // Department and PLU form the record key and are both required to be at least 1.
            if ((pluData.nDepart < 1) || (pluData.nPLU < 1))
            {
                nResult = -1003;
                return sendBuffer;
            }

            // TotalSendCount is 0 before a record's first frame; the first frame sets it above 0
            // only when the ingredient text needs further frames.
            if (nTotalSendCount == 0) // basic packets
            {
                // Two ingredient texts are sent as one text, joined by a single byte 12 between
                // them; with only the first text it is encoded on its own.
                if (pluData.strDirectIngredient2.Length > 0)
                {
                    bufferStr = Zaldetor.Scale.Language.GetBufferFromUniCode(pluData.strDirectIngredient, nLanguage, nUseNation);
                    bufferStr2 = Zaldetor.Scale.Language.GetBufferFromUniCode(pluData.strDirectIngredient2, nLanguage, nUseNation);

                    // One extra byte holds the separator: 300 and 200 encoded bytes give a
                    // 501-byte buffer with the 12 at offset 300 and the second text starting at
                    // 301.
                    tempBuffer = new byte[bufferStr.Length + bufferStr2.Length + 1];
                    System.Array.Copy(bufferStr, 0, tempBuffer, 0, bufferStr.Length);
                    tempBuffer[bufferStr.Length] = 12;
                    System.Array.Copy(bufferStr2, 0, tempBuffer, (bufferStr.Length + 1), bufferStr2.Length);
                }
                else
                {
                    tempBuffer = Zaldetor.Scale.Language.GetBufferFromUniCode(pluData.strDirectIngredient, nLanguage, nUseNation);
                }
                // ver2.0.81 이상
                if ((nMainVer > 21) || ((nMainVer == 21) && (nSubVer >= 7)))
                {
                    // The length field counts the payload between the two ':' marks: 147 fixed
                    // bytes, the ingredient bytes and one terminating zero. A 300-byte ingredient
                    // gives 147 + 300 + 1 = 448. The 450 and 2100 thresholds here use the same
                    // formula below 2100; only the cap differs.
                    if (tempBuffer.Length > 0 && tempBuffer.Length <= 450)
                    {
                        s_nLength = System.Convert.ToUInt16(147 + tempBuffer.Length + 1);
                    }
                    else if (tempBuffer.Length > 450 && tempBuffer.Length <= 2100)
                    {
                        s_nLength = System.Convert.ToUInt16(147 + tempBuffer.Length + 1);
                    }
                    else if (tempBuffer.Length > 2100)
                    {
                        // Text longer than 2100 bytes is declared as 2248 = 147 + 2100 + 1, the
                        // largest length this firmware range accepts in the code.
                        s_nLength = System.Convert.ToUInt16(2248);
                    }
                    else
                    {
                        // No ingredient text means no terminator either, so only the 147 fixed
                        // bytes are declared.
                        s_nLength = 147;
                    }
                }
                else
                {
                    // Firmware below 21.7 has no 2100-byte cap in this code, so the length always
                    // follows 147 + text + 1 when there is text.
                    if (tempBuffer.Length > 0)
                    {
                        s_nLength = System.Convert.ToUInt16(147 + tempBuffer.Length + 1);
                    }
                    else
                    {
                        s_nLength = 147;
                    }
                }
                // BitConverter.GetBytes on a char yields two bytes in machine order; copying only
                // the first gives the character's ASCII code on a little-endian machine. 'W' then
                // 'L' marks the first frame of a download.
                System.Buffer.BlockCopy(BitConverter.GetBytes('W'), 0, sendBytes, index, 1);
                index += 1;

                System.Buffer.BlockCopy(BitConverter.GetBytes('L'), 0, sendBytes, index, 1);
                index += 1;

                // The 32-bit counter is 0 for the first frame; continuation frames put SendStep -
                // 1 here instead.
                l_uiValue = 0;
                n_size = sizeof(UInt32);
                System.Buffer.BlockCopy(System.BitConverter.GetBytes(l_uiValue), 0, sendBytes, index, n_size);
                index += n_size;

                System.Buffer.BlockCopy(System.BitConverter.GetBytes(','), 0, sendBytes, index, 1);
                index += 1;

                // Length sits at byte offset 7 (after 'W', 'L', four counter bytes and ','), the
                // position CheckRecvPacket and the parsers read it from.
                n_size = sizeof(UInt16);
                System.Buffer.BlockCopy(System.BitConverter.GetBytes(s_nLength), 0, sendBytes, index, n_size);
                index += n_size;

                System.Buffer.BlockCopy(System.BitConverter.GetBytes(':'), 0, sendBytes, index, 1);
                index += 1;

                // Payload begins at offset 10 with the 16-bit department and 32-bit PLU number, in
                // the machine's byte order.
                s_uiValue = pluData.nDepart;
                n_size = sizeof(UInt16);
                System.Buffer.BlockCopy(System.BitConverter.GetBytes(s_uiValue), 0, sendBytes, index, n_size);
                index += n_size;

                l_uiValue = pluData.nPLU;
                n_size = sizeof(UInt32);
                System.Buffer.BlockCopy(System.BitConverter.GetBytes(l_uiValue), 0, sendBytes, index, n_size);
                index += n_size;

                System.Buffer.BlockCopy(BitConverter.GetBytes(pluData.nPLUType), 0, sendBytes, index, 1);
                index += 1;

                // bufferStr may still hold the first ingredient text from the joining step above;
                // it is cleared before being reused for names.
                if (bufferStr != null)
                {
                    System.Array.Clear(bufferStr, 0, bufferStr.Length);
                    bufferStr = null;
                }
                // Each name occupies a fixed-width field: encoded text longer than 40 bytes is cut
                // to 40, shorter text is copied whole and the rest of the field stays zero. index
                // always advances by the full width so later fields keep fixed offsets, even when
                // the name is null.
                n_size = 40;
                if (pluData.strName1 != null)
                {
                    bufferStr = Zaldetor.Scale.Language.GetBufferFromUniCode(pluData.strName1, nLanguage, nUseNation);

                    ///길이를 비교해서 짧은것을 복사??
                    if (bufferStr.Length > n_size)
                        System.Buffer.BlockCopy(bufferStr, 0, sendBytes, index, n_size);
                    else
                        System.Buffer.BlockCopy(bufferStr, 0, sendBytes, index, bufferStr.Length);
                }
                index += n_size;

                if (bufferStr != null)
                {
                    System.Array.Clear(bufferStr, 0, bufferStr.Length);
                    bufferStr = null;
                }
                n_size = 40;
                if (pluData.strName2 != null)
                {
                    bufferStr = Zaldetor.Scale.Language.GetBufferFromUniCode(pluData.strName2, nLanguage, nUseNation);
                    if (bufferStr.Length > n_size)
                        System.Buffer.BlockCopy(bufferStr, 0, sendBytes, index, n_size);
                    else
                        System.Buffer.BlockCopy(bufferStr, 0, sendBytes, index, bufferStr.Length);
                }
                index += n_size;

                if (bufferStr != null)
                {
                    System.Array.Clear(bufferStr, 0, bufferStr.Length);
                    bufferStr = null;
                }
                // The third name field is only 5 bytes wide, with the same cut-or-pad rule.
                n_size = 5;
                if (pluData.strName3 != null)
                {
                    bufferStr = Zaldetor.Scale.Language.GetBufferFromUniCode(pluData.strName3, nLanguage, nUseNation);

                    if (bufferStr.Length > n_size)
                        System.Buffer.BlockCopy(bufferStr, 0, sendBytes, index, n_size);
                    else
                        System.Buffer.BlockCopy(bufferStr, 0, sendBytes, index, bufferStr.Length);
                }
                index += n_size;

                // Group, two label numbers and origin follow as four 16-bit values, 8 bytes in
                // all.
                s_uiValue = pluData.nGroup;
                n_size = sizeof(UInt16);
                System.Buffer.BlockCopy(System.BitConverter.GetBytes(s_uiValue), 0, sendBytes, index, n_size);
                index += n_size;

                s_uiValue = pluData.nLabel1;
                n_size = sizeof(UInt16);
                System.Buffer.BlockCopy(System.BitConverter.GetBytes(s_uiValue), 0, sendBytes, index, n_size);
                index += n_size;

                s_uiValue = pluData.nLabel2;
                n_size = sizeof(UInt16);
                System.Buffer.BlockCopy(System.BitConverter.GetBytes(s_uiValue), 0, sendBytes, index, n_size);
                index += n_size;

                s_uiValue = pluData.nOrigin;
                n_size = sizeof(UInt16);
                System.Buffer.BlockCopy(System.BitConverter.GetBytes(s_uiValue), 0, sendBytes, index, n_size);
                index += n_size;

                // Only the low byte of the weight unit is written; the same one-byte pattern is
                // used below for quantity symbol, price type, pack time, sell time and sale
                // message.
                System.Buffer.BlockCopy(BitConverter.GetBytes(pluData.nWeightUnit), 0, sendBytes, index, 1);
                index += 1;

                l_uiValue = pluData.nFixWeight;
                n_size = sizeof(UInt32);
                System.Buffer.BlockCopy(System.BitConverter.GetBytes(l_uiValue), 0, sendBytes, index, n_size);
                index += n_size;

                l_uiValue = pluData.nItemCode;
                n_size = sizeof(UInt32);
                System.Buffer.BlockCopy(System.BitConverter.GetBytes(l_uiValue), 0, sendBytes, index, n_size);
                index += n_size;

                s_uiValue = pluData.nPieces;
                n_size = sizeof(UInt16);
                System.Buffer.BlockCopy(System.BitConverter.GetBytes(s_uiValue), 0, sendBytes, index, n_size);
                index += n_size;

                System.Buffer.BlockCopy(BitConverter.GetBytes(pluData.nQuatSymbol), 0, sendBytes, index, 1);
                index += 1;

                System.Buffer.BlockCopy(BitConverter.GetBytes(pluData.nPriceType), 0, sendBytes, index, 1);
                index += 1;

                l_uiValue = pluData.nUnitPrice;
                n_size = sizeof(UInt32);
                System.Buffer.BlockCopy(System.BitConverter.GetBytes(l_uiValue), 0, sendBytes, index, n_size);
                index += n_size;

                // Firmware 21.8 and later replace the 4-byte special price with tax number (1
                // byte), per-tare (2 bytes) and one spare byte, so the record stays 147 bytes
                // either way.
                if ((nMainVer > 21) || ((nMainVer == 21) && (nSubVer >= 8)))
                {
                    // Convert.ToByte throws OverflowException for a tax number above 255; the same
                    // holds for the tare number below.
                    s_ucValue = System.Convert.ToByte(pluData.nTaxNo);
                    System.Buffer.BlockCopy(BitConverter.GetBytes(s_ucValue), 0, sendBytes, index, 1);
                    index += 1;

                    s_uiValue = System.Convert.ToUInt16(pluData.nPerTare);
                    n_size = sizeof(UInt16);
                    System.Buffer.BlockCopy(System.BitConverter.GetBytes(s_uiValue), 0, sendBytes, index, n_size);
                    index += n_size;
                    // The spare byte is left zero; skipping it keeps tare and every later field at
                    // the same offset as in the older layout, which the upload parser relies on
                    // when it skips one byte after per-tare.
                    index += 1;
                }
                else
                {
                    // Older firmware takes the special price in these 4 bytes.
                    l_uiValue = pluData.nSpecialPrice;
                    n_size = sizeof(UInt32);
                    System.Buffer.BlockCopy(System.BitConverter.GetBytes(l_uiValue), 0, sendBytes, index, n_size);
                    index += n_size;
                }

                l_uiValue = pluData.nTare;
                n_size = sizeof(UInt32);
                System.Buffer.BlockCopy(System.BitConverter.GetBytes(l_uiValue), 0, sendBytes, index, n_size);
                index += n_size;

                // Tare number is a single byte; values above 255 make Convert.ToByte throw.
                s_ucValue = System.Convert.ToByte(pluData.nTareNo);
                System.Buffer.BlockCopy(BitConverter.GetBytes(s_ucValue), 0, sendBytes, index, 1);
                index += 1;

                s_uiValue = pluData.nBarcode1;
                n_size = sizeof(UInt16);
                System.Buffer.BlockCopy(System.BitConverter.GetBytes(s_uiValue), 0, sendBytes, index, n_size);
                index += n_size;

                s_uiValue = pluData.nBarcode2;
                n_size = sizeof(UInt16);
                System.Buffer.BlockCopy(System.BitConverter.GetBytes(s_uiValue), 0, sendBytes, index, n_size);
                index += n_size;

                s_uiValue = pluData.nProduceDate;
                n_size = sizeof(UInt16);
                System.Buffer.BlockCopy(System.BitConverter.GetBytes(s_uiValue), 0, sendBytes, index, n_size);
                index += n_size;

                s_uiValue = pluData.nPackDate;
                n_size = sizeof(UInt16);
                System.Buffer.BlockCopy(System.BitConverter.GetBytes(s_uiValue), 0, sendBytes, index, n_size);
                index += n_size;

                System.Buffer.BlockCopy(BitConverter.GetBytes(pluData.nPackTime), 0, sendBytes, index, 1);
                index += 1;

                l_uiValue = pluData.nSellDate;
                n_size = sizeof(UInt32);
                System.Buffer.BlockCopy(System.BitConverter.GetBytes(l_uiValue), 0, sendBytes, index, n_size);
                index += n_size;

                System.Buffer.BlockCopy(BitConverter.GetBytes(pluData.nSellTime), 0, sendBytes, index, 1);
                index += 1;

                s_uiValue = pluData.nIngredient;
                n_size = sizeof(UInt16);
                System.Buffer.BlockCopy(System.BitConverter.GetBytes(s_uiValue), 0, sendBytes, index, n_size);
                index += n_size;

                s_uiValue = pluData.nTraceability;
                n_size = sizeof(UInt16);
                System.Buffer.BlockCopy(System.BitConverter.GetBytes(s_uiValue), 0, sendBytes, index, n_size);
                index += n_size;

                s_uiValue = pluData.nNutrifact;
                n_size = sizeof(UInt16);
                System.Buffer.BlockCopy(System.BitConverter.GetBytes(s_uiValue), 0, sendBytes, index, n_size);
                index += n_size;

                System.Buffer.BlockCopy(BitConverter.GetBytes(pluData.nSaleMSG), 0, sendBytes, index, 1);
                index += 1;

                // Text over 450 bytes does not fit the first frame: the first 450 bytes go here
                // and the rest is sent by continuation frames.
                if (tempBuffer.Length > 450)
                {
                    // The frame count is the split count of the whole text plus one for this
                    // frame: 1200 bytes give GetDirectIngredientDivideCount = 2, so TotalSendCount
                    // = 3 (450 here, then 600 and 150).
                    nTotalSendCount = GetDirectIngredientDivideCount(tempBuffer.Length) + 1; //첫번째 스텝의 DirectIngredient 크기가 450 byte 이고, 두번째 스텝부터 600 byte

                    // SendStep starts at 1 so the first continuation frame picks the slice
                    // beginning at offset 450; Interprete4Download compares SendStep against
                    // TotalSendCount to decide whether more frames remain.
                    if (scaleConnect.GetKind() == 1)
                    {
                        ((ScaleDevice)(Client)scaleConnect).TotalSendCount = nTotalSendCount;
                        ((ScaleDevice)(Client)scaleConnect).SendStep = 1;
                    }
                    else if (scaleConnect.GetKind() == 2)
                    {
                        ((ScaleDevice)(Port)scaleConnect).TotalSendCount = nTotalSendCount;
                        ((ScaleDevice)(Port)scaleConnect).SendStep = 1;
                    }

                    // Exactly 450 text bytes followed by a zero terminator; the length field above
                    // still counts the whole text, not just this slice.
                    n_size = 450;
                    System.Buffer.BlockCopy(tempBuffer, 0, sendBytes, index, n_size);
                    index += n_size;

                    sendBytes[index] = 0;
                    index += 1;
                }
                else if (tempBuffer.Length > 0)
                {
                    // Text of 1 to 450 bytes is sent whole with its terminator; empty text adds
                    // nothing, matching the 147-byte length.
                    n_size = tempBuffer.Length;
                    System.Buffer.BlockCopy(tempBuffer, 0, sendBytes, index, n_size);
                    index += n_size;

                    sendBytes[index] = 0;
                    index += 1;
                }

                // The closing ':' ends the payload; the checksum and CR follow it.
                System.Buffer.BlockCopy(BitConverter.GetBytes(':'), 0, sendBytes, index, 1);
                index += 1;

                //checksum
                n_size = index;
                // BCC computed by CHECKSUM.GetBccSum starting at offset 2 (after the two command
                // characters), with the frame length so far as the third argument; it is stored
                // right after the closing ':'.
                sendBytes[index] = CHECKSUM.GetBccSum(sendBytes, 2, n_size);
                index += 1;
                // A carriage return (13) ends every binary frame.
                sendBytes[index] = 13;
                index += 1;

                // The frame is copied into an array of exactly the used length, so the returned
                // buffer carries no trailing scratch bytes.
                if (sendBuffer == null)
                    sendBuffer = new byte[index];

                System.Buffer.BlockCopy(sendBytes, 0, sendBuffer, 0, index);
            }
            else //continue packets
            {
                // Continuation path: SendStep says which slice to send and was set to 1 by the
                // first frame.
                if (scaleConnect.GetKind() == 1)
                {
                    nStep = ((ScaleDevice)(Client)scaleConnect).SendStep;
                }
                else if (scaleConnect.GetKind() == 2)
                {
                    nStep = ((ScaleDevice)(Port)scaleConnect).SendStep;
                }

                System.Buffer.BlockCopy(BitConverter.GetBytes('W'), 0, sendBytes, index, 1);
                index += 1;

                // Lower-case 'l' marks a continuation frame, distinct from the 'L' of the first
                // frame.
                System.Buffer.BlockCopy(BitConverter.GetBytes('l'), 0, sendBytes, index, 1);
                index += 1;

                // The counter carries SendStep - 1, so the first continuation frame is numbered 0
                // and the second 1.
                l_uiValue = System.Convert.ToUInt32(nStep - 1);
                n_size = sizeof(UInt32);
                System.Buffer.BlockCopy(System.BitConverter.GetBytes(l_uiValue), 0, sendBytes, index, n_size);
                index += n_size;

                System.Buffer.BlockCopy(System.BitConverter.GetBytes(','), 0, sendBytes, index, 1);
                index += 1;
                int nMaxLength = 0;
                int nSize = 0;
                int nCurrentPosition = 0;


                // Slice table for text that began with 450 bytes in the first frame: step 1 sends
                // from 450 up to 600 bytes, step 2 from 1050 up to 600 bytes, step 3 from 1650 up
                // to 450 bytes, covering at most 2100 bytes. When SendStep has reached
                // TotalSendCount, or for any other step, both values stay 0 and the slice is
                // empty.
                if (nTotalSendCount > nStep) //maybe 3 times
                {
                    switch (nStep) // current send count
                    {
                        case 1: //2번째 전송
                            nMaxLength = 600;
                            nCurrentPosition = 450;
                            break;
                        case 2: //3번째 전송
                            nMaxLength = 600;
                            nCurrentPosition = 1050;
                            break;
                        case 3: //마지막 전송
                            nMaxLength = 450;
                            nCurrentPosition = 1650;
                            break;
                        default:
                            break;
                    }
                }
                                

                // SendStep is advanced while building, before the reply is parsed, so
                // Interprete4Download sees the count of frames already built when it decides
                // whether another one is needed.
                if (scaleConnect.GetKind() == 1)
                {
                    ((ScaleDevice)(Client)scaleConnect).SendStep = ((ScaleDevice)(Client)scaleConnect).SendStep + 1;
                }
                else if (scaleConnect.GetKind() == 2)
                {
                    ((ScaleDevice)(Port)scaleConnect).SendStep = ((ScaleDevice)(Port)scaleConnect).SendStep + 1;
                }
                
                // the rest of the same text the first frame began: ingredient 1, form feed (12), ingredient 2
                bufferStr = Zaldetor.Scale.Language.GetBufferAsCodePage(pluData.strDirectIngredient2.Length > 0 ? pluData.strDirectIngredient + "\f" + pluData.strDirectIngredient2 : pluData.strDirectIngredient, nLanguage);

                // A continuation only makes sense when the text exceeded the 450 bytes of the
                // first frame; otherwise the frame is rejected below.
                if (bufferStr.Length > 450)
                {
                    if (bufferStr.Length <= 2100)   //맥스치로 2100으로 설정
                    {
                        // Length counts the 4-byte key, the whole text and a terminator: 1200
                        // bytes give 1205, the same total in every continuation frame of that
                        // record.
                        s_nLength = System.Convert.ToUInt16(4 + bufferStr.Length + 1);
                    }
                    else if (bufferStr.Length > 2100)     //맥스치로 2100으로 설정
                    {
                        // Text above 2100 bytes is declared as 2105 = 4 + 2100 + 1.
                        s_nLength = System.Convert.ToUInt16(2105);
                    }

                    n_size = sizeof(UInt16);
                    System.Buffer.BlockCopy(System.BitConverter.GetBytes(s_nLength), 0, sendBytes, index, n_size);
                    index += n_size;

                    System.Buffer.BlockCopy(System.BitConverter.GetBytes(':'), 0, sendBytes, index, 1);
                    index += 1;

                    // Department and PLU are folded into one 32-bit key as department × 1,000,000
                    // + PLU: department 2 with PLU 345 gives 2000345, which the reply parser
                    // splits back with / and % 1000000.
                    l_uiValue = System.Convert.ToUInt32(pluData.nDepart * 1000000 + pluData.nPLU);
                    n_size = sizeof(UInt32);
                    System.Buffer.BlockCopy(System.BitConverter.GetBytes(l_uiValue), 0, sendBytes, index, n_size);
                    index += n_size;

                    // The slice length is the smaller of what remains after the start position and
                    // the step's maximum: 1200 bytes at step 2 leave 150, which is below 600, so
                    // 150 bytes are sent.
                    int nRemainLength = bufferStr.Length - nCurrentPosition;
                    if (nRemainLength > nMaxLength)
                    {
                        n_size = nMaxLength; //패킷별 최대크기 설정 *
                    }
                    else
                    {
                        n_size = nRemainLength;
                    }

                    System.Buffer.BlockCopy(bufferStr, nCurrentPosition, sendBytes, index, n_size);
                    index += n_size;

                    // Each slice is followed by its own zero terminator.
                    sendBytes[index] = 0;
                    index += 1;

                    System.Buffer.BlockCopy(System.BitConverter.GetBytes(':'), 0, sendBytes, index, 1);
                    index += 1;

                    //checksum
                    n_size = index;
                    sendBytes[index] = CHECKSUM.GetBccSum(sendBytes, 2, n_size);
                    index += 1;
                    sendBytes[index] = 13;
                    index += 1;

                    if (sendBuffer == null)
                        sendBuffer = new byte[index];

                    System.Buffer.BlockCopy(sendBytes, 0, sendBuffer, 0, index);
                }
                else
                {
                    // Reaching a continuation with 450 bytes of text or fewer returns null with
                    // -1003; SendStep has already been advanced at this point.
                    nResult = -1003;
                    return sendBuffer;
                }
            }

            // Both successful paths end here with nResult 1.
            nResult = 1;
            return sendBuffer;
        }

        /// <summary>
        /// Builds one frame of a logistics (data version 206) PLU download. The first '#' frame
        /// carries a fixed 344-byte record with no ingredient text at all; when ingredient text
        /// exists it sets TotalSendCount and SendStep so that later '$' frames carry the text in
        /// 600-byte slices from offset 0. Returns null with -1003 for a department or PLU below 1,
        /// or for a continuation with empty text.
        /// </summary>
        private byte[] Make4LogisticsPLUDownload(int nLanguage, Zaldetor.IConnect scaleConnect, Zaldetor.Scale.Data.IData sendData, ref int nResult)
        {
            byte[] sendBuffer = null; // made packet
            byte[] tempBuffer = null; // temporary buffer for string
            byte[] bufferStr = null;
            byte[] sendBytes = new byte[4096]; // return temporary buffer linux real implement

            string queryString = string.Empty;

            uint l_uiValue = 0;
            ushort s_uiValue = 0;
            ushort s_nLength = 0;
            byte s_ucValue = 0;
            int n_size = 0;
            int nTotalSendCount = 0;// send item count
            int nStep = 0;
            int nRemainLength, startVaildIx;
            String strModel = String.Empty;
            String strVersion = String.Empty;

            if (scaleConnect.GetKind() == 1)
            {
                strModel = ((ScaleDevice)(Client)scaleConnect).ScaleInfo.GetModel().ToString();
                strVersion = ((ScaleDevice)(Client)scaleConnect).ScaleInfo.GetVersion();
                nTotalSendCount = ((ScaleDevice)(Client)scaleConnect).TotalSendCount;
            }
            else if (scaleConnect.GetKind() == 2)
            {
                strModel = ((ScaleDevice)(Port)scaleConnect).ScaleInfo.GetModel().ToString();
                strVersion = ((ScaleDevice)(Port)scaleConnect).ScaleInfo.GetVersion();
                nTotalSendCount = ((ScaleDevice)(Port)scaleConnect).TotalSendCount;
            }

            int index = 0;

            int nMainVer = VERSION.GetIntMainVer(strVersion);
            int nSubVer = VERSION.GetIntSubVer(strVersion);
            int nDataVer = VERSION.GetIntDataVer(strVersion);
            int nUseNation = VERSION.GetNation(strVersion);
            string strFwVer = VERSION.GetStrFwVer(strVersion);

            Zaldetor.Scale.Data.Structure.Plu pluData = (Zaldetor.Scale.Data.Structure.Plu)sendData;

            if ((pluData.nDepart < 1) || (pluData.nPLU < 1))
            {
                nResult = -1003;
                return sendBuffer;
            }

            if (nTotalSendCount == 0) // basic packets
            {
                // Encoded only to learn its length here; none of the ingredient bytes go into this
                // first frame.
                bufferStr = Zaldetor.Scale.Language.GetBufferAsCodePage(pluData.strDirectIngredient, nLanguage);

                // The fixed payload is 344 bytes: the 147-byte basic record, GTIN type 1, GTIN
                // code 18, net-weight decimals 1, unit contained 8, lot number 20, serial number
                // 20 and 129 reserved bytes.
                s_uiValue = System.Convert.ToUInt16(344);

                System.Buffer.BlockCopy(BitConverter.GetBytes('W'), 0, sendBytes, index, 1);
                index++;

                // '#' marks the first logistics download frame, where the basic layout uses 'L'.
                System.Buffer.BlockCopy(BitConverter.GetBytes('#'), 0, sendBytes, index, 1);
                index++;

                l_uiValue = 0;
                n_size = sizeof(UInt32);
                System.Buffer.BlockCopy(System.BitConverter.GetBytes(l_uiValue), 0, sendBytes, index, n_size);
                index += n_size;

                System.Buffer.BlockCopy(System.BitConverter.GetBytes(','), 0, sendBytes, index, 1);
                index++;

                n_size = sizeof(UInt16);
                System.Buffer.BlockCopy(System.BitConverter.GetBytes(s_uiValue), 0, sendBytes, index, n_size);
                index += n_size;

                System.Buffer.BlockCopy(System.BitConverter.GetBytes(':'), 0, sendBytes, index, 1);
                index++;

                s_uiValue = pluData.nDepart;
                n_size = sizeof(UInt16);
                System.Buffer.BlockCopy(System.BitConverter.GetBytes(s_uiValue), 0, sendBytes, index, n_size);
                index += n_size;

                l_uiValue = pluData.nPLU;
                n_size = sizeof(UInt32);
                System.Buffer.BlockCopy(System.BitConverter.GetBytes(l_uiValue), 0, sendBytes, index, n_size);
                index += n_size;

                // The PLU type is written as a single byte, like the other one-byte fields of this
                // record.
                s_ucValue = pluData.nPLUType;
                n_size = sizeof(byte);
                System.Buffer.BlockCopy(System.BitConverter.GetBytes(s_ucValue), 0, sendBytes, index, n_size);
                index += n_size;

                // #1
                if (tempBuffer != null)
                {
                    Array.Clear(tempBuffer, 0, tempBuffer.Length);
                    tempBuffer = null;
                }

                // Names use the same fixed widths as the basic record (40, 40, 5) and the
                // nation-aware encoder; longer text is cut, shorter text is zero-padded by the
                // scratch buffer.
                n_size = 40;
                if (pluData.strName1 != null)
                {
                    tempBuffer = Zaldetor.Scale.Language.GetBufferFromUniCode(pluData.strName1, nLanguage, nUseNation);

                    ///길이를 비교해서 짧은것을 복사??
                    if (tempBuffer.Length > n_size)
                        System.Buffer.BlockCopy(tempBuffer, 0, sendBytes, index, n_size);
                    else
                        System.Buffer.BlockCopy(tempBuffer, 0, sendBytes, index, tempBuffer.Length);
                }
                index += n_size;

                // #2
                if (tempBuffer != null)
                {
                    Array.Clear(tempBuffer, 0, tempBuffer.Length);
                    tempBuffer = null;
                }

                n_size = 40;
                if (pluData.strName2 != null)
                {
                    tempBuffer = Zaldetor.Scale.Language.GetBufferFromUniCode(pluData.strName2, nLanguage, nUseNation);
                    if (tempBuffer.Length > n_size)
                        System.Buffer.BlockCopy(tempBuffer, 0, sendBytes, index, n_size);
                    else
                        System.Buffer.BlockCopy(tempBuffer, 0, sendBytes, index, tempBuffer.Length);
                }
                index += n_size;

                //#3
                if (tempBuffer != null)
                {
                    Array.Clear(tempBuffer, 0, tempBuffer.Length);
                    tempBuffer = null;
                }

                n_size = 5;
                if (pluData.strName3 != null)
                {
                    tempBuffer = Zaldetor.Scale.Language.GetBufferFromUniCode(pluData.strName3, nLanguage, nUseNation);

                    if (tempBuffer.Length > n_size)
                        System.Buffer.BlockCopy(tempBuffer, 0, sendBytes, index, n_size);
                    else
                        System.Buffer.BlockCopy(tempBuffer, 0, sendBytes, index, tempBuffer.Length);
                }
                index += n_size;

                s_uiValue = pluData.nGroup;
                n_size = sizeof(UInt16);
                System.Buffer.BlockCopy(System.BitConverter.GetBytes(s_uiValue), 0, sendBytes, index, n_size);
                index += n_size;

                s_uiValue = pluData.nLabel1;
                n_size = sizeof(UInt16);
                System.Buffer.BlockCopy(System.BitConverter.GetBytes(s_uiValue), 0, sendBytes, index, n_size);
                index += n_size;

                s_uiValue = pluData.nLabel2;
                n_size = sizeof(UInt16);
                System.Buffer.BlockCopy(System.BitConverter.GetBytes(s_uiValue), 0, sendBytes, index, n_size);
                index += n_size;

                s_uiValue = pluData.nOrigin;
                n_size = sizeof(UInt16);
                System.Buffer.BlockCopy(System.BitConverter.GetBytes(s_uiValue), 0, sendBytes, index, n_size);
                index += n_size;

                s_ucValue = pluData.nWeightUnit;
                n_size = sizeof(byte);
                System.Buffer.BlockCopy(System.BitConverter.GetBytes(s_ucValue), 0, sendBytes, index, n_size);
                index += n_size;

                l_uiValue = pluData.nFixWeight;
                n_size = sizeof(UInt32);
                System.Buffer.BlockCopy(System.BitConverter.GetBytes(l_uiValue), 0, sendBytes, index, n_size);
                index += n_size;

                l_uiValue = pluData.nItemCode;
                n_size = sizeof(UInt32);
                System.Buffer.BlockCopy(System.BitConverter.GetBytes(l_uiValue), 0, sendBytes, index, n_size);
                index += n_size;

                s_uiValue = pluData.nPieces;
                n_size = sizeof(UInt16);
                System.Buffer.BlockCopy(System.BitConverter.GetBytes(s_uiValue), 0, sendBytes, index, n_size);
                index += n_size;

                s_ucValue = pluData.nQuatSymbol;
                n_size = sizeof(byte);
                System.Buffer.BlockCopy(System.BitConverter.GetBytes(s_ucValue), 0, sendBytes, index, n_size);
                index += n_size;

                s_ucValue = pluData.nPriceType;
                n_size = sizeof(byte);
                System.Buffer.BlockCopy(System.BitConverter.GetBytes(s_ucValue), 0, sendBytes, index, n_size);
                index += n_size;

                l_uiValue = pluData.nUnitPrice;
                n_size = sizeof(UInt32);
                System.Buffer.BlockCopy(System.BitConverter.GetBytes(l_uiValue), 0, sendBytes, index, n_size);
                index += n_size;

                // 2개의 데이터
                s_ucValue = System.Convert.ToByte(pluData.nTareNo);
                n_size = sizeof(byte);
                System.Buffer.BlockCopy(System.BitConverter.GetBytes(s_ucValue), 0, sendBytes, index, n_size);
                index += n_size;

                // Tare number (written just above as one byte) and per-tare (two bytes) take the
                // slot the basic layout gives to tax number and per-tare.
                s_uiValue = System.Convert.ToUInt16(pluData.nPerTare);
                n_size = sizeof(UInt16);
                System.Buffer.BlockCopy(System.BitConverter.GetBytes(s_uiValue), 0, sendBytes, index, n_size);
                index += n_size;

                // The spare byte keeps the slot at 4 bytes so tare and all later fields land at
                // the same offsets as in the basic record and the 344 total holds; the upload
                // parser skips this byte.
                index++; // 지우지 말것
                // 2개의 데이터

                l_uiValue = pluData.nTare;
                n_size = sizeof(UInt32);
                System.Buffer.BlockCopy(System.BitConverter.GetBytes(l_uiValue), 0, sendBytes, index, n_size);
                index += n_size;

                // The tare number is written a second time after the tare weight, in the
                // tare-number slot of the basic layout; the upload parser skips this copy.
                s_ucValue = System.Convert.ToByte(pluData.nTareNo);
                n_size = sizeof(byte);
                System.Buffer.BlockCopy(System.BitConverter.GetBytes(s_ucValue), 0, sendBytes, index, n_size);
                index += n_size;

                s_uiValue = pluData.nBarcode1;
                n_size = sizeof(UInt16);
                System.Buffer.BlockCopy(System.BitConverter.GetBytes(s_uiValue), 0, sendBytes, index, n_size);
                index += n_size;

                s_uiValue = pluData.nBarcode2;
                n_size = sizeof(UInt16);
                System.Buffer.BlockCopy(System.BitConverter.GetBytes(s_uiValue), 0, sendBytes, index, n_size);
                index += n_size;

                s_uiValue = pluData.nProduceDate;
                n_size = sizeof(UInt16);
                System.Buffer.BlockCopy(System.BitConverter.GetBytes(s_uiValue), 0, sendBytes, index, n_size);
                index += n_size;

                s_uiValue = pluData.nPackDate;
                n_size = sizeof(UInt16);
                System.Buffer.BlockCopy(System.BitConverter.GetBytes(s_uiValue), 0, sendBytes, index, n_size);
                index += n_size;

                s_ucValue = System.Convert.ToByte(pluData.nPackTime);
                n_size = sizeof(byte);
                System.Buffer.BlockCopy(System.BitConverter.GetBytes(s_ucValue), 0, sendBytes, index, n_size);
                index += n_size;

                l_uiValue = pluData.nSellDate;
                n_size = sizeof(UInt32);
                System.Buffer.BlockCopy(System.BitConverter.GetBytes(l_uiValue), 0, sendBytes, index, n_size);
                index += n_size;

                s_ucValue = System.Convert.ToByte(pluData.nSellTime);
                n_size = sizeof(byte);
                System.Buffer.BlockCopy(System.BitConverter.GetBytes(s_ucValue), 0, sendBytes, index, n_size);
                index += n_size;

                s_uiValue = pluData.nIngredient;
                n_size = sizeof(UInt16);
                System.Buffer.BlockCopy(System.BitConverter.GetBytes(s_uiValue), 0, sendBytes, index, n_size);
                index += n_size;

                s_uiValue = pluData.nTraceability;
                n_size = sizeof(UInt16);
                System.Buffer.BlockCopy(System.BitConverter.GetBytes(s_uiValue), 0, sendBytes, index, n_size);
                index += n_size;

                s_uiValue = pluData.nNutrifact;
                n_size = sizeof(UInt16);
                System.Buffer.BlockCopy(System.BitConverter.GetBytes(s_uiValue), 0, sendBytes, index, n_size);
                index += n_size;

                s_ucValue = System.Convert.ToByte(pluData.nSaleMSG);
                n_size = sizeof(byte);
                System.Buffer.BlockCopy(System.BitConverter.GetBytes(s_ucValue), 0, sendBytes, index, n_size);
                index += n_size;

                // Logistics-only fields start here, right after the sale message byte.
                s_ucValue = pluData.btGTINType;
                n_size = sizeof(byte);
                System.Buffer.BlockCopy(System.BitConverter.GetBytes(s_ucValue), 0, sendBytes, index, n_size);
                index += n_size;

                if (tempBuffer != null)
                {
                    Array.Clear(tempBuffer, 0, tempBuffer.Length);
                    tempBuffer = null;
                }

                // GTIN code, unit contained, lot and serial fields are encoded with
                // GetBufferAsCodePage (no nation argument), unlike the names; the GTIN field is 18
                // bytes, cut or zero-padded.
                n_size = 18;
                if (pluData.strGTINCode != null)
                {
                    tempBuffer = Zaldetor.Scale.Language.GetBufferAsCodePage(pluData.strGTINCode, nLanguage);

                    if (tempBuffer.Length > n_size)
                        System.Buffer.BlockCopy(tempBuffer, 0, sendBytes, index, n_size);
                    else
                        System.Buffer.BlockCopy(tempBuffer, 0, sendBytes, index, tempBuffer.Length);
                }
                index += n_size;

                s_ucValue = pluData.btNetWeightDecimal;
                n_size = sizeof(byte);
                System.Buffer.BlockCopy(System.BitConverter.GetBytes(s_ucValue), 0, sendBytes, index, n_size);
                index += n_size;

                if (tempBuffer != null)
                {
                    Array.Clear(tempBuffer, 0, tempBuffer.Length);
                    tempBuffer = null;
                }

                // Unit contained occupies 8 bytes.
                n_size = 8;
                if (pluData.strUnitContained != null)
                {
                    tempBuffer = Zaldetor.Scale.Language.GetBufferAsCodePage(pluData.strUnitContained, nLanguage);

                    if (tempBuffer.Length > n_size)
                        System.Buffer.BlockCopy(tempBuffer, 0, sendBytes, index, n_size);
                    else
                        System.Buffer.BlockCopy(tempBuffer, 0, sendBytes, index, tempBuffer.Length);
                }
                index += n_size;

                if (tempBuffer != null)
                {
                    Array.Clear(tempBuffer, 0, tempBuffer.Length);
                    tempBuffer = null;
                }

                // Lot number occupies 20 bytes.
                n_size = 20;
                if (pluData.strLOTNo != null)
                {
                    tempBuffer = Zaldetor.Scale.Language.GetBufferAsCodePage(pluData.strLOTNo, nLanguage);

                    if (tempBuffer.Length > n_size)
                        System.Buffer.BlockCopy(tempBuffer, 0, sendBytes, index, n_size);
                    else
                        System.Buffer.BlockCopy(tempBuffer, 0, sendBytes, index, tempBuffer.Length);
                }
                index += n_size;

                if (tempBuffer != null)
                {
                    Array.Clear(tempBuffer, 0, tempBuffer.Length);
                    tempBuffer = null;
                }

                // Serial number occupies 20 bytes.
                n_size = 20;
                if (pluData.strSerialNumber != null)
                {
                    tempBuffer = Zaldetor.Scale.Language.GetBufferAsCodePage(pluData.strSerialNumber, nLanguage);

                    if (tempBuffer.Length > n_size)
                        System.Buffer.BlockCopy(tempBuffer, 0, sendBytes, index, n_size);
                    else
                        System.Buffer.BlockCopy(tempBuffer, 0, sendBytes, index, tempBuffer.Length);
                }
                index += n_size;

                // 129 reserved bytes are skipped and stay zero, bringing the payload to the 344
                // declared in the length field.
                n_size = 129;
                index += n_size;

                // With any ingredient text, the text travels only in continuation frames; with
                // none, TotalSendCount stays 0 and the record is complete in this one frame.
                if (bufferStr.Length > 0)
                {
                    // 1300 bytes give a split count of 3 (600, 600, 100), so TotalSendCount = 4:
                    // this frame plus three '$' frames.
                    nTotalSendCount = GetLogisticsDirectIngredientDivideCount(bufferStr.Length) + 1;

                    if (scaleConnect.GetKind() == 1)
                    {
                        ((ScaleDevice)(Client)scaleConnect).TotalSendCount = nTotalSendCount;
                        ((ScaleDevice)(Client)scaleConnect).SendStep = 1;
                    }
                    else if (scaleConnect.GetKind() == 2)
                    {
                        ((ScaleDevice)(Port)scaleConnect).TotalSendCount = nTotalSendCount;
                        ((ScaleDevice)(Port)scaleConnect).SendStep = 1;
                    }
                }

                // Closing ':', checksum from offset 2 and CR follow exactly as in the basic
                // download.
                System.Buffer.BlockCopy(BitConverter.GetBytes(':'), 0, sendBytes, index, 1);
                index += 1;

                //checksum
                n_size = index;
                sendBytes[index] = CHECKSUM.GetBccSum(sendBytes, 2, n_size);
                index += 1;
                sendBytes[index] = 13;
                index += 1;

                if (sendBuffer == null)
                    sendBuffer = new byte[index];

                System.Buffer.BlockCopy(sendBytes, 0, sendBuffer, 0, index);
            }
            else //continue packets
            {
                // Continuation path for logistics text; SendStep again selects the slice.
                if (scaleConnect.GetKind() == 1)
                {
                    nStep = ((ScaleDevice)(Client)scaleConnect).SendStep;
                }
                else if (scaleConnect.GetKind() == 2)
                {
                    nStep = ((ScaleDevice)(Port)scaleConnect).SendStep;
                }

                System.Buffer.BlockCopy(BitConverter.GetBytes('W'), 0, sendBytes, index, 1);
                index += 1;

                // '$' marks a logistics continuation frame.
                System.Buffer.BlockCopy(BitConverter.GetBytes('$'), 0, sendBytes, index, 1);
                index += 1;

                l_uiValue = System.Convert.ToUInt32(nStep - 1);
                n_size = sizeof(UInt32);
                System.Buffer.BlockCopy(System.BitConverter.GetBytes(l_uiValue), 0, sendBytes, index, n_size);
                index += n_size;

                System.Buffer.BlockCopy(System.BitConverter.GetBytes(','), 0, sendBytes, index, 1);
                index += 1;

                int nMaxLength = 0;
                int nSize = 0;
                int nCurrentPosition = 0;

                // Slices start at 0 because the first frame carried no text: steps 1 to 4 start at
                // 0, 600, 1200 and 1800, each up to 600 bytes. Outside these steps, or once
                // SendStep reaches TotalSendCount, the slice is empty.
                if (nTotalSendCount > nStep) //maybe 4 times
                {
                    switch (nStep) // current send count
                    {
                        case 1: //2번째 전송
                            nMaxLength = 600;
                            nCurrentPosition = 0;
                            break;
                        case 2: //3번째 전송
                            nMaxLength = 600;
                            nCurrentPosition = 600;
                            break;
                        case 3: //4번째 전송
                            nMaxLength = 600;
                            nCurrentPosition = 1200;
                            break;
                        case 4: //마지막 전송
                            nMaxLength = 600;
                            nCurrentPosition = 1800;
                            break;
                        default:
                            break;
                    }

                }

                if (scaleConnect.GetKind() == 1)
                {
                    ((ScaleDevice)(Client)scaleConnect).SendStep = ((ScaleDevice)(Client)scaleConnect).SendStep + 1;
                }
                else if (scaleConnect.GetKind() == 2)
                {
                    ((ScaleDevice)(Port)scaleConnect).SendStep = ((ScaleDevice)(Port)scaleConnect).SendStep + 1;
                }
                

                // The text is encoded again on every continuation frame, with the same call the
                // first frame used to measure it.
                bufferStr = Zaldetor.Scale.Language.GetBufferAsCodePage(pluData.strDirectIngredient, nLanguage);

                if (bufferStr.Length > 0)
                {
                    // Length counts the key, the whole text and a terminator: 1300 bytes give
                    // 1305; above 2100 bytes it is fixed at 2105.
                    if (bufferStr.Length <= 2100)   //맥스치로 2100으로 설정
                    {
                        s_nLength = System.Convert.ToUInt16(4 + bufferStr.Length + 1);
                    }
                    else if (bufferStr.Length > 2100)     //맥스치로 2100으로 설정
                    {
                        s_nLength = System.Convert.ToUInt16(2105);
                    }
                    n_size = sizeof(UInt16);
                    System.Buffer.BlockCopy(System.BitConverter.GetBytes(s_nLength), 0, sendBytes, index, n_size);
                    index += n_size;

                    System.Buffer.BlockCopy(System.BitConverter.GetBytes(':'), 0, sendBytes, index, 1);
                    index += 1;

                    // Same combined key as the basic continuation: department × 1,000,000 + PLU.
                    l_uiValue = System.Convert.ToUInt32(pluData.nDepart * 1000000 + pluData.nPLU);
                    n_size = sizeof(UInt32);
                    System.Buffer.BlockCopy(System.BitConverter.GetBytes(l_uiValue), 0, sendBytes, index, n_size);
                    index += n_size;

                    // The slice is what is left after the start position, capped at 600: 1300
                    // bytes at step 3 start at 1200 and send 100.
                    nRemainLength = bufferStr.Length - nCurrentPosition;
                    if (nRemainLength > nMaxLength)
                    {
                        n_size = nMaxLength; //패킷별 최대크기 설정 *
                    }
                    else
                    {
                        n_size = nRemainLength;
                    }

                    System.Buffer.BlockCopy(bufferStr, nCurrentPosition, sendBytes, index, n_size);
                    index += n_size;

                    sendBytes[index] = 0;
                    index += 1;

                    System.Buffer.BlockCopy(System.BitConverter.GetBytes(':'), 0, sendBytes, index, 1);
                    index += 1;

                    //checksum
                    n_size = index;
                    sendBytes[index] = CHECKSUM.GetBccSum(sendBytes, 2, n_size);
                    index += 1;
                    sendBytes[index] = 13;
                    index += 1;

                    if (sendBuffer == null)
                        sendBuffer = new byte[index];

                    System.Buffer.BlockCopy(sendBytes, 0, sendBuffer, 0, index);
                }
                else
                {
                    // Empty ingredient text on a continuation call returns null with -1003.
                    nResult = -1003;
                    return sendBuffer;
                }
            }

            nResult = 1;
            return sendBuffer;
        }

        //upload
        public byte[] Make4Upload(int nLanguage, Zaldetor.IConnect scaleConnect, Zaldetor.Scale.Data.IData sendData, ref int nResult)
        {
            byte[] buffer = null;
            string strVersion = "";

            if (scaleConnect.GetKind() == 1)
            {
                strVersion = ((ScaleDevice)(Client)scaleConnect).ScaleInfo.GetVersion();
            }
            else if (scaleConnect.GetKind() == 2)
            {
                strVersion = ((ScaleDevice)(Port)scaleConnect).ScaleInfo.GetVersion();
            }

            // As with download, data version 206 selects the logistics request; every other
            // version uses the basic one.
            int nMainVer = VERSION.GetIntDataVer(strVersion);
            if (nMainVer == 206)
            {
                buffer = Make4LogisticsPLUUpload(nLanguage, scaleConnect, sendData, ref nResult);
            }
            else
            {
                buffer = Make4BasicPLUUpload(nLanguage, scaleConnect, sendData, ref nResult);
            }


            return buffer;
        }

        /// <summary>
        /// Builds a 'R' read request for record nNo. A record whose nDirectSize is above zero makes
        /// this a continuation request ('Rl') and advances SendCountInOneStep; otherwise it is a
        /// first request ('RL'). The 32-bit counter carries SendCountInOneStep as it was before
        /// that increment.
        /// </summary>
        private byte[] Make4BasicPLUUpload(int nLanguage, Zaldetor.IConnect scaleConnect, Zaldetor.Scale.Data.IData sendData, ref int nResult)
        {
            byte[] sendBuffer = null; // made packet
            uint l_uiValue = 0;
            uint nSwd = 0;
            ushort s_uiValue = 0;
            int n_size = 0;
            byte[] sendBytes = new byte[4096]; // return temporary buffer linux real implement
            string strModel = "";
            string strVersion = "";


            if (scaleConnect.GetKind() == 1)
            {
                strModel = ((ScaleDevice)(Client)scaleConnect).ScaleInfo.GetModel().ToString();
                strVersion = ((ScaleDevice)(Client)scaleConnect).ScaleInfo.GetVersion();
                // Read before the increment below, so the first continuation request is numbered
                // with the old count: a count of 0 sends 0 and leaves the device at 1.
                nSwd = System.Convert.ToUInt32(((ScaleDevice)(Client)scaleConnect).SendCountInOneStep);
            }
            else if (scaleConnect.GetKind() == 2)
            {
                strModel = ((ScaleDevice)(Port)scaleConnect).ScaleInfo.GetModel().ToString();
                strVersion = ((ScaleDevice)(Port)scaleConnect).ScaleInfo.GetVersion();
                nSwd = System.Convert.ToUInt32(((ScaleDevice)(Port)scaleConnect).SendCountInOneStep);
            }
            int index = 0;

            int nUseNation = VERSION.GetNation(strVersion);
            int nDataVer = VERSION.GetIntDataVer(strVersion);
            int nMainVer = VERSION.GetIntMainVer(strVersion);

            Zaldetor.Scale.Data.Structure.Plu pluData = (Zaldetor.Scale.Data.Structure.Plu)sendData;

            // 'R' starts every read request, where downloads and deletes use 'W'.
            System.Buffer.BlockCopy(BitConverter.GetBytes('R'), 0, sendBytes, index, 1);
            index++;

            // nDirectSize is set by Interprete4Upload when a reply carried only part of the
            // ingredient text, so passing that record back here asks for the rest.
            if (pluData.nDirectSize > 0)
            {
                System.Buffer.BlockCopy(BitConverter.GetBytes('l'), 0, sendBytes, index, 1);
                index++;

                if (scaleConnect.GetKind() == 1)
                {
                    ((ScaleDevice)(Client)scaleConnect).SendCountInOneStep = ((ScaleDevice)(Client)scaleConnect).SendCountInOneStep + 1;
                }
                else if (scaleConnect.GetKind() == 2)
                {
                    ((ScaleDevice)(Port)scaleConnect).SendCountInOneStep = ((ScaleDevice)(Port)scaleConnect).SendCountInOneStep + 1;
                }
            }
            else
            {
                System.Buffer.BlockCopy(BitConverter.GetBytes('L'), 0, sendBytes, index, 1);
                index++;
            }

            n_size = sizeof(UInt32);
            System.Buffer.BlockCopy(System.BitConverter.GetBytes(nSwd), 0, sendBytes, index, n_size);
            index += n_size;

            System.Buffer.BlockCopy(BitConverter.GetBytes(','), 0, sendBytes, index, 1);
            index++;

            // The payload is always the 4-byte record number.
            s_uiValue = 4;
            n_size = sizeof(UInt16);
            System.Buffer.BlockCopy(System.BitConverter.GetBytes(s_uiValue), 0, sendBytes, index, n_size);
            index += n_size;

            System.Buffer.BlockCopy(BitConverter.GetBytes(':'), 0, sendBytes, index, 1);
            index++;

            // nNo is widened to 32 bits; for work type 2002 it was just set by SetNextUploadNo.
            l_uiValue = pluData.nNo;
            n_size = sizeof(UInt32);
            System.Buffer.BlockCopy(System.BitConverter.GetBytes(l_uiValue), 0, sendBytes, index, n_size);
            index += n_size;

            System.Buffer.BlockCopy(BitConverter.GetBytes(':'), 0, sendBytes, index, 1);
            index++;

            n_size = index;
            // Unlike the download frames, the third checksum argument here is the frame length
            // minus 2.
            sendBytes[index] = CHECKSUM.GetBccSum(sendBytes, 2, n_size - 2);
            index += 1;
            sendBytes[index] = 13;
            index += 1;

            if (sendBuffer == null)
                sendBuffer = new byte[index];

            System.Buffer.BlockCopy(sendBytes, 0, sendBuffer, 0, index);

            // new byte[index] always has length above zero here, so nResult ends as 1.
            if (sendBuffer.Length > 0)
                nResult = 1;
            else
                nResult = 0;

            return sendBuffer;
        }

        /// <summary>
        /// Logistics form of the read request: same frame as Make4BasicPLUUpload but with '#' for a
        /// first request and '$' for a continuation, matching the logistics reply codes
        /// Interprete4Upload handles.
        /// </summary>
        private byte[] Make4LogisticsPLUUpload(int nLanguage, Zaldetor.IConnect scaleConnect, Zaldetor.Scale.Data.IData sendData, ref int nResult)
        {
            byte[] sendBuffer = null;
            uint l_uiValue = 0;
            uint nSwd = 0;
            ushort s_uiValue = 0;
            ushort s_nLength = 0;

            int n_size = 0;
            byte[] sendBytes = new byte[4096];
            string strModel = string.Empty;
            string strVersion = string.Empty;

            Zaldetor.Scale.Data.Structure.Plu pluData;


            if (scaleConnect.GetKind() == 1)
            {
                strModel = ((ScaleDevice)(Client)scaleConnect).ScaleInfo.GetModel().ToString();
                strVersion = ((ScaleDevice)(Client)scaleConnect).ScaleInfo.GetVersion();
                nSwd = System.Convert.ToUInt32(((ScaleDevice)(Client)scaleConnect).SendCountInOneStep);
            }
            else if (scaleConnect.GetKind() == 2)
            {
                strModel = ((ScaleDevice)(Port)scaleConnect).ScaleInfo.GetModel().ToString();
                strVersion = ((ScaleDevice)(Port)scaleConnect).ScaleInfo.GetVersion();
                nSwd = System.Convert.ToUInt32(((ScaleDevice)(Port)scaleConnect).SendCountInOneStep);
            }
            int index = 0;

            int nUseNation = VERSION.GetNation(strVersion);
            int nDataVer = VERSION.GetIntDataVer(strVersion);
            int nMainVer = VERSION.GetIntMainVer(strVersion);

            pluData = (Zaldetor.Scale.Data.Structure.Plu)sendData;

            System.Buffer.BlockCopy(BitConverter.GetBytes('R'), 0, sendBytes, index, 1);
            index++;

            // The continuation test and the SendCountInOneStep increment work exactly as in the
            // basic request.
            if (pluData.nDirectSize > 0) // 직접접근전문
            {
                System.Buffer.BlockCopy(BitConverter.GetBytes('$'), 0, sendBytes, index, 1);
                index++;

                if (scaleConnect.GetKind() == 1)
                {
                    ((ScaleDevice)(Client)scaleConnect).SendCountInOneStep = ((ScaleDevice)(Client)scaleConnect).SendCountInOneStep + 1;
                }
                else if (scaleConnect.GetKind() == 2)
                {
                    ((ScaleDevice)(Port)scaleConnect).SendCountInOneStep = ((ScaleDevice)(Port)scaleConnect).SendCountInOneStep + 1;
                }
            }
            else // 업로드 전문
            {
                System.Buffer.BlockCopy(BitConverter.GetBytes('#'), 0, sendBytes, index, 1);
                index++;
            }

            n_size = sizeof(UInt32);
            System.Buffer.BlockCopy(System.BitConverter.GetBytes(nSwd), 0, sendBytes, index, n_size);
            index += n_size;

            System.Buffer.BlockCopy(BitConverter.GetBytes(','), 0, sendBytes, index, 1);
            index++;

            s_uiValue = 4;
            n_size = sizeof(UInt16);
            System.Buffer.BlockCopy(System.BitConverter.GetBytes(s_uiValue), 0, sendBytes, index, n_size);
            index += n_size;

            System.Buffer.BlockCopy(BitConverter.GetBytes(':'), 0, sendBytes, index, 1);
            index++;

            l_uiValue = pluData.nNo;
            n_size = sizeof(UInt32);
            System.Buffer.BlockCopy(System.BitConverter.GetBytes(l_uiValue), 0, sendBytes, index, n_size);
            index += n_size;

            System.Buffer.BlockCopy(BitConverter.GetBytes(':'), 0, sendBytes, index, 1);
            index++;

            n_size = index;
            // Checksum over the same range as the basic request (third argument is frame length
            // minus 2).
            sendBytes[index] = CHECKSUM.GetBccSum(sendBytes, 2, n_size - 2);
            index += 1;
            sendBytes[index] = 13;
            index += 1;

            if (sendBuffer == null)
                sendBuffer = new byte[index];

            System.Buffer.BlockCopy(sendBytes, 0, sendBuffer, 0, index);

            if (sendBuffer.Length > 0)
                nResult = 1;
            else
                nResult = 0;

            return sendBuffer;
        }

        /// <summary>
        /// Builds a text request for a single record by department and PLU, encoded with
        /// GetBufferAsCodePage and ended by a line feed instead of a checksum and CR. Returns null
        /// with -1003 when either number is below 1.
        /// </summary>
        public byte[] Make4UploadOne(int nLanguage, Zaldetor.IConnect scaleConnect, Zaldetor.Scale.Data.IData sendData, ref int nResult)
        {
            byte[] sendBuffer = null; // made packet
            byte[] tempBuffer = null; // temporary buffer for string

            String strVersion = "";
            String sendMsg = "";
            String strModel = "";

            if (scaleConnect.GetKind() == 1)
            {
                strModel = ((ScaleDevice)(Client)scaleConnect).ScaleInfo.GetModel().ToString();
                strVersion = ((ScaleDevice)(Client)scaleConnect).ScaleInfo.GetVersion();
            }
            else if (scaleConnect.GetKind() == 2)
            {
                strModel = ((ScaleDevice)(Port)scaleConnect).ScaleInfo.GetModel().ToString();
                strVersion = ((ScaleDevice)(Port)scaleConnect).ScaleInfo.GetVersion();
            }

            int index = 0;

            int nUseNation = VERSION.GetNation(strVersion);
            int nDataVer = VERSION.GetIntDataVer(strVersion);
            int nMainVer = VERSION.GetIntMainVer(strVersion);

            Zaldetor.Scale.Data.Structure.Plu pluData = (Zaldetor.Scale.Data.Structure.Plu)sendData;

            if ((pluData.nDepart < 1) || (pluData.nPLU < 1))
            {

                nResult = -1003;
                return sendBuffer;
            }

            // Department is formatted as at least 2 upper-case hex digits and PLU as at least 6:
            // department 1 with PLU 26 gives "R13F0100001A,00". Values too large for those widths
            // print more digits and lengthen the command.
            sendMsg = string.Format("R13F{0:X2}{1:X6},00", pluData.nDepart, pluData.nPLU);
            tempBuffer = Zaldetor.Scale.Language.GetBufferAsCodePage(sendMsg, nLanguage);

            //마지막 chr(LF) 설정
            sendBuffer = new byte[tempBuffer.Length + 1];
            System.Buffer.BlockCopy(tempBuffer, 0, sendBuffer, index, tempBuffer.Length);
            // The line feed (10) sits in the extra byte reserved after the encoded text.
            sendBuffer[tempBuffer.Length] = 10;

            if (sendBuffer.Length > 0)
                nResult = 1;
            else
                nResult = 0;

            return sendBuffer;
        }

        /// <summary>
        /// Builds a 'WL' frame whose 6-byte payload is only the department and PLU, with counter 0;
        /// the values are taken from sendData as they are, with no range check, and nResult is
        /// always 1.
        /// </summary>
        public byte[] Make4DeleteAll(int nLanguage, Zaldetor.IConnect scaleConnect, Zaldetor.Scale.Data.IData sendData, ref int nResult)
        {
            byte[] sendBuffer = null;
            byte[] sendBytes = new byte[4096];

            int index = 0;
            int n_size = 0;
            int nTotalSendCount = 0;// send item count
            int nStep = 1;
            ushort nLength = 0;
            ushort nDepart = 0;
            uint nPLU = 0;

            Zaldetor.Scale.Data.Structure.Plu pluData = (Zaldetor.Scale.Data.Structure.Plu)sendData;
            nDepart = pluData.nDepart;
            nPLU = pluData.nPLU;

            System.Buffer.BlockCopy(BitConverter.GetBytes('W'), 0, sendBytes, index, 1);
            index++;

            System.Buffer.BlockCopy(BitConverter.GetBytes('L'), 0, sendBytes, index, 1);
            index++;

            int nSendCount = 0;
            n_size = sizeof(UInt32);
            System.Buffer.BlockCopy(BitConverter.GetBytes(nSendCount), 0, sendBytes, index, n_size);
            index += n_size;

            System.Buffer.BlockCopy(BitConverter.GetBytes(','), 0, sendBytes, index, 1);
            index++;

            // Payload length 6 = 2 bytes of department + 4 bytes of PLU.
            nLength = 6;
            n_size = sizeof(UInt16);
            System.Buffer.BlockCopy(System.BitConverter.GetBytes(nLength), 0, sendBytes, index, n_size);
            index += n_size;

            System.Buffer.BlockCopy(BitConverter.GetBytes(':'), 0, sendBytes, index, 1);
            index++;

            n_size = sizeof(UInt16);
            System.Buffer.BlockCopy(System.BitConverter.GetBytes(nDepart), 0, sendBytes, index, n_size);
            index += n_size;

            n_size = sizeof(UInt32);
            System.Buffer.BlockCopy(System.BitConverter.GetBytes(nPLU), 0, sendBytes, index, n_size);
            index += n_size;

            System.Buffer.BlockCopy(BitConverter.GetBytes(':'), 0, sendBytes, index, 1);
            index++;

            n_size = index;
            // Checksum and CR follow the download convention (third argument = frame length so
            // far).
            sendBytes[index] = CHECKSUM.GetBccSum(sendBytes, 2, n_size);
            index += 1;
            sendBytes[index] = 13;
            index += 1;

            if (sendBuffer == null)
                sendBuffer = new byte[index];

            System.Buffer.BlockCopy(sendBytes, 0, sendBuffer, 0, index);

            nResult = 1;

            return sendBuffer;
        }

        /// <summary>
        /// Same 6-byte 'WL' frame as Make4DeleteAll, but a department or PLU below 1 returns null
        /// with -1003 before anything is built.
        /// </summary>
        public byte[] Make4DeleteOne(int nLanguage, Zaldetor.IConnect scaleConnect, Zaldetor.Scale.Data.IData sendData, ref int nResult)
        {
            int n_size = 0;
            int nTotalSendCount = 0;// send item count
            int nStep = 1;
            int index = 0;
            ushort nLength = 0;
            ushort nDepart = 0;
            uint nPLU = 0;
            byte[] sendBuffer = null;
            byte[] sendBytes = new byte[4096];

            Zaldetor.Scale.Data.Structure.Plu pluData = (Zaldetor.Scale.Data.Structure.Plu)sendData;
            nDepart = pluData.nDepart;
            nPLU = pluData.nPLU;

            if ((pluData.nDepart < 1) || (pluData.nPLU < 1))
            {
                nResult = -1003;
                return sendBuffer;
            }

            System.Buffer.BlockCopy(BitConverter.GetBytes('W'), 0, sendBytes, index, 1);
            index++;

            System.Buffer.BlockCopy(BitConverter.GetBytes('L'), 0, sendBytes, index, 1);
            index++;

            int nSendCount = 0;
            n_size = sizeof(UInt32);
            System.Buffer.BlockCopy(BitConverter.GetBytes(nSendCount), 0, sendBytes, index, n_size);
            index += n_size;

            System.Buffer.BlockCopy(BitConverter.GetBytes(','), 0, sendBytes, index, 1);
            index++;

            nLength = 6;
            n_size = sizeof(UInt16);
            System.Buffer.BlockCopy(System.BitConverter.GetBytes(nLength), 0, sendBytes, index, n_size);
            index += n_size;

            System.Buffer.BlockCopy(BitConverter.GetBytes(':'), 0, sendBytes, index, 1);
            index++;

            n_size = sizeof(UInt16);
            System.Buffer.BlockCopy(System.BitConverter.GetBytes(nDepart), 0, sendBytes, index, n_size);
            index += n_size;

            n_size = sizeof(UInt32);
            System.Buffer.BlockCopy(System.BitConverter.GetBytes(nPLU), 0, sendBytes, index, n_size);
            index += n_size;

            System.Buffer.BlockCopy(BitConverter.GetBytes(':'), 0, sendBytes, index, 1);
            index++;

            n_size = index;
            sendBytes[index] = CHECKSUM.GetBccSum(sendBytes, 2, n_size);
            index += 1;
            sendBytes[index] = 13;
            index += 1;

            if (sendBuffer == null)
                sendBuffer = new byte[index];

            System.Buffer.BlockCopy(sendBytes, 0, sendBuffer, 0, index);

            nResult = 1;

            return sendBuffer;
        }

        //RecvPacket
        public Zaldetor.Scale.Data.IData Interprete4Download(int nLanguage, byte[] btNowBuffer, int nNowSize, ref Zaldetor.IConnect scaleConnect, ref int nResult, ref int nCommState)
        {
            // Parses the reply to a download or continuation frame. A good reply fills a
            // placeholder record with the department and PLU decoded from the reply and sets
            // nResult to 6 while more frames of the record remain, otherwise 1. Error replies and
            // checksum failures yield a record with department and PLU 0 and an error in
            // nCommState.
            Zaldetor.Scale.Data.Structure.Plu pluData = new Zaldetor.Scale.Data.Structure.Plu();

            // With nothing received, nCommState becomes -97 and nResult is left as the caller
            // passed it.
            if ((btNowBuffer == null) || (nNowSize == 0))
            {
                nCommState = -97; // send no data
                pluData.nDepart = 0;
                pluData.nPLU = 0;

                return pluData;
            }

            // CheckRecvPacket appends these bytes to the device's receive buffer; anything other
            // than 1 means the frame is incomplete (8) or was discarded (0), and an empty record
            // is returned so the caller can wait for more bytes.
            nResult = CheckRecvPacket(btNowBuffer, nNowSize, ref scaleConnect);
            if (nResult != 1) //Ack or Nak etc
            {
                string msg = string.Format("packet count:{0}", ((ScaleDevice)scaleConnect).m_nRecvCurSize);

                return pluData;
            }

            byte check;
            byte[] bufferTemp = null;

            int n_size = 0;

            int nCurSize = 0;

            int nTotalSendCount = 0;// send item count
            int nStep = 0;

            // From here on the whole accumulated frame in m_arrRecvBuffer is parsed, not just the
            // bytes of this call.
            if (scaleConnect.GetKind() == 1)
            {
                nCurSize = ((ScaleDevice)(Client)scaleConnect).m_nRecvCurSize;
                bufferTemp = ((ScaleDevice)(Client)scaleConnect).m_arrRecvBuffer;
            }
            else if (scaleConnect.GetKind() == 2)
            {
                nCurSize = ((ScaleDevice)(Port)scaleConnect).m_nRecvCurSize;
                bufferTemp = ((ScaleDevice)(Port)scaleConnect).m_arrRecvBuffer;
            }

            // 'G' followed by 'L' or '#' acknowledges a first frame (basic or logistics); '&&'
            // binds tighter than '||', so each pair is tested as a unit.
            if (((bufferTemp[0] == 'G') && (bufferTemp[1] == 'L')) ||
                (bufferTemp[0] == 'G') && (bufferTemp[1] == '#'))
            {
                // The BCC is recomputed from offset 2 with the received length minus 4, and
                // compared against the byte just before the trailing CR, at nCurSize - 2.
                check = Zaldetor.CHECKSUM.GetBccSum(bufferTemp, 2, nCurSize - (1 + 1 + 2));

                if ((bufferTemp[nCurSize - 2] & 0xFF) == check)//check sum and end
                {
                    nCommState = 1;
                    uint uiPLU;
                    // The 4 bytes at offset 10 hold the combined key: 2000345 splits into
                    // department 2 and PLU 345.
                    uiPLU = (System.BitConverter.ToUInt32(bufferTemp, 10));
                    pluData.nDepart = System.Convert.ToUInt16(uiPLU / 1000000);
                    pluData.nPLU = uiPLU % 1000000;
                    // The reply carries no record body, so type, unit price and first name get
                    // fixed placeholder values.
                    pluData.nPLUType = 1;
                    pluData.nUnitPrice = 1;
                    pluData.strName1 = "GL";


                    if (scaleConnect.GetKind() == 1)
                    {
                        nTotalSendCount = ((ScaleDevice)(Client)scaleConnect).TotalSendCount;
                        nStep = ((ScaleDevice)(Client)scaleConnect).SendStep;
                    }
                    else if (scaleConnect.GetKind() == 2)
                    {
                        nTotalSendCount = ((ScaleDevice)(Port)scaleConnect).TotalSendCount;
                        nStep = ((ScaleDevice)(Port)scaleConnect).SendStep;
                    }

                    // TotalSendCount 3 with SendStep 1 gives 6, asking the caller for the next
                    // frame; once SendStep reaches 3 the result is 1. A record sent in one frame
                    // has TotalSendCount 0 and always gives 1.
                    if (nTotalSendCount > nStep)
                        nResult = 6;
                    else
                        nResult = 1;
                }
                else //checksum error
                {
                    // On a checksum mismatch the state is -254 while nResult is still 1, so the
                    // frame counts as handled.
                    nCommState = -254; //send fail
                    pluData.nDepart = 0;
                    pluData.nPLU = 0;
                    nResult = 1;
                }
            }
            else if (((bufferTemp[0] == 'G') && (bufferTemp[1] == 'l')) ||
                (bufferTemp[0] == 'G') && (bufferTemp[1] == '$'))
            {
                // Acknowledgements of continuation frames ('l' or '$') are handled exactly like
                // those of first frames.
                check = Zaldetor.CHECKSUM.GetBccSum(bufferTemp, 2, nCurSize - (1 + 1 + 2));

                if ((bufferTemp[nCurSize - 2] & 0xFF) == check)//check sum and end
                {
                    nCommState = 1;
                    uint uiPLU;
                    uiPLU = (System.BitConverter.ToUInt32(bufferTemp, 10));
                    pluData.nDepart = System.Convert.ToUInt16(uiPLU / 1000000);
                    pluData.nPLU = uiPLU % 1000000;
                    pluData.nPLUType = 1;
                    pluData.nUnitPrice = 1;
                    pluData.strName1 = "GL";


                    if (scaleConnect.GetKind() == 1)
                    {
                        nTotalSendCount = ((ScaleDevice)(Client)scaleConnect).TotalSendCount;
                        nStep = ((ScaleDevice)(Client)scaleConnect).SendStep;
                    }
                    else if (scaleConnect.GetKind() == 2)
                    {
                        nTotalSendCount = ((ScaleDevice)(Port)scaleConnect).TotalSendCount;
                        nStep = ((ScaleDevice)(Port)scaleConnect).SendStep;
                    }

                    if (nTotalSendCount > nStep)
                        nResult = 6;
                    else
                        nResult = 1;
                }
                else //checksum error
                {
                    nCommState = -254; //send fail
                    pluData.nDepart = 0;
                    pluData.nPLU = 0;
                    nResult = 1;
                }
            }
            else
            {
                // Any other reply, including one starting with 'N', is read as an error frame:
                // only a payload length of 5 carries an error byte, at offset 14 after the 4-byte
                // key; other lengths map to -84.
                UInt16 wTemp = 0;
                wTemp = System.BitConverter.ToUInt16(bufferTemp, 7);
                int iTemp;
                if (wTemp == 5)
                    iTemp = bufferTemp[14] & 0xFF;
                else
                    iTemp = -84; //solve common problem

                // Error byte 153 maps to -89, 149 to -95 and 254 to -254; any other byte value is
                // passed through unchanged as a positive state, for example 17 stays 17.
                switch (iTemp)
                {
                    case 153:
                        nCommState = -89; // negative Plu.No
                        break;
                    case 149:
                        nCommState = -95; // negative Plu.No
                        break;
                    default:
                        if (iTemp == 254)
                            nCommState = -254; //solve common problem
                        else
                            nCommState = iTemp;
                        break;
                }

                // Error replies return a record keyed 0/0 with nResult 1.
                pluData.nDepart = 0;
                pluData.nPLU = 0;

                nResult = 1;
            }
            return pluData;
        }

        /// <summary>
        /// Parses a read reply. A 'WL' or '#' reply carries a whole fixed record plus the first
        /// part of any ingredient text; when more text is outstanding the partial record is parked
        /// in TempData.arrData[0] and nResult is 6 or 7. An 'Wl' or '$' reply appends its text to
        /// that parked record and sets nResult to 1 once the text is complete, else 6. Returns null
        /// only when the frame is not yet complete.
        /// </summary>
        public Zaldetor.Scale.Data.IData Interprete4Upload(int nLanguage, byte[] btNowBuffer, int nNowSize, ref Zaldetor.IConnect scaleConnect, ref int nResult, ref int nCommState)
        {
            Zaldetor.Scale.Data.Structure.Plu pluData = null;

            byte[] bufferTemp = null;
            string strVersion = "";

            byte check;

            UInt32 uiValue = 0;
            UInt16 wTemp = 0;


            int n_size = 0;
            int iTemp = 0;
            int nStart = 0;
            int nnStart = 0;
            int nCurSize = 0;
            int nStrSize = 0;
            int nIndex = 0;

            // Unlike the other parsers, this one returns null rather than an empty record while
            // waiting for more bytes.
            nResult = CheckRecvPacket(btNowBuffer, nNowSize, ref scaleConnect);
            if (nResult != 1) //Ack or Nak etc
            {
                return pluData;
            }

            Zaldetor.Scale.Data.IData dataTemp = null;
            if (scaleConnect.GetKind() == 1)
            {
                nCurSize = ((ScaleDevice)(Client)scaleConnect).m_nRecvCurSize;
                bufferTemp = ((ScaleDevice)(Client)scaleConnect).m_arrRecvBuffer;
                strVersion = ((ScaleDevice)(Client)scaleConnect).ScaleInfo.GetVersion();
                // The parked record from an earlier partial reply is read here; the continuation
                // branches read it again directly from the device.
                dataTemp = ((ScaleDevice)(Client)scaleConnect).TempData.arrData[0];
            }
            else if (scaleConnect.GetKind() == 2)
            {
                nCurSize = ((ScaleDevice)(Port)scaleConnect).m_nRecvCurSize;
                bufferTemp = ((ScaleDevice)(Port)scaleConnect).m_arrRecvBuffer;
                strVersion = ((ScaleDevice)(Port)scaleConnect).ScaleInfo.GetVersion();
                dataTemp = ((ScaleDevice)(Port)scaleConnect).TempData.arrData[0];
            }
            pluData = new Zaldetor.Scale.Data.Structure.Plu();

            int nUseNation = VERSION.GetNation(strVersion);
            int nDataVer = VERSION.GetIntDataVer(strVersion);
            int nMainVer = VERSION.GetIntMainVer(strVersion);
            int nSubVer = VERSION.GetIntSubVer(strVersion);

            int nTotalSendCount = 0;// send item count
            int nStep = 0;
            int nStepTemp = 0;

            // Good read replies start with 'W'; anything else is treated as an error frame at the
            // end.
            if (bufferTemp[0] == 'W')
            {
                // The payload length at offset 7 is needed later to size the ingredient text and
                // to detect its end.
                wTemp = System.BitConverter.ToUInt16(bufferTemp, 7);
                check = CHECKSUM.GetBccSum(bufferTemp, 2, nCurSize - (1 + 1 + 2));

                if ((bufferTemp[nCurSize - 2] & 0xFF) == check)
                {
                    nCommState = 1;

                    // 'L' is the first reply to a basic read request.
                    if (bufferTemp[1] == 'L')
                    {
                        uiValue = (System.BitConverter.ToUInt32(bufferTemp, 10));// No
                        // From 21.8 on the record holds tax number and per-tare instead of special
                        // price, the same split as in the download builder.
                        if ((nMainVer > 21) || ((nMainVer == 21) && (nSubVer >= 8))) // 2.0.81 
                        {
                            pluData.nNo = System.Convert.ToUInt16(uiValue);
                            // The body starts at offset 14: 10 header bytes plus the 4-byte record
                            // number at offset 10.
                            nStart = (1 + 1 + 4 + 1 + 2 + 1 + 4);// 14 (W+L+0+2+No)

                            pluData.nDepart = (System.BitConverter.ToUInt16(bufferTemp, nStart)); nStart += 2;
                            pluData.nPLU = (System.BitConverter.ToUInt32(bufferTemp, nStart)); nStart += 4;
                            pluData.nPLUType = bufferTemp[nStart]; nStart++;

                            byte[] bufferStr = new byte[40];
                            System.Array.Copy(bufferTemp, nStart, bufferStr, 0, 40);
                            // In this branch decoded names are trimmed of trailing '\0' padding;
                            // the older-firmware branch below keeps them.
                            pluData.strName1 = Zaldetor.Scale.Language.GetUnicodStringOfBuffer(bufferStr, nLanguage, nUseNation).Trim('\0'); nStart += 40;

                            System.Array.Copy(bufferTemp, nStart, bufferStr, 0, 40);
                            pluData.strName2 = Zaldetor.Scale.Language.GetUnicodStringOfBuffer(bufferStr, nLanguage, nUseNation).Trim('\0'); nStart += 40;

                            byte[] bufferStr2 = new byte[5];
                            System.Array.Copy(bufferTemp, nStart, bufferStr2, 0, 5);
                            pluData.strName3 = Zaldetor.Scale.Language.GetUnicodStringOfBuffer(bufferStr2, nLanguage, nUseNation).Trim('\0'); nStart += 5;
                            pluData.nGroup = (System.BitConverter.ToUInt16(bufferTemp, nStart)); nStart += 2;
                            pluData.nLabel1 = (System.BitConverter.ToUInt16(bufferTemp, nStart)); nStart += 2;
                            pluData.nLabel2 = (System.BitConverter.ToUInt16(bufferTemp, nStart)); nStart += 2;
                            pluData.nOrigin = (System.BitConverter.ToUInt16(bufferTemp, nStart)); nStart += 2;
                            pluData.nWeightUnit = bufferTemp[nStart]; nStart++;
                            pluData.nFixWeight = (System.BitConverter.ToUInt32(bufferTemp, nStart)); nStart += 4;
                            pluData.nItemCode = (System.BitConverter.ToUInt32(bufferTemp, nStart)); nStart += 4;
                            pluData.nPieces = (System.BitConverter.ToUInt16(bufferTemp, nStart)); nStart += 2;
                            pluData.nQuatSymbol = bufferTemp[nStart]; nStart++;
                            pluData.nPriceType = bufferTemp[nStart]; nStart++;
                            pluData.nUnitPrice = (System.BitConverter.ToUInt32(bufferTemp, nStart)); nStart += 4;
                            pluData.nTaxNo = bufferTemp[nStart]; nStart++;
                            pluData.nPerTare = (System.BitConverter.ToUInt16(bufferTemp, nStart)); nStart += 2;
                            // Skips the spare byte that follows per-tare, keeping the remaining
                            // offsets equal to the older layout.
                            nStart += 1;
                            pluData.nTare = (System.BitConverter.ToUInt32(bufferTemp, nStart)); nStart += 4;
                            pluData.nTareNo = bufferTemp[nStart]; nStart++;
                            pluData.nBarcode1 = (System.BitConverter.ToUInt16(bufferTemp, nStart)); nStart += 2;
                            pluData.nBarcode2 = (System.BitConverter.ToUInt16(bufferTemp, nStart)); nStart += 2;
                            pluData.nProduceDate = (System.BitConverter.ToUInt16(bufferTemp, nStart)); nStart += 2;
                            pluData.nPackDate = (System.BitConverter.ToUInt16(bufferTemp, nStart)); nStart += 2;
                            pluData.nPackTime = bufferTemp[nStart]; nStart++;
                            pluData.nSellDate = (System.BitConverter.ToUInt32(bufferTemp, nStart)); nStart += 4;
                            pluData.nSellTime = bufferTemp[nStart]; nStart++;
                            pluData.nIngredient = (System.BitConverter.ToUInt16(bufferTemp, nStart)); nStart += 2;
                            pluData.nTraceability = (System.BitConverter.ToUInt16(bufferTemp, nStart)); nStart += 2;
                            pluData.nNutrifact = (System.BitConverter.ToUInt16(bufferTemp, nStart)); nStart += 2;
                            pluData.nSaleMSG = bufferTemp[nStart]; nStart++;
                            // The payload is the 4-byte number, 147 fixed bytes and, when text
                            // exists, the text plus a terminator, so any length above 152 carries
                            // text.
                            if (wTemp > 152)
                            {
                                // nDirectSize = length - 152: a payload length of 652 means 500
                                // ingredient bytes.
                                pluData.nDirectSize = System.Convert.ToUInt16(wTemp - 151 - 1);

                                // Only 450 text bytes fit this reply; the count received goes into
                                // RecvDataSize and the partial record is parked for the
                                // continuation replies.
                                if (pluData.nDirectSize > 450)
                                {
                                    nStrSize = 450;
                                    byte[] bufferSrt = new byte[nStrSize];
                                    System.Array.Copy(bufferTemp, nStart, bufferSrt, 0, nStrSize);
                                    pluData.strDirectIngredient = Zaldetor.Scale.Language.GetUnicodStringOfBuffer(bufferSrt, nLanguage, -1).Trim('\0');
                                    nStart += nStrSize;

                                    if (scaleConnect.GetKind() == 1)
                                    {
                                        ((ScaleDevice)(Client)scaleConnect).RecvDataSize = ((ScaleDevice)(Client)scaleConnect).RecvDataSize + nStrSize;
                                        ((ScaleDevice)(Client)scaleConnect).TempData.arrData[0] = pluData;
                                    }
                                    else if (scaleConnect.GetKind() == 2)
                                    {
                                        ((ScaleDevice)(Port)scaleConnect).RecvDataSize = ((ScaleDevice)(Port)scaleConnect).RecvDataSize + nStrSize;
                                        ((ScaleDevice)(Port)scaleConnect).TempData.arrData[0] = pluData;
                                    }
                                    // 7 signals that the record is incomplete and more text is
                                    // expected; the older-firmware branch uses 6 for the same
                                    // situation.
                                    nResult = 7;
                                }
                                else
                                {
                                    // Text of 450 bytes or fewer arrives whole and the record is
                                    // complete.
                                    nStrSize = pluData.nDirectSize;
                                    byte[] bufferSrt = new byte[nStrSize];
                                    System.Array.Copy(bufferTemp, nStart, bufferSrt, 0, nStrSize);
                                    pluData.strDirectIngredient = Zaldetor.Scale.Language.GetUnicodStringOfBuffer(bufferSrt, nLanguage, -1).Trim('\0');
                                    nStart += nStrSize;
                                    nResult = 1;
                                }
                            }
                            else
                            {
                                nResult = 1;
                            }
                        }
                        else
                        {
                            // Older-firmware layout: identical up to unit price, then a 4-byte
                            // special price where newer firmware has tax number and per-tare.
                            pluData.nNo = System.Convert.ToUInt16(uiValue);
                            nStart = (1 + 1 + 4 + 1 + 2 + 1 + 4);// 14 (W+L+0+2+No)

                            pluData.nDepart = (System.BitConverter.ToUInt16(bufferTemp, nStart)); nStart += 2;
                            pluData.nPLU = (System.BitConverter.ToUInt32(bufferTemp, nStart)); nStart += 4;
                            pluData.nPLUType = bufferTemp[nStart]; nStart++;
                            byte[] bufferStr = new byte[40];
                            System.Array.Copy(bufferTemp, nStart, bufferStr, 0, 40);
                            // Names here are not trimmed, so zero padding remains in the strings.
                            pluData.strName1 = Zaldetor.Scale.Language.GetUnicodStringOfBuffer(bufferStr, nLanguage, nUseNation); nStart += 40;

                            System.Array.Copy(bufferTemp, nStart, bufferStr, 0, 40);
                            pluData.strName2 = Zaldetor.Scale.Language.GetUnicodStringOfBuffer(bufferStr, nLanguage, nUseNation); nStart += 40;

                            byte[] bufferStr2 = new byte[5];
                            System.Array.Copy(bufferTemp, nStart, bufferStr2, 0, 5);
                            pluData.strName3 = Zaldetor.Scale.Language.GetUnicodStringOfBuffer(bufferStr2, nLanguage, nUseNation); nStart += 5;
                            pluData.nGroup = (System.BitConverter.ToUInt16(bufferTemp, nStart)); nStart += 2;
                            pluData.nLabel1 = (System.BitConverter.ToUInt16(bufferTemp, nStart)); nStart += 2;
                            pluData.nLabel2 = (System.BitConverter.ToUInt16(bufferTemp, nStart)); nStart += 2;
                            pluData.nOrigin = (System.BitConverter.ToUInt16(bufferTemp, nStart)); nStart += 2;
                            pluData.nWeightUnit = bufferTemp[nStart]; nStart++;
                            pluData.nFixWeight = (System.BitConverter.ToUInt32(bufferTemp, nStart)); nStart += 4;
                            pluData.nItemCode = (System.BitConverter.ToUInt32(bufferTemp, nStart)); nStart += 4;
                            pluData.nPieces = (System.BitConverter.ToUInt16(bufferTemp, nStart)); nStart += 2;
                            pluData.nQuatSymbol = bufferTemp[nStart]; nStart++;
                            pluData.nPriceType = bufferTemp[nStart]; nStart++;
                            pluData.nUnitPrice = (System.BitConverter.ToUInt32(bufferTemp, nStart)); nStart += 4;
                            pluData.nSpecialPrice = (System.BitConverter.ToUInt32(bufferTemp, nStart)); nStart += 4;
                            pluData.nTare = (System.BitConverter.ToUInt32(bufferTemp, nStart)); nStart += 4;
                            pluData.nTareNo = bufferTemp[nStart]; nStart++;
                            pluData.nBarcode1 = (System.BitConverter.ToUInt16(bufferTemp, nStart)); nStart += 2;
                            pluData.nBarcode2 = (System.BitConverter.ToUInt16(bufferTemp, nStart)); nStart += 2;
                            pluData.nProduceDate = (System.BitConverter.ToUInt16(bufferTemp, nStart)); nStart += 2;
                            pluData.nPackDate = (System.BitConverter.ToUInt16(bufferTemp, nStart)); nStart += 2;
                            pluData.nPackTime = bufferTemp[nStart]; nStart++;
                            pluData.nSellDate = (System.BitConverter.ToUInt32(bufferTemp, nStart)); nStart += 4;
                            pluData.nSellTime = bufferTemp[nStart]; nStart++;
                            pluData.nIngredient = (System.BitConverter.ToUInt16(bufferTemp, nStart)); nStart += 2;
                            pluData.nTraceability = (System.BitConverter.ToUInt16(bufferTemp, nStart)); nStart += 2;
                            pluData.nNutrifact = (System.BitConverter.ToUInt16(bufferTemp, nStart)); nStart += 2;
                            pluData.nSaleMSG = bufferTemp[nStart]; nStart++;
                            if (wTemp > 152)
                            {
                                pluData.nDirectSize = System.Convert.ToUInt16(wTemp - 151 - 1);
                                if (pluData.nDirectSize > 450) // 450이상
                                {
                                    nStrSize = 450;
                                    byte[] bufferSrt = new byte[nStrSize];
                                    System.Array.Copy(bufferTemp, nStart, bufferSrt, 0, nStrSize);
                                    pluData.strDirectIngredient = Zaldetor.Scale.Language.GetUnicodStringOfBuffer(bufferSrt, nLanguage, -1);
                                    nStart += nStrSize;

                                    if (scaleConnect.GetKind() == 1)
                                    {
                                        ((ScaleDevice)(Client)scaleConnect).RecvDataSize = ((ScaleDevice)(Client)scaleConnect).RecvDataSize + nStrSize;
                                        ((ScaleDevice)(Client)scaleConnect).TempData.arrData[0] = pluData;
                                    }
                                    else if (scaleConnect.GetKind() == 2)
                                    {
                                        ((ScaleDevice)(Port)scaleConnect).RecvDataSize = ((ScaleDevice)(Port)scaleConnect).RecvDataSize + nStrSize;
                                        ((ScaleDevice)(Port)scaleConnect).TempData.arrData[0] = pluData;
                                    }
                                    // Same split as the newer branch, but reported as 6.
                                    nResult = 6;
                                }
                                else
                                {
                                    nStrSize = pluData.nDirectSize;
                                    byte[] bufferSrt = new byte[nStrSize];
                                    System.Array.Copy(bufferTemp, nStart, bufferSrt, 0, nStrSize);
                                    pluData.strDirectIngredient = Zaldetor.Scale.Language.GetUnicodStringOfBuffer(bufferSrt, nLanguage, -1);
                                    nStart += nStrSize;
                                    nResult = 1;
                                }
                            }
                            else
                            {
                                nResult = 1;
                            }
                        }
                        // These PLU values override the state: 0 gives -99 and 0xFFFF (65535)
                        // gives -95; -99 is what ChangeStateForUploadAll turns back into 1 during
                        // an upload-all run.
                        if (pluData.nPLU == 0)
                            nCommState = -99; // 서버에서 요청한 PLU가 없음
                        else if (pluData.nPLU == 0xFFFF)
                            nCommState = -95; // 스케일이 busy이다.
                    }
                    else if (bufferTemp[1] == 'l')
                    {
                        // Continuation reply of a basic read: its text starts at offset 14 after
                        // the 4-byte number.
                        nStart = (1 + 1 + 4 + 1 + 2 + 1 + 4);// 14 (W+l+0+2+No)

                        // The text ends at the first zero byte or at nCurSize - 3, which excludes
                        // the closing ':', the checksum byte and CR.
                        nStrSize = GetStrLenByNull(bufferTemp, nStart, nCurSize - 3);
                        iTemp = 0;

                        if (scaleConnect.GetKind() == 1)
                        {
                            ((ScaleDevice)(Client)scaleConnect).RecvDataSize = ((ScaleDevice)(Client)scaleConnect).RecvDataSize + nStrSize;
                            iTemp = ((ScaleDevice)(Client)scaleConnect).RecvDataSize;
                            // The record parked by the first reply is the one extended here, so
                            // its fixed fields come from that earlier reply.
                            pluData = (Zaldetor.Scale.Data.Structure.Plu)((ScaleDevice)(Client)scaleConnect).TempData.arrData[0]; // 정보를 받아옴
                        }
                        else if (scaleConnect.GetKind() == 2)
                        {
                            // For a Port connection the raw text is also copied into
                            // m_arrBackBuffer; the Client path does not do this.
                            System.Buffer.BlockCopy(bufferTemp, nStart, ((ScaleDevice)(Port)scaleConnect).m_arrBackBuffer, 0, nStrSize);
                            ((ScaleDevice)(Port)scaleConnect).RecvDataSize = ((ScaleDevice)(Port)scaleConnect).RecvDataSize + nStrSize;
                            iTemp = ((ScaleDevice)(Port)scaleConnect).RecvDataSize;
                            pluData = (Zaldetor.Scale.Data.Structure.Plu)((ScaleDevice)(Port)scaleConnect).TempData.arrData[0]; // 정보를 받아옴
                        }
                        
                        byte[] bufferSrt = new byte[nStrSize];
                        System.Array.Copy(bufferTemp, nStart, bufferSrt, 0, nStrSize);
                        Zaldetor.Scale.Language.GetUnicodStringOfBuffer(bufferSrt, nLanguage, -1);


                        // The new text is appended to whatever text the parked record already
                        // holds.
                        pluData.strDirectIngredient = string.Format("{0}{1}", pluData.strDirectIngredient, Zaldetor.Scale.Language.GetUnicodStringOfBuffer(bufferSrt, nLanguage, -1));
                        nStart += nStrSize;



                        // The length field minus 5 (4-byte number and terminator) is taken as the
                        // whole text size, so with a length of 505 the text is complete once
                        // RecvDataSize reaches 500; SendCountInOneStep is then reset so the next
                        // record's continuation requests are numbered from 0.
                        if (wTemp - 5 <= iTemp)
                        {
                            if (scaleConnect.GetKind() == 1)
                            {
                                ((ScaleDevice)(Client)scaleConnect).SendCountInOneStep = 0;
                            }
                            else if (scaleConnect.GetKind() == 2)
                            {
                                ((ScaleDevice)(Port)scaleConnect).SendCountInOneStep = 0;
                            }

                            nResult = 1;
                        }
                        else
                        {
                            nResult = 6;
                        }
                    }
                    else if (bufferTemp[1] == '#') // 업로드 전문
                    {
                       

                        // '#' is the first reply to a logistics read request; it is parsed only
                        // when the firmware's data version is 206, otherwise nothing is decoded
                        // and nResult stays 1 from CheckRecvPacket.
                        uiValue = (System.BitConverter.ToUInt32(bufferTemp, 10));// No
                        if (nDataVer == 206) // "206" LOGISTICS
                        {
                            pluData.nNo = System.Convert.ToUInt16(uiValue);
                            // Same 14-byte start as the basic reply, with the record number at
                            // offset 10.
                            nStart = (1 + 1 + 4 + 1 + 2 + 1 + 4);// 14 (# + C+ 0 + 2+ No)
                            pluData.nDepart = (System.BitConverter.ToUInt16(bufferTemp, nStart)); nStart += 2;
                            pluData.nPLU = (System.BitConverter.ToUInt32(bufferTemp, nStart)); nStart += 4;
                            pluData.nPLUType = bufferTemp[nStart]; nStart++;

                            byte[] bufferStr = new byte[40];
                            System.Array.Copy(bufferTemp, nStart, bufferStr, 0, 40);
                            // Logistics text fields are decoded with GetStringOfBuffer (no nation
                            // argument) and trimmed of '\0' padding.
                            pluData.strName1 = Zaldetor.Scale.Language.GetStringOfBuffer(bufferStr, nLanguage).Trim('\0'); nStart += 40;

                            System.Array.Copy(bufferTemp, nStart, bufferStr, 0, 40);
                            pluData.strName2 = Zaldetor.Scale.Language.GetStringOfBuffer(bufferStr, nLanguage).Trim('\0'); nStart += 40;

                            byte[] bufferStr2 = new byte[5];
                            System.Array.Copy(bufferTemp, nStart, bufferStr2, 0, 5);
                            pluData.strName3 = Zaldetor.Scale.Language.GetStringOfBuffer(bufferStr2, nLanguage).Trim('\0'); nStart += 5;
                           


                            pluData.nGroup = (System.BitConverter.ToUInt16(bufferTemp, nStart)); nStart += 2;
                            pluData.nLabel1 = (System.BitConverter.ToUInt16(bufferTemp, nStart)); nStart += 2;
                            pluData.nLabel2 = (System.BitConverter.ToUInt16(bufferTemp, nStart)); nStart += 2;
                            pluData.nOrigin = (System.BitConverter.ToUInt16(bufferTemp, nStart)); nStart += 2;
                            pluData.nWeightUnit = bufferTemp[nStart]; nStart++;
                            pluData.nFixWeight = (System.BitConverter.ToUInt32(bufferTemp, nStart)); nStart += 4;
                            pluData.nItemCode = (System.BitConverter.ToUInt32(bufferTemp, nStart)); nStart += 4;
                            pluData.nPieces = (System.BitConverter.ToUInt16(bufferTemp, nStart)); nStart += 2;
                            pluData.nQuatSymbol = bufferTemp[nStart]; nStart++;
                            pluData.nPriceType = bufferTemp[nStart]; nStart++;
                            pluData.nUnitPrice = (System.BitConverter.ToUInt32(bufferTemp, nStart)); nStart += 4;
                            pluData.nTareNo = bufferTemp[nStart]; nStart++;
                            pluData.nPerTare = (System.BitConverter.ToUInt16(bufferTemp, nStart)); nStart += 2;
                            // Skips the spare byte that follows per-tare in the logistics record.
                            nStart += 1;
                            pluData.nTare = (System.BitConverter.ToUInt32(bufferTemp, nStart)); nStart += 4;
                            // Skips the second tare-number byte that the logistics builder writes
                            // after the tare weight.
                            nStart++;
                            pluData.nBarcode1 = (System.BitConverter.ToUInt16(bufferTemp, nStart)); nStart += 2;
                            pluData.nBarcode2 = (System.BitConverter.ToUInt16(bufferTemp, nStart)); nStart += 2;
                            pluData.nProduceDate = (System.BitConverter.ToUInt16(bufferTemp, nStart)); nStart += 2;
                            pluData.nPackDate = (System.BitConverter.ToUInt16(bufferTemp, nStart)); nStart += 2;
                            pluData.nPackTime = bufferTemp[nStart]; nStart++;
                            pluData.nSellDate = (System.BitConverter.ToUInt32(bufferTemp, nStart)); nStart += 4;
                            pluData.nSellTime = bufferTemp[nStart]; nStart++;
                            pluData.nIngredient = (System.BitConverter.ToUInt16(bufferTemp, nStart)); nStart += 2;
                            pluData.nTraceability = (System.BitConverter.ToUInt16(bufferTemp, nStart)); nStart += 2;
                            pluData.nNutrifact = (System.BitConverter.ToUInt16(bufferTemp, nStart)); nStart += 2;
                            pluData.nSaleMSG = bufferTemp[nStart]; nStart++;
                            pluData.btGTINType = bufferTemp[nStart]; nStart++;


                            byte[] bufferStr3 = new byte[18];
                            System.Array.Copy(bufferTemp, nStart, bufferStr3, 0, 18);
                            pluData.strGTINCode = Zaldetor.Scale.Language.GetStringOfBuffer(bufferStr3, nLanguage).Trim('\0'); nStart += 18;

                            pluData.btNetWeightDecimal = bufferTemp[nStart]; nStart++;

                            byte[] bufferStr4 = new byte[8];
                            System.Array.Copy(bufferTemp, nStart, bufferStr4, 0, 8);
                            pluData.strUnitContained = Zaldetor.Scale.Language.GetStringOfBuffer(bufferStr4, nLanguage).Trim('\0'); nStart += 8;

                            byte[] bufferStr5 = new byte[20];
                            System.Array.Copy(bufferTemp, nStart, bufferStr5, 0, 20);
                            pluData.strLOTNo = Zaldetor.Scale.Language.GetStringOfBuffer(bufferStr5, nLanguage).Trim('\0'); nStart += 20;

                            byte[] bufferStr6 = new byte[20];
                            System.Array.Copy(bufferTemp, nStart, bufferStr6, 0, 20);
                            pluData.strSerialNumber = Zaldetor.Scale.Language.GetStringOfBuffer(bufferStr6, nLanguage).Trim('\0'); nStart += 20;
                           
                            // The 129 reserved bytes at the end of the 344-byte record are
                            // skipped.
                            nStart += 129;


                            // The payload is the 4-byte number plus the 344-byte record, so text
                            // bytes = length - 348: a length of 1648 means 1300 bytes. This first
                            // reply carries no text itself.
                            if (wTemp > 348)
                            {
                                pluData.nDirectSize = System.Convert.ToUInt16(wTemp - 348);

                                if (pluData.nDirectSize > 0)
                                {
                                    if (scaleConnect.GetKind() == 1)
                                    {
                                        ((ScaleDevice)(Client)scaleConnect).RecvDataSize = ((ScaleDevice)(Client)scaleConnect).RecvDataSize;
                                        ((ScaleDevice)(Client)scaleConnect).TempData.arrData[0] = pluData;
                                    }
                                    else if (scaleConnect.GetKind() == 2)
                                    {
                                        ((ScaleDevice)(Port)scaleConnect).RecvDataSize = ((ScaleDevice)(Port)scaleConnect).RecvDataSize;
                                        ((ScaleDevice)(Port)scaleConnect).TempData.arrData[0] = pluData;
                                    }
                                    // With text outstanding the record is parked and nResult is 7;
                                    // the text arrives in '$' replies.
                                    nResult = 7;
                                }
                            }
                            else
                            {
                                nResult = 1;
                            }
                        }
                    }
                    else if (bufferTemp[1] == '$') // 직접접근전문에 대한 응답
                    {
                        // Continuation reply of a logistics read, handled like the basic 'l' reply
                        // but without the back-buffer copy.
                        nStart = (1 + 1 + 4 + 1 + 2 + 1 + 4);// 14 (W+$+0+2+No)
                       
                        nStrSize = GetStrLenByNull(bufferTemp, nStart, nCurSize - 3);
                        iTemp = 0;

                        if (scaleConnect.GetKind() == 1)
                        {
                            ((ScaleDevice)(Client)scaleConnect).RecvDataSize = ((ScaleDevice)(Client)scaleConnect).RecvDataSize + nStrSize;
                            iTemp = ((ScaleDevice)(Client)scaleConnect).RecvDataSize;
                            pluData = (Zaldetor.Scale.Data.Structure.Plu)((ScaleDevice)(Client)scaleConnect).TempData.arrData[0]; // 정보를 받아옴
                        }
                        else if (scaleConnect.GetKind() == 2)
                        {
                            ((ScaleDevice)(Port)scaleConnect).RecvDataSize = ((ScaleDevice)(Port)scaleConnect).RecvDataSize + nStrSize;
                            iTemp = ((ScaleDevice)(Port)scaleConnect).RecvDataSize;
                            pluData = (Zaldetor.Scale.Data.Structure.Plu)((ScaleDevice)(Port)scaleConnect).TempData.arrData[0]; // 정보를 받아옴
                        }

                        byte[] bufferSrt = new byte[nStrSize];
                        System.Array.Copy(bufferTemp, nStart, bufferSrt, 0, nStrSize);
                        Zaldetor.Scale.Language.GetUnicodStringOfBuffer(bufferSrt, nLanguage, -1);
                        
                        pluData.strDirectIngredient = string.Format("{0}{1}", pluData.strDirectIngredient, Zaldetor.Scale.Language.GetUnicodStringOfBuffer(bufferSrt, nLanguage, -1));
                        nStart += nStrSize;

                        // Same completion test as the basic continuation: length field minus 5
                        // compared with the total received so far.
                        if (wTemp - 5 <= iTemp)
                        {
                            if (scaleConnect.GetKind() == 1)
                            {
                                ((ScaleDevice)(Client)scaleConnect).SendCountInOneStep = 0;
                            }
                            else if (scaleConnect.GetKind() == 2)
                            {
                                ((ScaleDevice)(Port)scaleConnect).SendCountInOneStep = 0;
                            }

                            nResult = 1;
                        }
                        else
                        {
                            nResult = 6;
                        }
                    }
                }
                else // checksum error
                {
                    // A checksum mismatch on any 'W' reply gives -254 with nResult 1.
                    nCommState = -254; // send fail
                    nResult = 1;
                }
            }
            else // check error
            {
                wTemp = System.BitConverter.ToUInt16(bufferTemp, 7);
                // Error frames with a 5-byte payload give the negated error byte (153 becomes
                // -153), unlike the download and delete parsers which remap it; any other length
                // gives -84.
                nCommState = (wTemp == 5) ? (-1) * (bufferTemp[14] & 0xFF) : -84; //solve common problem

                pluData.nDepart = 0;
                pluData.nPLU = 0;

                nResult = 1;
            }

            return pluData;
        }

        /// <summary>
        /// Parses the reply to a delete-all frame into a fresh record: an acknowledged 'GL' gives
        /// state 1, a checksum mismatch -254 and an error frame a mapped error state, all with
        /// nResult 1 once a whole frame is present.
        /// </summary>
        public Zaldetor.Scale.Data.IData Interprete4DeleteAll(int nLanguage, byte[] btNowBuffer, int nNowSize, ref Zaldetor.IConnect scaleConnect, ref int nResult, ref int nCommState)
        {
            string strVersion = "";
            byte check;

            Zaldetor.Scale.Data.Structure.Plu pluData = new Zaldetor.Scale.Data.Structure.Plu();

            nResult = CheckRecvPacket(btNowBuffer, nNowSize, ref scaleConnect);
            if (nResult != 1) //Ack or Nak etc
            {
                return pluData;
            }

            byte[] bufferTemp = null;

            int nCurSize = 0;
            int nStrSize = 0;
            int n_size = 0;

            if (scaleConnect.GetKind() == 1)
            {
                nCurSize = ((ScaleDevice)(Client)scaleConnect).m_nRecvCurSize;
                bufferTemp = ((ScaleDevice)(Client)scaleConnect).m_arrRecvBuffer;
            }
            else if (scaleConnect.GetKind() == 2)
            {
                nCurSize = ((ScaleDevice)(Port)scaleConnect).m_nRecvCurSize;
                bufferTemp = ((ScaleDevice)(Port)scaleConnect).m_arrRecvBuffer;
            }

            // An empty accumulated buffer gives -97 and a record keyed 0/0.
            if ((bufferTemp == null) || (nCurSize == 0))
            {
                nCommState = -97; // send no data
                pluData.nDepart = 0;
                pluData.nPLU = 0;

                return pluData;
            }

            // Only 'G' followed by 'L' counts as an acknowledgement for deletes.
            if ((bufferTemp[0] == 'G') && (bufferTemp[1] == 'L'))
            {
                check = Zaldetor.CHECKSUM.GetBccSum(bufferTemp, 2, nCurSize - (1 + 1 + 2));

                if ((bufferTemp[nCurSize - 2] & 0xFF) == check)//check sum and end
                {
                    // When the record's department and PLU are both zero it is given the
                    // placeholder key 1/1; otherwise the key is decoded from offset 10 as
                    // department × 1,000,000 + PLU.
                    if ((pluData.nDepart == 0) && (pluData.nPLU == 0))
                    {
                        pluData.nDepart = 1;
                        pluData.nPLU = 1;
                    }
                    else
                    {
                        uint uiPLU = (System.BitConverter.ToUInt32(bufferTemp, 10));
                        pluData.nDepart = System.Convert.ToUInt16(uiPLU / 1000000);
                        pluData.nPLU = uiPLU % 1000000;
                    }
                    pluData.nPLUType = 1;
                    pluData.nUnitPrice = 1;
                    pluData.strName1 = "GL";

                    nCommState = 1;
                }
                else //checksum error
                {
                    nCommState = -254; //send fail
                    pluData.nDepart = 0;
                    pluData.nPLU = 0;
                }
                nResult = 1;
            }
            else
            {
                // Error frames use the same mapping as Interprete4Download: 153 to -89, 149 to
                // -95, 254 to -254, other bytes unchanged, -84 when the payload length is not 5.
                UInt16 wTemp = 0;
                wTemp = System.BitConverter.ToUInt16(bufferTemp, 7);
                int iTemp;
                if (wTemp == 5)
                    iTemp = bufferTemp[14] & 0xFF;
                else
                    iTemp = -84; //solve common problem

                switch (iTemp)
                {
                    case 153:
                        nCommState = -89; // negative Plu.No
                        break;
                    case 149:
                        nCommState = -95; // negative Plu.No
                        break;
                    default:
                        if (iTemp == 254)
                            nCommState = -254; //solve common problem
                        else
                            nCommState = iTemp;
                        break;
                }

                // Error replies reset only the record number to 0.
                pluData.nNo = 0;

                nResult = 1;
            }
            return pluData;
        }

        /// <summary>
        /// Parses the reply to a single delete, writing the result into the record parked in
        /// TempData.arrData[0] rather than a new one; the outcomes match Interprete4DeleteAll.
        /// Returns null while the frame is incomplete.
        /// </summary>
        public Zaldetor.Scale.Data.IData Interprete4DeleteOne(int nLanguage, byte[] btNowBuffer, int nNowSize, ref Zaldetor.IConnect scaleConnect, ref int nResult, ref int nCommState)
        {
            string strVersion = "";
            byte check;

            Zaldetor.Scale.Data.IData dataTemp = null;
            Zaldetor.Scale.Data.Structure.Plu pluData = null;

            nResult = CheckRecvPacket(btNowBuffer, nNowSize, ref scaleConnect);

            if (nResult != 1) //Ack or Nak etc
            {
                return pluData;
            }

            byte[] bufferTemp = null;

            int nCurSize = 0;
            int n_size = 0;

            if (scaleConnect.GetKind() == 1)
            {
                nCurSize = ((ScaleDevice)(Client)scaleConnect).m_nRecvCurSize;
                bufferTemp = ((ScaleDevice)(Client)scaleConnect).m_arrRecvBuffer;
                dataTemp = ((ScaleDevice)(Client)scaleConnect).TempData.arrData[0];
            }
            else if (scaleConnect.GetKind() == 2)
            {
                nCurSize = ((ScaleDevice)(Port)scaleConnect).m_nRecvCurSize;
                bufferTemp = ((ScaleDevice)(Port)scaleConnect).m_arrRecvBuffer;
                dataTemp = ((ScaleDevice)(Port)scaleConnect).TempData.arrData[0];
            }

            if ((bufferTemp == null) || (nCurSize == 0))
            {
                nCommState = -97; // send no data
                pluData.nDepart = 0;
                pluData.nPLU = 0;

                return pluData;
            }

            // From here pluData is the parked record itself, so its key and placeholder fields are
            // changed in place on the device.
            pluData = (Zaldetor.Scale.Data.Structure.Plu)dataTemp;

            if ((bufferTemp[0] == 'G') && (bufferTemp[1] == 'L'))
            {
                check = Zaldetor.CHECKSUM.GetBccSum(bufferTemp, 2, nCurSize - (1 + 1 + 2));

                if ((bufferTemp[nCurSize - 2] & 0xFF) == check)//check sum and end
                {
                    // A parked record keyed 0/0 receives the placeholder 1/1; any other is rekeyed
                    // from the reply's 4 bytes at offset 10.
                    if ((pluData.nDepart == 0) && (pluData.nPLU == 0))
                    {
                        pluData.nDepart = 1;
                        pluData.nPLU = 1;
                    }
                    else
                    {
                        uint uiPLU = (System.BitConverter.ToUInt32(bufferTemp, 10));
                        pluData.nDepart = System.Convert.ToUInt16(uiPLU / 1000000);
                        pluData.nPLU = uiPLU % 1000000;
                    }
                    pluData.nPLUType = 1;
                    pluData.nUnitPrice = 1;
                    pluData.strName1 = "GL";

                    nCommState = 1;
                }
                else //checksum error
                {
                    nCommState = -254; //send fail
                    pluData.nDepart = 0;
                    pluData.nPLU = 0;
                }
                nResult = 1;
            }
            else
            {
                UInt16 wTemp = 0;
                wTemp = System.BitConverter.ToUInt16(bufferTemp, 7);
                int iTemp;
                if (wTemp == 5)
                    iTemp = bufferTemp[14] & 0xFF;
                else
                    iTemp = -84; //solve common problem


                switch (iTemp)
                {
                    case 153:
                        nCommState = -89; // negative Plu.No
                        break;
                    case 149:
                        nCommState = -95; // negative Plu.No
                        break;
                    default:
                        if (iTemp == 254)
                            nCommState = -254; //solve common problem
                        else
                            nCommState = iTemp;
                        break;
                }

                pluData.nNo = 0;

                nResult = 1;
            }
            return pluData;
        }

        /// <summary>
        /// Gathers received bytes into the device's m_arrRecvBuffer and reports 1 once a whole
        /// frame is present, 8 while more bytes are needed or nothing new arrived, and 0 when the
        /// bytes were rejected and the buffer reset. The expected frame size is worked out once,
        /// from the length field at offset 7, as soon as more than 10 bytes are held.
        /// </summary>
        private int CheckRecvPacket(byte[] btRecvBuffer, int nRecvSize, ref Zaldetor.IConnect scaleConnect)
        {
            // 8 is returned whenever no other outcome is reached.
            int nReturn = 8;
            int nRecvCurSize = 0;
            int nRecvExpectSize = 0;
            int nWorkType = 0;
            byte[] bufferTemp = null;

            if (scaleConnect.GetKind() == 1)
            {
                nRecvCurSize = ((ScaleDevice)(Client)scaleConnect).m_nRecvCurSize;
                nRecvExpectSize = ((ScaleDevice)(Client)scaleConnect).m_nRecvExpectSize;
                nWorkType = ((ScaleDevice)(Client)scaleConnect).WorkType;
                bufferTemp = ((ScaleDevice)(Client)scaleConnect).m_arrRecvBuffer;
            }
            else if (scaleConnect.GetKind() == 2)
            {
                nRecvCurSize = ((ScaleDevice)(Port)scaleConnect).m_nRecvCurSize;
                nRecvExpectSize = ((ScaleDevice)(Port)scaleConnect).m_nRecvExpectSize;
                nWorkType = ((ScaleDevice)(Port)scaleConnect).WorkType;
                bufferTemp = ((ScaleDevice)(Port)scaleConnect).m_arrRecvBuffer;
            }

            // New bytes that cannot be read from the given buffer or would overflow the
            // accumulation buffer clear it and reset both counters, so the next frame starts from
            // empty.
            if (nRecvSize > 0 && (btRecvBuffer == null || nRecvSize > btRecvBuffer.Length || nRecvCurSize < 0 || nRecvCurSize + nRecvSize > bufferTemp.Length))
            {
                if (scaleConnect.GetKind() == 1)
                {
                    Array.Clear(bufferTemp, 0, bufferTemp.Length);
                    ((ScaleDevice)(Client)scaleConnect).m_nRecvCurSize = 0;
                    ((ScaleDevice)(Client)scaleConnect).m_nRecvExpectSize = 0;
                }
                else if (scaleConnect.GetKind() == 2)
                {
                    Array.Clear(bufferTemp, 0, bufferTemp.Length);
                    ((ScaleDevice)(Port)scaleConnect).m_nRecvCurSize = 0;
                    ((ScaleDevice)(Port)scaleConnect).m_nRecvExpectSize = 0;
                }
                return 0;
            }

            // With bytes already held, the new ones are appended after them.
            if (nRecvCurSize > 0 && nRecvSize > 0)
            {
                Array.Copy(btRecvBuffer, 0, bufferTemp, nRecvCurSize, nRecvSize);
                nRecvCurSize = nRecvCurSize + nRecvSize;
            }
            else if ((nRecvSize) > 0)
            {
                // With nothing held, the buffer is cleared first so no bytes from an earlier frame
                // remain, and the new bytes start at offset 0.
                Array.Clear(bufferTemp, 0, bufferTemp.Length);
                Array.Copy(btRecvBuffer, 0, bufferTemp, 0, nRecvSize);
                nRecvCurSize = nRecvSize;
            }
            else
            {
                // No new bytes: the stored state is untouched and 8 is returned.
                return nReturn;
            }


            // The new fill level is stored back before any further check.
            if (scaleConnect.GetKind() == 1)
            {
                ((ScaleDevice)(Client)scaleConnect).m_nRecvCurSize = nRecvCurSize;
            }
            else if (scaleConnect.GetKind() == 2)
            {
                ((ScaleDevice)(Port)scaleConnect).m_nRecvCurSize = nRecvCurSize;
            }


            // More than 10 bytes are needed before the length field at offsets 7-8 can be read,
            // and the expected size is computed only once per frame.
            if (nRecvExpectSize == 0 && nRecvCurSize > (1 + 1 + 0 + 2 + 1 + 1 + 1 + 2 + 1))
            {

                // Replies to read requests must start with 'W' or 'N'; all other work types expect
                // 'G' or 'N'. Any other first byte clears the buffer and returns 0.
                if (nWorkType == 2000 || nWorkType == 2001 || nWorkType == 2002)
                {
                    if ((bufferTemp[0] != 'W') && (bufferTemp[0] != 'N'))
                    {
                        if (scaleConnect.GetKind() == 1)
                        {
                            Array.Clear(bufferTemp, 0, bufferTemp.Length);
                            ((ScaleDevice)(Client)scaleConnect).m_nRecvCurSize = 0;
                            ((ScaleDevice)(Client)scaleConnect).m_nRecvExpectSize = 0;
                        }
                        else if (scaleConnect.GetKind() == 2)
                        {
                            Array.Clear(bufferTemp, 0, bufferTemp.Length);
                            ((ScaleDevice)(Port)scaleConnect).m_nRecvCurSize = 0;
                            ((ScaleDevice)(Port)scaleConnect).m_nRecvExpectSize = 0;
                        }
                        return 0;
                    }
                }
                else
                {
                    if ((bufferTemp[0] != 'G') && (bufferTemp[0] != 'N'))
                    {
                        if (scaleConnect.GetKind() == 1)
                        {
                            Array.Clear(bufferTemp, 0, bufferTemp.Length);
                            ((ScaleDevice)(Client)scaleConnect).m_nRecvCurSize = 0;
                            ((ScaleDevice)(Client)scaleConnect).m_nRecvExpectSize = 0;
                        }
                        else if (scaleConnect.GetKind() == 2)
                        {
                            Array.Clear(bufferTemp, 0, bufferTemp.Length);
                            ((ScaleDevice)(Port)scaleConnect).m_nRecvCurSize = 0;
                            ((ScaleDevice)(Port)scaleConnect).m_nRecvExpectSize = 0;
                        }
                        return 0;
                    }
                }

                int nCheckLength = 3; // Start, Length(2)
                ushort nLength = 0;

                // The 16-bit payload length, in the machine's byte order.
                nLength = BitConverter.ToUInt16(bufferTemp, 7);

                if (nWorkType == 2000 || nWorkType == 2001 || nWorkType == 2002)
                {
                    if (bufferTemp[0] == 'W' && bufferTemp[1] == 'L') // W + L
                    {
                        // For a 'WL' read reply the expected size is 602 when the length field
                        // exceeds 602, and otherwise a fixed 17 (14 bytes up to the body plus 3).
                        if (nLength > 602)
                            nRecvExpectSize = 602;
                        else
                            nRecvExpectSize = (1 + 1 + 4 + 1 + 2 + 1 + 4) + nCheckLength;
                    }
                    else if (bufferTemp[0] == 'W' && bufferTemp[1] == 'l') // W + l (소문자 L)
                    {
                        // A 'Wl' continuation reply counts as complete with whatever has been
                        // gathered so far.
                        nRecvExpectSize = nRecvCurSize;
                    }
                    else
                    {
                        // Every other frame is payload length + 10 header bytes + 3 trailing bytes
                        // (':', checksum, CR): a 5-byte error payload means an 18-byte frame.
                        nRecvExpectSize = Convert.ToUInt16(nLength) + (1 + 1 + 0 + 2 + 1 + 1 + 1 + 2 + 1)/*10*/ + nCheckLength;
                    }
                }
                else
                {
                    nRecvExpectSize = Convert.ToUInt16(nLength) + (1 + 1 + 0 + 2 + 1 + 1 + 1 + 2 + 1)/*10*/ + nCheckLength;
                }

                if (scaleConnect.GetKind() == 1)
                {
                    ((ScaleDevice)(Client)scaleConnect).m_nRecvExpectSize = nRecvExpectSize;
                }
                else if (scaleConnect.GetKind() == 2)
                {
                    ((ScaleDevice)(Port)scaleConnect).m_nRecvExpectSize = nRecvExpectSize;
                }
            }

            // Complete only when an expected size is known and the gathered bytes reach it; bytes
            // beyond it are not trimmed here.
            if (nRecvCurSize >= nRecvExpectSize && nRecvExpectSize > 0)
            {
                nReturn = 1;
            }

            return nReturn;
        }

        /// <summary>
        /// Counts the continuation frames a basic download needs for text of nDirectSize bytes,
        /// testing the whole length against 600, 600 and then 450. 1200 bytes: 600 &lt; 1200 leaves
        /// 600 (1), 600 &lt; 600 fails, 450 &lt; 600 leaves 150 (2), result 2. 1000 bytes give 1,
        /// and 450 bytes or fewer give 0.
        /// </summary>
        private int GetDirectIngredientDivideCount(int nDirectSize)
        {
            int nReturn = 0;

            int nTemp = nDirectSize;

            if (600 < nTemp)
            {
                nTemp -= 600;
                nReturn++;
            }

            if (600 < nTemp)
            {
                nTemp -= 600;
                nReturn++;
            }

            if (450 < nTemp)
            {
                nTemp -= 450;
                nReturn++;
            }

            return nReturn;
        }

        /// <summary>
        /// Counts the '$' frames a logistics download needs: one for any non-empty text, plus one
        /// for each 600 bytes that the text exceeds, up to three. 1300 bytes: 1, then 700 (2), then
        /// 100 (3), result 3. 600 bytes give 1 and 0 bytes give 0.
        /// </summary>
        private int GetLogisticsDirectIngredientDivideCount(int nDirectSize)
        {
            int nReturn = 0;

            int nTemp = nDirectSize;

            if (nTemp > 0)
            {
                nReturn++;
            }

            if (600 < nTemp)
            {
                nTemp -= 600;
                nReturn++;
            }

            if (600 < nTemp)
            {
                nTemp -= 600;
                nReturn++;
            }

            if (600 < nTemp)
            {
                nTemp -= 600;
                nReturn++;
            }

            return nReturn;
        }

        /// <summary>
        /// Returns the number of bytes from nStart up to, but not including, the first zero byte,
        /// stopping before nEnd: 'A', 'B', 0 gives 2. Without a zero the result is nEnd - nStart,
        /// and 0 when nStart is not below nEnd.
        /// </summary>
        private int GetStrLenByNull(byte[] arrData, int nStart, int nEnd)
        {
            int nLen = 0;
            byte data = 0;
            for (int i = nStart; i < nEnd; i++)
            {
                data = arrData[i];
                if (data == 0)
                {
                    break;
                }
                else
                {
                    nLen++;
                }
            }
            return nLen;
        }
    }
}
