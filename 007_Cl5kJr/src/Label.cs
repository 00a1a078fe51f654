/*
 * 5000JR 계열 라벨전송 프로토콜을 처리하는 Class
*/

using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using CL_Works_Pro_LabelEditor;

namespace Cl5kJr
{
    /// <summary>
    /// Builds and parses the frames that download a label form and its images to a scale over
    /// Ethernet or serial. Make4Download turns the label file into a fixed record and cuts it into
    /// 256-byte 'WA' frames, then streams image bytes from the same file in 'WJ' frames.
    /// Interprete4Download reads each reply and advances nSendSection and nSentCountInSection on
    /// the LabelInfo kept by the device object, so builds and replies must alternate, one frame per
    /// reply. Frames are assembled in the shared m_btDownloadTemp buffer, and m_nOffset is the
    /// write position while the record is serialized.
    /// </summary>
    public class Label
    {
        // 최대 라벨개수 3072byte = 256(단위전송크기) * 12(256 * 12 = 3072)
        private const int DF_LABEL_INFO_DATA_SIZE = 3072;
        // 최대 이미지개수
        private const int DF_MAX_IMAGE_COUNT = 5;

        //사용자 레벨
        private int UserLevel;

        //라벨 데이터 작성 위치
        private int m_nOffset;

        //전송할 데이터 임시저장
        byte[] m_btDownloadTemp = new byte[4 * 1024];
        
        public Label(int nUserLevel)
        {
            UserLevel = nUserLevel;
        }

        /// <summary>
        /// Entry point for building the next outgoing frame. The work type comes from the device
        /// behind clientInfo. Only type 1000 (download) produces bytes; every other type returns
        /// null and leaves nResult as the caller passed it.
        /// </summary>
        public byte[] MakePacket(int nLanguage, Zaldetor.IConnect clientInfo, Zaldetor.Scale.Data.IData sendData, ref int nResult)
        {
            byte[] arrSend = null;
            int nTypeNumber = 0;

            // The connection object is also the ScaleDevice, so it is cast through its concrete
            // Ethernet or serial class to reach WorkType. Any other kind leaves nTypeNumber at 0,
            // which falls through the switch.
            if (clientInfo.GetKind() == Zaldetor.Connect.Kind.ETHERNET)
            {
                nTypeNumber = ((Zaldetor.ScaleDevice)((Zaldetor.Ethernet.Client)clientInfo)).WorkType;
                
            }
            else if (clientInfo.GetKind() == Zaldetor.Connect.Kind.SERIAL)
            {
                nTypeNumber = ((Zaldetor.ScaleDevice)((Zaldetor.Serial.Port)clientInfo)).WorkType;
            }

            switch (nTypeNumber)
            {
                case 1000: //다운로드 관련 명령어
                    arrSend = Make4Download(nLanguage, sendData, ref clientInfo, ref nResult);
                    break;
            }

            return arrSend;
        }

        /// <summary>
        /// Counterpart of MakePacket for replies. The same WorkType dispatch sends type 1000 to
        /// Interprete4Download; any other type returns null with nResult and nCommState as the
        /// caller passed them.
        /// </summary>
        public Zaldetor.Scale.Data.IData RecvPacket(int nLanguage, byte[] btRecvBuffer, int nRecvSize, ref Zaldetor.IConnect scaleConnect, ref int nResult, ref int nCommState)
        {
            Zaldetor.Scale.Data.IData recvData = null;            
            int nTypeNumber = 0;

            if (scaleConnect.GetKind() == Zaldetor.Connect.Kind.ETHERNET)
            {
                nTypeNumber = ((Zaldetor.ScaleDevice)((Zaldetor.Ethernet.Client)scaleConnect)).WorkType;
            }
            else if (scaleConnect.GetKind() == Zaldetor.Connect.Kind.SERIAL)
            {
                nTypeNumber = ((Zaldetor.ScaleDevice)((Zaldetor.Serial.Port)scaleConnect)).WorkType;
            }
           
            switch (nTypeNumber)
            {                
                case 1000: //다운로드 관련 명령어
                    recvData = Interprete4Download(nLanguage, btRecvBuffer, nRecvSize, ref scaleConnect, ref nResult, ref nCommState);
                    break;
            }

            return recvData;
        }

        /// <summary>
        /// Produces one frame per call, driven by the LabelInfo stored on the device. nResult is 1
        /// on success. It is -1003 when the label file does not exist, and then null is returned.
        /// It is -1007 when some string items have no slot in the field table; in that case the
        /// frame is still built and returned.
        /// </summary>
        public byte[] Make4Download(int nLanguage, Zaldetor.Scale.Data.IData sendData, ref Zaldetor.IConnect clientInfo, ref int nResult)
        {
            byte[] arrSend = null;

            // A fresh dictionary on every call lets LoadFieldMatching use Add without meeting keys
            // from an earlier call.
            Dictionary<int, int> dicFieldMatchList = new Dictionary<int, int>();

            LabelForm clLabelForm = new LabelForm();
            int nPacketSize = 0;

            // Stays SELFA8PLUS if the connection is neither Ethernet nor serial. CheckItemUseOrNot
            // counts mismatches only for PROTOCOL_VERSION_5000J, so with this value no item is
            // reported.
            Zaldetor.PROTOCOL_TYPE ProtocolType = Zaldetor.PROTOCOL_TYPE.SELFA8PLUS;
            int nFieldMissMatch = 0;

            nResult = 1;
            Zaldetor.Scale.Data.Structure.Label_info labelInfo = null;

            if (clientInfo.GetKind() == Zaldetor.Connect.Kind.ETHERNET)
            {
                ((Zaldetor.ScaleDevice)((Zaldetor.Ethernet.Client)clientInfo)).ScaleInfo.GetVersion();

                // The protocol type is read here only to decide whether CheckItemUseOrNot reports
                // unmatched string items.
                ProtocolType = ((Zaldetor.ScaleDevice)((Zaldetor.Ethernet.Client)clientInfo)).ProtocolType;

                //아직 전송하지 않음. 
                if (((Zaldetor.ScaleDevice)((Zaldetor.Ethernet.Client)clientInfo)).LabelInfo == null)
                {
                    // A null LabelInfo on the device marks the start of a download. The caller's
                    // sendData is adopted as the shared state, so later calls and
                    // Interprete4Download work on that same object rather than on whatever
                    // sendData they are given.
                    labelInfo = (Zaldetor.Scale.Data.Structure.Label_info)sendData;
                    // Section 2 sends the label record, 4 sends images and 0 means finished.
                    // Interprete4Download moves the state between these values as replies arrive.
                    labelInfo.nSendSection = 2;
                    ((Zaldetor.ScaleDevice)((Zaldetor.Ethernet.Client)clientInfo)).LabelInfo = labelInfo;

                }
                else
                {
                    labelInfo = ((Zaldetor.ScaleDevice)((Zaldetor.Ethernet.Client)clientInfo)).LabelInfo;
                }
            }
            else if (clientInfo.GetKind() == Zaldetor.Connect.Kind.SERIAL)
            {
                ((Zaldetor.ScaleDevice)((Zaldetor.Serial.Port)clientInfo)).ScaleInfo.GetVersion();

                ProtocolType = ((Zaldetor.ScaleDevice)((Zaldetor.Serial.Port)clientInfo)).ProtocolType;

                //아직 전송하지 않음. 
                if (((Zaldetor.ScaleDevice)((Zaldetor.Serial.Port)clientInfo)).LabelInfo == null)
                {
                    labelInfo = (Zaldetor.Scale.Data.Structure.Label_info)sendData;
                    labelInfo.nSendSection = 2;
                    ((Zaldetor.ScaleDevice)((Zaldetor.Serial.Port)clientInfo)).LabelInfo = labelInfo;

                }
                else
                {
                    labelInfo = ((Zaldetor.ScaleDevice)((Zaldetor.Serial.Port)clientInfo)).LabelInfo;
                }
            }
            
            // Any section other than 2 or 4, such as 0 after completion, builds nothing and leaves
            // nPacketSize at 0, so an empty array is returned.
            switch (labelInfo.nSendSection)
            {
                case 2: //라벨 정보 전송
                    // Runs on every section-2 call, not just the first. The header fields are read
                    // from the file again for each chunk, and arrBitmapInfo is rebuilt whenever
                    // the header lists images.
                    nResult = SetLabelInfo(labelInfo.strName, labelInfo, nLanguage);
                    
                    if (nResult != 1)
                    {
                        // Returns null with nResult -1003 when the path names a file that does not
                        // exist. The stored LabelInfo stays in section 2.
                        return arrSend;
                    }
                    // The form is loaded and converted only before the first chunk of the section.
                    // Later chunks reuse the LabelForm cached in labelInfo.clLabelForm.
                    if (labelInfo.nSentCountInSection == 0)
                    {
                        // 라벨 정보 읽어오기
                               
                        clLabelForm.LoadLabelFile(labelInfo.strName);
                        labelInfo.clLabelForm = clLabelForm;
                                                
                        //데이터구조가 다름. 그리고 5000J IF Version이 다 틀림
                        LoadFieldMatching(dicFieldMatchList);
                        // Fills clLabel_Info_5000J from the form items, using the field table just
                        // loaded to map string items to arrStrField slots.
                        MakeLabelDataFor5000JR(clLabelForm, labelInfo, dicFieldMatchList);
                        // Counts the string items the table cannot place. MakeLabelDataFor5000JR
                        // has already skipped them, so -1007 tells the caller that part of the
                        // form is not sent while the download goes on.
                        nFieldMissMatch = CheckItemUseOrNot(ProtocolType, clLabelForm, dicFieldMatchList);
                        if (nFieldMissMatch > 0)
                        {
                            nResult = -1007;
                        }

                        if (clientInfo.GetKind() == Zaldetor.Connect.Kind.ETHERNET)
                        {
                            ((Zaldetor.ScaleDevice)((Zaldetor.Ethernet.Client)clientInfo)).LabelInfo.clLabelForm = clLabelForm;
                        }
                        else if (clientInfo.GetKind() == Zaldetor.Connect.Kind.SERIAL)
                        {
                            ((Zaldetor.ScaleDevice)((Zaldetor.Serial.Port)clientInfo)).LabelInfo.clLabelForm = clLabelForm;
                        }
                    }
                    // Both the first and the later chunks take the form from labelInfo, so every
                    // chunk of the section is cut from the same loaded form.
                    clLabelForm = (LabelForm)labelInfo.clLabelForm;
                    
                    // Returns the frame length written into m_btDownloadTemp, or 0 once every byte
                    // of the serialized record has been sent.
                    nPacketSize = GetDownData5000JR_Label(clLabelForm, labelInfo, nLanguage, clientInfo);

                    break;
                case 4: //이미지 전송
                    // The image section relies on the form cached during section 2. Only
                    // Interprete4Download sets section 4, after the label chunks have been
                    // acknowledged.
                    clLabelForm = (LabelForm)labelInfo.clLabelForm;

                    nPacketSize = GetDownData5000JR_Image(clLabelForm, labelInfo, nLanguage, clientInfo);

                    break;
            }

            if (arrSend == null)
            {
                // arrSend is non-null only on the early return above, so here it is sized to the
                // frame. A size of 0 gives an empty array rather than null.
                arrSend = new byte[nPacketSize];
            }

            // m_btDownloadTemp is overwritten by every build, so the bytes are copied out. The
            // returned array stays unchanged when the next frame is made.
            Buffer.BlockCopy(m_btDownloadTemp, 0, arrSend, 0, nPacketSize);

            return arrSend;
        }

