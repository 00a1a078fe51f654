/*
 * Builds the request frames for a scale's report upload and for single department or group
 * deletes, and decodes the scale's replies into report items. MakePacket and RecvPacket are the
 * entry points. Each reads the work type from the connection, an Ethernet client or a serial port,
 * and hands off to a Make4 or Interprete4 method. The shared state lives on the connection, not in
 * this class: work data, send count, last upload number, the receive buffer with its current and
 * expected sizes, and six reset bytes. Those reset bytes decide whether the next upload request
 * asks for the reset time or for a report row. A reply is first accumulated through
 * CheckRecvPacket, then its lead byte and BCC are checked, then fields at fixed offsets are copied
 * into the item held in BackupSendData.
 */
namespace Cl5kJr
{
	using System;
    using System.Text;

    /// <summary>
    /// Apart from UserLevel, the class keeps no state of its own: every method reads and writes
    /// members of the connection it is given, casting it to Ethernet.Client or Serial.Port by
    /// GetKind. Where a method tests the kind with if / else if, a connection of neither kind
    /// leaves its locals at their zero defaults.
    /// </summary>
    class Report
    {
        // Enumeration Constant.
        public enum SEND_STEP : int
        {
            DATE = 1,
            DATA = 2
        };

        // Constant Data Structure Size.
        private const int m_nSizeOfByte = 1;
        private const int m_nSizeOfUInt16 = 2;
        private const int m_nSizeOfUInt32 = 4;

        // Class User level.
        int UserLevel = 0;

        public Report(int nUserLevel)
        {
            UserLevel = nUserLevel;
        }
        
        /// <summary>
        /// Returns the frame to send for the connection's current work type. It returns null when
        /// the work type has no case here, or when clerk or tax totals are requested. nResult is
        /// set by the builder, set to -1007 for the refused totals, and otherwise left as it came
        /// in. For uploads, SetNextUploadNo must run before Make4Upload, because the builder copies
        /// the nNo that SetNextUploadNo writes into sendData.
        /// </summary>
        public byte[] MakePacket(int nLanguage, Zaldetor.IConnect scaleConnect, Zaldetor.Scale.Data.IData sendData, ref int nResult)
        {
            byte[] packetByte = null;
            int nWorkType = 0;

            // The same state members are read once per connection kind, so every read below is
            // repeated for Ethernet and for serial.
            if (scaleConnect.GetKind() == Zaldetor.ConnectKind.ETHERNET)
                nWorkType = ((Zaldetor.Ethernet.Client)scaleConnect).WorkType;
            else if (scaleConnect.GetKind() == Zaldetor.ConnectKind.SERIAL)
                nWorkType = ((Zaldetor.Serial.Port)scaleConnect).WorkType;

            switch (nWorkType)
            {
                case Zaldetor.ScaleDevice.WORK_UPLOAD:
                    // Clerk and tax totals have no reply frame here: not supported in this model.
                    int nWorkData = ((Zaldetor.ScaleDevice)scaleConnect).WorkData;
                    // A refused request returns null and skips SetNextUploadNo, so
                    // CountOnMultiSend does not move for it.
                    if (nWorkData == Zaldetor.UploadType.UploadClerk || nWorkData == Zaldetor.UploadType.UploadTax)
                    {
                        nResult = -1007;
                        break;
                    }
                    // Numbers the request inside sendData and advances CountOnMultiSend; running
                    // it first matters because Make4Upload puts sendData's nNo into bytes 10–13 of
                    // the frame.
                    SetNextUploadNo(scaleConnect, ref sendData);
                    packetByte = Make4Upload(nLanguage, scaleConnect, sendData, ref nResult);
                    break;
                case Zaldetor.ScaleDevice.WORK_DEL_ONE_DEPT:
                case Zaldetor.ScaleDevice.WORK_DEL_ONE_GROUP:
                    packetByte = Make4DeleteOne(nLanguage, scaleConnect, sendData, ref nResult);
                    break;
            }
            return packetByte;
        }

        /// <summary>
        /// Feeds one received chunk to the interpreter for the current work type and returns the
        /// decoded item. It returns null while the frame is incomplete, after a chunk has been
        /// discarded, or for work types with no case. nResult and nCommState come back from the
        /// interpreter.
        /// </summary>
        public Zaldetor.Scale.Data.IData RecvPacket(int nLanguage, byte[] btRecvBuffer
                                             , int nRecvSize, ref Zaldetor.IConnect scaleConnect
                                             , ref int nResult, ref int nCommState)
        {
            Zaldetor.Scale.Data.IData returnData = null;
            int nWorkType = 0;

            if (scaleConnect.GetKind() == Zaldetor.ConnectKind.ETHERNET)
                nWorkType = ((Zaldetor.Ethernet.Client)scaleConnect).WorkType;
            else if (scaleConnect.GetKind() == Zaldetor.ConnectKind.SERIAL)
                nWorkType = ((Zaldetor.Serial.Port)scaleConnect).WorkType;

            switch (nWorkType)
            {
                case Zaldetor.ScaleDevice.WORK_UPLOAD:
                    returnData = Interprete4Upload(nLanguage, btRecvBuffer, nRecvSize, ref scaleConnect, ref nResult, ref nCommState);
                    // Runs after the interpreter so that the mapping reads the LastUploadNo the
                    // interpreter has just stored on the connection.
                    nCommState = ChangeStateForUploadAll(nCommState, scaleConnect);
                    break;
                case Zaldetor.ScaleDevice.WORK_DEL_ONE_DEPT:
                case Zaldetor.ScaleDevice.WORK_DEL_ONE_GROUP:
                    returnData = Interprete4Delete(nLanguage, btRecvBuffer, nRecvSize, ref scaleConnect, ref nResult, ref nCommState);
                    break;
            }
            return returnData;
        }

        //////////////////////////////////////////////////////
        //
        // WorkType별로 다른 것으로 설정한다~~~
        //
        private void SetNextUploadNo(Zaldetor.IConnect scaleConnect, ref Zaldetor.Scale.Data.IData sendData)
        {
            // Gives the request its number. The first call of a multi-send, with CountOnMultiSend
            // 0, starts at 1, or at 0 for group and hourly totals. Every later call uses
            // LastUploadNo + 1. For example, with CountOnMultiSend 3 and LastUploadNo 7, a
            // department request gets nNo 8. The count is incremented at the end of every call, so
            // only the first call after the count is back at 0 takes the start value.
            int nNextNo = 0;
            int nWorkData = 0;
            int nCount = 0;

            // 자동채번 처리
            if (scaleConnect.GetKind() == Zaldetor.ConnectKind.ETHERNET)
            {
                // LastUploadNo is written by the row parsers from the number the answered item was
                // requested with, so the next number follows the last row actually received.
                nNextNo = ((Zaldetor.Ethernet.Client)scaleConnect).LastUploadNo;
                nCount = ((Zaldetor.Ethernet.Client)scaleConnect).CountOnMultiSend;
            }
            else if (scaleConnect.GetKind() == Zaldetor.ConnectKind.SERIAL)
            {
                nNextNo = ((Zaldetor.Serial.Port)scaleConnect).LastUploadNo;
                nCount = ((Zaldetor.Serial.Port)scaleConnect).CountOnMultiSend;
            }

            if (scaleConnect.GetKind() == Zaldetor.ConnectKind.ETHERNET)
                nWorkData = ((Zaldetor.Ethernet.Client)scaleConnect).WorkData;
            else if (scaleConnect.GetKind() == Zaldetor.ConnectKind.SERIAL)
                nWorkData = ((Zaldetor.Serial.Port)scaleConnect).WorkData;

            // Work data is matched against PMLib.Message constants here. sendData must be the
            // matching Report_ type or the cast throws InvalidCastException. Work data with no
            // case leaves nNo as it was.
            if (nCount == 0)
            {
                switch (nWorkData)
                {
                    case PMLib.Message.UploadScale:
                        ((Zaldetor.Scale.Data.Structure.Report_scale)sendData).nNo = 1;
                        break;
                    case PMLib.Message.UploadClerk:
                        ((Zaldetor.Scale.Data.Structure.Report_clerk)sendData).nNo = 1;
                        break;
                    case PMLib.Message.UploadPLU:
                        ((Zaldetor.Scale.Data.Structure.Report_plu)sendData).nNo = 1;
                        break;
                    case PMLib.Message.UploadDepart:
                        ((Zaldetor.Scale.Data.Structure.Report_depart)sendData).nNo = 1;
                        break;
                    // Group and hourly numbering starts at 0. With the offsets added in
                    // Make4Upload, the first such request goes out as 300000000 or 400000000.
                    case PMLib.Message.UploadGroup:
                        ((Zaldetor.Scale.Data.Structure.Report_group)sendData).nNo = 0;
                        break;
                    case PMLib.Message.UploadNonPLU:
                        ((Zaldetor.Scale.Data.Structure.Report_nonplu)sendData).nNo = 1;
                        break;
                    case PMLib.Message.UploadHourly:
                        ((Zaldetor.Scale.Data.Structure.Report_hourly)sendData).nNo = 0;
                        break;
                    case PMLib.Message.UploadTax:
                        ((Zaldetor.Scale.Data.Structure.Report_tax)sendData).nNo = 1;
                        break;
                    case PMLib.Message.UploadDelete:
                        ((Zaldetor.Scale.Data.Structure.Report_delete)sendData).nNo = 1;
                        break;
                }
            }
            else
            {
                switch (nWorkData)
                {
                    case PMLib.Message.UploadScale:
                        ((Zaldetor.Scale.Data.Structure.Report_scale)sendData).nNo = nNextNo + 1;
                        break;
                    case PMLib.Message.UploadClerk:
                        ((Zaldetor.Scale.Data.Structure.Report_clerk)sendData).nNo = nNextNo + 1;
                        break;
                    case PMLib.Message.UploadPLU:
                        ((Zaldetor.Scale.Data.Structure.Report_plu)sendData).nNo = nNextNo + 1;
                        break;
                    case PMLib.Message.UploadDepart:
                        ((Zaldetor.Scale.Data.Structure.Report_depart)sendData).nNo = nNextNo + 1;
                        break;
                    case PMLib.Message.UploadGroup:
                        ((Zaldetor.Scale.Data.Structure.Report_group)sendData).nNo = nNextNo + 1;
                        break;
                    case PMLib.Message.UploadNonPLU:
                        ((Zaldetor.Scale.Data.Structure.Report_nonplu)sendData).nNo = nNextNo + 1;
                        break;
                    case PMLib.Message.UploadHourly:
                        ((Zaldetor.Scale.Data.Structure.Report_hourly)sendData).nNo = nNextNo + 1;
                        break;
                    case PMLib.Message.UploadTax:
                        ((Zaldetor.Scale.Data.Structure.Report_tax)sendData).nNo = nNextNo + 1;
                        break;
                    case PMLib.Message.UploadDelete:
                        ((Zaldetor.Scale.Data.Structure.Report_delete)sendData).nNo = nNextNo + 1;
                        break;
                }
            }

            // The count grows on every call, including calls whose work data matched no case
            // above.
            if (scaleConnect.GetKind() == Zaldetor.ConnectKind.ETHERNET)
                ((Zaldetor.Ethernet.Client)scaleConnect).CountOnMultiSend++;
            else if (scaleConnect.GetKind() == Zaldetor.ConnectKind.SERIAL)
                ((Zaldetor.Serial.Port)scaleConnect).CountOnMultiSend++;
        }

