using System;
using System.Collections.Generic;

using Zaldetor;
using Zaldetor.Scale;
using Zaldetor.Scale.Model;
using static Zaldetor.Scale.Data;
using static Zaldetor.Scale.Data.Structure;

namespace Zaldetor
{
    public abstract class ScaleDevice
    {
        #region constants (codecs)
        // 연결 종류 (GetKind)
        public const int KIND_ETH = 1;
        public const int KIND_SERIAL = 2;

        // 작업 타입 (WorkType)
        public const int RUN_DOWNLOAD = 1000;
        public const int RUN_ASCII = 2000;
        public const int RUN_ALL_USERLEVEL = 2001;
        public const int RUN_UPLOAD_ALL = 2002;
        public const int RUN_DELETE1 = 5000;
        public const int WORK_UPLOAD = 2002;    // report upload: Scales repeats it while the codec answers -101
        public const int WORK_DEL_ONE_DEPT = 5000;
        public const int WORK_DEL_ONE_GROUP = 5001;

        // 해석 결과
        public const int RUN_SUCCESS = 1;
        public const int RUN_FAIL = -1;

        // 통신 상태 (CommState)
        public const int COMM_SUCCESS_ONE = 1;
        public const int COMM_CONTINUE = -16;
        public const int COMM_FINISH = -101;
        public const int ERROR_INVALIDX = -84;
        public const int ERROR_NOT_FREECAPA = -82;
        public const int ERROR_WRITE_PROTECT = -85;
        public const int ERROR_CHECKSUM = -254;

        // 저울 응답 에러 코드
        public const int ERROR_NAK = 0x15;
        public const int ERROR_SPACE_UNAVAILABLE = 0x82;
        public const int ERROR_PROHIBIT_WRITE = 0x85;

        public const int SYMBOL_NOT_STORED = 0;
        #endregion

        /// <summary>
        /// Implemented per transport; the result type is int, but its meaning is defined by the
        /// subclasses.
        /// </summary>
        abstract public int SendData(IData iData);

        /// <summary>
        /// Work types (WorkType) under the names the 8000 JSON codec uses; the numbers are the
        /// HTTP work types (1000 send, 2000/2001/2002 read, 5000/5001 delete).
        /// </summary>
        public enum BgWorkType
        {
            BG_WORK_TYPE_DOWNLOAD = 1000,
            BG_WORK_TYPE_NEW_DVIC = 2000,
            BG_WORK_TYPE_UPLOAD_ONE = 2001,
            BG_WORK_TYPE_AVOW_DVIC = 2002,
            BG_WORK_TYPE_CONFIG_MODE = 5000,
            BG_WORK_TYPE_RUN_NORMAL = 5001
        }

        //작업타입
        public int WorkType { get; set; }
        public int WorkData { get; set; }
        public int WorkDataSub { get; set; }

        //Protocol Type
        public PROTOCOL_TYPE ProtocolType { get; set; }

        //연결된 저울정보
        public IScale ScaleInfo { get; set; }

        // 수신 여부 확인을 위한 데이터
        public int RecvCountInOneData { get; set; }
        // 송신 여부 확인을 위한 변수
        public int SendCountInOneData { get; set; }
        // 송신 여부 확인을 위한 변수
        public int TotalSendCount { get; set; }
        // 송신 작업 진행 여부 확인을 위한 변수
        public int SendKeyCategory { get; set; }
        // 송신 작업 진행 여부 확인을 위한 벼눗
        public int SendStep { get; set; }
        // 송신 여부 확인을 위한 변수
        public int SendCountInOneStep { get; set; }
        // 수신, 송신 처리 객체
        public Label_info LabelInfo { get; set; }

        // 수신 데이터 크기 저장
        public int RecvDataSize { get; set; }
        // 수신 이어서 받기 여부
        public bool IsRecvRemain { get; set; }
        // 송신 이어서 보내기 여부
        public bool IsSendRemain { get; set; }
        // 송신 작업 대기할 업무 저장용
        public SendData BackupSendData { get; set; }
        // 업로드 진행시 업로드 작업 대기할 변수 저장용
        public SendData BackupUploadData { get; set; }
        // 업로드 저장용
        public SendData TempData { get; set; }

        #region Size Related Variables
        /// <summary>
        /// Receive bookkeeping: m_nRecvCurSize counts bytes gathered so far toward
        /// m_nRecvExpectSize.
        /// </summary>
        public byte[] m_arrBackBuffer { get; set; }
        public byte[] m_arrRecvBuffer { get; set; }
        public int m_nRecvExpectSize { get; set; }
        public int m_nRecvCurSize { get; set; }
        #endregion

        public List<IData> arrTransData { get; set; }

        //멀티 전송가능카운트
        public int CountOnMultiSend { get; set; }

        //업로드 마지막 번호
        public int LastUploadNo { get; set; }

        /// <summary>
        /// Creates the scale information object for the given model code.
        /// </summary>
        /// <param name="nModel"></param>
        /// <param name="strVer"></param>
        /// <param name="nProtocol"></param>
        /// <returns>int</returns>
        public int GetScaleOfModel(int nModel, string strVer, PROTOCOL_TYPE nProtocol)
        {
            int iResult = nModel;

            // Set before the switch, so it changes even when the model is not recognised.
            this.ProtocolType = nProtocol;

            switch (nModel)
            {
                // Version is set through the concrete type because each case casts to the class it
                // just created.
                case 3000: { this.ScaleInfo = new CL3000(); ((CL3000)this.ScaleInfo).Version = strVer; } break;
                case 5000: { this.ScaleInfo = new CL5000(); ((CL5000)this.ScaleInfo).Version = strVer; } break;
                case 5010: { this.ScaleInfo = new CL5000J(); ((CL5000J)this.ScaleInfo).Version = strVer; } break;
                case 5200: { this.ScaleInfo = new CL5200(); ((CL5200)this.ScaleInfo).Version = strVer; } break;
                case 5210: { this.ScaleInfo = new CL5200J(); ((CL5200J)this.ScaleInfo).Version = strVer; } break;
                case 5500: { this.ScaleInfo = new CL5500(); ((CL5500)this.ScaleInfo).Version = strVer; } break;
                case 7000: { this.ScaleInfo = new CL7000(); ((CL7000)this.ScaleInfo).Version = strVer; } break;
                case 7200: { this.ScaleInfo = new CL7200(); ((CL7200)this.ScaleInfo).Version = strVer; } break;
                // Small codes such as 15, 16, 17, 100, 200 and 210 sit alongside four-digit ones;
                // a new model code must not reuse any value already listed.
                case 15: { this.ScaleInfo = new LP15(); ((LP15)this.ScaleInfo).Version = strVer; } break;
                case 16: { this.ScaleInfo = new LP16(); ((LP16)this.ScaleInfo).Version = strVer; } break;
                case 17: { this.ScaleInfo = new LP17(); ((LP17)this.ScaleInfo).Version = strVer; } break;
                case 200: { this.ScaleInfo = new LP2(); ((LP2)this.ScaleInfo).Version = strVer; } break;
                case 210: { this.ScaleInfo = new LP2N(); ((LP2N)this.ScaleInfo).Version = strVer; } break;
                case 100: { this.ScaleInfo = new CT100(); ((CT100)this.ScaleInfo).Version = strVer; } break;
                case 10001: { this.ScaleInfo = new INDICATOR(); ((INDICATOR)this.ScaleInfo).Version = strVer; } break;
                default: { iResult = 0; } break;
            }

            return iResult;
        }

    }
}