        /// <summary>
        /// 라벨 다운로드 응답 전문 해석
        /// </summary>
        /// <param name="nLanguage">언어 타입</param>
        /// <param name="btNowBuffer">수신 데이터</param>
        /// <param name="nNowSize">수신 데이터 크기</param>
        /// <param name="scaleConnect">클라이언트</param>
        /// <param name="nResult">처리 결과</param>
        /// <returns>리턴 파라미터</returns>
        public Zaldetor.Scale.Data.IData Interprete4Download(int nLanguage, byte[] btNowBuffer, int nNowSize, ref Zaldetor.IConnect scaleConnect, ref int nResult, ref int nCommState)
        {
            //데이터 파싱
            Zaldetor.Scale.Data.Structure.Label_info recvData = new Zaldetor.Scale.Data.Structure.Label_info();
            
            // Parses one reply. Bytes are first gathered by CheckRecvPacket, and parsing starts
            // only once a whole frame is buffered. nResult 6 with nCommState 6 means another frame
            // must be sent. nResult 1 means the step has ended, finished or failed as nCommState
            // shows. Other nResult values come from CheckRecvPacket and mean wait or discard.
            byte btSum;

            int nSentLabelSize = 0; //기본 라벨 정보/이미지 정보
            // Each chunk carries at most 256 payload bytes, the same size GetDownData5000JR_Label
            // and GetDownData5000JR_Image use when cutting the data.
            int nOnePacketSize = 256;
            
            // Nothing received: nCommState becomes -97 and an empty Label_info is returned;
            // nResult keeps whatever the caller passed.
            if ((btNowBuffer == null) || (nNowSize == 0))
            {
                nCommState = -97;
                return recvData;
            }

            //(VERIFICATION) 수신 데이터 유효성 검사
            nResult = CheckRecvPacket(btNowBuffer, nNowSize, ref scaleConnect);

            // CheckRecvPacket returns 8 while a frame is still incomplete and 0 after throwing bad
            // data away. Both cases return the empty recvData without touching the download state.
            if (nResult != 1)
            {
                return recvData;
            }

            byte[] arrRecvBuffer = null;
            int nRecvCurSize = 0;

            // Parsing reads the device's assembled buffer and length, not btNowBuffer, because one
            // frame may arrive over several calls.
            if (scaleConnect.GetKind() == Zaldetor.Connect.Kind.ETHERNET)
            {
                nRecvCurSize = ((Zaldetor.ScaleDevice)((Zaldetor.Ethernet.Client)scaleConnect)).m_nRecvCurSize;
                arrRecvBuffer = ((Zaldetor.ScaleDevice)((Zaldetor.Ethernet.Client)scaleConnect)).m_arrRecvBuffer;
            }
            else if (scaleConnect.GetKind() == Zaldetor.Connect.Kind.SERIAL)
            {
                nRecvCurSize = ((Zaldetor.ScaleDevice)((Zaldetor.Serial.Port)scaleConnect)).m_nRecvCurSize;
                arrRecvBuffer = ((Zaldetor.ScaleDevice)((Zaldetor.Serial.Port)scaleConnect)).m_arrRecvBuffer;
            }

            Zaldetor.Scale.Data.Structure.Label_info labelInfo = null;

            //GA, GJ
            if ((arrRecvBuffer[0] == 'G' && arrRecvBuffer[1] == 'A') || (arrRecvBuffer[0] == 'G' && arrRecvBuffer[1] == 'J'))
            {
                //(CHECK SUM) BCC 연산
                btSum = Zaldetor.CHECKSUM.GetBccSum(arrRecvBuffer, 2, nRecvCurSize - 4);

                //(CHECK SUM) BCC 비교 후 불일치시 에러 메시지 처리 합니다.
                if ((arrRecvBuffer[nRecvCurSize - 2] & 0xFF) == btSum)
                {
                    // DS1+	GA00000A,00118:1430:092F:3B
                    // DS1+	GJ00002,00115:0000:0000:16

                    // 무게(전송실패)
                    // DS1+	SJ00000,00023:0000BCC:10

                    // DS1+	GA00000A,00024:1430:092F:03
                    
                    //(SET DATA) 수신 데이터 유효성 검사 성공시 파싱
                    nCommState = 1;

                    // The reply layout mirrors the sent frame: STX and command at bytes 0–1, NO at
                    // 2–5, ',' at 6, a 2-byte length at 7–8 and ':' at 9. The ID follows at 10 and
                    // the offset at 12, both little-endian.
                    recvData.nNo = BitConverter.ToUInt16(arrRecvBuffer, 10);
                    recvData.nDataOffset = BitConverter.ToUInt16(arrRecvBuffer, 12);

                    // The state object read here is the one Make4Download stored on the device
                    // with the first frame. Its nSendSection decides how this reply advances the
                    // download.
                    if (scaleConnect.GetKind() == Zaldetor.Connect.Kind.ETHERNET)
                    {
                        labelInfo = ((Zaldetor.ScaleDevice)((Zaldetor.Ethernet.Client)scaleConnect)).LabelInfo;
                    }
                    else if (scaleConnect.GetKind() == Zaldetor.Connect.Kind.SERIAL)
                    {
                        labelInfo = ((Zaldetor.ScaleDevice)((Zaldetor.Serial.Port)scaleConnect)).LabelInfo;
                    }

                    // Each acknowledged reply advances the counter of the section being sent. The
                    // next Make4Download call uses that counter to pick its chunk.
                    switch (labelInfo.nSendSection)
                    {
                        case 2:
                            labelInfo.nSentCountInSection++;
                            nSentLabelSize = labelInfo.nSentCountInSection * nOnePacketSize;
                            // Example: after the 12th acknowledgement, 12 × 256 = 3072 reaches
                            // DF_LABEL_INFO_DATA_SIZE, so the label record counts as fully sent
                            // regardless of its serialized length.
                            if (nSentLabelSize >= DF_LABEL_INFO_DATA_SIZE)
                            {
                                // If the header listed no images, the download ends here with
                                // section 0 and nResult 1, and nCommState is left at 1.
                                if ((labelInfo.arrBitmapInfo == null) || (labelInfo.arrBitmapInfo.Length == 0))
                                {
                                    labelInfo.nSendSection = 0;
                                    labelInfo.nSentCountInSection = 0;
                                    nResult = 1;

                                    break;
                                }

                                // Otherwise the state switches to images, starting at entry 0 of
                                // arrBitmapInfo with a fresh chunk counter.
                                labelInfo.nSendSection = 4;
                                labelInfo.nSentImageNum = 0;
                                labelInfo.nSentCountInSection = 0;
                            }

                            // 6 in both outputs asks the caller to build and send the next frame.
                            nResult = 6;
                            nCommState = 6;
                            break;
                        // Image section: each reply acknowledges one piece of the image at
                        // nSentImageNum.
                        case 4:
                            labelInfo.nSentCountInSection++;
                            // The image bytes sent so far: chunk count × 256 less the 4 bytes of
                            // width and height in the first chunk.
                            nSentLabelSize = labelInfo.nSentCountInSection * nOnePacketSize - 4;
                            // An image is finished once that reaches its size, and the next image
                            // index is then selected; the download ends after the last image.
                            if (nSentLabelSize >= labelInfo.arrBitmapInfo[labelInfo.nSentImageNum].nImageSize)
                            {
                                // Worked example for a 600-byte image: acknowledgements 1, 2 and 3
                                // give 252, 508 and 764 bytes sent, so the third moves on to the
                                // next image.
                                labelInfo.nSentImageNum++;
                                labelInfo.nSentCountInSection = 0;
                                // After the last image the section becomes 0 and nResult 1.
                                // nSentCountInSection is already 0 from the line above.
                                if (labelInfo.arrBitmapInfo.Length <= labelInfo.nSentImageNum)
                                {
                                    labelInfo.nSendSection = 0;
                                    nResult = 1;

                                    break;
                                }

                                // The next image starts at count 0, so its first frame again
                                // carries the width and height.
                                nResult = 6;
                                nCommState = 6;
                                break;
                            }

                            // The image is not finished yet; the next frame continues from the new
                            // count.
                            nResult = 6;
                            nCommState = 6;
                            break;
                        // Section 5 is closed the same way as a finished download. No assignment
                        // in this class sets it.
                        case 5:
                            labelInfo.nSendSection = 0;
                            labelInfo.nSentCountInSection = 0;

                            nResult = 1;

                            break;
                    }
                }
                else
                {
                    //(ERROR MSG) 검증 실패 메시지
                    nCommState = -254;
                    // A BCC mismatch ends the step. nCommState -254 marks the failure, and nResult
                    // 1 stops the caller from waiting for more bytes.
                    recvData.nNo = 0;
                    nResult = 1;
                }
            }
            else//"DS1+	SJ00000,00010:42:CA"
            {// 명령어 이상시
                // Any reply other than GA or GJ is handled as an error frame. Its length field at
                // byte 7 decides whether byte 14, the first byte after ID and offset, holds a
                // device error code.
                ushort command = 0;
                command = BitConverter.ToUInt16(arrRecvBuffer, 7);

                int nDSErrorCode = 0;
                // Only a 5-byte body carries the code; any other length reports -84.
                if (command == 5)
                {
                    nDSErrorCode = arrRecvBuffer[14];
                }
                else
                {
                    nDSErrorCode = -84;
                }

                // Device codes 153, 149 and 254 (0xFE) map to -89, -95 and -254. Any other code,
                // and -84, is passed through unchanged as nCommState.
                switch (nDSErrorCode)
                {
                    case 153:
                        nCommState = -89;
                        break;
                    case 149:
                        nCommState = -95;
                        break;
                    case 254://FE
                        nCommState = -254;
                        break;
                    default:
                        nCommState = nDSErrorCode;
                        break;
                }

                // Error replies also end the step with nResult 1 and nNo 0, leaving the LabelInfo
                // counters where they were.
                recvData.nNo = 0;
                nResult = 1;
            }

            return recvData;
        }

        