        //////////////////////////////////////////////////////
        //
        // [2008.10.23] 이더넷 : 집계자료 전송 중지 처리
        //
        private int ChangeStateForUploadAll(int nCommState, Zaldetor.IConnect scaleConnect)
        {
            // Maps the state left by the interpreter. -99 becomes 1. State 1 becomes 9 once
            // LastUploadNo has reached the limit from GetMaxNoLength, and -101 otherwise. Every
            // other state passes through unchanged. For department totals the limit is 99:
            // LastUploadNo 99 gives 9, and LastUploadNo 40 gives -101.
            int nNextState = nCommState;
            int nLastUploadNo = 0;
            int nCount = 0;
            int nWorkData = 0;
            int nMaxLength = 0;

            // 자동채번 처리
            if (scaleConnect.GetKind() == Zaldetor.ConnectKind.ETHERNET)
            {
                nLastUploadNo = ((Zaldetor.Ethernet.Client)scaleConnect).LastUploadNo;
                nCount = ((Zaldetor.Ethernet.Client)scaleConnect).CountOnMultiSend;
            }
            else if (scaleConnect.GetKind() == Zaldetor.ConnectKind.SERIAL)
            {
                nLastUploadNo = ((Zaldetor.Serial.Port)scaleConnect).LastUploadNo;
                nCount = ((Zaldetor.Serial.Port)scaleConnect).CountOnMultiSend;
            }

            if (scaleConnect.GetKind() == Zaldetor.ConnectKind.ETHERNET)
                nWorkData = ((Zaldetor.Ethernet.Client)scaleConnect).WorkData;
            else if (scaleConnect.GetKind() == Zaldetor.ConnectKind.SERIAL)
                nWorkData = ((Zaldetor.Serial.Port)scaleConnect).WorkData;

            nMaxLength = GetMaxNoLength(nWorkData);

            switch (nCommState)
            {
                case -99:
                    nNextState = 1;
                    break;
                case 1:
                    // A limit of 0, which GetMaxNoLength gives for PLU, non-PLU, delete and
                    // unknown work data, can never produce 9, so state 1 always becomes -101 for
                    // them.
                    if (nMaxLength > 0 && nLastUploadNo >= nMaxLength)
                        nNextState = 9;
                    else
                        nNextState = -101;
                    break;
            }
            return nNextState;
        }    

        // 송신패킷 생성 함수...
        // 개별종류를 검사하고 따로따로 생성한다.
        public byte[] Make4Upload(int nLanguage, Zaldetor.IConnect scaleConnect, Zaldetor.Scale.Data.IData sendData, ref int nResult)
        {
            // Builds a 17-byte upload request. By offset: 0 'R', 1 'U', 2–5 a zero number, 6 ',',
            // 7–8 command 4, 9 ':', 10–13 the request number, 14 ':', 15 BCC, 16 carriage return
            // 0x0D. bIsResetTime is constant true, so the else-if further down is taken whenever
            // the reset data is empty.
            bool bIsResetTime = true;
            
            byte[] returnPacket = null;                 // 리턴용 패킷.
            // Scratch buffer: only its first 17 bytes are written, and only those are copied out.
            byte[] arrBuffer = new byte[4096];          // 전송 버퍼.
            int nSize = 0;                              // 전송 데이터 크기.
            int nNo = 0;                                // 번호.
            ushort nCommand = 0;                        // 명령.
            int nOffset = 0;                            // 오프셋.
            int nInnerSize = 0;                         // 내부 사이즈.

            int nWorkData = 0;
            int nSendStep = 0;
            int nLastUploadNo = 0;

            bool bIsEmptyArray = true;                  // 빈배열??

            // WorkType에 따른 코드...
            #region WorkType에 따른 초기화.
            if (scaleConnect.GetKind() == Zaldetor.ConnectKind.ETHERNET)
            {
                nWorkData = ((Zaldetor.Ethernet.Client)scaleConnect).WorkData;
                nSendStep = ((Zaldetor.Ethernet.Client)scaleConnect).SendStep;
                nLastUploadNo = ((Zaldetor.Ethernet.Client)scaleConnect).LastUploadNo;
                // Empty reset data means no reset-time reply has been stored yet (see
                // Interprete4UploadStartTime). IsEmptyArray tests only the first byte.
                bIsEmptyArray = IsEmptyArray(((Zaldetor.Ethernet.Client)scaleConnect).arrResetData);
            }
            else if (scaleConnect.GetKind() == Zaldetor.ConnectKind.SERIAL)
            {
                nWorkData = ((Zaldetor.Serial.Port)scaleConnect).WorkData;
                nSendStep = ((Zaldetor.Serial.Port)scaleConnect).SendStep;
                nLastUploadNo = ((Zaldetor.Serial.Port)scaleConnect).LastUploadNo;
                bIsEmptyArray = IsEmptyArray(((Zaldetor.Serial.Port)scaleConnect).arrResetData);
            }
            #endregion

            // STX...
            Buffer.BlockCopy(BitConverter.GetBytes('R'), 0, arrBuffer, nOffset, m_nSizeOfByte);
            // BitConverter.GetBytes(char) yields the two UTF-16 bytes in host order; copying one
            // byte keeps the low byte on little-endian hosts, which is the ASCII code of the
            // letter.
            nOffset += m_nSizeOfByte;

            // Command[전송요구]...
            Buffer.BlockCopy(BitConverter.GetBytes('U'), 0, arrBuffer, nOffset, m_nSizeOfByte);
            nOffset += m_nSizeOfByte;

            // NO[마지막요구번호]...
            nNo = 0;
            // Integers go in through BitConverter, so multi-byte fields are in host byte order,
            // little-endian on common hosts. These four bytes are always zero.
            nInnerSize = 4;
            Buffer.BlockCopy(BitConverter.GetBytes(nNo), 0, arrBuffer, nOffset, nInnerSize);
            nOffset += nInnerSize;

            // Spliter...
            Buffer.BlockCopy(BitConverter.GetBytes(','), 0, arrBuffer, nOffset, m_nSizeOfByte);
            nOffset += m_nSizeOfByte;

            // Command...
            nCommand = 4;
            // Command 4 fills offsets 7–8 as a two-byte value.
            nInnerSize = 2;
            Buffer.BlockCopy(BitConverter.GetBytes(nCommand), 0, arrBuffer, nOffset, nInnerSize);
            nOffset += nInnerSize;

            // Spliter...
            Buffer.BlockCopy(BitConverter.GetBytes(':'), 0, arrBuffer, nOffset, m_nSizeOfByte);
            nOffset += m_nSizeOfByte;
            
            // No...
            if (!bIsEmptyArray)
            {
                // Sets the number for the row request. Scale and PLU send nNo as is; departments
                // add 200000000, groups 300000000 and hourly 400000000. The reply parsers subtract
                // the same offsets, so a department with nNo 12 goes out as 200000012 and comes
                // back as department 12. Non-PLU and unlisted work data leave the number at 0.
                switch (nWorkData)
                {
                    case Zaldetor.UploadType.UploadScale:
                        {
                            Zaldetor.Scale.Data.Structure.Report_scale dataReport = (Zaldetor.Scale.Data.Structure.Report_scale)sendData;
                            nNo = dataReport.nNo;
                        }
                        break;
                    case Zaldetor.UploadType.UploadPLU:
                        {
                            Zaldetor.Scale.Data.Structure.Report_plu dataReport = (Zaldetor.Scale.Data.Structure.Report_plu)sendData;
                            nNo = dataReport.nNo;
                        }
                        break;
                    case Zaldetor.UploadType.UploadDepart:
                        {
                            Zaldetor.Scale.Data.Structure.Report_depart dataReport = (Zaldetor.Scale.Data.Structure.Report_depart)sendData;
                            nNo = dataReport.nNo + 200000000;
                        }
                        break;
                    case Zaldetor.UploadType.UploadGroup:
                        {
                            Zaldetor.Scale.Data.Structure.Report_group dataReport = (Zaldetor.Scale.Data.Structure.Report_group)sendData;
                            nNo = dataReport.nNo + 300000000;
                        }
                        break;
                    case Zaldetor.UploadType.UploadNonPLU:
                        {
                            // 전송할 일이 없다!!
                        }                        
                        break;
                    case Zaldetor.UploadType.UploadHourly:
                        {
                            Zaldetor.Scale.Data.Structure.Report_hourly dataReport = (Zaldetor.Scale.Data.Structure.Report_hourly)sendData;
                            nNo = dataReport.nNo + 400000000;
                        }
                        break;
                }
            }
            else if (bIsEmptyArray == bIsResetTime)
                nNo = 100000010; // 전송실행시간요구 Pending 번호...

            // Written at offsets 10–13. When reset data is empty this is 100000010, and
            // Interprete4Upload then reads the reply with Interprete4UploadStartTime.
            nInnerSize = 4;
            Buffer.BlockCopy(BitConverter.GetBytes(nNo), 0, arrBuffer, nOffset, nInnerSize);
            nOffset += nInnerSize;

            // Spliter...
            Buffer.BlockCopy(BitConverter.GetBytes(':'), 0, arrBuffer, nOffset, m_nSizeOfByte);
            nOffset += m_nSizeOfByte;
                        
            // nSize is 15 here, the byte count before the BCC. The sum starts at offset 2, after
            // the two lead letters, and gets nSize − 2 = 13 as its last argument.
            nSize = nOffset;
            arrBuffer[nOffset] = Zaldetor.CHECKSUM.GetBccSum(arrBuffer, 2, nSize - 2);
            nOffset += m_nSizeOfByte;

            arrBuffer[nOffset] = 0x0D;
            nOffset += m_nSizeOfByte;

            // returnPacket is always null at this point and the copy is 17 bytes, so nResult comes
            // out 1.
            if (returnPacket == null)
                returnPacket = new byte[nOffset];

            Buffer.BlockCopy(arrBuffer, 0, returnPacket, 0, nOffset);

            if (returnPacket.Length > 0)
                nResult = 1;
            else
                nResult = 0;

            return returnPacket;
        }

