using System;
using System.Collections.Generic;

namespace CommManager
{
    /// <summary>
    /// 전송 종류. 값은 SendData.WorkType으로 저울에 그대로 보내진다 (1000 다운로드, 2000 업로드,
    /// 2001 한 건 업로드, 2002 전체 업로드/상태 조회, 5000/5001 삭제). 다른 버전의 이름은 같은 값을 가진다.
    /// </summary>
    public enum TransType
    {
        TT0000 = 0,
        Download = 1000,
        TT1000 = 1000,
        DOWNLOAD_DATA = 1000,
        STX_ETX_PACKET = 1000,
        SEND_REQUEST_DATA_TYPE2 = 1000,
        KeyNewDL = 1000,
        LoadKeypadData = 1000,
        Upload = 2000,
        TT2000 = 2000,
        REQUEST_DATA_TYPE2 = 2000,
        KeyNewDLRecv = 2000,
        TransKeyPadData = 2000,
        UploadOne = 2001,
        TT2001 = 2001,
        KeyNewDLRecvV2 = 2001,
        UploadAll = 2002,
        UPLOAD_ALL_DATA = 2002,
        SCALE_GET_REQUEST = 2002,
        Check = 2002,
        DeleteOne = 5000,
        TT5000 = 5000,
        DeleteAll = 5001,
    }

    /// <summary>
    /// 저울 한 대의 전송 진행 상태
    /// </summary>
    public enum TransStatus
    {
        Ready,
        Wait,
        Processing,
        SendNext,
        Success,
        Complete,
        Fail,
    }

    /// <summary>
    /// 상태창에 표시되는 상태
    /// </summary>
    public enum SendState
    {
        Working,
        Complete,
        Fail,
    }

    public enum TransStep
    {
        OpenScale,
        SendScale,
    }

    public enum TransResult
    {
        Failure = 0,
        Success = 1,
    }

    /// <summary>
    /// 상태창 버튼 동작 (System.Action과 구분하기 위해 CommManager 안에 둔다)
    /// </summary>
    public enum Action
    {
        Start,
        Cancel,
        Close,
    }

    /// <summary>
    /// CL8000 전송 단계: 마지막 페이지는 FINISH(-99), 그 앞은 SEND(1)
    /// </summary>
    public enum DataComm8000State
    {
        SEND = 1,
        FINISH = -99,
    }

    /// <summary>
    /// Scales 의 결과 코드 (1 성공, -1007 미지원 모델, -1003 잘못된 인자)
    /// </summary>
    public enum ErrorCommON
    {
        SUCCESS = 1,
        ERROR_COMMAND_WRONG_PARAMETER = -1003,
        RESULT_NOT_SUPPORT_IN_THISMODEL = -1007,
    }

    /// <summary>
    /// PLU 스키마의 사양 단계 (필드 400의 nLevel)
    /// </summary>
    public enum DefineLevel
    {
        SPEC_CL5000 = 0,
        SPEC_CL5000J = 1,
        SPEC_CL8000 = 2,
    }

    public enum RAW_WIPER_TYPE
    {
        BARCODE = Zaldetor.Scale.Data.Structure.Barcode.Code,
    }

    public enum LOCAL_CONTROL
    {
        DOWNLOAD_BARCODE_ALL = 1000,
    }

    /// <summary>
    /// CL7200 (IWCS) 응답 결과
    /// </summary>
    public enum eZALDETORResultInfo
    {
        None = 0,
        Success = 1,
        Processing = 2,
        StepSuccess = 3,
        RecvComplete = 4,
        Confirm = 5,
    }

    /// <summary>
    /// CL7200 작업 종류 = 전송 WorkType
    /// </summary>
    public enum WorkingType
    {
        Produce = 1000,
        Flow = 2000,
        InfoBackup = 2001,
        DeleteOne = 5000,
        DeleteAll = 5001,
    }

    public enum AppIWCSKeyCommand
    {
        ReceiveData = 0,
        FileNameData = 1,
    }

    public enum CL4200CommandType
    {
        IWCS_PLU_IMAGE_FILE = 1001,
        IWCS_PLU_IMAGE_NAME = 1003,
    }

    /// <summary>
    /// Commmanager Data 수신 Event
    /// </summary>
    public delegate void ReceiveDataHandler(AlteVik.AppDefines.StRecvDataFromScale recvData);

    /// <summary>
    /// 전체 선택모드 변경 Event
    /// </summary>
    public delegate void SetSelectAllCheckboxHandler(bool isSelectAll);

    /// <summary>
    /// 저울 한 대의 전송 정보 (map 항목을 직접 고치므로 class)
    /// </summary>
    public class CScaleSendInfo
    {
        public string strScaleKey = string.Empty;
        public string strScaleName = string.Empty;
        public int nScaleTcpPort = 0;
        public TransStep Step = TransStep.OpenScale;
        public TransStatus Status = TransStatus.Ready;
        public int nCurrentDataIndex = 0;
        public int nTotalDataCount = 0;
        public int nSendCountOnce = 1;
        /// <summary>
        /// CL8000: 마지막 요청에 담긴 자료 수 (0이면 nSendCountOnce)
        /// </summary>
        public int nSentCount = 0;
        public int nSubStep = 0;
        /// <summary>
        /// 묶음 전송에서 건너뛴 종류의 결과 (Not support in this model, -1007). 0이면 없음
        /// </summary>
        public int nPassedOver = 0;
        /// <summary>
        /// 1부터 시작하는 페이지
        /// </summary>
        public int sendPage = 1;
    }

    /// <summary>
    /// 현재 전송 한 건의 정보
    /// </summary>
    public class CCommTransInfo
    {
        public TransType TransType = TransType.Download;
        public AlteVik.AppDefines.DataType DataType = AlteVik.AppDefines.DataType.DATA_NONE;
        public object Data = null;
        public AlteVik.AppScale.ScaleNetworkType NetType = AlteVik.AppScale.ScaleNetworkType.TCPIP;
        public int nMaxCount = 0;
        public int nScaleCount = 0;

        public void Reset()
        {
            TransType = TransType.Download;
            DataType = AlteVik.AppDefines.DataType.DATA_NONE;
            Data = null;
            NetType = AlteVik.AppScale.ScaleNetworkType.TCPIP;
            nMaxCount = 0;
            nScaleCount = 0;
        }
    }
}