        /// <summary>
        /// Appends a received piece to the device's receive buffer and decides whether a whole
        /// frame is present. Returns 1 when m_nRecvCurSize has reached m_nRecvExpectSize, 8 when
        /// more bytes are needed or nothing arrived, and 0 after discarding the buffer. The
        /// expected size is fixed from the first state holding more than 10 bytes and stays on the
        /// device until a reset.
        /// </summary>
        private int CheckRecvPacket(byte[] btRecvBuffer, int nRecvSize, ref Zaldetor.IConnect scaleConnect)
        {
            // 8 is the 'not complete yet' result, returned whenever no branch below decides
            // otherwise.
            int nResult = 8;
            
            int nRecvCurSize = 0;
            int nRecvExpectedSize = 0;
            int nWorkType = 0;
            byte[] arrRecvBuffer = null;
            
            if (scaleConnect.GetKind() == Zaldetor.Connect.Kind.ETHERNET)
            {
                nRecvCurSize = ((Zaldetor.ScaleDevice)((Zaldetor.Ethernet.Client)scaleConnect)).m_nRecvCurSize;
                nRecvExpectedSize = ((Zaldetor.ScaleDevice)((Zaldetor.Ethernet.Client)scaleConnect)).m_nRecvExpectSize;
                nWorkType = ((Zaldetor.ScaleDevice)((Zaldetor.Ethernet.Client)scaleConnect)).WorkType;
                arrRecvBuffer = ((Zaldetor.ScaleDevice)((Zaldetor.Ethernet.Client)scaleConnect)).m_arrRecvBuffer;
            }
            else if (scaleConnect.GetKind() == Zaldetor.Connect.Kind.SERIAL)
            {
                nRecvCurSize = ((Zaldetor.ScaleDevice)((Zaldetor.Serial.Port)scaleConnect)).m_nRecvCurSize;
                nRecvExpectedSize = ((Zaldetor.ScaleDevice)((Zaldetor.Serial.Port)scaleConnect)).m_nRecvExpectSize;
                nWorkType = ((Zaldetor.ScaleDevice)((Zaldetor.Serial.Port)scaleConnect)).WorkType;
                arrRecvBuffer = ((Zaldetor.ScaleDevice)((Zaldetor.Serial.Port)scaleConnect)).m_arrRecvBuffer;
            }

            //수신 버퍼 크기를 넘는 데이터는 버리고 수신 상태를 초기화한다.
            if (nRecvSize > 0 && (nRecvSize > btRecvBuffer.Length || nRecvCurSize < 0 || nRecvSize > arrRecvBuffer.Length - nRecvCurSize))
            {
                // A piece that is larger than its own array or would not fit behind the bytes
                // already held clears the buffer. A negative fill level does the same, and both
                // counters are zeroed so the next piece starts a new frame.
                Array.Clear(arrRecvBuffer, 0, arrRecvBuffer.Length);
                if (scaleConnect.GetKind() == Zaldetor.Connect.Kind.ETHERNET)
                {
                    ((Zaldetor.ScaleDevice)((Zaldetor.Ethernet.Client)scaleConnect)).m_nRecvCurSize = 0;
                    ((Zaldetor.ScaleDevice)((Zaldetor.Ethernet.Client)scaleConnect)).m_nRecvExpectSize = 0;
                }
                else if (scaleConnect.GetKind() == Zaldetor.Connect.Kind.SERIAL)
                {
                    ((Zaldetor.ScaleDevice)((Zaldetor.Serial.Port)scaleConnect)).m_nRecvCurSize = 0;
                    ((Zaldetor.ScaleDevice)((Zaldetor.Serial.Port)scaleConnect)).m_nRecvExpectSize = 0;
                }
                return 0;
            }

            //(1)버퍼에 데이터 저장
            if (nRecvCurSize > 0 && nRecvSize > 0)
            {
                // Continuing frame: the piece goes after the bytes already held.
                Array.Copy(btRecvBuffer, 0, arrRecvBuffer, nRecvCurSize, nRecvSize);
                nRecvCurSize += nRecvSize;
            }
            else if (nRecvSize > 0)
            {
                // First piece of a frame: the buffer is cleared before copying so that no bytes of
                // an older frame remain past the new data.
                Array.Clear(arrRecvBuffer, 0, arrRecvBuffer.Length);
                Array.Copy(btRecvBuffer, 0, arrRecvBuffer, 0, nRecvSize);
                nRecvCurSize = nRecvSize;
            }
            else
            {
                // A size of zero or less changes nothing and reports 8.
                return nResult;
            }
            
            // The new fill level is stored on the device at once, so the next call appends after
            // it even if this frame is still incomplete.
            if (scaleConnect.GetKind() == Zaldetor.Connect.Kind.ETHERNET)
            {
                ((Zaldetor.ScaleDevice)((Zaldetor.Ethernet.Client)scaleConnect)).m_nRecvCurSize = nRecvCurSize;
            }
            else if (scaleConnect.GetKind() == Zaldetor.Connect.Kind.SERIAL)
            {
                ((Zaldetor.ScaleDevice)((Zaldetor.Serial.Port)scaleConnect)).m_nRecvCurSize = nRecvCurSize;
            }

            //처음 받았을 때
            if (nRecvExpectedSize == 0 && nRecvCurSize > 10)
            {
                //(VERIFICATION) 수신 데이터 유효성 검사 - STX
                if (nWorkType == 2000
                    || nWorkType == 2001
                    || nWorkType == 2002)
                {
                    // For work types 2000–2002 a frame must begin with 'W' or 'N'. Anything else
                    // empties the buffer, resets the counters and returns 0.
                    if (
                        arrRecvBuffer[0] != 'W'
                        && arrRecvBuffer[0] != 'N'
                        )
                    {
                        if (scaleConnect.GetKind() == Zaldetor.Connect.Kind.ETHERNET)
                        {
                            //전송한 데이터중 이상데이터가 들어있다. 그런경우 Clear하고 다 지운다.
                            Array.Clear(arrRecvBuffer, 0, arrRecvBuffer.Length);
                            ((Zaldetor.ScaleDevice)((Zaldetor.Ethernet.Client)scaleConnect)).m_nRecvCurSize = 0;
                            ((Zaldetor.ScaleDevice)((Zaldetor.Ethernet.Client)scaleConnect)).m_nRecvExpectSize = 0;
                        }
                        else if (scaleConnect.GetKind() == Zaldetor.Connect.Kind.SERIAL)
                        {
                            //전송한 데이터중 이상데이터가 들어있다. 그런경우 Clear하고 다 지운다.
                            Array.Clear(arrRecvBuffer, 0, arrRecvBuffer.Length);
                            ((Zaldetor.ScaleDevice)((Zaldetor.Serial.Port)scaleConnect)).m_nRecvCurSize = 0;
                            ((Zaldetor.ScaleDevice)((Zaldetor.Serial.Port)scaleConnect)).m_nRecvExpectSize = 0;
                        }
                        return 0;
                    }
                }

                // The tail after the body is ':' + BCC + CR, three bytes.
                int nTailLength = 3;
                ushort ushtLen = 0;

                // Only the byte at index 7 is read, which is the low byte of the little-endian
                // length field.
                ushtLen = Convert.ToUInt16(arrRecvBuffer[7]);               

                if ((nWorkType == 2000 
                    || nWorkType == 2001
                    || nWorkType == 2002)
                    && arrRecvBuffer[0] == 'W'
                    && arrRecvBuffer[1] == 'A')
                {
                    // For a 'WA' frame under work types 2000–2002, a length byte over 260 caps the
                    // expectation at 260. Otherwise the frame is taken as complete at its current
                    // size.
                    if (ushtLen > 260)
                    {
                        nRecvExpectedSize = 260;
                    }
                    else
                    {
                        nRecvExpectedSize = nRecvCurSize;
                    }
                }
                else
                {
                    // Otherwise the size is body length + 10 header bytes + 3 tail bytes. For
                    // example, a body of 20 gives 33.
                    nRecvExpectedSize = ushtLen + 10 + nTailLength;
                }

                if (scaleConnect.GetKind() == Zaldetor.Connect.Kind.ETHERNET)
                {
                    ((Zaldetor.ScaleDevice)((Zaldetor.Ethernet.Client)scaleConnect)).m_nRecvExpectSize = nRecvExpectedSize;
                }
                else if (scaleConnect.GetKind() == Zaldetor.Connect.Kind.SERIAL)
                {
                    ((Zaldetor.ScaleDevice)((Zaldetor.Serial.Port)scaleConnect)).m_nRecvExpectSize = nRecvExpectedSize;
                }
            }

            // The frame is complete once the held bytes reach the expected size. An expected size
            // of 0 keeps returning 8; this is the case while 10 or fewer bytes have arrived.
            if (nRecvCurSize >= nRecvExpectedSize && nRecvExpectedSize > 0)
            {
                nResult = 1;
            }

            return nResult;
        }