        /// <summary>
        /// Builds a one-item delete request with the same 17-byte field sequence as Make4Upload. It
        /// is led by 'W' instead of 'R' and carries the fixed number 100000000 rather than a
        /// per-item number. sendData must be a Report_delete or the cast throws
        /// InvalidCastException, and nResult is always set to 1.
        /// </summary>
        public byte[] Make4DeleteOne(int nLanguage, Zaldetor.IConnect scaleConnect, Zaldetor.Scale.Data.IData sendData, ref int nResult)
        {
            byte[] returnPacket = null;                 // 리턴용 패킷.
            byte[] arrBuffer = new byte[4096];          // 전송 버퍼.
            int nSize = 0;                              // 전송 데이터 크기.
            int nNo = 0;                                // 번호.
            ushort nCommand = 0;                        // 명령.
            int nOffset = 0;                            // 오프셋.
            int nInnerSize = 0;                         // 내부 사이즈.
                        
            Zaldetor.Scale.Data.Structure.Report_delete dataDelete = (Zaldetor.Scale.Data.Structure.Report_delete)sendData;            

            // STX...
            Buffer.BlockCopy(BitConverter.GetBytes('W'), 0, arrBuffer, nOffset, m_nSizeOfByte);
            nOffset += m_nSizeOfByte;

            // Command[전송요구]...
            Buffer.BlockCopy(BitConverter.GetBytes('U'), 0, arrBuffer, nOffset, m_nSizeOfByte);
            nOffset += m_nSizeOfByte;

            // NO[마지막요구번호]...
            nNo = 0;
            nInnerSize = 4;
            Buffer.BlockCopy(BitConverter.GetBytes(nNo), 0, arrBuffer, nOffset, nInnerSize);
            nOffset += nInnerSize;

            // Spliter...
            Buffer.BlockCopy(BitConverter.GetBytes(','), 0, arrBuffer, nOffset, m_nSizeOfByte);
            nOffset += m_nSizeOfByte;

            // Command...
            nCommand = 4;
            nInnerSize = 2;
            Buffer.BlockCopy(BitConverter.GetBytes(nCommand), 0, arrBuffer, nOffset, nInnerSize);
            nOffset += nInnerSize;

            // Spliter...
            Buffer.BlockCopy(BitConverter.GetBytes(':'), 0, arrBuffer, nOffset, m_nSizeOfByte);
            nOffset += m_nSizeOfByte;

            // No...                        
            nNo = 100000000; // 삭제할부서코드 or 삭제할그룹코드 Pending 번호...

            // The same number is sent for department and group deletes, so the frame itself does
            // not name the item; Interprete4Delete takes the code from the reply.
            nInnerSize = 4;
            Buffer.BlockCopy(BitConverter.GetBytes(nNo), 0, arrBuffer, nOffset, nInnerSize);
            nOffset += nInnerSize;

            // Spliter...
            Buffer.BlockCopy(BitConverter.GetBytes(':'), 0, arrBuffer, nOffset, m_nSizeOfByte);
            nOffset += m_nSizeOfByte;

            nSize = nOffset;
            arrBuffer[nOffset] = Zaldetor.CHECKSUM.GetBccSum(arrBuffer, 2, nSize);
            nOffset += m_nSizeOfByte;

            arrBuffer[nOffset] = 0x0D;
            nOffset += m_nSizeOfByte;

            // The copy is 17 bytes, the same size as the upload request.
            if (returnPacket == null)
                returnPacket = new byte[nOffset];

            Buffer.BlockCopy(arrBuffer, 0, returnPacket, 0, nOffset);

            nResult = 1;

            return returnPacket;
        }

        // 수신패킷 해석 함수...
        public Zaldetor.Scale.Data.IData Interprete4Upload(int nLanguage, byte[] btNowBuffer
                                                    , int nNowSize, ref Zaldetor.IConnect scaleConnect
                                                    , ref int nResult, ref int nCommState)
        {
            // Picks the reply parser with the same reset-data test Make4Upload uses, so each reply
            // is read the way its request was built. With no reset data, the reply carries the
            // reset time. Otherwise it carries one row of PLU, department, group or hourly totals.
            // When reset data is present, scale, clerk, non-PLU, tax and delete work data reach no
            // parser: the method returns null and leaves nResult and nCommState as they came in.
            bool bIsResetTime = true;
            Zaldetor.Scale.Data.IData returnData = null;

            int nWorkData = 0;
            int nSendStep = 0;
            bool bIsEmptyArrayDate = true;

            #region WorkType, SendStep...
            if (scaleConnect.GetKind() == Zaldetor.ConnectKind.ETHERNET)
            {
                nWorkData = ((Zaldetor.Ethernet.Client)scaleConnect).WorkData;
                nSendStep = ((Zaldetor.Ethernet.Client)scaleConnect).SendStep;
                bIsEmptyArrayDate = IsEmptyArray(((Zaldetor.Ethernet.Client)scaleConnect).arrResetData);
            }
            else if (scaleConnect.GetKind() == Zaldetor.ConnectKind.SERIAL)
            {
                nWorkData = ((Zaldetor.Serial.Port)scaleConnect).WorkData;
                nSendStep = ((Zaldetor.Serial.Port)scaleConnect).SendStep;
                bIsEmptyArrayDate = IsEmptyArray(((Zaldetor.Serial.Port)scaleConnect).arrResetData);
            }

            if (!bIsEmptyArrayDate)
            {
                switch (nWorkData)
                {
                    case Zaldetor.UploadType.UploadPLU:
                        returnData = Interprete4UploadPLU(nLanguage, btNowBuffer, nNowSize, ref scaleConnect, ref nResult, ref nCommState);
                        break;
                    case Zaldetor.UploadType.UploadDepart:
                        returnData = Interprete4UploadDept(nLanguage, btNowBuffer, nNowSize, ref scaleConnect, ref nResult, ref nCommState);
                        break;
                    case Zaldetor.UploadType.UploadGroup:
                        returnData = Interprete4UploadGroup(nLanguage, btNowBuffer, nNowSize, ref scaleConnect, ref nResult, ref nCommState);
                        break;
                    case Zaldetor.UploadType.UploadHourly:
                        returnData = Interprete4UploadHourly(nLanguage, btNowBuffer, nNowSize, ref scaleConnect, ref nResult, ref nCommState);
                        break;
                }
            }
            else if (bIsEmptyArrayDate == bIsResetTime)
                returnData = Interprete4UploadStartTime(nLanguage, btNowBuffer, nNowSize, ref scaleConnect, ref nResult, ref nCommState);
            #endregion

            return returnData;
        }

