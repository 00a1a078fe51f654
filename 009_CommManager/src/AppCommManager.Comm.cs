/*
 * Starts a transfer of records to the selected scales, waits on a modal status window, and handles
 * what the scales send back. SendTransDataToScale resets the per-transfer buffers, builds the
 * per-scale send state and then blocks in ShowDialog. Meanwhile the communication library calls
 * OnDataRecvFromClient, OnStateRecvFromClient and OnDataRecvFromHTTPClient on its own threads.
 * Those callbacks copy what they need and queue the work onto the status window's UI thread
 * through RunOnStatusWindow. There each response moves one scale's entry in m_mapScaleSendInfo to
 * SendNext, Complete or Fail, and uploaded records are collected into m_mapScaleRecvData. The Get*
 * helpers build the next record from m_CommTransInfo.Data at the scale's nCurrentDataIndex.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using static Zaldetor.Scale.Data;
using static Zaldetor.Scale.Data.Structure;
using AlteVik;
using AlteVik.AppDefines;
using AlteVik.AppScale;

namespace CommManager
{
    /// <summary>
    /// 전송 시작(공개 진입점), 저울별 전송 준비, 수신 콜백과 그 처리
    /// </summary>
    public partial class AppCommManager
    {
        /// <summary>
        /// CL8000 업로드 단계에서 받은 자료를 모아두는 버퍼
        /// </summary>
        List<IData> m_listBuffer = new List<IData>();

        /// <summary>
        /// 한 줄씩(COMM_CONTINUE) 받은 레코드. 코덱은 같은 레코드 객체에 다음 줄을 채우므로 받은 때(수신
        /// 스레드)의 값을 복사해 두고, 마지막 응답이 앞서 받은 객체를 다시 담아 오면 건너뛴다.
        /// </summary>
        HashSet<IData> m_setRecvRows = new HashSet<IData>();
        /// <summary>
        /// Reflection handle to the protected object.MemberwiseClone, so a received record of any
        /// IData type can be shallow-copied in CopyRecvData without each type offering its own
        /// clone. Reference-typed fields of the copy still point to the same objects as the
        /// original.
        /// </summary>
        static readonly System.Reflection.MethodInfo m_miCopyRecord =
            typeof(object).GetMethod("MemberwiseClone", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);

        // Scales 가 돌려주는 CommState
        private const int COMM_DATA_SUCCESS = 1;
        private const int COMM_DATA_AND_DB_SUCCESS = 9;
        private const int COMM_CONTINUE = -16;
        // 라벨 전송 중 한 조각이 확인됨 (Scales 의 RESULT_CONTINUE): 다음 조각이 이어진다
        private const int COMM_LABEL_CONTINUE = 6;
        /// <summary>
        /// Counted as a success in CheckRecvDataFromScale, but its records are not added to the
        /// upload results.
        /// </summary>
        private const int COMM_NO_VALID_DATA = -98;
        // Scales 의 HTTP 응답 결과: 더 이상 자료 없음
        private const int HTTP_NO_MORE_DATA = -99;

        /// <summary>
        /// 자료를 선택된 저울로 전송한다. 상태창(frmTransmit)을 띄우고, 닫힐 때까지 기다린다.
        /// </summary>
        /// <returns>선택된 모든 저울이 완료되면 1, 아니면 0</returns>
        public int SendTransDataToScale(TransType transType, DataType dataType, object obData, IWin32Window owner = null)
        {
            // Stays 0 unless every selected scale reaches the complete state.
            int nRet = 0;
            // The communication library is set up lazily, on the first transfer that finds
            // m_clScales null.
            if (m_clScales == null)
            {
                InitCommLibrary();
            }
            // The scale list is filtered by data type. With no matching scale the user is warned
            // and 0 is returned before any per-transfer state is touched.
            List<ScaleInfo> lstScale = ScaleManager.GetScaleList(dataType);
            if (lstScale == null || lstScale.Count == 0)
            {
                MessageBox.Show(AppFunctions.GetCaption(AppCaptionCategory.CommonCaption, "MSG_NO_SCALE", "No scale is registered."),
                    Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return nRet;
            }

            // The order matters: the scale list and receive buffers are reset before
            // ProcMakeSendInfo builds the new send state, so nothing from an earlier transfer
            // leaks into this one.
            InitScaleList();
            m_listBuffer.Clear();
            // Taken under the same lock that CopyRecvData uses on the receive thread, so a late
            // callback cannot add to the set while it is being cleared.
            lock (m_setRecvRows)
            {
                m_setRecvRows.Clear();
            }
            ProcMakeSendInfo(transType, dataType, obData);

            // Both handlers are attached before the window is shown, so the close action and
            // disposal are handled even if the window closes at once.
            m_wndStatus = new frmTransmit(GetTransTitle(transType, dataType), lstScale);
            m_wndStatus.OnAction += StatusWnd_OnAction;
            m_wndStatus.Disposed += m_wndStatus_Disposed;
            // The checks after ShowDialog read this local copy, independent of whatever the field
            // holds by then.
            frmTransmit wndStatus = m_wndStatus;
            // 모달 루프가 끄는 창: 주 창에 얹힌 화면 폼(frmData, 그 페이지 ...)도 열린 폼이다.
            List<Form> lstEnabledForms = Application.OpenForms.Cast<Form>().Where(f => f.Enabled).ToList();
            // Blocks until the window closes. The queued receive work runs on this window's
            // message loop during that time.
            wndStatus.ShowDialog(owner);
            // Mono leaves the owner and the other open forms disabled when the modal window is
            // disposed while shown (Close).
            Control ctrlOwner = owner as Control;
            // The owner is re-enabled only when it is a Control. A plain IWin32Window cannot be
            // re-enabled here.
            if (ctrlOwner != null)
            {
                ctrlOwner.Enabled = true;
            }
            // Forms disposed while the dialog was open are skipped, since setting Enabled on them
            // would fail.
            foreach (Form frm in lstEnabledForms.Where(f => f.IsDisposed == false))
            {
                frm.Enabled = true;
            }
            if (wndStatus.IsDisposed == false)
            {
                // 창이 [Close] 없이 닫힌 경우에도 연결을 닫고 업로드 결과를 넘긴다.
                StatusWnd_OnAction(Action.Close);
            }
            // The CompleteCount > 0 test keeps an empty selection from counting as success. With 0
            // selected and 0 completed, 0 == 0 would otherwise return 1. With 3 selected and 2
            // completed, the method also returns 0.
            if (wndStatus.CompleteCount > 0 && wndStatus.CompleteCount == wndStatus.SelectedCount)
            {
                nRet = 1;
            }
            return nRet;
        }

        // RecvSate.StCode: 연결됨
        private const int STATE_CONNECTED = 4;

        /// <summary>
        /// 저울 Open 이후 연결된 저울로 첫 자료를 보낸다. 아직 연결 중인 TCP 저울은 연결 상태(CONNECTED)가
        /// 오면 OnStateRecvFromClient 에서 시작한다.
        /// </summary>
        void ProcStartSendAllScale()
        {
            // A copy of the keys is iterated, so changes to the map during a send call do not
            // invalidate the enumeration.
            foreach (string strScaleKey in m_mapScaleSendInfo.Keys.ToList())
            {
                // After a cancel, the remaining scales are neither marked as working nor started.
                if (m_isTransCancel == true)
                {
                    break;
                }
                CScaleSendInfo sendInfo = m_mapScaleSendInfo[strScaleKey];
                // Every scale is shown as working here, including one whose connection is still
                // pending.
                SetStateInformation(strScaleKey, SendState.Working,
                    AppFunctions.GetCaption(AppCaptionCategory.CommonCaption, "SEND_PROCESSING", "Processing..."));
                // Only scales still at OpenScale whose connection is already open start here. The
                // STATE_CONNECTED path in OnStateRecvFromClient checks the same Step condition.
                if (sendInfo.Step == TransStep.OpenScale && IsScaleOpen(sendInfo))
                {
                    ProcStartSendDataToScale(strScaleKey);
                }
            }
        }

        private bool IsScaleOpen(CScaleSendInfo sendInfo)
        {
            // A positive TCP port selects the name-and-port overload of IsOpen. Otherwise the
            // scale is looked up by name alone, as serial scales are.
            int nOpen = sendInfo.nScaleTcpPort > 0
                ? m_clScales.IsOpen(sendInfo.strScaleName, sendInfo.nScaleTcpPort)
                : m_clScales.IsOpen(sendInfo.strScaleName);
            return nOpen == (int)Zaldetor.ZALDETOR_CONNECT_STATE.Open;
        }

        /// <summary>
        /// 저울 하나의 전송 정보를 처음 상태로 준비한다.
        /// </summary>
        void SetSendDataEachScale(string strScaleKey, ref CScaleSendInfo cSendInfo)
        {
            // Resets one scale to a fresh start. The total comes from the shared transfer info,
            // one record goes per send, and the page counter starts at 1. The HTTP upload path
            // compares that page counter with nTotalDataCount.
            cSendInfo.strScaleKey = strScaleKey;
            cSendInfo.Status = TransStatus.Ready;
            cSendInfo.nTotalDataCount = m_CommTransInfo.nMaxCount;
            cSendInfo.nSendCountOnce = 1;
            cSendInfo.nSubStep = 0;
            cSendInfo.sendPage = 1;
        }

        /// <summary>
        /// CL8000: 다음 묶음을 만든다 (index/page는 이미 진행된 상태)
        /// </summary>
        void MakeNextSendData(ref CScaleSendInfo sendInfo, ref SendData sendData)
        {
            // InitSendData has to run first so that MakeSendDataCL8000 fills a reset SendData. The
            // index and page have already been advanced by the caller.
            InitSendData(sendInfo, ref sendData);
            MakeSendDataCL8000(sendInfo, ref sendData);
        }

        #region 수신 콜백

        private string GetScaleKey(RecvFrom clRecvFrom)
        {
            // Serial 저울의 Key는 포트 이름, 그 밖에는 "IP_Port"
            if (clRecvFrom.Port < 0)
            {
                return clRecvFrom.Name;
            }
            return string.Format("{0}_{1}", clRecvFrom.Name, clRecvFrom.Port);
        }

        /// <summary>
        /// 수신 처리를 상태창의 UI 스레드에서, 지금 진행 중인 처리(Open, 전송)가 끝난 뒤에 실행한다.
        /// </summary>
        private void RunOnStatusWindow(MethodInvoker work)
        {
            // The field is read once, so the check and the call use the same window instance.
            frmTransmit wnd = m_wndStatus;
            // BeginInvoke needs a window handle. Without one, or with no window, the work is
            // dropped.
            if (wnd != null && wnd.IsHandleCreated)
            {
                try
                {
                    // BeginInvoke queues the delegate and returns immediately. The work therefore
                    // runs on the UI thread after the current Open or send step there has
                    // finished, never in parallel with it.
                    wnd.BeginInvoke(work);
                }
                catch (InvalidOperationException)
                {
                }
            }
            // 상태창이 닫힌 뒤(전송이 끝난 뒤)에 온 응답은 버린다.
        }

        /// <summary>
        /// 저울에서 받은 자료 (TCP/Serial/FTP)
        /// </summary>
        int OnDataRecvFromClient(RecvFrom clRecvFrom, IData iRecvData)
        {
            // Null input returns 0 and queues nothing.
            if (clRecvFrom == null || iRecvData == null)
            {
                return 0;
            }
            string strScaleKey = GetScaleKey(clRecvFrom);
            // Only a SendData is copied. Any other IData is queued as the same object.
            SendData recvData = iRecvData as SendData;
            if (recvData != null)
            {
                // The copy is made on the receive thread, before queuing, so the queued work sees
                // the values as they were at receipt time.
                iRecvData = CopyRecvData(recvData);
            }
            // The key and the copied data are captured by the delegate. The return value does not
            // tell whether the work ran or was dropped.
            RunOnStatusWindow(delegate { ProcRecvDataFromScale(strScaleKey, iRecvData); });
            return 1;
        }

        /// <summary>
        /// 받은 응답을 받은 때의 값으로 복사한다.
        /// </summary>
        private SendData CopyRecvData(SendData recvData)
        {
            SendData copyData = new SendData();
            copyData.WorkType = recvData.WorkType;
            copyData.DataType = recvData.DataType;
            copyData.CommState = recvData.CommState;
            // This lock is shared with the clear in SendTransDataToScale.
            lock (m_setRecvRows)
            {
                for (int i = 0; i < recvData.arrData.Count; i++)
                {
                    IData data = recvData.arrData[i];
                    if (data == null)
                    {
                        continue;
                    }
                    // A continuation row is remembered and also copied. A row from a later
                    // non-continuation response that was already seen is skipped. For example, if
                    // rows A and B arrive one at a time with COMM_CONTINUE and the final response
                    // carries A, B and C, only C is copied from it.
                    if (recvData.CommState == COMM_CONTINUE)
                    {
                        m_setRecvRows.Add(data);
                    }
                    else if (m_setRecvRows.Contains(data))
                    {
                        // 앞서 한 줄씩 받은 레코드
                        continue;
                    }
                    // State objects are passed through as the same reference. Every other record
                    // is shallow-copied through MemberwiseClone.
                    copyData.arrData.Add(data is RecvSate ? data : (IData)m_miCopyRecord.Invoke(data, null));
                }
            }
            return copyData;
        }

        /// <summary>
        /// 연결 상태 변경 (연결 끊김, 응답 없음 ...)
        /// </summary>
        int OnStateRecvFromClient(RecvFrom clRecvFrom, IData iRecvData)
        {
            if (clRecvFrom == null || iRecvData == null)
            {
                return 0;
            }
            string strScaleKey = GetScaleKey(clRecvFrom);
            RecvSate recvState = iRecvData as RecvSate;
            // Anything other than a RecvSate is rejected with 0 and nothing is queued.
            if (recvState == null)
            {
                return 0;
            }
            RunOnStatusWindow(delegate
            {
                // The transfer may already be over, or this scale may not be part of it. The
                // queued work then does nothing.
                if (m_mapScaleSendInfo == null || m_mapScaleSendInfo.ContainsKey(strScaleKey) == false)
                {
                    return;
                }
                CScaleSendInfo sendInfo = m_mapScaleSendInfo[strScaleKey];
                // Once a scale is complete or failed, later state changes for it are ignored.
                if (sendInfo.Status == TransStatus.Complete || sendInfo.Status == TransStatus.Fail)
                {
                    return;
                }
                // 연결되면 첫 자료를 보낸다 (아직 보내지 않은 저울만)
                if (recvState.StCode == STATE_CONNECTED)
                {
                    // The first send starts only if the scale has not started yet and the transfer
                    // has not been cancelled.
                    if (sendInfo.Step == TransStep.OpenScale && m_isTransCancel == false)
                    {
                        ProcStartSendDataToScale(strScaleKey);
                    }
                    return;
                }
                // 음수 코드(시간 초과, 재시도 초과, 연결 실패)와 전송 중의 연결 끊김(5)은 실패
                if (recvState.StCode < 0 || (recvState.StCode == 5 && sendInfo.Step == TransStep.SendScale))
                {
                    // The status is set to Fail directly, without going through ProcTransStatus.
                    // The shown text is the state text followed by its code in parentheses.
                    sendInfo.Status = TransStatus.Fail;
                    SetStateInformation(strScaleKey, SendState.Fail,
                        string.Format("{0} ({1})", recvState.StText, recvState.StCode));
                }
            });
            return 1;
        }

        /// <summary>
        /// 저울 라이브러리가 직접 영양성분(Dt nutrition)을 물을 때: TbNutriFact 한 줄을 필드이름→값으로 돌려준다.
        /// </summary>
        Dictionary<string, string> OnDtNutriDataRecvFromDB(int deptNo, int pluNo)
        {
            // An empty dictionary is returned when the database cannot be opened or no row
            // matches.
            Dictionary<string, string> dicNutri = new Dictionary<string, string>();
            // Each call opens its own connection and closes it before returning, once the open has
            // succeeded.
            DBManager.CDBManager dbManager = new DBManager.CDBManager();
            int nConnectCode = 0;
            if (1 != dbManager.OpenDB((byte)AppDatabase.GetMainDBConnectionType(),
                (byte)AppDatabase.GetMainDatabaseType(), AppDatabase.AppDBConnectInfo(), out nConnectCode))
            {
                return dicNutri;
            }
            System.Data.DataTable dtResult;
            // The whole table is read and the row is found in memory by comparing string forms.
            // For example, deptNo 1 and pluNo 25 match a row whose DeptNo is "1" and whose PluNo
            // is "25".
            if (1 == dbManager.SelectCmd(nConnectCode, "TbNutriFact", out dtResult) && dtResult != null)
            {
                foreach (System.Data.DataRow dr in dtResult.Rows)
                {
                    // If either key column is missing, no row can match and the result stays
                    // empty.
                    if (dtResult.Columns.Contains("DeptNo") && dtResult.Columns.Contains("PluNo") &&
                        Convert.ToString(dr["DeptNo"]) == deptNo.ToString() && Convert.ToString(dr["PluNo"]) == pluNo.ToString())
                    {
                        foreach (System.Data.DataColumn col in dtResult.Columns)
                        {
                            // Every column is copied, including the two key columns. Values go
                            // through Convert.ToString, so a DBNull becomes an empty string.
                            dicNutri[col.ColumnName] = Convert.ToString(dr[col]);
                        }
                        // Only the first matching row is used.
                        break;
                    }
                }
            }
            dbManager.CloseDB(nConnectCode);
            return dicNutri;
        }

        /// <summary>
        /// CL8000 (HTTP) 응답. nResult 1 = 성공
        /// </summary>
        int OnDataRecvFromHTTPClient(RecvFrom clRecvFrom, object objRecvData, int nResult)
        {
            // Only the sender is required. objRecvData may be null and is handled later.
            if (clRecvFrom == null)
            {
                return 0;
            }
            string strScaleKey = GetScaleKey(clRecvFrom);
            RunOnStatusWindow(delegate { ProcRecvDataFromHTTPScale(strScaleKey, objRecvData, nResult); });
            return 1;
        }

        /// <summary>
        /// TCP/Serial 응답 처리: 다음 자료 전송, 완료 또는 실패
        /// </summary>
        private void ProcRecvDataFromScale(string strScaleKey, IData iRecvData)
        {
            // The transfer may have ended or been reset before this queued work ran.
            if (m_CommTransInfo == null || m_mapScaleSendInfo == null || m_mapScaleSendInfo.ContainsKey(strScaleKey) == false)
            {
                return;
            }
            CScaleSendInfo sendInfo = m_mapScaleSendInfo[strScaleKey];
            // Responses after a cancel, or for a scale that has already finished, are ignored.
            if (m_isTransCancel == true || sendInfo.Status == TransStatus.Complete || sendInfo.Status == TransStatus.Fail)
            {
                return;
            }
            SendData recvData = iRecvData as SendData;
            if (recvData == null)
            {
                return;
            }

            int nErrorCode = 0;
            TransStatus status;
            // The check is chosen by the data type of the whole transfer, not by the type of the
            // response.
            switch (m_CommTransInfo.DataType)
            {
                case DataType.KEY_CL7200:
                    // The runtime type of the transfer data decides between the V2 key check and
                    // the older key check.
                    if (m_CommTransInfo.Data is KeyV2SendData || m_CommTransInfo.Data is KeyV2RecvData)
                    {
                        status = CheckRecvKeyDataV2FromScale(strScaleKey, recvData.WorkType, DataType.FlowData, recvData, out nErrorCode);
                    }
                    else
                    {
                        status = CheckRecvKeyDataFromScale(strScaleKey, recvData.WorkType, DataType.FlowData, recvData, out nErrorCode);
                    }
                    break;
                case DataType.LABEL:
                    // An intermediate label piece is not checked. As Processing, ProcTransStatus
                    // sends nothing and waits for the next piece.
                    if (recvData.CommState == COMM_LABEL_CONTINUE)
                    {
                        status = TransStatus.Processing;
                        break;
                    }
                    status = CheckRecvLabelDataFromScale(strScaleKey, recvData.WorkType, recvData, out nErrorCode);
                    break;
                default:
                    status = CheckRecvDataFromScale(strScaleKey, recvData, out nErrorCode);
                    break;
            }
            ProcTransStatus(strScaleKey, status, nErrorCode, recvData.arrData.Count);
        }

        /// <summary>
        /// CL5000 계열의 일반 응답 검사
        /// </summary>
        private TransStatus CheckRecvDataFromScale(string strScaleKey, SendData recvData, out int nErrorCode)
        {
            nErrorCode = 0;
            CScaleSendInfo sendInfo = m_mapScaleSendInfo[strScaleKey];
            // For example, with nTotalDataCount 3, index 2 is last while indexes 0 and 1 lead to
            // SendNext. With a total of 0, index 0 >= -1, so the first response is treated as
            // last.
            bool isLast = sendInfo.nCurrentDataIndex >= (sendInfo.nTotalDataCount - 1);
            // UploadOne is not included, so its rows are not collected on this path.
            bool isUpload = m_CommTransInfo.TransType == TransType.Upload || m_CommTransInfo.TransType == TransType.UploadAll;
            switch (recvData.CommState)
            {
                case COMM_CONTINUE:
                    // 업로드 중에는 한 줄씩 넘어온다.
                    if (isUpload)
                    {
                        AddRecvData(strScaleKey, recvData);
                    }
                    return TransStatus.Processing;
                case COMM_DATA_SUCCESS:
                case COMM_DATA_AND_DB_SUCCESS:
                case COMM_NO_VALID_DATA:
                    if (isUpload)
                    {
                        if (recvData.CommState != COMM_NO_VALID_DATA)
                        {
                            AddRecvData(strScaleKey, recvData);
                        }
                    }
                    return isLast ? TransStatus.Complete : TransStatus.SendNext;
                // An unsupported kind ends the step like a success, but the code is kept so that
                // the completion text shows it.
                case (int)ErrorCommON.RESULT_NOT_SUPPORT_IN_THISMODEL:
                    // 여러 레코드 다운로드의 끝: 저울 코덱에 프레임이 없는 종류는 건너뛰었다 (arrData 에 그 레코드).
                    nErrorCode = recvData.CommState;
                    return isLast ? TransStatus.Complete : TransStatus.SendNext;
                default:
                    // Any other state fails the scale, and the state value itself becomes the
                    // shown error code.
                    nErrorCode = recvData.CommState;
                    return TransStatus.Fail;
            }
        }

        /// <summary>
        /// 받은 자료를 저울별로 모은다 (objRecvData = List&lt;IData&gt;)
        /// </summary>
        private void AddRecvData(string strScaleKey, SendData recvData)
        {
            StRecvDataFromScale stRecv;
            // The per-scale entry is created on the first data. It is written back to the map at
            // the end, so the change is kept whether the entry type is a class or a struct.
            if (m_mapScaleRecvData.TryGetValue(strScaleKey, out stRecv) == false)
            {
                stRecv = new StRecvDataFromScale();
                stRecv.strScaleKey = strScaleKey;
                stRecv.strScaleName = m_mapScaleSendInfo[strScaleKey].strScaleName;
                stRecv.TransType = (int)m_CommTransInfo.TransType;
                stRecv.DataType = (int)m_CommTransInfo.DataType;
                stRecv.objRecvData = new List<IData>();
            }
            List<IData> lstRecv = stRecv.objRecvData as List<IData>;
            foreach (IData data in recvData.arrData)
            {
                // Connection state objects are not records and are left out of the results.
                if (data != null && (data is RecvSate) == false)
                {
                    lstRecv.Add(data);
                }
            }
            // nResult holds the last CommState, while nRecvCount is cumulative. For example, three
            // continuation rows followed by a final response with one row give a count of 4.
            stRecv.nResult = recvData.CommState;
            stRecv.nRecvCount = lstRecv.Count;
            m_mapScaleRecvData[strScaleKey] = stRecv;
        }

        /// <summary>
        /// 검사 결과에 따라 다음 전송, 완료, 실패를 처리한다.
        /// </summary>
        private void ProcTransStatus(string strScaleKey, TransStatus status, int nErrorCode, int nRecvCount)
        {
            CScaleSendInfo sendInfo = m_mapScaleSendInfo[strScaleKey];
            switch (status)
            {
                case TransStatus.SendNext:
                    sendInfo.Status = TransStatus.SendNext;
                    // The progress text shows the current index plus one over the total. For
                    // example, index 1 of 5 reads "Processing... (2/5)" before the next record is
                    // sent.
                    SetStateInformation(strScaleKey, SendState.Working, string.Format("{0} ({1}/{2})",
                        AppFunctions.GetCaption(AppCaptionCategory.CommonCaption, "SEND_PROCESSING", "Processing..."),
                        sendInfo.nCurrentDataIndex + 1, sendInfo.nTotalDataCount));
                    ProcNextSendDataToScale(strScaleKey);
                    break;
                case TransStatus.Complete:
                // Success is stored as Complete, so the final count in SendTransDataToScale treats
                // both states alike.
                case TransStatus.Success:
                    sendInfo.Status = TransStatus.Complete;
                    // 건너뛴 종류가 있으면 그 결과(Not support in this model (-1007))를 함께 보인다.
                    if (nErrorCode == 0)
                    {
                        // When the response carried no code, a non-zero nPassedOver is used as the
                        // code and its result text is appended.
                        nErrorCode = sendInfo.nPassedOver;
                    }
                    SetStateInformation(strScaleKey, SendState.Complete,
                        AppFunctions.GetCaption(AppCaptionCategory.CommManager, "SEND_COMPLETE", "Completed")
                        + (nErrorCode == 0 ? "" : " - " + GetTransResultText(nErrorCode)));
                    break;
                case TransStatus.Fail:
                    sendInfo.Status = TransStatus.Fail;
                    SetStateInformation(strScaleKey, SendState.Fail, GetTransResultText(nErrorCode));
                    break;
                // Processing only records the state. Nothing is sent, and the scale waits for its
                // next response.
                default:
                    sendInfo.Status = TransStatus.Processing;
                    break;
            }
        }

        /// <summary>
        /// CL8000 (HTTP) 응답 처리. nResult: 1 = 자료 있음, -99 = (더 이상) 자료 없음, 0 이하 = 실패
        /// </summary>
        private void ProcRecvDataFromHTTPScale(string strScaleKey, object objRecvData, int nResult)
        {
            if (m_CommTransInfo == null || m_mapScaleSendInfo == null || m_mapScaleSendInfo.ContainsKey(strScaleKey) == false)
            {
                return;
            }
            CScaleSendInfo sendInfo = m_mapScaleSendInfo[strScaleKey];
            if (m_isTransCancel == true || sendInfo.Status == TransStatus.Complete || sendInfo.Status == TransStatus.Fail)
            {
                return;
            }
            // Any result other than 1 or HTTP_NO_MORE_DATA fails the scale with the result as its
            // error code. For example, nResult 0 fails with code 0.
            bool isNoMoreData = (nResult == HTTP_NO_MORE_DATA);
            if (nResult != 1 && isNoMoreData == false)
            {
                ProcTransStatus(strScaleKey, TransStatus.Fail, nResult, 0);
                return;
            }

            // The payload becomes a list: the non-null items of an enumerable, or a single record.
            // Anything else, including null, gives an empty list.
            List<IData> lstRecv = new List<IData>();
            if (objRecvData is IEnumerable<IData>)
            {
                lstRecv.AddRange((objRecvData as IEnumerable<IData>).Where(d => d != null));
            }
            else if (objRecvData is IData)
            {
                lstRecv.Add(objRecvData as IData);
            }

            switch (m_CommTransInfo.TransType)
            {
                // Unlike the TCP and serial path, UploadOne results are collected here as well.
                case TransType.Upload:
                case TransType.UploadAll:
                case TransType.UploadOne:
                    {
                        if (lstRecv.Count > 0)
                        {
                            // The records are wrapped in a SendData marked COMM_DATA_SUCCESS so
                            // AddRecvData can store them. The stored nResult is therefore 1 even
                            // when the answer was HTTP_NO_MORE_DATA.
                            SendData recvData = new SendData();
                            recvData.CommState = COMM_DATA_SUCCESS;
                            recvData.arrData.AddRange(lstRecv);
                            AddRecvData(strScaleKey, recvData);
                        }
                        // 보고서처럼 요청 수가 정해진 경우는 그 수만큼, 테이블은 자료가 없을 때까지 다음 페이지를 요청한다.
                        // 8000 파라미터, 판매화면 설정과 날짜는 한 번의 응답에 모두 온다.
                        bool isNext = sendInfo.nTotalDataCount > 0
                            ? sendInfo.sendPage < sendInfo.nTotalDataCount
                            : (isNoMoreData == false && lstRecv.Count > 0 && m_CommTransInfo.TransType == TransType.UploadAll
                               && m_CommTransInfo.DataType != DataType.PARAMETER_CL8000 && m_CommTransInfo.DataType != DataType.SPARESALESCREENSETTINGCL8000
                               && m_CommTransInfo.DataType != DataType.DATE_INFO);
                        if (isNext)
                        {
                            // The number of records just received is passed to SendNextDataHTTP.
                            SendNextDataHTTP(strScaleKey, null, lstRecv.Count);
                        }
                        else
                        {
                            ProcTransStatus(strScaleKey, TransStatus.Complete, 0, lstRecv.Count);
                        }
                    }
                    break;
                default:
                    {
                        // 다운로드/삭제: 보낸 만큼 index를 넘기고 남은 자료가 있으면 계속 보낸다.
                        int nSent = sendInfo.nSentCount > 0 ? sendInfo.nSentCount : Math.Max(1, sendInfo.nSendCountOnce);
                        // For example, with index 4, nSent 2 and total 10, 6 < 10, so the text
                        // reads "(6/10)" and sending continues. With index 8, 10 is not below 10,
                        // so the transfer falls through to the next checks.
                        if (isNoMoreData == false && sendInfo.nCurrentDataIndex + nSent < sendInfo.nTotalDataCount)
                        {
                            SetStateInformation(strScaleKey, SendState.Working, string.Format("{0} ({1}/{2})",
                                AppFunctions.GetCaption(AppCaptionCategory.CommonCaption, "SEND_PROCESSING", "Processing..."),
                                sendInfo.nCurrentDataIndex + nSent, sendInfo.nTotalDataCount));
                            SendNextDataHTTP(strScaleKey, null, nSent);
                        }
                        else if (isNoMoreData == false && sendInfo.nSubStep == (int)DataType.ADVERTISE_MOVIE)
                        {
                            // 슬라이드 쇼의 파일을 모두 보냈으면 항목을 보낸다.
                            ProcCompleteAndSendNextDataHTTP(strScaleKey);
                        }
                        else
                        {
                            ProcTransStatus(strScaleKey, TransStatus.Complete, 0, 0);
                        }
                    }
                    break;
            }
        }
        #endregion

        #region 전송 자료 Getting

        /// <summary>
        /// Download and DeleteOne send the record at the current index. Upload, UploadAll and
        /// DeleteAll send a new record numbered 1 as the request for store, clerk and scroll
        /// message data, and the indexed record for every other type. Other transfer types return
        /// null.
        /// </summary>
        private IData GetStoreData(string strScaleKey, TransType nTransType, DataType nDataType)
        {
            if (m_mapScaleSendInfo.ContainsKey(strScaleKey) == false)
            {
                return null;
            }
            int nIndex = m_mapScaleSendInfo[strScaleKey].nCurrentDataIndex;
            switch (nTransType)
            {
                case TransType.Download:
                case TransType.DeleteOne:
                    return GetArrayItem(m_CommTransInfo.Data, nIndex);
                case TransType.Upload:
                case TransType.UploadAll:
                case TransType.DeleteAll:
                    switch (nDataType)
                    {
                        case DataType.STORE:
                            return new Store() { nNo = 1 };
                        case DataType.CLERK:
                            return new Clerk() { nNo = 1 };
                        case DataType.SCROLL_MSG:
                            return new ScrollMsg() { nNo = 1 };
                    }
                    return GetArrayItem(m_CommTransInfo.Data, nIndex);
            }
            return null;
        }

        /// <summary>
        /// 자료가 IData 배열이면 index 번째, 하나의 IData이면 index 0일 때 그것
        /// </summary>
        private static IData GetArrayItem(object obData, int nIndex)
        {
            // For example, an array of 3 returns null for index 3, and a single record returns
            // null for any index but 0.
            IData[] arrData = obData as IData[];
            if (arrData != null)
            {
                return nIndex < arrData.Length ? arrData[nIndex] : null;
            }
            if (obData is IData && nIndex == 0)
            {
                return obData as IData;
            }
            return null;
        }

        /// <summary>
        /// Each request is a new empty record of the report kind, numbered 1. A kind not listed
        /// returns null.
        /// </summary>
        private IData MakeReportRequest(REPORT_DATA_TYPE reportType)
        {
            switch (reportType)
            {
                case REPORT_DATA_TYPE.SCALE:
                    return new Report_scale() { nNo = 1 };
                case REPORT_DATA_TYPE.PLU:
                    return new Report_plu() { nNo = 1 };
                case REPORT_DATA_TYPE.DEPART:
                    return new Report_depart() { nNo = 1 };
                case REPORT_DATA_TYPE.GROUP:
                    return new Report_group() { nNo = 1 };
                case REPORT_DATA_TYPE.CLERK:
                    return new Report_clerk() { nNo = 1 };
                case REPORT_DATA_TYPE.TAX:
                    return new Report_tax() { nNo = 1 };
                case REPORT_DATA_TYPE.HOURLY:
                    return new Report_hourly() { nNo = 1 };
                case REPORT_DATA_TYPE.NONPLU:
                    return new Report_nonplu() { nNo = 1 };
                case REPORT_DATA_TYPE.DELETE:
                    return new Report_delete() { nNo = 1 };
            }
            return null;
        }

        private IData GetReportData(string strScaleKey, TransType nTransType)
        {
            if (m_mapScaleSendInfo.ContainsKey(strScaleKey) == false)
            {
                return null;
            }
            int nIndex = m_mapScaleSendInfo[strScaleKey].nCurrentDataIndex;
            switch (nTransType)
            {
                // DeleteAll ignores the transfer data and always asks to delete reports.
                case TransType.DeleteAll:
                    return new Report_delete() { nNo = 1 };
                case TransType.Upload:
                case TransType.UploadAll:
                    {
                        // The transfer data is expected to be a report-type array that the index
                        // walks through. For example, with [PLU, TAX] at index 1 the request is a
                        // tax report, and at index 2 it is null.
                        REPORT_DATA_TYPE[] arrReportType = m_CommTransInfo.Data as REPORT_DATA_TYPE[];
                        if (arrReportType != null && nIndex < arrReportType.Length)
                        {
                            return MakeReportRequest(arrReportType[nIndex]);
                        }
                    }
                    break;
            }
            return null;
        }

        private IData GetDateTimeSyncData(string strScaleKey, TransType nTransType)
        {
            switch (nTransType)
            {
                case TransType.Download:
                    return m_CommTransInfo.Data as IData;
                case TransType.Upload:
                case TransType.UploadAll:
                    // An upload sends the transfer data if it is a record. Otherwise it sends a
                    // new date record numbered 1 as the request.
                    return (m_CommTransInfo.Data as IData) ?? new DateInfo() { nNo = 1 };
            }
            return null;
        }

        private IEnumerable<IData> GetCategoryNameData(string strScaleKey, TransType nTransType)
        {
            List<IData> lstData = new List<IData>();
            if (m_mapScaleSendInfo.ContainsKey(strScaleKey) == false)
            {
                return lstData;
            }
            int nIndex = m_mapScaleSendInfo[strScaleKey].nCurrentDataIndex;
            object obData = m_CommTransInfo.Data;
            // 이미지와 이름을 함께 보내는 경우 [0] 이미지, [1] 이름
            if (obData is object[] && (obData is IData[]) == false)
            {
                obData = (obData as object[])[1];
            }
            switch (nTransType)
            {
                case TransType.Download:
                case TransType.DeleteOne:
                    {
                        IData item = GetArrayItem(obData, nIndex);
                        if (item != null)
                        {
                            lstData.Add(item);
                        }
                    }
                    break;
                case TransType.Upload:
                case TransType.UploadAll:
                case TransType.DeleteAll:
                    // Uploads and full deletes send a category name record numbered 1 as the
                    // request, whatever the transfer data holds.
                    lstData.Add(new CategoryName() { nNo = 1 });
                    break;
            }
            return lstData;
        }

        private IEnumerable<IData> GetRemoteControlData(string strScaleKey, TransType nTransType)
        {
            List<IData> lstData = new List<IData>();
            if (m_mapScaleSendInfo.ContainsKey(strScaleKey) == false)
            {
                return lstData;
            }
            int nIndex = m_mapScaleSendInfo[strScaleKey].nCurrentDataIndex;
            object[] arrData = m_CommTransInfo.Data as object[];
            if (arrData == null)
            {
                return lstData;
            }
            // [0] 슬라이드, [1] 스크롤 메시지: 슬라이드를 모두 보낸 다음 스크롤 메시지를 보낸다.
            IData[] arrSlide = arrData.Length > 0 ? arrData[0] as IData[] : null;
            int nSlideCount = arrSlide == null ? 0 : arrSlide.Length;
            if (nIndex < nSlideCount)
            {
                lstData.Add(arrSlide[nIndex]);
            }
            else if (arrData.Length > 1)
            {
                IData item = GetArrayItem(arrData[1], nIndex - nSlideCount);
                if (item != null)
                {
                    lstData.Add(item);
                }
            }
            return lstData;
        }

        private IEnumerable<IData> GetKeyData(string strScaleKey, TransType nTransType)
        {
            List<IData> lstData = new List<IData>();
            switch (nTransType)
            {
                case TransType.Download:
                    // A download sends every non-null key record in one list, not one record per
                    // index.
                    if (m_CommTransInfo.Data is IData[])
                    {
                        lstData.AddRange((m_CommTransInfo.Data as IData[]).Where(d => d != null));
                    }
                    else if (m_CommTransInfo.Data is IData)
                    {
                        lstData.Add(m_CommTransInfo.Data as IData);
                    }
                    break;
                case TransType.Upload:
                case TransType.UploadAll:
                case TransType.DeleteAll:
                    // The transfer data is sent if it is a single record. Otherwise a new key
                    // record numbered 1 is sent as the request.
                    lstData.Add((m_CommTransInfo.Data as IData) ?? new Key() { nNo = 1 });
                    break;
            }
            return lstData;
        }

        private IEnumerable<IData> GetLabelDeleteData(string strScaleKey, TransType nTransType)
        {
            List<IData> lstData = new List<IData>();
            // The transfer type is ignored, and every non-null record is returned at once.
            if (m_CommTransInfo.Data is IData[])
            {
                lstData.AddRange((m_CommTransInfo.Data as IData[]).Where(d => d != null));
            }
            else if (m_CommTransInfo.Data is IData)
            {
                lstData.Add(m_CommTransInfo.Data as IData);
            }
            return lstData;
        }

        /// <summary>
        /// 테이블 전체 삭제 요청: 업로드 요청과 같은 자료를 삭제 WorkType으로 보낸다.
        /// </summary>
        private IData GetDeleteAllTableData(DataType nDataType, int nDataIndex)
        {
            // The same records that request a full upload are used. Only the WorkType set by the
            // caller differs.
            return GetUploadAllTableData(nDataType, nDataIndex);
        }

        /// <summary>
        /// 저울에서 받은 목록([0])에서 PLU 이미지 이름 요청을 만든다.
        /// </summary>
        private IEnumerable<IData> GetPLUImageNameStructure(Dictionary<string, StRecvDataFromScale> mapRecvData, string strScaleKey)
        {
            return GetRecvDataSlot(mapRecvData, strScaleKey, 0);
        }

        /// <summary>
        /// 저울에서 받은 파일 이름 목록([1])
        /// </summary>
        private IEnumerable<IData> GetImageFileName(Dictionary<string, StRecvDataFromScale> mapRecvData, string strScaleKey)
        {
            return GetRecvDataSlot(mapRecvData, strScaleKey, 1);
        }

        private IEnumerable<IData> GetRecvDataSlot(Dictionary<string, StRecvDataFromScale> mapRecvData, string strScaleKey, int nSlot)
        {
            List<IData> lstData = new List<IData>();
            StRecvDataFromScale stRecv;
            if (mapRecvData != null && mapRecvData.TryGetValue(strScaleKey, out stRecv))
            {
                // The received data is expected to be an object array with one enumerable per
                // slot. A missing scale entry, a missing slot or another shape gives an empty
                // list.
                object[] arrSlot = stRecv.objRecvData as object[];
                if (arrSlot != null && nSlot < arrSlot.Length && arrSlot[nSlot] is IEnumerable<IData>)
                {
                    // Both slots share this filter. Only PLU image and key image name or file
                    // records are kept, and any other record is dropped.
                    lstData.AddRange((arrSlot[nSlot] as IEnumerable<IData>).Where(d => d is Plu_image || d is KeyV2ImageNameData || d is KeyV2ImageFileData));
                }
            }
            return lstData;
        }

        /// <summary>
        /// 보고서 레코드 코드의 이름
        /// </summary>
        private string GetReportTypeString(int nCode)
        {
            // The case labels are the record type Code constants. Any other code gets the generic
            // "Report" caption.
            switch (nCode)
            {
                case Report_scale.Code:
                    return AppFunctions.GetCaption(AppCaptionCategory.CommonCaption, "REPORT_SCALE", "Scale Report");
                case Report_plu.Code:
                    return AppFunctions.GetCaption(AppCaptionCategory.CommonCaption, "REPORT_PLU", "PLU Report");
                case Report_depart.Code:
                    return AppFunctions.GetCaption(AppCaptionCategory.CommonCaption, "REPORT_DEPT", "Department Report");
                case Report_group.Code:
                    return AppFunctions.GetCaption(AppCaptionCategory.CommonCaption, "REPORT_GROUP", "Group Report");
                case Report_clerk.Code:
                    return AppFunctions.GetCaption(AppCaptionCategory.CommonCaption, "REPORT_CLERK", "Clerk Report");
                case Report_tax.Code:
                    return AppFunctions.GetCaption(AppCaptionCategory.CommonCaption, "REPORT_TAX", "Tax Report");
                case Report_hourly.Code:
                    return AppFunctions.GetCaption(AppCaptionCategory.CommonCaption, "REPORT_HOURLY", "Hourly Report");
                case Report_nonplu.Code:
                    return AppFunctions.GetCaption(AppCaptionCategory.CommonCaption, "REPORT_NONPLU", "Non-PLU Report");
                case Report_delete.Code:
                    return AppFunctions.GetCaption(AppCaptionCategory.CommonCaption, "REPORT_DELETE", "Report Delete");
            }
            return AppFunctions.GetCaption(AppCaptionCategory.CommonCaption, "REPORT", "Report");
        }
        #endregion
    }
}