        /// <summary>
        /// Copies each item of the loaded form into the fixed arrays of clLabel_Info_5000J. String
        /// items go to arrStrField at the slot the field table assigns. Barcodes go to arrBarField
        /// by FieldType, plus a text slot at 75 + index. Boxes and lines fill arrLineField in order
        /// of appearance, and images fill arrBmpField by ID. Slots that no item fills keep their
        /// earlier values, and every path returns 0.
        /// </summary>
        private int MakeLabelDataFor5000JR(LabelForm clLabelForm, Zaldetor.Scale.Data.Structure.Label_info labelInfo, Dictionary<int, int> dicFieldMatchList)
        {
            int nResult = 0;

            int nStrIndex = 0;
            int nBarIndex = 0;
            int nBarCount = 0;
            int nBarStrIndex = 0;
            int nLineRectIndex = 0;
            int nLineIndex = 0;
            int nBmpIndex = 0;
            int nImageID = 0;
            int nTemp = 0;
            int nValCount = 0;

            int nTableIndex = -1;
            Define.FieldType FieldValueType = Define.FieldType.String;

            // The header name, width and height go into the structure. AddDataToArry serializes
            // width, height and name from the LabelForm header instead.
            labelInfo.clLabel_Info_5000J.cName = clLabelForm.m_clLabelHeader.name; //라벨폼명
            labelInfo.clLabel_Info_5000J.nWidth = clLabelForm.m_clLabelHeader.width;
            labelInfo.clLabel_Info_5000J.nHeight = clLabelForm.m_clLabelHeader.height;

            nValCount = clLabelForm.m_clLabelHeader.itemCount;

            // Walks items 0 to itemCount − 1 of m_shapes.m_arrList, casting each one to Ele to
            // read its kind before the kind-specific cast.
            for (int i = 0; i < nValCount; i++)
            {
                //아이템 구분
                FieldValueType = ((Ele)clLabelForm.m_shapes.m_arrList[i]).fieldType;
                switch (FieldValueType)
                {
                    case Define.FieldType.String: //문자열/
                        nTableIndex = ((PropertyString)((CPRString)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).FieldType;
                        // The item's FieldType is a table index, and the dictionary maps it to an
                        // arrStrField slot. A key that is absent, or a slot at or below −1, skips
                        // the item.
                        if (!dicFieldMatchList.TryGetValue(nTableIndex, out nTemp))
                        {
                            nTemp = -1;
                        }

                        if (nTemp <= -1)
                        {
                            continue;
                        }

                        nStrIndex = nTemp;

                        labelInfo.clLabel_Info_5000J.arrStrField[nStrIndex].sx = ((PropertyString)((CPRString)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).Left; 
                        labelInfo.clLabel_Info_5000J.arrStrField[nStrIndex].sy = ((PropertyString)((CPRString)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).Top;
                        // Both font IDs are set from the same SingleFontID.
                        labelInfo.clLabel_Info_5000J.arrStrField[nStrIndex].Id1 = ((PropertyString)((CPRString)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).SingleFontID;
                        labelInfo.clLabel_Info_5000J.arrStrField[nStrIndex].Id2 = ((PropertyString)((CPRString)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).SingleFontID;
                        labelInfo.clLabel_Info_5000J.arrStrField[nStrIndex].nStrWidth = ((PropertyString)((CPRString)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).Width;
                        labelInfo.clLabel_Info_5000J.arrStrField[nStrIndex].nStrHeight = ((PropertyString)((CPRString)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).Height;
                        labelInfo.clLabel_Info_5000J.arrStrField[nStrIndex].nStrRot = ((PropertyString)((CPRString)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).Rotation;
                        labelInfo.clLabel_Info_5000J.arrStrField[nStrIndex].nChRot = ((PropertyString)((CPRString)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).TextRotation;
                        labelInfo.clLabel_Info_5000J.arrStrField[nStrIndex].nLineSp = ((PropertyString)((CPRString)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).LineSpacing;
                        labelInfo.clLabel_Info_5000J.arrStrField[nStrIndex].nJustification = ((PropertyString)((CPRString)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).AlignHorizontal;
                        labelInfo.clLabel_Info_5000J.arrStrField[nStrIndex].DoubleStrikeout = ((PropertyString)((CPRString)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).DoubleStrikeout;
                        labelInfo.clLabel_Info_5000J.arrStrField[nStrIndex].nInterChsp = ((PropertyString)((CPRString)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).Interspacing;
                        // nTypeFace is a bit set: underline 0x1, strikeout 0x2, double strikeout
                        // 0x4, outline 0x8, italic 0x10, shadow 0x20, bold 0x40 and reverse 0x80.
                        // Example: Italic and Bold both equal to 1 give 0x10 | 0x40 = 0x50.
                        labelInfo.clLabel_Info_5000J.arrStrField[nStrIndex].nTypeFace = 0;
                        labelInfo.clLabel_Info_5000J.arrStrField[nStrIndex].nTypeFace |= (byte)(((PropertyString)((CPRString)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).Italic == 1 ? 0x10 : 0);
                        labelInfo.clLabel_Info_5000J.arrStrField[nStrIndex].nTypeFace |= (byte)(((PropertyString)((CPRString)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).Outline == 1 ? 0x8 : 0);
                        labelInfo.clLabel_Info_5000J.arrStrField[nStrIndex].nTypeFace |= (byte)(((PropertyString)((CPRString)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).UnderLine == 1 ? 0x1 : 0);
                        labelInfo.clLabel_Info_5000J.arrStrField[nStrIndex].nTypeFace |= (byte)(((PropertyString)((CPRString)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).Strikeout == 1 ? 0x2 : 0);
                        labelInfo.clLabel_Info_5000J.arrStrField[nStrIndex].nTypeFace |= (byte)(((PropertyString)((CPRString)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).DoubleStrikeout == 1 ? 0x4 : 0);
                        labelInfo.clLabel_Info_5000J.arrStrField[nStrIndex].nTypeFace |= (byte)(((PropertyString)((CPRString)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).Bold == 1 ? 0x40 : 0);
                        labelInfo.clLabel_Info_5000J.arrStrField[nStrIndex].nTypeFace |= (byte)(((PropertyString)((CPRString)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).Shadow == 1 ? 0x20 : 0);
                        labelInfo.clLabel_Info_5000J.arrStrField[nStrIndex].nTypeFace |= (byte)(((PropertyString)((CPRString)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).Reverse == 1 ? 0x80 : 0);
                        labelInfo.clLabel_Info_5000J.arrStrField[nStrIndex].nMagx = ((PropertyString)((CPRString)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).MagnitudeX;
                        labelInfo.clLabel_Info_5000J.arrStrField[nStrIndex].nMagy = ((PropertyString)((CPRString)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).MagnitudeY;
                        labelInfo.clLabel_Info_5000J.arrStrField[nStrIndex].nStrMirx = ((PropertyString)((CPRString)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).MirrorX;
                        labelInfo.clLabel_Info_5000J.arrStrField[nStrIndex].nWordWrap = ((PropertyString)((CPRString)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).Wordwrap;
                        labelInfo.clLabel_Info_5000J.arrStrField[nStrIndex].nStrType = ((PropertyString)((CPRString)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).FontTable;
                        labelInfo.clLabel_Info_5000J.arrStrField[nStrIndex].nAutoShrinkx = ((PropertyString)((CPRString)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).AutoShrink;
                        labelInfo.clLabel_Info_5000J.arrStrField[nStrIndex].nVcentering = ((PropertyString)((CPRString)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).AlignVertical;
                        // These values are fixed for every placed string: the expand byte and
                        // exist flag are on, StrLength and Option are 0, and the reserved bytes
                        // are zeroed.
                        labelInfo.clLabel_Info_5000J.arrStrField[nStrIndex].nEnableExpandByte = true;
                        labelInfo.clLabel_Info_5000J.arrStrField[nStrIndex].nUseFixedWidth = ((PropertyString)((CPRString)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).FixedWidth;
                        labelInfo.clLabel_Info_5000J.arrStrField[nStrIndex].StrLength = 0; //입력글자수(바코드 필드에서 필요)
                        labelInfo.clLabel_Info_5000J.arrStrField[nStrIndex].Option = 0;//기타 (바코드 필드에서 필요 : 공급사 코드 설정 체크유무를 위해서)
                        labelInfo.clLabel_Info_5000J.arrStrField[nStrIndex].nStrExistField = true;
                        Array.Clear(labelInfo.clLabel_Info_5000J.arrStrField[nStrIndex].nReserved, 0, labelInfo.clLabel_Info_5000J.arrStrField[nStrIndex].nReserved.Length);
                        
                        nStrIndex++;
                        break;
                    case Define.FieldType.Barcode:
                        // At most five barcodes are taken; later ones are skipped whatever their
                        // FieldType.
                        if (nBarCount >= 5)
                        {
                            continue;
                        }
                        nBarIndex = ((PropertyBarcode)((CPRBarcode)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).FieldType;
                        // FieldType selects the arrBarField slot. An out-of-range value skips the
                        // item, and that item does not count toward the five.
                        if (nBarIndex < 0 || nBarIndex >= labelInfo.clLabel_Info_5000J.arrBarField.Length)
                        {
                            continue;
                        }
                        labelInfo.clLabel_Info_5000J.arrBarField[nBarIndex].nBarType = ((PropertyBarcode)((CPRBarcode)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).BarType;
                        labelInfo.clLabel_Info_5000J.arrBarField[nBarIndex].nBarRot = ((PropertyBarcode)((CPRBarcode)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).Rotation;
                        labelInfo.clLabel_Info_5000J.arrBarField[nBarIndex].nBx = ((PropertyBarcode)((CPRBarcode)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).Left;
                        labelInfo.clLabel_Info_5000J.arrBarField[nBarIndex].nBy = ((PropertyBarcode)((CPRBarcode)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).Top;
                        labelInfo.clLabel_Info_5000J.arrBarField[nBarIndex].nBarHeight = ((PropertyBarcode)((CPRBarcode)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).BarHeight;
                        labelInfo.clLabel_Info_5000J.arrBarField[nBarIndex].nFullHeight = ((PropertyBarcode)((CPRBarcode)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).FullHeight;
                        labelInfo.clLabel_Info_5000J.arrBarField[nBarIndex].nCharHeight = ((PropertyBarcode)((CPRBarcode)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).TextHeight;
                        labelInfo.clLabel_Info_5000J.arrBarField[nBarIndex].nBarWidthMag = ((PropertyBarcode)((CPRBarcode)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).BarWidth;
                        labelInfo.clLabel_Info_5000J.arrBarField[nBarIndex].nBearerBarWidth = ((PropertyBarcode)((CPRBarcode)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).BarSafetyLine;
                        labelInfo.clLabel_Info_5000J.arrBarField[nBarIndex].nCheckType = ((PropertyBarcode)((CPRBarcode)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).ChecksumType;
                        labelInfo.clLabel_Info_5000J.arrBarField[nBarIndex].nBarHriPos = ((PropertyBarcode)((CPRBarcode)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).HRIPosition;
                        labelInfo.clLabel_Info_5000J.arrBarField[nBarIndex].nPrtHri = ((PropertyBarcode)((CPRBarcode)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).HRIPrint;
                        labelInfo.clLabel_Info_5000J.arrBarField[nBarIndex].nPrtCheckHri = ((PropertyBarcode)((CPRBarcode)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).HRIChecksum;
                        labelInfo.clLabel_Info_5000J.arrBarField[nBarIndex].nPrtStartStopHri = ((PropertyBarcode)((CPRBarcode)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).HRIStartStop;
                        labelInfo.clLabel_Info_5000J.arrBarField[nBarIndex].nUseOcrb = ((PropertyBarcode)((CPRBarcode)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).UseOcr;
                        labelInfo.clLabel_Info_5000J.arrBarField[nBarIndex].nGuard = ((PropertyBarcode)((CPRBarcode)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).BarGuard;
                        labelInfo.clLabel_Info_5000J.arrBarField[nBarIndex].nBarExistField = true;
                        Array.Clear(labelInfo.clLabel_Info_5000J.arrBarField[nBarIndex].nReserved, 0, labelInfo.clLabel_Info_5000J.arrBarField[nBarIndex].nReserved.Length);
                        
                        // Barcode slots 0–4 also get a text field in arrStrField slots 75–79 (slot
                        // 2 → 77). It holds the barcode's position, font and text attributes and
                        // is written directly, without the field table.
                        switch (nBarIndex)
                        {
                            case 0:
                                nBarStrIndex = 75;
                                break;
                            case 1:
                                nBarStrIndex = 75 + 1;
                                break;
                            case 2:
                                nBarStrIndex = 75 + 2;
                                break;
                            case 3:
                                nBarStrIndex = 75 + 3;
                                break;
                            case 4:
                                nBarStrIndex = 75 + 4;
                                break;
                        }

                        labelInfo.clLabel_Info_5000J.arrStrField[nBarStrIndex].sx = ((PropertyBarcode)((CPRBarcode)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).Left;
                        labelInfo.clLabel_Info_5000J.arrStrField[nBarStrIndex].sy = ((PropertyBarcode)((CPRBarcode)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).Top;
                        labelInfo.clLabel_Info_5000J.arrStrField[nBarStrIndex].Id1 = ((PropertyBarcode)((CPRBarcode)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).SingleFontID;
                        labelInfo.clLabel_Info_5000J.arrStrField[nBarStrIndex].Id2 = ((PropertyBarcode)((CPRBarcode)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).SingleFontID;
                        labelInfo.clLabel_Info_5000J.arrStrField[nBarStrIndex].nStrWidth = ((PropertyBarcode)((CPRBarcode)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).Width;
                        labelInfo.clLabel_Info_5000J.arrStrField[nBarStrIndex].nStrHeight = ((PropertyBarcode)((CPRBarcode)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).Height;
                        labelInfo.clLabel_Info_5000J.arrStrField[nBarStrIndex].nStrRot = (byte)((PropertyBarcode)((CPRBarcode)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).Rotation;
                        labelInfo.clLabel_Info_5000J.arrStrField[nBarStrIndex].nChRot = ((PropertyBarcode)((CPRBarcode)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).TextRotation;
                        labelInfo.clLabel_Info_5000J.arrStrField[nBarStrIndex].nLineSp = ((PropertyBarcode)((CPRBarcode)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).LineSpacing;
                        labelInfo.clLabel_Info_5000J.arrStrField[nBarStrIndex].nJustification = ((PropertyBarcode)((CPRBarcode)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).AlignHorizontal;
                        labelInfo.clLabel_Info_5000J.arrStrField[nBarStrIndex].nInterChsp = ((PropertyBarcode)((CPRBarcode)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).Interspacing;
                        // The same typeface bit set as for strings. Here the first bit is assigned
                        // rather than or-ed, which replaces whatever the slot held before.
                        labelInfo.clLabel_Info_5000J.arrStrField[nBarStrIndex].nTypeFace = (byte)(((PropertyBarcode)((CPRBarcode)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).Italic == 1 ? 0x10 : 0);
                        labelInfo.clLabel_Info_5000J.arrStrField[nBarStrIndex].nTypeFace |= (byte)(((PropertyBarcode)((CPRBarcode)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).Outline == 1 ? 0x8 : 0);
                        labelInfo.clLabel_Info_5000J.arrStrField[nBarStrIndex].nTypeFace |= (byte)(((PropertyBarcode)((CPRBarcode)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).UnderLine == 1 ? 0x1 : 0);
                        labelInfo.clLabel_Info_5000J.arrStrField[nBarStrIndex].nTypeFace |= (byte)(((PropertyBarcode)((CPRBarcode)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).Strikeout == 1 ? 0x2 : 0);
                        labelInfo.clLabel_Info_5000J.arrStrField[nBarStrIndex].nTypeFace |= (byte)(((PropertyBarcode)((CPRBarcode)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).DoubleStrikeout == 1 ? 0x4 : 0);
                        labelInfo.clLabel_Info_5000J.arrStrField[nBarStrIndex].nTypeFace |= (byte)(((PropertyBarcode)((CPRBarcode)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).Bold == 1 ? 0x40 : 0);
                        labelInfo.clLabel_Info_5000J.arrStrField[nBarStrIndex].nTypeFace |= (byte)(((PropertyBarcode)((CPRBarcode)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).Shadow == 1 ? 0x20 : 0);
                        labelInfo.clLabel_Info_5000J.arrStrField[nBarStrIndex].nTypeFace |= (byte)(((PropertyBarcode)((CPRBarcode)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).Reverse == 1 ? 0x80 : 0);
                        labelInfo.clLabel_Info_5000J.arrStrField[nBarStrIndex].nMagx = ((PropertyBarcode)((CPRBarcode)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).MagnitudeX;
                        labelInfo.clLabel_Info_5000J.arrStrField[nBarStrIndex].nMagy = ((PropertyBarcode)((CPRBarcode)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).MagnitudeY;
                        labelInfo.clLabel_Info_5000J.arrStrField[nBarStrIndex].nStrMirx = ((PropertyBarcode)((CPRBarcode)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).MirrorX;
                        labelInfo.clLabel_Info_5000J.arrStrField[nBarStrIndex].nWordWrap = ((PropertyBarcode)((CPRBarcode)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).Wordwrap;
                        labelInfo.clLabel_Info_5000J.arrStrField[nBarStrIndex].nStrType = ((PropertyBarcode)((CPRBarcode)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).FontTable;
                        labelInfo.clLabel_Info_5000J.arrStrField[nBarStrIndex].nAutoShrinkx = ((PropertyBarcode)((CPRBarcode)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).AutoShrink;
                        labelInfo.clLabel_Info_5000J.arrStrField[nBarStrIndex].nVcentering = ((PropertyBarcode)((CPRBarcode)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).AlignVertical;
                        labelInfo.clLabel_Info_5000J.arrStrField[nBarStrIndex].nEnableExpandByte = true;
                        labelInfo.clLabel_Info_5000J.arrStrField[nBarStrIndex].nUseFixedWidth = ((PropertyBarcode)((CPRBarcode)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).FixedWidth;
                        labelInfo.clLabel_Info_5000J.arrStrField[nBarStrIndex].StrLength = 0; //입력글자수(바코드 필드에서 필요)
                        labelInfo.clLabel_Info_5000J.arrStrField[nBarStrIndex].Option = 0;//기타 (바코드 필드에서 필요 : 공급사 코드 설정 체크유무를 위해서)
                        labelInfo.clLabel_Info_5000J.arrStrField[nBarStrIndex].nStrExistField = true;
                        Array.Clear(labelInfo.clLabel_Info_5000J.arrStrField[nBarStrIndex].nReserved, 0, labelInfo.clLabel_Info_5000J.arrStrField[nBarStrIndex].nReserved.Length);

                        nBarCount++;
                        break;
                    case Define.FieldType.Rect: //Rectangle 
                        // Boxes and lines share one counter and so one run of arrLineField slots,
                        // filled in item order. After 15 of them, any further box or line is
                        // skipped.
                        if (nLineRectIndex >= 15)
                        {
                            continue;
                        }

                        nTemp = nLineRectIndex;
                        labelInfo.clLabel_Info_5000J.arrLineField[nTemp].nType = ((PropertyBoxLine)((CPRRect)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).Type;
                        labelInfo.clLabel_Info_5000J.arrLineField[nTemp].nBw = ((PropertyBoxLine)((CPRRect)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).Color;
                        labelInfo.clLabel_Info_5000J.arrLineField[nTemp].x1 = ((PropertyBoxLine)((CPRRect)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).Left;
                        labelInfo.clLabel_Info_5000J.arrLineField[nTemp].y1 = ((PropertyBoxLine)((CPRRect)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).Top;
                        // The far corner is x2 = Width + Left + 1. For example, Left 10 and Width
                        // 50 give 61; y2 is derived from Top and Height the same way.
                        labelInfo.clLabel_Info_5000J.arrLineField[nTemp].x2 = ((PropertyBoxLine)((CPRRect)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).Width + (labelInfo.clLabel_Info_5000J.arrLineField[nTemp].x1 + 1);
                        labelInfo.clLabel_Info_5000J.arrLineField[nTemp].y2 = ((PropertyBoxLine)((CPRRect)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).Height + (labelInfo.clLabel_Info_5000J.arrLineField[nTemp].y1 + 1);
                        labelInfo.clLabel_Info_5000J.arrLineField[nTemp].nW = ((PropertyBoxLine)((CPRRect)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).Border;
                        labelInfo.clLabel_Info_5000J.arrLineField[nTemp].nLineRectExistField = true;
                        Array.Clear(labelInfo.clLabel_Info_5000J.arrLineField[nTemp].nReserved, 0, labelInfo.clLabel_Info_5000J.arrLineField[nTemp].nReserved.Length);
                        nLineRectIndex++;
                        break;
                    case Define.FieldType.Line: //Line
                        if (nLineRectIndex >= 15)
                        {
                            continue;
                        }

                        // A line is stored exactly like a box. Only the Type taken from its
                        // properties tells the two apart in the record.
                        nLineIndex = nLineRectIndex;
                        labelInfo.clLabel_Info_5000J.arrLineField[nLineIndex].nType = ((PropertyBoxLine)((CPRLine)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).Type;
                        labelInfo.clLabel_Info_5000J.arrLineField[nLineIndex].nBw = ((PropertyBoxLine)((CPRLine)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).Color;
                        labelInfo.clLabel_Info_5000J.arrLineField[nLineIndex].x1 = ((PropertyBoxLine)((CPRLine)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).Left;
                        labelInfo.clLabel_Info_5000J.arrLineField[nLineIndex].y1 = ((PropertyBoxLine)((CPRLine)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).Top;
                        labelInfo.clLabel_Info_5000J.arrLineField[nLineIndex].x2 = ((PropertyBoxLine)((CPRLine)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).Width + (labelInfo.clLabel_Info_5000J.arrLineField[nLineIndex].x1 + 1);
                        labelInfo.clLabel_Info_5000J.arrLineField[nLineIndex].y2 = ((PropertyBoxLine)((CPRLine)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).Height + (labelInfo.clLabel_Info_5000J.arrLineField[nLineIndex].y1 + 1);
                        labelInfo.clLabel_Info_5000J.arrLineField[nLineIndex].nW = ((PropertyBoxLine)((CPRLine)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).Border;
                        labelInfo.clLabel_Info_5000J.arrLineField[nLineIndex].nLineRectExistField = true;
                        Array.Clear(labelInfo.clLabel_Info_5000J.arrLineField[nLineIndex].nReserved, 0, labelInfo.clLabel_Info_5000J.arrLineField[nLineIndex].nReserved.Length);
                        nLineRectIndex++;
                        break;
                    case Define.FieldType.Image:
                        if (nBmpIndex >= DF_MAX_IMAGE_COUNT)
                        {
                            break;
                        }

                        nImageID = ((PropertyImage)((CPRImage)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).ID;

                        // An image ID below 1 ends the whole conversion at once and returns 0, so
                        // items after it in the list are not copied.
                        if (nImageID < 1)
                        {
                            return 0;
                        }

                        // IDs are 1-based: ID n fills arrBmpField[n − 1], so ID 3 goes to slot 2.
                        // IDs beyond the array are skipped.
                        if (nImageID > labelInfo.clLabel_Info_5000J.arrBmpField.Length)
                        {
                            break;
                        }

                        labelInfo.clLabel_Info_5000J.arrBmpField[nImageID - 1].nX = ((PropertyImage)((CPRImage)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).Left;
                        labelInfo.clLabel_Info_5000J.arrBmpField[nImageID - 1].nY = ((PropertyImage)((CPRImage)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).Top;
                        labelInfo.clLabel_Info_5000J.arrBmpField[nImageID - 1].nNo = ((PropertyImage)((CPRImage)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).ID;
                        labelInfo.clLabel_Info_5000J.arrBmpField[nImageID - 1].nBmpExistField = true;
                        Array.Clear(labelInfo.clLabel_Info_5000J.arrBmpField[nImageID - 1].nReserved, 0, labelInfo.clLabel_Info_5000J.arrBmpField[nImageID - 1].nReserved.Length);
                        break;
                }
            }

            return nResult;
        }

        /// <summary>
        /// Builds the 'WA' frame for the next 256-byte piece of the serialized label record. The
        /// record is rebuilt on each call, and the piece starts at 256 × nSentCountInSection. The
        /// frame is 'W' 'A', NO (4), ',', length (2), ':', form ID (2), offset (2), data, ':', BCC
        /// and CR. Returns the frame length, or 0 when nothing remains.
        /// </summary>
        private int GetDownData5000JR_Label(LabelForm clLabelForm, Zaldetor.Scale.Data.Structure.Label_info labelInfo, int nLanguage, Zaldetor.IConnect clientInfo)
        {
            int nLabelID = 0;

            int nLen = 0;
            int nPacketSize = 0;
            int nTemp = 0;
            int nTemp2 = 0;
            int nTemp3 = 0;
            int nLeftLen = 0;
            int nAllLen = 0;

            int nOneSendSize = 256;

            nLabelID = clLabelForm.m_clLabelHeader.id;

            // Re-serializes into labelInfo.arrLabelData and leaves m_nOffset at the total length,
            // which is read on the next lines.
            AddDataToArry(clLabelForm, nLanguage, labelInfo);

            //전체 데이터 크기
            nAllLen = m_nOffset;

            //전송 시작 데이터 포인트
            nTemp2 = nOneSendSize * labelInfo.nSentCountInSection;
            // Example: with a 1000-byte record and count 3, the start is 768 and 232 bytes are
            // left, so this frame carries 232. At count 4 nothing is left and 0 is returned.
            nLeftLen = nAllLen - nTemp2;

            //완료시
            if (nLeftLen < 1)
            {
                return 0;
            }

            // GetBytes on a char yields two UTF-16 bytes. Copying only the first writes the ASCII
            // code of 'W', 'A', ',' and ':' on little-endian hosts.
            nTemp = (nLeftLen > nOneSendSize) ? nOneSendSize : nLeftLen;
            
            //STX
            Buffer.BlockCopy(BitConverter.GetBytes('W'), 0, m_btDownloadTemp, nPacketSize, 1);
            nPacketSize += 1;

            //COMMAND
            Buffer.BlockCopy(BitConverter.GetBytes('A'), 0, m_btDownloadTemp, nPacketSize, 1);
            nPacketSize += 1;            

            //NO
            nTemp3 = 0; //0000 - NO 무게데이터를 사용하지 않고 보낼 때 : Legacy 루틴 - C2000Q 일 때 사용
            // The NO field is four zero bytes, taken from an int.
            nLen = 4;
            Buffer.BlockCopy(BitConverter.GetBytes(nTemp3), 0, m_btDownloadTemp, nPacketSize, nLen);
            nPacketSize += nLen;

            //,
            Buffer.BlockCopy(BitConverter.GetBytes(','), 0, m_btDownloadTemp, nPacketSize, 1);
            nPacketSize += 1;

            //Length = 2(id) + 2(offset) + N(data)
            nTemp3 = nTemp + 4;
            // Length counts ID and offset (4 bytes) plus the data, so a full 256-byte piece gives
            // 260. Only the low 2 bytes of the int are copied.
            nLen = 2;
            Buffer.BlockCopy(BitConverter.GetBytes(nTemp3), 0, m_btDownloadTemp, nPacketSize, nLen);
            nPacketSize += nLen;

            //:
            Buffer.BlockCopy(BitConverter.GetBytes(':'), 0, m_btDownloadTemp, nPacketSize, 1);
            nPacketSize += 1;

            //ID
            nLen = 2;
            // ID and offset are both the low 2 bytes of ints. For example, count 11 writes the
            // offset 2816.
            Buffer.BlockCopy(BitConverter.GetBytes(nLabelID), 0, m_btDownloadTemp, nPacketSize, nLen);
            nPacketSize += nLen;

            //Offset
            nLen = 2;
            Buffer.BlockCopy(BitConverter.GetBytes(nTemp2), 0, m_btDownloadTemp, nPacketSize, nLen);
            nPacketSize += nLen;

            //Data
            nLen = nTemp;
            // The data comes from arrLabelData at the same offset the header announces.
            Buffer.BlockCopy(labelInfo.arrLabelData, nTemp2, m_btDownloadTemp, nPacketSize, nLen);
            nPacketSize += nLen;

            //:
            Buffer.BlockCopy(BitConverter.GetBytes(':'), 0, m_btDownloadTemp, nPacketSize, 1);
            nPacketSize += 1;

            // SUM 체크。
            nLen = nPacketSize;
            // The BCC goes right after the ':' and is taken from index 2, after STX and command,
            // with the current frame length as its bound. CR (13) then closes the frame.
            m_btDownloadTemp[nPacketSize] = Zaldetor.CHECKSUM.GetBccSum(m_btDownloadTemp, 2, nLen);
            nPacketSize++;

            //ETX
            m_btDownloadTemp[nPacketSize] = 13;
            nPacketSize++;
                        
            // A full piece gives 10 header bytes + 4 + 256 data + 3 tail = 273 bytes.
            return nPacketSize;
        }

        //binary : Bitmap datasize[4] + Attribute data[3:6] + BCC[2]
        private int GetDownData5000JR_Image(LabelForm clLabelForm, Zaldetor.Scale.Data.Structure.Label_info labelInfo, int nLanguage, Zaldetor.IConnect clientInfo)
        {
            // Builds the 'WJ' frame for the next piece of image arrBitmapInfo[nSentImageNum],
            // reading bytes directly from the label file at nImageAddr. The first piece of each
            // image carries the 2-byte width and height and up to 252 data bytes; later pieces
            // carry up to 256. Otherwise the layout matches the label frame, with the image ID in
            // place of the form ID.
            byte[] btID;
            byte[] arrTemp = null;

            int nResult = 0;
            int nLen = 0;
            int nPacketSize = 0;
            int nTemp = 0; //1byte
            int nTemp2 = 0; //2byte
            int nImageID = 0;
            int nSentImageSize = 0;
            int nCurImageSize = 0;
            int nBlockSize = 0;
            int nOneSendSize = 256;

            int nFileOffset = 0;

            nImageID = labelInfo.arrBitmapInfo[labelInfo.nSentImageNum].nImageID;
            // Image bytes already sent: 0 before the first piece, then count × 256 − 4 because the
            // first piece gave 4 bytes to width and height.
            if (labelInfo.nSentCountInSection < 1)
            {
                nSentImageSize = 0;
            }
            else
            {
                nSentImageSize = labelInfo.nSentCountInSection * nOneSendSize - 4;
            }

            //전송 필요 데이터 크기
            nCurImageSize = (int)(labelInfo.arrBitmapInfo[labelInfo.nSentImageNum].nImageSize - nSentImageSize);
            //전송 시작 데이터 포인트
            nTemp2 = nOneSendSize * labelInfo.nSentCountInSection;

            //1 패킷에 전송하는 데이터 크기
            // The first chunk gives 4 of its 256 bytes to the width and height; later chunks carry
            // 256 data bytes, so chunk n starts at data byte n * 256 - 4 as nSentImageSize says.
            int nMaxBlockSize = (labelInfo.nSentCountInSection < 1) ? nOneSendSize - 4 : nOneSendSize;
            // For a 600-byte image this gives blocks of 252, then 256, then 92.
            nBlockSize = (nCurImageSize > nMaxBlockSize) ? nMaxBlockSize : nCurImageSize;

            //STX
            Buffer.BlockCopy(BitConverter.GetBytes('W'), 0, m_btDownloadTemp, nPacketSize, 1);
            nPacketSize += 1;

            //COMMAND
            Buffer.BlockCopy(BitConverter.GetBytes('J'), 0, m_btDownloadTemp, nPacketSize, 1);
            nPacketSize += 1;

            //NO
            nResult = 0; //0000 - NO 무게데이터를 사용하지 않고 보낼 때 : Legacy 루틴 - C2000Q 일 때 사용
            nLen = 4;
            Buffer.BlockCopy(BitConverter.GetBytes(nResult), 0, m_btDownloadTemp, nPacketSize, nLen);
            nPacketSize += nLen;

            //,
            Buffer.BlockCopy(BitConverter.GetBytes(','), 0, m_btDownloadTemp, nPacketSize, 1);
            nPacketSize += 1;
            //Length = 2(ID) + 2(offset) + [2(width) + 2(height)] + N(data)

            //전송하는 이미지의 크기
            if (labelInfo.nSentCountInSection < 1)
            {
                // The first piece's length is block + ID (2) + offset (2) + width (2) + height
                // (2). For example, 252 + 8 = 260, the same as a full label piece.
                nLen = nBlockSize + 2 + 2 + 2 + 2; //+BMP Attr (data)
            }
            else
            {
                // Later pieces: block + 4, for example 256 + 4 = 260.
                nLen = nBlockSize + 2 + 2; //+BMP Attr (data)
            }
            

            nTemp = nLen;
            // Only the low 2 bytes of the length are written.
            Buffer.BlockCopy(BitConverter.GetBytes(nTemp), 0, m_btDownloadTemp, nPacketSize, 2);

            nPacketSize += 2;

            //:
            Buffer.BlockCopy(BitConverter.GetBytes(':'), 0, m_btDownloadTemp, nPacketSize, 1);
            nPacketSize += 1;

            //ID
            nLen = 2;
            Buffer.BlockCopy(BitConverter.GetBytes(nImageID), 0, m_btDownloadTemp, nPacketSize, nLen);
            nPacketSize += nLen;

            //Offset
            nLen = 2;
            Buffer.BlockCopy(BitConverter.GetBytes(nTemp2), 0, m_btDownloadTemp, nPacketSize, nLen);
            nPacketSize += nLen;

            // Convert.ToUInt16 throws for widths or heights outside 0–65535.
            if (labelInfo.nSentCountInSection < 1)
            {
                //width
                arrTemp = BitConverter.GetBytes(Convert.ToUInt16(labelInfo.arrBitmapInfo[labelInfo.nSentImageNum].nImageWidth));
                Buffer.BlockCopy(arrTemp, 0, m_btDownloadTemp, nPacketSize, arrTemp.Length);
                nPacketSize += arrTemp.Length;

                //height
                arrTemp = BitConverter.GetBytes(Convert.ToUInt16(labelInfo.arrBitmapInfo[labelInfo.nSentImageNum].nImageHeight));
                Buffer.BlockCopy(arrTemp, 0, m_btDownloadTemp, nPacketSize, arrTemp.Length);
                nPacketSize += arrTemp.Length;
            }


            //bitmap의 offset 설정해주기
            nFileOffset = labelInfo.arrBitmapInfo[labelInfo.nSentImageNum].nImageAddr + nSentImageSize;
            // File position = image address + bytes already sent. For example, address 4096 at
            // count 1 reads from 4348.
            btID = new byte[nBlockSize];

            // The label file named by strName is opened again for each piece, and the read fills
            // btID with up to nBlockSize bytes.
            using (FileStream fs = File.OpenRead(labelInfo.strName))
            {
                fs.Seek(nFileOffset, SeekOrigin.Begin);
                fs.Read(btID, 0, nBlockSize);
            }

            //Data
            Buffer.BlockCopy(btID, 0, m_btDownloadTemp, nPacketSize, btID.Length);
            nPacketSize += btID.Length;

            //:
            Buffer.BlockCopy(BitConverter.GetBytes(':'), 0, m_btDownloadTemp, nPacketSize, 1);
            nPacketSize += 1;

            // SUM 체크。
            nTemp = nPacketSize;
            // The BCC is computed from index 2 over the frame written so far, the same rule as the
            // label frame, and CR follows.
            m_btDownloadTemp[nPacketSize] = Zaldetor.CHECKSUM.GetBccSum(m_btDownloadTemp, 2, nTemp);
            nPacketSize++;

            //ETX
            m_btDownloadTemp[nPacketSize] = 13;
            nPacketSize++;

            return nPacketSize;
        }

        /// <summary>
        /// Serializes clLabel_Info_5000J into labelInfo.arrLabelData through a 4 KB scratch array,
        /// with m_nOffset as the running write position. First comes a 32-byte header: width,
        /// height, and the name padded to 24. The chain AddStrFieldDataToArray →
        /// AddBarFieldDataToArray → AddLineDataToArray → AddBmpDataToArray then appends every slot
        /// of each array, each method calling the next.
        /// </summary>
        private void AddDataToArry(LabelForm clLabelForm, int nLanguage, Zaldetor.Scale.Data.Structure.Label_info labelInfo)
        {
            int nLen = 0;
            int nTemp = 0;
            byte[] arrTemp = new byte[4 * 1024];

            byte[] btTemp;
            Zaldetor.Scale.Data.Structure.Label_info pLabelForm = new Zaldetor.Scale.Data.Structure.Label_info(); 

            // Reset so that each rebuild writes from the start.
            m_nOffset = 0;

            //Label Width
            nTemp = clLabelForm.m_clLabelHeader.width;
            nLen = 4;
            Buffer.BlockCopy(BitConverter.GetBytes(nTemp), 0, arrTemp, m_nOffset, nLen);
            m_nOffset += nLen;
                    
            //Label Height
            nTemp = clLabelForm.m_clLabelHeader.height;
            nLen = 4;
            Buffer.BlockCopy(BitConverter.GetBytes(nTemp), 0, arrTemp, m_nOffset, nLen);
            m_nOffset += nLen;

            //Form name
            btTemp = Zaldetor.Scale.Language.GetBufferAsCodePage(clLabelForm.m_clLabelHeader.name, nLanguage);

            // The form name, encoded in the code page for nLanguage, is copied in full.
            nLen = btTemp.Length;
            Buffer.BlockCopy(btTemp, 0, arrTemp, m_nOffset, nLen);
            m_nOffset += nLen;

            // Zero padding fills the name to 24 bytes, so a 10-byte name gets 14 zeros. A name of
            // 24 bytes or more gets none and pushes the later fields further.
            nLen = 24 - btTemp.Length;
            for (int i = 0; i < nLen; i++)
            {
                Buffer.BlockCopy(BitConverter.GetBytes(0), 0, arrTemp, m_nOffset, 1);
                m_nOffset += 1;
            }

            // Afterwards m_nOffset = 32 + 32·S + 32·B + 16·L + 16·M for S, B, L and M array slots
            // (name up to 24 bytes). This is the total GetDownData5000JR_Label sends.
            AddStrFieldDataToArray(labelInfo, arrTemp);           

        }

        /// <summary>
        /// Each string slot takes 32 bytes: position (4), two font IDs (2), width and height (4),
        /// 18 attribute bytes and 4 reserved. Every slot is written whether used or not, so the
        /// record size follows the array length, not the form.
        /// </summary>
        private void AddStrFieldDataToArray(Zaldetor.Scale.Data.Structure.Label_info labelInfo, byte[] arrTemp)
        {
            int nCount = labelInfo.clLabel_Info_5000J.arrStrField.Length;

            for (int i = 0; i < nCount; i++)
            {
                var field = labelInfo.clLabel_Info_5000J.arrStrField[i];

                //위치
                Buffer.BlockCopy(BitConverter.GetBytes((ushort)field.sx), 0, arrTemp, m_nOffset, 2);
                m_nOffset += 2;
                Buffer.BlockCopy(BitConverter.GetBytes((ushort)field.sy), 0, arrTemp, m_nOffset, 2);
                m_nOffset += 2;

                //폰트
                arrTemp[m_nOffset++] = field.Id1;
                arrTemp[m_nOffset++] = field.Id2;

                //크기
                Buffer.BlockCopy(BitConverter.GetBytes((ushort)field.nStrWidth), 0, arrTemp, m_nOffset, 2);
                m_nOffset += 2;
                Buffer.BlockCopy(BitConverter.GetBytes((ushort)field.nStrHeight), 0, arrTemp, m_nOffset, 2);
                m_nOffset += 2;

                //속성
                arrTemp[m_nOffset++] = field.nStrRot;
                arrTemp[m_nOffset++] = field.nChRot;
                arrTemp[m_nOffset++] = field.nLineSp;
                arrTemp[m_nOffset++] = field.nJustification;
                arrTemp[m_nOffset++] = field.nInterChsp;
                arrTemp[m_nOffset++] = field.nTypeFace;
                arrTemp[m_nOffset++] = field.nMagx;
                arrTemp[m_nOffset++] = field.nMagy;
                arrTemp[m_nOffset++] = field.nStrMirx;
                arrTemp[m_nOffset++] = field.nWordWrap;
                arrTemp[m_nOffset++] = field.nStrType;
                arrTemp[m_nOffset++] = field.nAutoShrinkx;
                arrTemp[m_nOffset++] = field.nVcentering;
                // Booleans become 0 or 1; StrLength and Option keep only their low byte.
                arrTemp[m_nOffset++] = (byte)(field.nEnableExpandByte ? 1 : 0);
                arrTemp[m_nOffset++] = field.nUseFixedWidth;
                arrTemp[m_nOffset++] = (byte)field.StrLength;
                arrTemp[m_nOffset++] = (byte)field.Option;
                arrTemp[m_nOffset++] = (byte)(field.nStrExistField ? 1 : 0);

                //예비
                for (int j = 0; j < 4; j++)
                {
                    // Reserved bytes come from the slot's nReserved, which MakeLabelDataFor5000JR
                    // zeroes for filled slots. Four entries are read.
                    arrTemp[m_nOffset++] = (byte)field.nReserved[j];
                }
            }

            AddBarFieldDataToArray(labelInfo, arrTemp);
        }

        /// <summary>
        /// Each barcode slot takes 32 bytes: type and rotation (2), five 2-byte values (10), ten
        /// attribute bytes and ten reserved.
        /// </summary>
        private void AddBarFieldDataToArray(Zaldetor.Scale.Data.Structure.Label_info labelInfo, byte[] arrTemp)
        {
            int nCount = labelInfo.clLabel_Info_5000J.arrBarField.Length;

            for (int i = 0; i < nCount; i++)
            {
                var field = labelInfo.clLabel_Info_5000J.arrBarField[i];

                arrTemp[m_nOffset++] = field.nBarType;
                arrTemp[m_nOffset++] = (byte)field.nBarRot;

                //위치, 높이
                Buffer.BlockCopy(BitConverter.GetBytes((ushort)field.nBx), 0, arrTemp, m_nOffset, 2);
                m_nOffset += 2;
                Buffer.BlockCopy(BitConverter.GetBytes((ushort)field.nBy), 0, arrTemp, m_nOffset, 2);
                m_nOffset += 2;
                Buffer.BlockCopy(BitConverter.GetBytes((ushort)field.nBarHeight), 0, arrTemp, m_nOffset, 2);
                m_nOffset += 2;
                Buffer.BlockCopy(BitConverter.GetBytes((ushort)field.nFullHeight), 0, arrTemp, m_nOffset, 2);
                m_nOffset += 2;
                Buffer.BlockCopy(BitConverter.GetBytes((ushort)field.nCharHeight), 0, arrTemp, m_nOffset, 2);
                m_nOffset += 2;

                //속성
                arrTemp[m_nOffset++] = field.nBarWidthMag;
                arrTemp[m_nOffset++] = field.nBearerBarWidth;
                arrTemp[m_nOffset++] = field.nCheckType;
                arrTemp[m_nOffset++] = field.nBarHriPos;
                arrTemp[m_nOffset++] = field.nPrtHri;
                arrTemp[m_nOffset++] = field.nPrtCheckHri;
                arrTemp[m_nOffset++] = field.nPrtStartStopHri;
                arrTemp[m_nOffset++] = field.nUseOcrb;
                arrTemp[m_nOffset++] = field.nGuard;
                arrTemp[m_nOffset++] = (byte)(field.nBarExistField ? 1 : 0);

                //예비
                for (int j = 0; j < 10; j++)
                {
                    arrTemp[m_nOffset++] = (byte)field.nReserved[j];
                }
            }

            AddLineDataToArray(labelInfo, arrTemp);
        }

        /// <summary>
        /// Each line or box slot takes 16 bytes: type and colour byte (2), two corners (8), width
        /// and exist flag (2), and four reserved.
        /// </summary>
        private void AddLineDataToArray(Zaldetor.Scale.Data.Structure.Label_info labelInfo, byte[] arrTemp)
        {
            int nCount = labelInfo.clLabel_Info_5000J.arrLineField.Length;

            for (int i = 0; i < nCount; i++)
            {
                var field = labelInfo.clLabel_Info_5000J.arrLineField[i];

                arrTemp[m_nOffset++] = field.nType;
                arrTemp[m_nOffset++] = field.nBw;

                //좌표
                Buffer.BlockCopy(BitConverter.GetBytes((ushort)field.x1), 0, arrTemp, m_nOffset, 2);
                m_nOffset += 2;
                Buffer.BlockCopy(BitConverter.GetBytes((ushort)field.y1), 0, arrTemp, m_nOffset, 2);
                m_nOffset += 2;
                Buffer.BlockCopy(BitConverter.GetBytes((ushort)field.x2), 0, arrTemp, m_nOffset, 2);
                m_nOffset += 2;
                Buffer.BlockCopy(BitConverter.GetBytes((ushort)field.y2), 0, arrTemp, m_nOffset, 2);
                m_nOffset += 2;

                arrTemp[m_nOffset++] = field.nW;
                arrTemp[m_nOffset++] = (byte)(field.nLineRectExistField ? 1 : 0);

                //예비
                for (int j = 0; j < 4; j++)
                {
                    arrTemp[m_nOffset++] = (byte)field.nReserved[j];
                }
            }

            AddBmpDataToArray(labelInfo, arrTemp);
        }

        /// <summary>
        /// Each image slot takes 16 bytes: position (4), image number and exist flag (2), and ten
        /// reserved. This is the end of the chain, so the finished record is copied into
        /// arrLabelData after the loop.
        /// </summary>
        private void AddBmpDataToArray(Zaldetor.Scale.Data.Structure.Label_info labelInfo, byte[] arrTemp)
        {
            int nCount = labelInfo.clLabel_Info_5000J.arrBmpField.Length;

            for (int i = 0; i < nCount; i++)
            {
                var field = labelInfo.clLabel_Info_5000J.arrBmpField[i];

                //위치
                Buffer.BlockCopy(BitConverter.GetBytes((ushort)field.nX), 0, arrTemp, m_nOffset, 2);
                m_nOffset += 2;
                Buffer.BlockCopy(BitConverter.GetBytes((ushort)field.nY), 0, arrTemp, m_nOffset, 2);
                m_nOffset += 2;

                // The image number keeps only its low byte.
                arrTemp[m_nOffset++] = (byte)field.nNo;
                arrTemp[m_nOffset++] = (byte)(field.nBmpExistField ? 1 : 0);

                //예비
                for (int j = 0; j < 10; j++)
                {
                    arrTemp[m_nOffset++] = (byte)field.nReserved[j];
                }
            }

            //완성된 라벨 데이터 저장
            Buffer.BlockCopy(arrTemp, 0, labelInfo.arrLabelData, 0, m_nOffset);
        }

        /// <summary>
        /// Fills the given dictionary from Define.m_stFieldMatch, mapping each table index to its
        /// cl5000j slot, and returns the same instance. Reading stops at the first entry with a
        /// negative index. Dictionary.Add throws on a repeated key, so the dictionary must start
        /// empty and each index may appear once in the table.
        /// </summary>
        public static Dictionary<int, int> LoadFieldMatching(Dictionary<int, int> dicFieldMatchList)
        {
            int nIndex;
            int nField;

            for (int i = 0; i < Define.m_stFieldMatch.Length; i++)
            {
                if (Define.m_stFieldMatch[i].index < 0)
                {
                    break;
                }

                nIndex = Define.m_stFieldMatch[i].index;
                nField = Define.m_stFieldMatch[i].cl5000j;

                dicFieldMatchList.Add(nIndex, nField);
            }

            return dicFieldMatchList;
        }
             
        /// <summary>
        /// Reads the first 128 bytes of the label file into labelInfo: form number, width and
        /// height (2 bytes each at 26, 28 and 30), a 16-byte name at 32 and a 4-byte size at 48.
        /// Five 14-byte image entries follow from 58: address 4, size 4, ID 2, width 2, height 2.
        /// Returns -1003 when a non-empty path names a file that does not exist, and 1 otherwise,
        /// even when nothing was read.
        /// </summary>
        private int SetLabelInfo(string strPath, Zaldetor.Scale.Data.Structure.Label_info labelInfo, int nLanguage)
        {
            int nResult = 0;

            byte[] btLabelInfo = new byte[128];
            int nRead = 0;

            byte[] btFormNumber = new byte[2];
            byte[] btFormWidth = new byte[2];
            byte[] btFormHeight = new byte[2];
            byte[] btFormSize = new byte[4];
            byte[] btFormName = new byte[16];
            byte[][] btFormImageAddr = new byte[5][];
            byte[][] btFormImageSize = new byte[5][];
            byte[][] btFormImageID = new byte[5][];
            byte[][] btFormImageWidth = new byte[5][];
            byte[][] btFormImageHeight = new byte[5][];
            int[] nImageAddr = new int[5];
            int[] nImageSize = new int[5];
            int nTemp = 0;

            for (int i = 0; i < 5; i++)
            {
                btFormImageAddr[i] = new byte[4];
                btFormImageSize[i] = new byte[4];
                btFormImageID[i] = new byte[2];
                btFormImageWidth[i] = new byte[2];
                btFormImageHeight[i] = new byte[2];
            }

            if (!String.IsNullOrEmpty(strPath))
            {                
                FileInfo fi = new FileInfo(strPath);
                if (!fi.Exists)
                {
                    return -1003;
                }
            }

            using (FileStream fs = File.OpenRead(strPath))
            {
                nRead = fs.Read(btLabelInfo, 0, 128);

                if (nRead > 0)
                {
                    //Label Type - 1
                    Array.Copy(btLabelInfo, 26, btFormNumber, 0, 2);
                    labelInfo.nFormNumber = BitConverter.ToInt16(btFormNumber, 0);

                    //Label Width - 2
                    Array.Copy(btLabelInfo, 28, btFormWidth, 0, 2);
                    labelInfo.nLabelWidth = BitConverter.ToInt16(btFormWidth, 0);

                    //Label Height - 3
                    Array.Copy(btLabelInfo, 30, btFormHeight, 0, 2);
                    labelInfo.nLabelHeight = BitConverter.ToInt16(btFormHeight, 0);

                    //Label name                    
                    Array.Copy(btLabelInfo, 32, btFormName, 0, 16);
                    labelInfo.strFormName = Zaldetor.Scale.Language.GetStringOfBuffer(btFormName, nLanguage);

                    // The name is cut at its first NUL. A NUL at position 0 leaves the string
                    // unchanged, because the test is > 0.
                    int strLastIndex = labelInfo.strFormName.IndexOf('\0');

                    if (strLastIndex > 0)
                    {
                        labelInfo.strFormName = labelInfo.strFormName.Substring(0, (int)strLastIndex);                       
                    }
                    

                    //Label Size - 4
                    Array.Copy(btLabelInfo, 48, btFormSize, 0, 4);
                    labelInfo.nFormSize = BitConverter.ToInt32(btFormSize, 0);

                    //Image Cell Addr, Size, ID, Width, Height
                    for (int i = 0; i < 5; i++)
                    {
                        // Entry i starts at 58 + 14·i, so entry 2 starts at 86 and its size at 90.
                        Array.Copy(btLabelInfo, 58 + (i * 14), btFormImageAddr[i], 0, 4);
                        nImageAddr[i] = BitConverter.ToInt32(btFormImageAddr[i], 0);

                        Array.Copy(btLabelInfo, 58 + (i * 14) + 4, btFormImageSize[i], 0, 4);
                        nImageSize[i] = BitConverter.ToInt32(btFormImageSize[i], 0);

                        Array.Copy(btLabelInfo, 58 + (i * 14) + 8, btFormImageID[i], 0, 2);
                        Array.Copy(btLabelInfo, 58 + (i * 14) + 10, btFormImageWidth[i], 0, 2);
                        Array.Copy(btLabelInfo, 58 + (i * 14) + 12, btFormImageHeight[i], 0, 2);

                        // An image counts only when its size is above 0.
                        if (nImageSize[i] > 0)
                        {
                            nTemp++;
                        }
                    }

                    if (nTemp > 0)
                    {
                        // arrBitmapInfo gets one element per counted image, filled from entries 0
                        // to count − 1 in table order. With no counted image, any earlier array is
                        // kept.
                        labelInfo.arrBitmapInfo = new Zaldetor.Scale.Data.Structure.Bitmap_info[nTemp];

                        for (int i = 0; i < nTemp; i++)
                        {
                            labelInfo.arrBitmapInfo[i] = new Zaldetor.Scale.Data.Structure.Bitmap_info();
                            labelInfo.arrBitmapInfo[i].nImageAddr = BitConverter.ToInt32(btFormImageAddr[i], 0);
                            labelInfo.arrBitmapInfo[i].nImageSize = BitConverter.ToInt32(btFormImageSize[i], 0);
                            labelInfo.arrBitmapInfo[i].nImageID = BitConverter.ToInt16(btFormImageID[i], 0);
                            labelInfo.arrBitmapInfo[i].nImageWidth = BitConverter.ToInt16(btFormImageWidth[i], 0);
                            labelInfo.arrBitmapInfo[i].nImageHeight = BitConverter.ToInt16(btFormImageHeight[i], 0);
                        }
                    }
                }
            }
            nResult = 1;
            return nResult;
        }

        /// <summary>
        /// Counts string items whose FieldType has no entry in the field table, for
        /// PROTOCOL_VERSION_5000J only. Barcodes, images, lines and boxes are never counted, and
        /// any other protocol type yields 0.
        /// </summary>
        private int CheckItemUseOrNot(Zaldetor.PROTOCOL_TYPE ProtocolType, LabelForm clLabelForm, Dictionary<int, int> dicFieldMatchList)
        {
            int nResult = 0;
            int nItemCount = 0;
            int nTableIndex = 0;
            int nTemp = 0;

            Define.FieldType FieldValueType = Define.FieldType.String;

            nItemCount = clLabelForm.m_clLabelHeader.itemCount;

            for (int i = 0; i < nItemCount; i++)
            {
                FieldValueType =((Ele)clLabelForm.m_shapes.m_arrList[i]).fieldType;

                switch (ProtocolType)
                {
                    case Zaldetor.PROTOCOL_TYPE.PROTOCOL_VERSION_5000J:
                        switch (FieldValueType)
                        {
                            case Define.FieldType.String:
                                nTableIndex = ((PropertyString)((CPRString)clLabelForm.m_shapes.m_arrList[i]).GetPropertyData()).FieldType;

                                if (!dicFieldMatchList.TryGetValue(nTableIndex, out nTemp))
                                {
                                    nTemp = -1;
                                }
                                // A table value of -1 counts as unmatched too. Other negative
                                // values do not, although MakeLabelDataFor5000JR skips every value
                                // at or below -1.
                                if (nTemp == -1)
                                {
                                    nResult++;
                                }
                                break;
                            case Define.FieldType.Barcode:
                                continue;
                            case Define.FieldType.Image:
                               continue;
                            case Define.FieldType.Line:
                                continue;
                            case Define.FieldType.Rect:
                               continue;
                        }
                        break;
                }
            }

            return nResult;
        }
    }
}