        /// <summary>
        /// Parses the reply to the reset-time request. On a complete 'W' frame with a good BCC and
        /// 'U' in byte 1, it reads the start time as an int at offset 10 and copies the six reset
        /// bytes at offset 14 into the connection's arrResetData. From then on, Make4Upload asks
        /// for rows instead. It then returns an item for the work data, with the start time as nNo
        /// plus the reset date and time. It returns null while the frame is incomplete or after a
        /// chunk was discarded.
        /// </summary>
        public Zaldetor.Scale.Data.IData Interprete4UploadStartTime(int nLanguage, byte[] btNowBuffer, int nNowSize
                                                             , ref Zaldetor.IConnect scaleConnect
                                                             , ref int nResult, ref int nCommState)
        {           
            byte nBcc = 0;
            int nSize = 0;
            ushort nCommand = 0;
            int nWorkData = 0;
            int nLastUploadNo = 0;
            Zaldetor.Scale.Data.IData itfData = null;
            byte[] arrRecvBuffer = null;
            int nRecvCurSize = 0;

            // 검사 작업 진행...
            nResult = CheckRecvPacket(btNowBuffer, nNowSize, ref scaleConnect);

            // WorkType에 따른 변수 셋팅...
            if (scaleConnect.GetKind() == Zaldetor.ConnectKind.ETHERNET)
            {
                nRecvCurSize = ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvCurSize;
                arrRecvBuffer = ((Zaldetor.Ethernet.Client)scaleConnect).m_arrRecvBuffer;
                itfData = ((Zaldetor.Ethernet.Client)scaleConnect).BackupSendData.arrData[0];
                nWorkData = ((Zaldetor.Ethernet.Client)scaleConnect).WorkData;
                nLastUploadNo = ((Zaldetor.Ethernet.Client)scaleConnect).LastUploadNo;
            }
            else if (scaleConnect.GetKind() == Zaldetor.ConnectKind.SERIAL)
            {
                nRecvCurSize = ((Zaldetor.Serial.Port)scaleConnect).m_nRecvCurSize;
                arrRecvBuffer = ((Zaldetor.Serial.Port)scaleConnect).m_arrRecvBuffer;
                itfData = ((Zaldetor.Serial.Port)scaleConnect).BackupSendData.arrData[0];
                nWorkData = ((Zaldetor.Serial.Port)scaleConnect).WorkData;
                nLastUploadNo = ((Zaldetor.Serial.Port)scaleConnect).LastUploadNo;
            }
            
            int nOffset = 0;
            int nStartTime = 0;

            // The buffer and sizes above are read after CheckRecvPacket, so they already include
            // this chunk. Anything short of a complete frame returns null here.
            if (nResult != (int)Zaldetor.UploadState.COMM_STATE_RECV_SUCCESS)
                return null;

            // STX 검사...
            if (arrRecvBuffer[0] == 'W')
            {
                nSize = Convert.ToUInt16(BitConverter.ToUInt16(arrRecvBuffer, 7));
                // The BCC is computed from offset 2 with nRecvCurSize − 4 as its last argument and
                // compared with the byte at nRecvCurSize − 2, one before the last byte. For a
                // 22-byte frame, the call gets 2 and 18 and is compared with byte 20. The & 0xff
                // on a byte changes nothing.
                nBcc = Zaldetor.CHECKSUM.GetBccSum(arrRecvBuffer, 2, nRecvCurSize - 4);

                if ((arrRecvBuffer[nRecvCurSize - 2] & 0xff) == nBcc)
                {
                    // Command (upload)...
                    if (arrRecvBuffer[1] == 'U')
                    {
                        // [전송실행시간]...                            
                        nOffset = 10;
                        nStartTime = Convert.ToInt32(BitConverter.ToInt32(arrRecvBuffer, nOffset));
                        nOffset += 4;
                        
                        if (scaleConnect.GetKind() == Zaldetor.ConnectKind.ETHERNET)
                            Array.Copy(arrRecvBuffer, 10 + 4, ((Zaldetor.Ethernet.Client)scaleConnect).arrResetData, 0, 6);
                        else
                            Array.Copy(arrRecvBuffer, 10 + 4, ((Zaldetor.Serial.Port)scaleConnect).arrResetData, 0, 6);
                        // The six bytes at offsets 14–19 now sit in the connection's arrResetData;
                        // every later row reply copies them into its item through SetResetDate.
                        nOffset += 6;
                    }

                    // A good 'W' frame moves to the send-next state whatever byte 1 holds. When
                    // byte 1 is not 'U', arrResetData and nStartTime stay as they were.
                    nCommState = Zaldetor.UploadState.ETHERNET_STATE_WAIT_FOR_4U_SEND;
                }
                else
                {
                    // The BCC error is reported through nCommState while nResult stays at receive
                    // success.
                    nCommState = (int)Zaldetor.UploadState.ETHERNET_STATE_ERROR_BCC;
                    nResult = (int)Zaldetor.UploadState.COMM_STATE_RECV_SUCCESS;
                }
            }
            else
            {
                // A frame not led by 'W' carries a command at offsets 7–8. Command 5 makes the
                // state the negative of the byte at offset 14, so byte 3 gives −3. Any other
                // command gives the NAK state.
                nCommand = (ushort)Convert.ToUInt16(BitConverter.ToUInt16(arrRecvBuffer, 7));
                if (nCommand == 5)
                    nCommState = (int)((-1) * arrRecvBuffer[10+4]);
                else
                    nCommState = (int)Zaldetor.UploadState.ETHERNET_STATE_NAK;
              
                nResult = (int)Zaldetor.UploadState.COMM_STATE_RECV_SUCCESS;                
            }

            // WorkType에 따른 변수 셋팅...
            switch (nWorkData)
            {
                // This switch runs for every complete frame, including BCC errors and refusals; in
                // those cases nStartTime is 0 and the copied reset bytes are whatever arrResetData
                // already held. Scale and department totals update the BackupSendData item itself.
                // Clerk, group, hourly and tax get new items. PLU and delete get new items with
                // nothing set.
                case Zaldetor.UploadType.UploadScale:
                    {
                        itfData = (Zaldetor.Scale.Data.Structure.Report_scale)itfData;
                        ((Zaldetor.Scale.Data.Structure.Report_scale)itfData).nNo = nStartTime;
                        // The scale report is this reply (the reset time): it ends the page.
                        if (nCommState == Zaldetor.UploadState.ETHERNET_STATE_WAIT_FOR_4U_SEND)
                            nCommState = Zaldetor.UploadState.ETHERNET_STATE_WAIT_FOR_RECV_NONE;
                        // Ethernet and serial connections each keep their own arrResetData, so the
                        // copy is repeated per kind; here any kind other than Ethernet is cast to
                        // Serial.Port.
                        if (scaleConnect.GetKind() == Zaldetor.ConnectKind.ETHERNET)
                        {
                            // The reset bytes are the date (year, month, day) and then the time.
                            Buffer.BlockCopy(((Zaldetor.Ethernet.Client)scaleConnect).arrResetData, 0
                                           , ((Zaldetor.Scale.Data.Structure.Report_scale)itfData).arrResetDate, 0, 3);
                            Buffer.BlockCopy(((Zaldetor.Ethernet.Client)scaleConnect).arrResetData, 3
                                           , ((Zaldetor.Scale.Data.Structure.Report_scale)itfData).arrResetTime, 0, 3);
                        }
                        else
                        {
                            Buffer.BlockCopy(((Zaldetor.Serial.Port)scaleConnect).arrResetData, 0
                                           , ((Zaldetor.Scale.Data.Structure.Report_scale)itfData).arrResetDate, 0, 3);
                            Buffer.BlockCopy(((Zaldetor.Serial.Port)scaleConnect).arrResetData, 3
                                           , ((Zaldetor.Scale.Data.Structure.Report_scale)itfData).arrResetTime, 0, 3);
                        }
                    }
                    break;
                case Zaldetor.UploadType.UploadClerk:
                    {
                        itfData = new Zaldetor.Scale.Data.Structure.Report_clerk();
                        ((Zaldetor.Scale.Data.Structure.Report_clerk)itfData).nNo = nStartTime;
                        if (scaleConnect.GetKind() == Zaldetor.ConnectKind.ETHERNET)
                        {
                            Buffer.BlockCopy(((Zaldetor.Ethernet.Client)scaleConnect).arrResetData, 0
                                           , ((Zaldetor.Scale.Data.Structure.Report_clerk)itfData).arrResetDate, 0, 3);
                            Buffer.BlockCopy(((Zaldetor.Ethernet.Client)scaleConnect).arrResetData, 3
                                           , ((Zaldetor.Scale.Data.Structure.Report_clerk)itfData).arrResetTime, 0, 3);
                        }
                        else
                        {
                            Buffer.BlockCopy(((Zaldetor.Serial.Port)scaleConnect).arrResetData, 0
                                           , ((Zaldetor.Scale.Data.Structure.Report_clerk)itfData).arrResetDate, 0, 3);
                            Buffer.BlockCopy(((Zaldetor.Serial.Port)scaleConnect).arrResetData, 3
                                           , ((Zaldetor.Scale.Data.Structure.Report_clerk)itfData).arrResetTime, 0, 3);
                        }
                    }
                    break;
                // PLU items take nothing from this reply. Interprete4UploadPLU later stamps the
                // reset date and time from the connection through SetResetDate.
                case Zaldetor.UploadType.UploadPLU:
                    {
                        itfData = new Zaldetor.Scale.Data.Structure.Report_plu();
                    }
                    break;
                case Zaldetor.UploadType.UploadDepart:
                    {
                        // Like the scale case, this writes into the item held in BackupSendData,
                        // so the sent item itself receives the start time as nNo.
                        itfData = (Zaldetor.Scale.Data.Structure.Report_depart)itfData;
                        ((Zaldetor.Scale.Data.Structure.Report_depart)itfData).nNo = nStartTime;
                        if (scaleConnect.GetKind() == Zaldetor.ConnectKind.ETHERNET)
                        {
                            Buffer.BlockCopy(((Zaldetor.Ethernet.Client)scaleConnect).arrResetData, 0
                                           , ((Zaldetor.Scale.Data.Structure.Report_depart)itfData).arrResetDate, 0, 3);
                            Buffer.BlockCopy(((Zaldetor.Ethernet.Client)scaleConnect).arrResetData, 3
                                           , ((Zaldetor.Scale.Data.Structure.Report_depart)itfData).arrResetTime, 0, 3);
                        }
                        else
                        {
                            Buffer.BlockCopy(((Zaldetor.Serial.Port)scaleConnect).arrResetData, 0
                                           , ((Zaldetor.Scale.Data.Structure.Report_depart)itfData).arrResetDate, 0, 3);
                            Buffer.BlockCopy(((Zaldetor.Serial.Port)scaleConnect).arrResetData, 3
                                           , ((Zaldetor.Scale.Data.Structure.Report_depart)itfData).arrResetTime, 0, 3);
                        }
                    }
                    break;
                case Zaldetor.UploadType.UploadGroup:
                    {
                        // Group totals get a fresh item, so this reply leaves the BackupSendData
                        // item unchanged; the same holds for hourly and tax below.
                        itfData = new Zaldetor.Scale.Data.Structure.Report_group();
                        ((Zaldetor.Scale.Data.Structure.Report_group)itfData).nNo = nStartTime;
                        if (scaleConnect.GetKind() == Zaldetor.ConnectKind.ETHERNET)
                        {
                            Buffer.BlockCopy(((Zaldetor.Ethernet.Client)scaleConnect).arrResetData, 0
                                           , ((Zaldetor.Scale.Data.Structure.Report_group)itfData).arrResetDate, 0, 3);
                            Buffer.BlockCopy(((Zaldetor.Ethernet.Client)scaleConnect).arrResetData, 3
                                           , ((Zaldetor.Scale.Data.Structure.Report_group)itfData).arrResetTime, 0, 3);
                        }
                        else
                        {
                            Buffer.BlockCopy(((Zaldetor.Serial.Port)scaleConnect).arrResetData, 0
                                           , ((Zaldetor.Scale.Data.Structure.Report_group)itfData).arrResetDate, 0, 3);
                            Buffer.BlockCopy(((Zaldetor.Serial.Port)scaleConnect).arrResetData, 3
                                           , ((Zaldetor.Scale.Data.Structure.Report_group)itfData).arrResetTime, 0, 3);
                        }
                    }
                    break;
                case Zaldetor.UploadType.UploadHourly:
                    {
                        itfData = new Zaldetor.Scale.Data.Structure.Report_hourly();
                        ((Zaldetor.Scale.Data.Structure.Report_hourly)itfData).nNo = nStartTime;
                        if (scaleConnect.GetKind() == Zaldetor.ConnectKind.ETHERNET)
                        {
                            Buffer.BlockCopy(((Zaldetor.Ethernet.Client)scaleConnect).arrResetData, 0
                                           , ((Zaldetor.Scale.Data.Structure.Report_hourly)itfData).arrResetDate, 0, 3);
                            Buffer.BlockCopy(((Zaldetor.Ethernet.Client)scaleConnect).arrResetData, 3
                                           , ((Zaldetor.Scale.Data.Structure.Report_hourly)itfData).arrResetTime, 0, 3);
                        }
                        else
                        {
                            Buffer.BlockCopy(((Zaldetor.Serial.Port)scaleConnect).arrResetData, 0
                                           , ((Zaldetor.Scale.Data.Structure.Report_hourly)itfData).arrResetDate, 0, 3);
                            Buffer.BlockCopy(((Zaldetor.Serial.Port)scaleConnect).arrResetData, 3
                                           , ((Zaldetor.Scale.Data.Structure.Report_hourly)itfData).arrResetTime, 0, 3);
                        }
                    }
                    break;
                case Zaldetor.UploadType.UploadTax:
                    {
                        itfData = new Zaldetor.Scale.Data.Structure.Report_tax();
                        ((Zaldetor.Scale.Data.Structure.Report_tax)itfData).nNo = nStartTime;
                        if (scaleConnect.GetKind() == Zaldetor.ConnectKind.ETHERNET)
                        {
                            Buffer.BlockCopy(((Zaldetor.Ethernet.Client)scaleConnect).arrResetData, 0
                                           , ((Zaldetor.Scale.Data.Structure.Report_tax)itfData).arrResetDate, 0, 3);
                            Buffer.BlockCopy(((Zaldetor.Ethernet.Client)scaleConnect).arrResetData, 3
                                           , ((Zaldetor.Scale.Data.Structure.Report_tax)itfData).arrResetTime, 0, 3);
                        }
                        else
                        {
                            Buffer.BlockCopy(((Zaldetor.Serial.Port)scaleConnect).arrResetData, 0
                                           , ((Zaldetor.Scale.Data.Structure.Report_tax)itfData).arrResetDate, 0, 3);
                            Buffer.BlockCopy(((Zaldetor.Serial.Port)scaleConnect).arrResetData, 3
                                           , ((Zaldetor.Scale.Data.Structure.Report_tax)itfData).arrResetTime, 0, 3);
                        }
                    }
                    break;
                case Zaldetor.UploadType.UploadDelete:
                    {
                        itfData = new Zaldetor.Scale.Data.Structure.Report_delete();
                    }
                    break;
            }

            // Work data with no case returns the BackupSendData item untouched; an empty or
            // refused frame with no case still returns it.
            return itfData;
        }

        /// <summary>
        /// Parses one PLU totals row. The item is the first one in BackupSendData, the one the
        /// request was built from. The returned object is therefore that same item, updated with
        /// the reset date and time, the PLU and department numbers, and four int totals.
        /// </summary>
        public Zaldetor.Scale.Data.IData Interprete4UploadPLU(int nLanguage, byte[] btNowBuffer
                                                       , int nNowSize, ref Zaldetor.IConnect scaleConnect
                                                       , ref int nResult, ref int nCommState)
        {
            Zaldetor.Scale.Data.Structure.Report_plu dataReport = null;
            byte nBcc = 0;                              // Bcc.
            uint uintInnerNo = 0;                       // 부서코드 + 코드.
            uint uintInnerDeptNo = 0;                   // 부서코드.
            ushort nCommand = 0;                        // 커맨드.            
            int nSize = 0;                              // 패킷 사이즈.
            int nOffset = 0;                            // 포인터.
            byte[] arrRecvBuffer = null;
            int nWorkData = 0;
            int nLastUploadNo = 0;
            Zaldetor.Scale.Data.IData itfData = null;
            int nRecvCurSize = 0;

            // 검사 작업 진행...
            nResult = CheckRecvPacket(btNowBuffer, nNowSize, ref scaleConnect);
                                    
            // Returns null until CheckRecvPacket reports a complete frame. The buffer is read only
            // after that, so it holds all accumulated chunks.
            if (nResult != (int)Zaldetor.UploadState.COMM_STATE_RECV_SUCCESS)
                return dataReport;

            // WorkType에 따른 변수 셋팅...
            if (scaleConnect.GetKind() == Zaldetor.ConnectKind.ETHERNET)
            {
                nRecvCurSize = ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvCurSize;
                arrRecvBuffer = ((Zaldetor.Ethernet.Client)scaleConnect).m_arrRecvBuffer;
                itfData = ((Zaldetor.Ethernet.Client)scaleConnect).BackupSendData.arrData[0];
                nLastUploadNo = ((Zaldetor.Ethernet.Client)scaleConnect).LastUploadNo;
                nWorkData = ((Zaldetor.Ethernet.Client)scaleConnect).WorkData;
            }
            else if (scaleConnect.GetKind() == Zaldetor.ConnectKind.SERIAL)
            {
                nRecvCurSize = ((Zaldetor.Serial.Port)scaleConnect).m_nRecvCurSize;
                arrRecvBuffer = ((Zaldetor.Serial.Port)scaleConnect).m_arrRecvBuffer;
                itfData = ((Zaldetor.Serial.Port)scaleConnect).BackupSendData.arrData[0];
                nWorkData = ((Zaldetor.Serial.Port)scaleConnect).WorkData;
                nLastUploadNo = ((Zaldetor.Serial.Port)scaleConnect).LastUploadNo;
            }

            // The BackupSendData item must be a Report_plu or this cast throws
            // InvalidCastException.
            dataReport = (Zaldetor.Scale.Data.Structure.Report_plu)itfData;            
            // The reset stamp is applied before any parsing, so BCC-error and refusal results
            // carry it too.
            SetResetDate(scaleConnect, dataReport.arrResetDate, dataReport.arrResetTime);
            
            // STX 검사...
            if (arrRecvBuffer[0] == 'W')
            {
                nSize = Convert.ToUInt16(BitConverter.ToUInt16(arrRecvBuffer, 7));
                nBcc = Zaldetor.CHECKSUM.GetBccSum(arrRecvBuffer, 2, nRecvCurSize - 4);
                
                if ((arrRecvBuffer[nRecvCurSize - 2] & 0xff) == nBcc)
                {
                    // Set before parsing so that the end checks below can replace it; a good frame
                    // whose byte 1 is not 'U' keeps this state.
                    nCommState = Zaldetor.UploadState.ETHERNET_STATE_WAIT_FOR_4U_SEND;
                    // Command (upload)...
                    if (arrRecvBuffer[1] == 'U')
                    {
                        // No.
                        nOffset = 14;
                        // The PLU reply holds its number at offset 14, not at 10 as the other row
                        // replies do. The number packs two values: the low six decimal digits are
                        // the PLU, the rest is the department, so 3000123 gives PLU 123 and
                        // department 3. Count, weight, quantity and amount follow at offsets 18,
                        // 22, 26 and 30.
                        uintInnerNo = Convert.ToUInt32(BitConverter.ToUInt32(arrRecvBuffer, nOffset));
                        dataReport.nPluNo = Convert.ToInt32(uintInnerNo % 1000000);
                        uintInnerDeptNo = Convert.ToUInt32(BitConverter.ToUInt32(arrRecvBuffer, nOffset));
                        dataReport.nDeptNo = Convert.ToUInt16(uintInnerDeptNo / 1000000);
                        // Next, LastUploadNo takes the nNo this item was requested with, not a
                        // number from the reply. SetNextUploadNo adds 1 to it for the next
                        // request, and ChangeStateForUploadAll compares it with the limit.
                        nOffset += 4;

                        // [2008.11.20][이더넷 전송 오류 문제]
                        if (scaleConnect.GetKind() == Zaldetor.ConnectKind.ETHERNET)
                            ((Zaldetor.Ethernet.Client)scaleConnect).LastUploadNo = dataReport.nNo;
                        else if (scaleConnect.GetKind() == Zaldetor.ConnectKind.SERIAL)
                            ((Zaldetor.Serial.Port)scaleConnect).LastUploadNo = dataReport.nNo;

                        // Count.
                        dataReport.nSaleCount = BitConverter.ToInt32(arrRecvBuffer, nOffset);
                        nOffset += 4;

                        // Weight.
                        dataReport.nSaleWeight = BitConverter.ToInt32(arrRecvBuffer, nOffset);
                        nOffset += 4;

                        // QTY.
                        dataReport.nSalePCS = BitConverter.ToInt32(arrRecvBuffer, nOffset);
                        nOffset += 4;

                        // Amount.
                        dataReport.nSalePrice = BitConverter.ToInt32(arrRecvBuffer, nOffset);
                        nOffset += 4;
                                                        
                        // No PLU in the reply (0) ends the upload: the PLU totals have no
                        // highest number to stop at.
                        if (uintInnerNo == 0)
                            nCommState = Zaldetor.UploadState.ETHERNET_STATE_WAIT_FOR_RECV_NONE;
                        else if (dataReport.nNo == 65535)
                            nCommState = Zaldetor.UploadState.ETHERNET_STATE_WAIT_FOR_RECV_ERROR_CODE;
                    }
                }
                else
                {
                    // On a BCC mismatch, nResult stays at receive success and the error goes out
                    // through nCommState; the row fields keep the values they had.
                    nCommState = (int)Zaldetor.UploadState.ETHERNET_STATE_ERROR_BCC;
                    nResult = (int)Zaldetor.UploadState.COMM_STATE_RECV_SUCCESS;
                }
            }
            else
            {
                // A frame not led by 'W' is a refusal. Command 5 makes the state the negative of
                // byte 14, and other commands give the NAK state. nNo is cleared to 0 on the
                // returned item.
                nCommand = (ushort)Convert.ToUInt16(BitConverter.ToUInt16(arrRecvBuffer, 7));
                if (nCommand == 5)
                    nCommState = (int)((-1) * arrRecvBuffer[14]);
                else
                    nCommState = (int)Zaldetor.UploadState.ETHERNET_STATE_NAK;

                dataReport.nNo = 0;
                nResult = (int)Zaldetor.UploadState.COMM_STATE_RECV_SUCCESS;
            }
            
            return dataReport;
        }

        /// <summary>
        /// Parses one department totals row into the BackupSendData item, which must be a
        /// Report_depart, and stamps it with the reset date and time. The number at offset 10 is
        /// the request number echoed with its 200000000 offset, so 200000012 gives department 12. A
        /// number below 200000000 or above 200065535 makes Convert.ToUInt16 throw
        /// OverflowException.
        /// </summary>
        public Zaldetor.Scale.Data.IData Interprete4UploadDept(int nLanguage, byte[] btNowBuffer
                                                        , int nNowSize, ref Zaldetor.IConnect scaleConnect
                                                        , ref int nResult, ref int nCommState)
        {
            Zaldetor.Scale.Data.Structure.Report_depart dataReport = null;
            byte nBcc = 0;                              // Bcc.
            uint uintInnerNo = 0;                       // 부서코드 + 코드.            
            ushort nCommand = 0;                        // 커맨드.            
            int nSize = 0;                              // 패킷 사이즈.
            int nOffset = 0;                            // 포인터.

            byte[] arrRecvBuffer = null;
            int nWorkData = 0;
            int nLastUploadNo = 0;
            Zaldetor.Scale.Data.IData itfData = null;
            int nRecvCurSize = 0;

            // 검사 작업 진행...
            nResult = CheckRecvPacket(btNowBuffer, nNowSize, ref scaleConnect);

            if (nResult != (int)Zaldetor.UploadState.COMM_STATE_RECV_SUCCESS)
                return dataReport;

            // WorkType에 따른 변수 셋팅...
            if (scaleConnect.GetKind() == Zaldetor.ConnectKind.ETHERNET)
            {
                nRecvCurSize = ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvCurSize;
                arrRecvBuffer = ((Zaldetor.Ethernet.Client)scaleConnect).m_arrRecvBuffer;
                itfData = ((Zaldetor.Ethernet.Client)scaleConnect).BackupSendData.arrData[0];
                nWorkData = ((Zaldetor.Ethernet.Client)scaleConnect).WorkData;
                nLastUploadNo = ((Zaldetor.Ethernet.Client)scaleConnect).LastUploadNo;            
            }
            else if (scaleConnect.GetKind() == Zaldetor.ConnectKind.SERIAL)
            {
                nRecvCurSize = ((Zaldetor.Serial.Port)scaleConnect).m_nRecvCurSize;
                arrRecvBuffer = ((Zaldetor.Serial.Port)scaleConnect).m_arrRecvBuffer;
                itfData = ((Zaldetor.Serial.Port)scaleConnect).BackupSendData.arrData[0];
                nWorkData = ((Zaldetor.Serial.Port)scaleConnect).WorkData;
                nLastUploadNo = ((Zaldetor.Serial.Port)scaleConnect).LastUploadNo;
            }
            
            dataReport = (Zaldetor.Scale.Data.Structure.Report_depart)itfData;
            SetResetDate(scaleConnect, dataReport.arrResetDate, dataReport.arrResetTime);
           
            // STX 검사...
            if (arrRecvBuffer[0] == 'W')
            {
                nSize = Convert.ToUInt16(BitConverter.ToUInt16(arrRecvBuffer, 7));
                nBcc = Zaldetor.CHECKSUM.GetBccSum(arrRecvBuffer, 2, nRecvCurSize - 4);

                if ((arrRecvBuffer[nRecvCurSize - 2] & 0xff) == nBcc)
                {
                    // Command (upload)...
                    if (arrRecvBuffer[1] == 'U')
                    {
                        // No.
                        nOffset = 10;
                        uintInnerNo = Convert.ToUInt32(BitConverter.ToUInt32(arrRecvBuffer, nOffset));
                        dataReport.nDeptNo = Convert.ToUInt16(uintInnerNo - 200000000);
                        // Count, weight, quantity and amount follow at offsets 14, 18, 22 and 26,
                        // four bytes each in host byte order.
                        nOffset += 4;

                        // [2008.11.20][이더넷 전송 오류 문제]
                        if (scaleConnect.GetKind() == Zaldetor.ConnectKind.ETHERNET)
                            ((Zaldetor.Ethernet.Client)scaleConnect).LastUploadNo = dataReport.nNo;
                        else if (scaleConnect.GetKind() == Zaldetor.ConnectKind.SERIAL)
                            ((Zaldetor.Serial.Port)scaleConnect).LastUploadNo = dataReport.nNo;

                        // Count.
                        dataReport.nAmountCount = BitConverter.ToInt32(arrRecvBuffer, nOffset);
                        nOffset += 4;

                        // Weight.
                        dataReport.nAmountWeight = BitConverter.ToInt32(arrRecvBuffer, nOffset);
                        nOffset += 4;

                        // QTY.
                        dataReport.nAmountQty = BitConverter.ToInt32(arrRecvBuffer, nOffset);
                        nOffset += 4;

                        // Amount.
                        dataReport.nAmount = BitConverter.ToInt32(arrRecvBuffer, nOffset);
                        nOffset += 4;

                        if (dataReport.nNo == 0)
                            nCommState = Zaldetor.UploadState.ETHERNET_STATE_WAIT_FOR_RECV_NONE;
                        else if (dataReport.nNo == 65535)
                            nCommState = Zaldetor.UploadState.ETHERNET_STATE_WAIT_FOR_RECV_ERROR_CODE;
                    }

                    nCommState = Zaldetor.UploadState.ETHERNET_STATE_WAIT_FOR_4U_SEND;
                }
                else
                {
                    nCommState = (int)Zaldetor.UploadState.ETHERNET_STATE_ERROR_BCC;
                    nResult = (int)Zaldetor.UploadState.COMM_STATE_RECV_SUCCESS;
                }
            }
            else
            {
                // Refusals are handled as in Interprete4UploadPLU, and the number on the returned
                // item is cleared.
                nCommand = (ushort)Convert.ToUInt16(BitConverter.ToUInt16(arrRecvBuffer, 7));
                if (nCommand == 5)
                    nCommState = (int)((-1) * arrRecvBuffer[14]);
                else
                    nCommState = (int)Zaldetor.UploadState.ETHERNET_STATE_NAK;

                dataReport.nNo = 0;
                nResult = (int)Zaldetor.UploadState.COMM_STATE_RECV_SUCCESS;
            }

            return dataReport;
        }

        /// <summary>
        /// Parses one group totals row. The layout matches the department rows, but the offset is
        /// 300000000. 300000000 gives group 0, the number the first group request of a multi-send
        /// carries (see SetNextUploadNo). Numbers outside 300000000 to 300065535 make
        /// Convert.ToUInt16 throw OverflowException, and the BackupSendData item must be a
        /// Report_group.
        /// </summary>
        public Zaldetor.Scale.Data.IData Interprete4UploadGroup(int nLanguage, byte[] btNowBuffer
                                                         , int nNowSize, ref Zaldetor.IConnect scaleConnect
                                                         , ref int nResult, ref int nCommState)
        {
            Zaldetor.Scale.Data.Structure.Report_group dataReport = null;
            byte nBcc = 0;                              // Bcc.
            uint uintInnerNo = 0;                       // 부서코드 + 코드.
            ushort nCommand = 0;                        // 커맨드.            
            int nSize = 0;                              // 패킷 사이즈.
            int nOffset = 0;                            // 포인터.
            byte[] arrRecvBuffer = null;
            int nWorkData = 0;
            Zaldetor.Scale.Data.IData itfData = null;
            int nRecvCurSize = 0;

            // 검사 작업 진행...
            nResult = CheckRecvPacket(btNowBuffer, nNowSize, ref scaleConnect);

            if (nResult != (int)Zaldetor.UploadState.COMM_STATE_RECV_SUCCESS)
                return dataReport;

            // WorkType에 따른 변수 셋팅...
            if (scaleConnect.GetKind() == Zaldetor.ConnectKind.ETHERNET)
            {
                nRecvCurSize = ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvCurSize;
                arrRecvBuffer = ((Zaldetor.Ethernet.Client)scaleConnect).m_arrRecvBuffer;
                itfData = ((Zaldetor.Ethernet.Client)scaleConnect).BackupSendData.arrData[0];                
                nWorkData = ((Zaldetor.Ethernet.Client)scaleConnect).WorkData;                
            }
            else if (scaleConnect.GetKind() == Zaldetor.ConnectKind.SERIAL)
            {
                nRecvCurSize = ((Zaldetor.Serial.Port)scaleConnect).m_nRecvCurSize;
                arrRecvBuffer = ((Zaldetor.Serial.Port)scaleConnect).m_arrRecvBuffer;
                itfData = ((Zaldetor.Serial.Port)scaleConnect).BackupSendData.arrData[0];
                nWorkData = ((Zaldetor.Serial.Port)scaleConnect).WorkData;                
            }

            dataReport = (Zaldetor.Scale.Data.Structure.Report_group)itfData;
            SetResetDate(scaleConnect, dataReport.arrResetDate, dataReport.arrResetTime);

            // Packet을 해석한다!!!
            // STX 검사...
            if (arrRecvBuffer[0] == 'W')
            {
                nSize = Convert.ToUInt16(BitConverter.ToUInt16(arrRecvBuffer, 7));
                nBcc = Zaldetor.CHECKSUM.GetBccSum(arrRecvBuffer, 2, nRecvCurSize - 4);

                // BCC 검사...
                if ((arrRecvBuffer[nRecvCurSize - 2] & 0xff) == nBcc)
                {
                    // Command (upload)...
                    if (arrRecvBuffer[1] == 'U')
                    {
                        // No.
                        nOffset = 10;
                        uintInnerNo = Convert.ToUInt32(BitConverter.ToUInt32(arrRecvBuffer, nOffset));
                        dataReport.nGroupNo = Convert.ToUInt16(uintInnerNo - 300000000);
                        nOffset += 4;

                        // [2008.11.20][이더넷 전송 오류 문제]
                        if (scaleConnect.GetKind() == Zaldetor.ConnectKind.ETHERNET)
                            ((Zaldetor.Ethernet.Client)scaleConnect).LastUploadNo = dataReport.nNo;
                        else if (scaleConnect.GetKind() == Zaldetor.ConnectKind.SERIAL)
                            ((Zaldetor.Serial.Port)scaleConnect).LastUploadNo = dataReport.nNo;

                        // Count.
                        dataReport.nAmountCount = BitConverter.ToInt32(arrRecvBuffer, nOffset);
                        // The four totals sit at offsets 14, 18, 22 and 26, as in the department
                        // reply.
                        nOffset += 4;

                        // Weight.
                        dataReport.nAmountWeight = BitConverter.ToInt32(arrRecvBuffer, nOffset);
                        nOffset += 4;

                        // QTY.
                        dataReport.nAmountQty = BitConverter.ToInt32(arrRecvBuffer, nOffset);
                        nOffset += 4;

                        // Amount.
                        dataReport.nAmount = BitConverter.ToInt32(arrRecvBuffer, nOffset);
                        nOffset += 4;

                        // NAK Code & NAK 전송...
                        // 수신패킷 번호가 전송패킷 번호보다 크면 패킷 번호가 엉킨것이다!!! 수신종료 & NAK을 보내야 한다!!!
                        if (dataReport.nNo == 0)
                            nCommState = Zaldetor.UploadState.ETHERNET_STATE_WAIT_FOR_RECV_NONE;
                        else if (dataReport.nNo == 65535)
                            nCommState = Zaldetor.UploadState.ETHERNET_STATE_WAIT_FOR_RECV_ERROR_CODE;
                    }
                    
                    nCommState = Zaldetor.UploadState.ETHERNET_STATE_WAIT_FOR_4U_SEND;
                }
                else
                {
                    nCommState = (int)Zaldetor.UploadState.ETHERNET_STATE_ERROR_BCC;
                    nResult = (int)Zaldetor.UploadState.COMM_STATE_RECV_SUCCESS;
                }
            }
            else
            {
                nCommand = (ushort)Convert.ToUInt16(BitConverter.ToUInt16(arrRecvBuffer, 7));
                if (nCommand == 5)
                    nCommState = (int)((-1) * arrRecvBuffer[14]);
                else
                    nCommState = (int)Zaldetor.UploadState.ETHERNET_STATE_NAK;

                dataReport.nNo = 0;
                nResult = (int)Zaldetor.UploadState.COMM_STATE_RECV_SUCCESS;
            }

            return dataReport;
        }

        /// <summary>
        /// Parses one hourly totals row. The layout matches the group rows, with a 400000000
        /// offset: the first request numbers hour 0, and a reply of 400000005 gives nHour 5. Hourly
        /// numbering starts at 0 and GetMaxNoLength gives 23, so LastUploadNo reaches the limit on
        /// the 24th row.
        /// </summary>
        public Zaldetor.Scale.Data.IData Interprete4UploadHourly(int nLanguage, byte[] btNowBuffer
                                                          , int nNowSize, ref Zaldetor.IConnect scaleConnect
                                                          , ref int nResult, ref int nCommState)
        {
            Zaldetor.Scale.Data.Structure.Report_hourly dataReport = null;
            byte nBcc = 0;                              // Bcc.
            uint uintInnerNo = 0;                       // 부서코드 + 코드.
            ushort nCommand = 0;                        // 커맨드.            
            int nSize = 0;                              // 패킷 사이즈.
            int nOffset = 0;                            // 포인터.            
            byte[] arrRecvBuffer = null;            
            int nWorkData = 0;
            Zaldetor.Scale.Data.IData itfData = null;
            int nRecvCurSize = 0;

            // 검사 작업 진행...
            nResult = CheckRecvPacket(btNowBuffer, nNowSize, ref scaleConnect);

            if (nResult != (int)Zaldetor.UploadState.COMM_STATE_RECV_SUCCESS)
                return dataReport;

            // WorkType에 따른 변수 셋팅...
            if (scaleConnect.GetKind() == Zaldetor.ConnectKind.ETHERNET)
            {
                nRecvCurSize = ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvCurSize;
                arrRecvBuffer = ((Zaldetor.Ethernet.Client)scaleConnect).m_arrRecvBuffer;
                itfData = ((Zaldetor.Ethernet.Client)scaleConnect).BackupSendData.arrData[0];
                nWorkData = ((Zaldetor.Ethernet.Client)scaleConnect).WorkData;                
            }
            else if (scaleConnect.GetKind() == Zaldetor.ConnectKind.SERIAL)
            {
                nRecvCurSize = ((Zaldetor.Serial.Port)scaleConnect).m_nRecvCurSize;
                arrRecvBuffer = ((Zaldetor.Serial.Port)scaleConnect).m_arrRecvBuffer;
                itfData = ((Zaldetor.Serial.Port)scaleConnect).BackupSendData.arrData[0];
                nWorkData = ((Zaldetor.Serial.Port)scaleConnect).WorkData;                
            }
            
            // The BackupSendData item must be a Report_hourly or the cast throws
            // InvalidCastException.
            dataReport = (Zaldetor.Scale.Data.Structure.Report_hourly)itfData;
            SetResetDate(scaleConnect, dataReport.arrResetDate, dataReport.arrResetTime);
            
            // Packet을 해석한다!!!
            // STX 검사...
            if (arrRecvBuffer[0] == 'W')
            {
                nSize = Convert.ToUInt16(BitConverter.ToUInt16(arrRecvBuffer, 7));
                nBcc = Zaldetor.CHECKSUM.GetBccSum(arrRecvBuffer, 2, nRecvCurSize - 4);

                // BCC 검사...
                if ((arrRecvBuffer[nRecvCurSize - 2] & 0xff) == nBcc)
                {
                    // Command (upload)...
                    if (arrRecvBuffer[1] == 'U')
                    {
                        // No.
                        nOffset = 10;
                        uintInnerNo = Convert.ToUInt32(BitConverter.ToUInt32(arrRecvBuffer, nOffset));
                        dataReport.nHour = Convert.ToUInt16(uintInnerNo - 400000000);
                        nOffset += 4;

                        // [2008.11.20][이더넷 전송 오류 문제]
                        if (scaleConnect.GetKind() == Zaldetor.ConnectKind.ETHERNET)
                            ((Zaldetor.Ethernet.Client)scaleConnect).LastUploadNo = dataReport.nNo;
                        else if (scaleConnect.GetKind() == Zaldetor.ConnectKind.SERIAL)
                            ((Zaldetor.Serial.Port)scaleConnect).LastUploadNo = dataReport.nNo;

                        // Count.
                        dataReport.nAmountCount = BitConverter.ToInt32(arrRecvBuffer, nOffset);
                        nOffset += 4;

                        // Weight.
                        dataReport.nAmountWeight = BitConverter.ToInt32(arrRecvBuffer, nOffset);
                        nOffset += 4;

                        // QTY.
                        dataReport.nAmountQty = BitConverter.ToInt32(arrRecvBuffer, nOffset);
                        nOffset += 4;

                        // Amount.
                        dataReport.nAmount = BitConverter.ToInt32(arrRecvBuffer, nOffset);
                        nOffset += 4;

                        // NAK Code & NAK 전송...
                        // 수신패킷 번호가 전송패킷 번호보다 크면 패킷 번호가 엉킨것이다!!! 수신종료 & NAK을 보내야 한다!!!
                        if (dataReport.nNo == 0)
                            nCommState = Zaldetor.UploadState.ETHERNET_STATE_WAIT_FOR_RECV_NONE;
                        else if (dataReport.nNo == 65535)
                            nCommState = Zaldetor.UploadState.ETHERNET_STATE_WAIT_FOR_RECV_ERROR_CODE;
                    }

                    nCommState = Zaldetor.UploadState.ETHERNET_STATE_WAIT_FOR_4U_SEND;
                }
                else
                {
                    nCommState = (int)Zaldetor.UploadState.ETHERNET_STATE_ERROR_BCC;
                    nResult = (int)Zaldetor.UploadState.COMM_STATE_RECV_SUCCESS;
                }
            }
            else
            {
                nCommand = (ushort)Convert.ToUInt16(BitConverter.ToUInt16(arrRecvBuffer, 7));
                if (nCommand == 5)
                    nCommState = (int)((-1) * arrRecvBuffer[14]);
                else
                    nCommState = (int)Zaldetor.UploadState.ETHERNET_STATE_NAK;

                dataReport.nNo = 0;
                nResult = (int)Zaldetor.UploadState.COMM_STATE_RECV_SUCCESS;
            }
            
            return dataReport;
        }

        /// <summary>
        /// Parses the reply to a department or group delete. It expects a frame led by 'G';
        /// CheckRecvPacket accepts 'G' only for work types other than 2000, 2001 and 2002. The
        /// number at offset 10 is read and dropped, and the code at offset 14 is read as an int
        /// into nNo of the Report_delete item from BackupSendData. Unlike the upload row parsers,
        /// it applies no reset stamp.
        /// </summary>
        public Zaldetor.Scale.Data.IData Interprete4Delete(int nLanguage, byte[] btNowBuffer
                                                    , int nNowSize, ref Zaldetor.IConnect scaleConnect
                                                    , ref int nResult, ref int nCommState)
        {
            Zaldetor.Scale.Data.Structure.Report_delete dataReport = null;
            byte nBcc = 0;                              // Bcc.            
            ushort nCommand = 0;                        // 커맨드.            
            int nSize = 0;                              // 패킷 사이즈.
            int nOffset = 0;                            // 포인터.            
            byte[] arrRecvBuffer = null;
            int nWorkData = 0;
            Zaldetor.Scale.Data.IData itfData = null;
            int nRecvCurSize = 0;

            // 검사 작업 진행...
            nResult = CheckRecvPacket(btNowBuffer, nNowSize, ref scaleConnect);

            if (nResult != (int)Zaldetor.UploadState.COMM_STATE_RECV_SUCCESS)
                return dataReport;

            // WorkType에 따른 변수 셋팅...
            if (scaleConnect.GetKind() == Zaldetor.ConnectKind.ETHERNET)
            {
                nRecvCurSize = ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvCurSize;
                arrRecvBuffer = ((Zaldetor.Ethernet.Client)scaleConnect).m_arrRecvBuffer;
                itfData = ((Zaldetor.Ethernet.Client)scaleConnect).BackupSendData.arrData[0];
                nWorkData = ((Zaldetor.Ethernet.Client)scaleConnect).WorkData;
            }
            else if (scaleConnect.GetKind() == Zaldetor.ConnectKind.SERIAL)
            {
                nRecvCurSize = ((Zaldetor.Serial.Port)scaleConnect).m_nRecvCurSize;
                arrRecvBuffer = ((Zaldetor.Serial.Port)scaleConnect).m_arrRecvBuffer;
                itfData = ((Zaldetor.Serial.Port)scaleConnect).BackupSendData.arrData[0];
                nWorkData = ((Zaldetor.Serial.Port)scaleConnect).WorkData;                
            }
            
            dataReport = (Zaldetor.Scale.Data.Structure.Report_delete)itfData;

            // Packet을 해석한다!!!
            // STX 검사...
            if (arrRecvBuffer[0] == 'G')
            {
                nSize = Convert.ToUInt16(BitConverter.ToUInt16(arrRecvBuffer, 7));
                nBcc = Zaldetor.CHECKSUM.GetBccSum(arrRecvBuffer, 2, nRecvCurSize - 4);

                // BCC 검사...
                if ((arrRecvBuffer[nRecvCurSize - 2] & 0xff) == nBcc)
                {
                    // Command (upload)...
                    if (arrRecvBuffer[1] == 'U')
                    {
                        // No.
                        nOffset = 10;                        
                        Convert.ToUInt32(BitConverter.ToUInt32(arrRecvBuffer, nOffset));
                        nOffset += 4;

                        // [2008.11.20][이더넷 전송 오류 문제]
                        if (scaleConnect.GetKind() == Zaldetor.ConnectKind.ETHERNET)
                            ((Zaldetor.Ethernet.Client)scaleConnect).LastUploadNo = dataReport.nNo;
                        else if (scaleConnect.GetKind() == Zaldetor.ConnectKind.SERIAL)
                            ((Zaldetor.Serial.Port)scaleConnect).LastUploadNo = dataReport.nNo;

                        // 삭제할부서코드/그룹코드...
                        dataReport.nNo = Convert.ToInt32(BitConverter.ToInt32(arrRecvBuffer, nOffset));
                        nOffset += 4;

                        // NAK Code & NAK 전송...
                        // 수신패킷 번호가 전송패킷 번호보다 크면 패킷 번호가 엉킨것이다!!! 수신종료 & NAK을 보내야 한다!!!
                        if (dataReport.nNo == 0)
                            nCommState = Zaldetor.UploadState.ETHERNET_STATE_WAIT_FOR_RECV_NONE;
                        else if (dataReport.nNo == 65535)
                            nCommState = Zaldetor.UploadState.ETHERNET_STATE_WAIT_FOR_RECV_ERROR_CODE;
                    }
                    
                    nCommState = Zaldetor.UploadState.ETHERNET_STATE_WAIT_FOR_4U_SEND;
                }
                else
                {
                    nCommState = (int)Zaldetor.UploadState.ETHERNET_STATE_ERROR_BCC;
                    nResult = (int)Zaldetor.UploadState.COMM_STATE_RECV_SUCCESS;
                }
            }
            else
            {
                // Refusals follow the same rule as the upload parsers: command 5 gives the
                // negative of byte 14, other commands the NAK state, and nNo is cleared.
                nCommand = (ushort)Convert.ToUInt16(BitConverter.ToUInt16(arrRecvBuffer, 7));
                if (nCommand == 5)
                    nCommState = (int)((-1) * arrRecvBuffer[14]);
                else
                    nCommState = (int)Zaldetor.UploadState.ETHERNET_STATE_NAK;

                dataReport.nNo = 0;
                nResult = (int)Zaldetor.UploadState.COMM_STATE_RECV_SUCCESS;
            }

            return dataReport;
        }

        // 수신패킷 검사 함수...
        private int CheckRecvPacket(byte[] btRecvBuffer, int nRecvSize, ref Zaldetor.IConnect scaleConnect)
        {
            // Gathers chunks in the connection's receive buffer and reports whether a whole frame
            // is there. It returns 1 when one is, 0 after discarding the buffer, and 8, the
            // starting value, when more bytes are needed or the chunk was empty. The current and
            // expected sizes live on the connection, so a frame split over several calls is joined
            // across them.
            int nResult = 8;
            int nRecvCurSize = 0;
            int nRecvExpectSize = 0;
            int nWorkType = 0;     
            byte[] arrRecvBuffer = null;

            #region 수신한 패킷으로부터 변수 설정...
            if (scaleConnect.GetKind() == Zaldetor.ConnectKind.ETHERNET)
            {
                nRecvCurSize = ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvCurSize;
                nRecvExpectSize = ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvExpectSize;
                nWorkType = ((Zaldetor.Ethernet.Client)scaleConnect).WorkType;
                arrRecvBuffer = ((Zaldetor.Ethernet.Client)scaleConnect).m_arrRecvBuffer;
            }
            else if (scaleConnect.GetKind() == Zaldetor.ConnectKind.SERIAL)
            {
                nRecvCurSize = ((Zaldetor.Serial.Port)scaleConnect).m_nRecvCurSize;
                nRecvExpectSize = ((Zaldetor.Serial.Port)scaleConnect).m_nRecvExpectSize;
                nWorkType = ((Zaldetor.Serial.Port)scaleConnect).WorkType;
                arrRecvBuffer = ((Zaldetor.Serial.Port)scaleConnect).m_arrRecvBuffer;
            }
            #endregion

            // A chunk that cannot be copied discards everything collected so far and returns 0.
            // That happens when the source is null or shorter than nRecvSize, the stored size is
            // negative, or the chunk would run past the end of the receive buffer. With a
            // 1024-byte buffer already holding 1000 bytes, a 30-byte chunk is refused.
            if (nRecvSize > 0 && (btRecvBuffer == null || nRecvSize > btRecvBuffer.Length ||
                                  nRecvCurSize < 0 || nRecvSize > arrRecvBuffer.Length - nRecvCurSize))
            {
                if (scaleConnect.GetKind() == Zaldetor.ConnectKind.ETHERNET)
                {
                    Array.Clear(arrRecvBuffer, 0, arrRecvBuffer.Length);
                    ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvCurSize = 0;
                    ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvExpectSize = 0;
                }
                else if (scaleConnect.GetKind() == Zaldetor.ConnectKind.SERIAL)
                {
                    Array.Clear(arrRecvBuffer, 0, arrRecvBuffer.Length);
                    ((Zaldetor.Serial.Port)scaleConnect).m_nRecvCurSize = 0;
                    ((Zaldetor.Serial.Port)scaleConnect).m_nRecvExpectSize = 0;
                }
                return 0;
            }
                        
            // A frame already in progress gets the chunk appended. Otherwise the chunk starts a
            // new frame in a cleared buffer, so leftover bytes from an earlier frame read as
            // zeros. A chunk size of zero or less returns 8 without touching the connection.
            if (nRecvCurSize > 0 && nRecvSize > 0)
            {
                Array.Copy(btRecvBuffer, 0, arrRecvBuffer, nRecvCurSize, nRecvSize);
                nRecvCurSize += nRecvSize;
            }
            else if (nRecvSize > 0)
            {
                Array.Clear(arrRecvBuffer, 0, arrRecvBuffer.Length);
                Array.Copy(btRecvBuffer, 0, arrRecvBuffer, 0, nRecvSize);
                nRecvCurSize = nRecvSize;
            }
            else
            {
                return nResult;
            }

            // [2008.08.21] : [이더넷 Upload 버그 : 수신데이터 0일때 무한Loop 버그 수정]
            // [2008.10.09] : [NAK 처리]
            if (scaleConnect.GetKind() == Zaldetor.ConnectKind.ETHERNET)
                ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvCurSize = nRecvCurSize;
            else if (scaleConnect.GetKind() == Zaldetor.ConnectKind.SERIAL)
                ((Zaldetor.Serial.Port)scaleConnect).m_nRecvCurSize = nRecvCurSize;

            // The new size has just been stored on the connection. When more than 10 bytes are
            // held and no expected size is known, the header is checked. Work types 2000, 2001 and
            // 2002 accept frames led by 'W' or 'N'; all others accept 'G' or 'N'; any other lead
            // byte discards the buffer and returns 0. Until the 11th byte arrives, the expected
            // size stays 0 and the frame cannot complete.
            if (nRecvExpectSize == 0 && nRecvCurSize > 10)
            {
                bool bIsUploadWork = (nWorkType == 2000 ||
                                      nWorkType == 2001 ||
                                      nWorkType == 2002);

                if (bIsUploadWork)
                {
                    if (arrRecvBuffer[0] != 'W' && arrRecvBuffer[0] != 'N')
                    {
                        if (scaleConnect.GetKind() == Zaldetor.ConnectKind.ETHERNET)
                        {
                            Array.Clear(arrRecvBuffer, 0, arrRecvBuffer.Length);
                            ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvCurSize = 0;
                            ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvExpectSize = 0;
                        }
                        else if (scaleConnect.GetKind() == Zaldetor.ConnectKind.SERIAL)
                        {
                            Array.Clear(arrRecvBuffer, 0, arrRecvBuffer.Length);
                            ((Zaldetor.Serial.Port)scaleConnect).m_nRecvCurSize = 0;
                            ((Zaldetor.Serial.Port)scaleConnect).m_nRecvExpectSize = 0;
                        }
                        return 0;
                    }
                }
                else
                {
                    if (arrRecvBuffer[0] != 'G' && arrRecvBuffer[0] != 'N')
                    {
                        if (scaleConnect.GetKind() == Zaldetor.ConnectKind.ETHERNET)
                        {
                            Array.Clear(arrRecvBuffer, 0, arrRecvBuffer.Length);
                            ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvCurSize = 0;
                            ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvExpectSize = 0;
                        }
                        else if (scaleConnect.GetKind() == Zaldetor.ConnectKind.SERIAL)
                        {
                            Array.Clear(arrRecvBuffer, 0, arrRecvBuffer.Length);
                            ((Zaldetor.Serial.Port)scaleConnect).m_nRecvCurSize = 0;
                            ((Zaldetor.Serial.Port)scaleConnect).m_nRecvExpectSize = 0;
                        }
                        return 0;
                    }
                }

                // Only byte 7 is read as the payload size. The expected total adds the 10 header
                // bytes and 3 separators, so a size byte of 20 means the frame is complete at 33
                // bytes.
                int nSpliterSize = 3;
                ushort nSize = 0;
                nSize = Convert.ToUInt16(arrRecvBuffer[7]);

                // [2008.10.09] : [NAK 처리]
                if (bIsUploadWork && arrRecvBuffer[0] == 'G' && arrRecvBuffer[1] == 'U')
                    nRecvExpectSize = nRecvCurSize;
                else
                    nRecvExpectSize = nSize + 10 + nSpliterSize; // STX, SPLITER, NO, SPLITER, NO, CMD, SPLITER, SIZE, ETX63, BCC 라서 HITATCH_HEADER_SIZE = 10 이다.

                // Once stored, the expected size makes later chunks skip the header check; they
                // are only appended and counted.
                if (scaleConnect.GetKind() == Zaldetor.ConnectKind.ETHERNET)
                    ((Zaldetor.Ethernet.Client)scaleConnect).m_nRecvExpectSize = nRecvExpectSize;
                else if (scaleConnect.GetKind() == Zaldetor.ConnectKind.SERIAL)
                    ((Zaldetor.Serial.Port)scaleConnect).m_nRecvExpectSize = nRecvExpectSize;
            }
            
            // [2008.08.21] : [이더넷 Upload 버그 : 수신데이터 0일때 무한Loop 버그 수정]
            if (nRecvCurSize >= nRecvExpectSize && nRecvExpectSize > 0)
                nResult = 1;

            // A frame is complete once the held size reaches the expected size, with any extra
            // bytes included. On success the buffer and both sizes stay on the connection for the
            // interpreters to read.
            return nResult;
        }

        /// <summary>
        /// Returns the highest item number for the work data, keyed on PMLib.Message constants: 1
        /// for scale, 32 clerk, 99 department and group, 23 hourly, 9 tax. PLU, non-PLU, delete and
        /// any other value give 0, so ChangeStateForUploadAll never ends those on a limit.
        /// </summary>
        private int GetMaxNoLength(int nDataType)
        {
            int nMaxNoLength = 0;

            switch (nDataType)
            {
                case PMLib.Message.UploadScale:
                    nMaxNoLength = 1;
                    break;
                case PMLib.Message.UploadClerk:
                    nMaxNoLength = 32;
                    break;
                case PMLib.Message.UploadDepart:
                    nMaxNoLength = 99;
                    break;
                case PMLib.Message.UploadGroup:
                    nMaxNoLength = 99;
                    break;
                case PMLib.Message.UploadHourly:
                    nMaxNoLength = 23;
                    break;
                case PMLib.Message.UploadTax:
                    nMaxNoLength = 9;
                    break;
                case PMLib.Message.UploadDelete:
                    break;
            }

            return nMaxNoLength;
        }

        /// <summary>
        /// Every report row carries the scale's reset date and time (the reply to 100000010, kept
        /// on the connection), which tells the rows of one report period from those of another.
        /// </summary>
        private void SetResetDate(Zaldetor.IConnect scaleConnect, byte[] arrResetDate, byte[] arrResetTime)
        {
            // arrResetData must hold at least 6 bytes and both targets at least 3. Any connection
            // that is not Ethernet is cast to Serial.Port, so a connection of another kind throws
            // InvalidCastException.
            byte[] arrResetData = scaleConnect.GetKind() == Zaldetor.ConnectKind.ETHERNET
                                ? ((Zaldetor.Ethernet.Client)scaleConnect).arrResetData : ((Zaldetor.Serial.Port)scaleConnect).arrResetData;
            Buffer.BlockCopy(arrResetData, 0, arrResetDate, 0, 3);
            Buffer.BlockCopy(arrResetData, 3, arrResetTime, 0, 3);
        }

        // 배열이 비어있는지 검산
        private bool IsEmptyArray(byte[] arr)
        {
            // Only the first byte is tested: a buffer whose first byte is 0 counts as empty
            // whatever follows. A null or zero-length array throws.
            if (arr[0] == 0)
                return true;

            return false;
        }
    }
}
