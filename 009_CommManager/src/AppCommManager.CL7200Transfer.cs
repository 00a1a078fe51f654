/*
 * Builds the items sent to a scale at each step and reads the scale's replies, for two exchanges:
 * a key and content transfer, and a label transfer. Each scale is identified by a key string. The
 * getters pick what goes out next from the current transfer object m_CommTransInfo.Data and from
 * that scale's step counter nCurrentDataIndex in m_mapScaleSendInfo. The key getter can also move
 * that counter forward itself to skip an image step that has nothing in it. The checkers turn a
 * reply's CommState, the work type and the current step into a TransStatus (SendNext, Processing,
 * Complete, Fail or an unchanged start value). When an upload finishes, they store the received
 * data in m_mapScaleRecvData, and the upload getter later passes that map to helpers that build
 * image-name requests.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using static Zaldetor.Scale.Data;
using static Zaldetor.Scale.Data.Structure;

using AlteVik;
using AlteVik.AppDefines;

using System.Data;

namespace CommManager
{
    /// <summary>
    /// 처리하고자 하는 방식
    ///     - Download, Upload 시 모든 데이터 배열로 넘겨 배열 목록의 구조체 타입에 따라 구분접
    ///     - 각 기능별 함수를 별도로 만들어 사용
    /// </summary>
    public partial class AppCommManager
    {
        #region CL-7200 <-> KeyV2 일련처리

        /// <summary>
        /// 전송 데이터 Getting
        /// </summary>
        /// <param name="strScaleKey"></param>
        /// <param name="nTransType"></param>
        /// <returns></returns>
        private IData[] GetCL7200KeyData(string strScaleKey, TransType nTransType)
        {
            // Collects the items for this step. It stays empty, so an empty array is returned,
            // when the scale key is not in m_mapScaleSendInfo, when the transfer type has no
            // branch, or when the data object has none of the shapes tested below.
            List<IData> retDatas = new List<IData>();

            if (m_mapScaleSendInfo.ContainsKey(strScaleKey) == true)
            {
                // The scale's current step decides which part of the transfer data goes out. For
                // KeyV2 data the step number is cast straight to a SendType or ReceiveType value,
                // so step numbers must match those enum values.
                int nIWCSDataIndex = m_mapScaleSendInfo[strScaleKey].nCurrentDataIndex;


                switch (nTransType)
                {
                    case TransType.Download:
                        {
                            // Download data comes in one of two forms. It is either an object
                            // array whose slots 0, 1 and 2 are read, with slot 0 a single IData,
                            // slot 1 an IData array and slot 2 an optional IData array. Or it is a
                            // KeyV2SendData that hands out one item per step.
                            if (m_CommTransInfo.Data is object[])
                            {
                                object[] objs = m_CommTransInfo.Data as object[];
                                if (objs != null)
                                {
                                    // Only steps 0 and 1 are handled for the array form. Any other
                                    // step adds nothing and returns an empty array.
                                    switch(nIWCSDataIndex)
                                    {
                                        //교안이 null이 아닐경우
                                        case 0:
                                            // At step 0 a present slot 2 takes the place of slots
                                            // 0 and 1. For example, if slot 2 holds 4 items,
                                            // exactly those 4 are sent and slots 0 and 1 wait for
                                            // step 1. If slot 2 is null, step 0 sends slot 0
                                            // followed by the contents of slot 1.
                                            if (objs[2] != null)
                                            {
                                                //Code 4200의 multiple DB
                                                retDatas.AddRange((IData[])objs[2]);
                                            }
                                            else
                                            {
                                                //교안코드가 null일때는 PLU코드와 바코드, FIXED 컨텐츠만 전송해준다
                                                retDatas.Add((IData)objs[0]);
                                                // The direct casts expect slot 0 to hold an IData
                                                // and slot 1 an IData array. Any other value there
                                                // throws an InvalidCastException.
                                                retDatas.AddRange((IData[])objs[1]);
                                            }
                                            break;
                                        // Step 1 always sends slot 0 and then slot 1, whatever
                                        // slot 2 holds. So when slot 2 is null, steps 0 and 1 send
                                        // the same items.
                                        case 1:
                                            //일반키, 객체파일, 바코드, FIXED 를 차례대로 전송해준다
                                            retDatas.Add((IData)objs[0]);
                                            retDatas.AddRange((IData[])objs[1]);
                                            break;
                                    }
                                }
                            }
                            else if (m_CommTransInfo.Data is KeyV2SendData)
                            {
                                // 4200 전송 시 동적 변화만 사용됨.
                                KeyV2SendData keyDefineV2 = m_CommTransInfo.Data as KeyV2SendData;
                                // The step number picks the item. For example, step 3 asks
                                // KeyV2SendData for the SendType member whose value is 3.
                                KeyV2SendData.SendType nTypeV2 = (KeyV2SendData.SendType)nIWCSDataIndex;
                                // A null item falls through, so nothing is added and this step's
                                // array is empty.
                                IData iRetData = keyDefineV2.GetData(nTypeV2);
                                if (iRetData != null)
                                {
                                    // Image-file and image-name items are sent as their contained
                                    // lists, one element per entry. Every other command code is
                                    // sent as the single item.
                                    switch (iRetData.GetCode())
                                    {
                                        case (int)CL4200CommandType.IWCS_PLU_IMAGE_FILE:
                                            KeyV2ImageFileData imageFile = iRetData as KeyV2ImageFileData;
                                            // The list is sent only if the cast worked and it has
                                            // at least one entry. A cast to the wrong type is
                                            // treated the same as an empty list.
                                            if ((imageFile != null) && (imageFile.GetData().Count > 0))
                                            {
                                                retDatas.AddRange(imageFile.GetData());
                                            }
                                            else
                                            {
                                                //for _CONTENTS_MAKE_USETYPE
                                                //컨텐츠 아이템 수가 0이면 파일명 전송은 생략한다.
                                                 m_mapScaleSendInfo[strScaleKey].nCurrentDataIndex++;
                                                // The image-file step has nothing to send, so the
                                                // shared step counter moves forward by one and the
                                                // next step's item goes out in this same call. The
                                                // checker reads the same counter object, so it
                                                // judges the reply against that later step. If the
                                                // next step's GetData returns null, a null entry is
                                                // added.
                                                retDatas.Add(keyDefineV2.GetData((KeyV2SendData.SendType)m_mapScaleSendInfo[strScaleKey].nCurrentDataIndex));
                                            }
                                            break;
                                        case (int)CL4200CommandType.IWCS_PLU_IMAGE_NAME:
                                            KeyV2ImageNameData imageName = iRetData as KeyV2ImageNameData;
                                            if ((imageName != null) && (imageName.GetData().Count > 0))
                                            {
                                                // Each image name becomes its own outgoing element.
                                                retDatas.AddRange(imageName.GetData());
                                            }
                                            else
                                            {
                                                //for _CONTENTS_MAKE_USETYPE
                                                //컨텐츠 아이템 수가 0이면 파일명 전송은 생략한다.
                                                 m_mapScaleSendInfo[strScaleKey].nCurrentDataIndex++;
                                                // This is the same skip as the image-file branch. An
                                                // empty or mismatched image-name item moves the
                                                // counter forward by one and sends the following
                                                // step's item instead.
                                                retDatas.Add(keyDefineV2.GetData((KeyV2SendData.SendType)m_mapScaleSendInfo[strScaleKey].nCurrentDataIndex));
                                            }
                                            break;
                                        default:
                                            // Command codes other than the two image ones are sent
                                            // unchanged as one item.
                                            retDatas.Add(iRetData);
                                            break;
                                    }
                                }

                            }
                        }
                        break;
                    case TransType.Upload:
                        {
                            // The array form of an upload works by step. Step 0 sends slot 0.
                            // Steps 1 and 2 build image-name requests from what the checker has
                            // already stored for this scale in m_mapScaleRecvData, so they rely on
                            // an earlier step having stored an entry for the key.
                            if (m_CommTransInfo.Data is object[])
                            {
                                // Steps beyond 2 fall to the empty default and return an empty
                                // array.
                                switch (nIWCSDataIndex)
                                {
                                    case 0:
                                        object[] objs = m_CommTransInfo.Data as object[];
                                        // The array must have exactly three slots or nothing is
                                        // added. If slot 0 is not an IData, `as` gives null and a
                                        // null entry is added.
                                        if ((objs != null) && (objs.Length == 3))
                                        {
                                            retDatas.Add(objs[0] as IData);
                                        }
                                        break;
                                    case 1:
                                        //Image Data Name A 전송
                                        retDatas.AddRange(GetPLUImageNameStructure(m_mapScaleRecvData, strScaleKey));
                                        break;
                                    case 2:
                                        //Image Data Name B 전송
                                        retDatas.AddRange(GetImageFileName(m_mapScaleRecvData, strScaleKey));
                                        break;
                                    default:
                                        break;
                                }
                            }
                            else if (m_CommTransInfo.Data is KeyV2RecvData) // 4200 Upload
                            {
                                // For a KeyV2 upload the same KeyV2RecvData object is sent at
                                // every step. Only its CurrentDataType changes to the ReceiveType
                                // that matches the current step, so the object itself records what
                                // is being asked for.
                                KeyV2RecvData keyDefineV2 = m_CommTransInfo.Data as KeyV2RecvData;

                                if (keyDefineV2 != null)
                                {
                                    // The step counter is read here without going through the
                                    // earlier key check again. The ContainsKey test at the top
                                    // already guarantees the entry exists.
                                    keyDefineV2.CurrentDataType = (KeyV2RecvData.ReceiveType)m_mapScaleSendInfo[strScaleKey].nCurrentDataIndex;
                                    retDatas.Add(keyDefineV2);
                                }
                            }
                        }
                        break;
                    case TransType.DeleteOne:
                        {
                            // A single delete needs a KeyV2SendData. Anything else leaves the list
                            // empty through the early break.
                            KeyV2SendData data = m_CommTransInfo.Data as KeyV2SendData;
                            if (data == null) break;

                            // The step counter is not used. Every call for a single delete returns
                            // the same Delete item from the send data.
                            IData returnData = data.GetData(KeyV2SendData.SendType.Delete);
                            retDatas.Add(returnData);
                        }
                        break;
                    case TransType.DeleteAll:
                        {
                            // A delete-all works like a single delete but asks for the AllDelete
                            // item. A data object of another type gives an empty array.
                            KeyV2SendData data = m_CommTransInfo.Data as KeyV2SendData;
                            if (data != null)
                            {
                                IData returnData = data.GetData(KeyV2SendData.SendType.AllDelete);
                                retDatas.Add(returnData);
                            }
                        }
                        break;
                }
            }

            // The result is copied into an array. An empty list gives a zero-length array, never
            // null.
            return retDatas.ToArray();
        }

        /// <summary>
        /// 수신 데이터 검사
        /// </summary>
        /// <param name="strScaleKey"></param>
        /// <param name="nWorkType"></param>
        /// <param name="dataType"></param>
        /// <param name="iRecvData"></param>
        /// <param name="nErrorCode"></param>
        /// <returns></returns>
        private TransStatus CheckRecvKeyDataFromScale(string strScaleKey, int nWorkType, DataType dataType, IData iRecvData, out int nErrorCode)
        {
            // Starts at Success. That value is returned unchanged for any combination no branch
            // sets, such as a Success reply for a work type not listed below or a Processing reply
            // for a Produce download.
            TransStatus retTransStatus = TransStatus.Success;
            nErrorCode = (int)eZALDETORResultInfo.None;

            // The reply is read as SendData. Its CommState holds the scale's result code and its
            // arrData holds any received items.
            SendData recvSendDataValue = iRecvData as SendData;
            switch (recvSendDataValue.CommState)
            {
                case (int)eZALDETORResultInfo.Success:
                    switch (nWorkType)
                    {
                        // Produce is the download work type here. Its status depends on whether
                        // the data type is sent step by step.
                        case (int)WorkingType.Produce: // Downlod
                            {
                                // Step-by-step (FlowData) downloads finish only when the reply is
                                // for the last step. For example, with nTotalDataCount 3, steps 0
                                // and 1 give SendNext and step 2 gives Complete.
                                if (dataType == DataType.FlowData)
                                {                                    
                                    // 전송중
                                    if (m_mapScaleSendInfo[strScaleKey].nCurrentDataIndex == (m_mapScaleSendInfo[strScaleKey].nTotalDataCount - 1))
                                    {
                                        retTransStatus = TransStatus.Complete;
                                    }
                                    else
                                    {
                                        retTransStatus = TransStatus.SendNext;
                                    }
                                }
                                else
                                {
                                    // Any other data type finishes with its first successful
                                    // reply.
                                    retTransStatus = TransStatus.Complete;
                                }
                            }
                            break;
                        case (int)WorkingType.Flow: // Upload
                            {
                                // Flow is the upload work type. FlowData uploads are collected
                                // over several steps, and any other data type is stored at once.
                                if (dataType == DataType.FlowData)
                                {
                                    StRecvDataFromScale stRecvDataFromScale = new StRecvDataFromScale();

                                    // Upload steps build one stored record between them. The
                                    // ReceiveData step creates it with a two-slot object array
                                    // whose slot 1 is still empty. The FileNameData step later
                                    // puts its data into slot 1 of that same record, so
                                    // ReceiveData must have run for this key first.
                                    switch (m_mapScaleSendInfo[strScaleKey].nCurrentDataIndex)
                                    {
                                        case (int)AppIWCSKeyCommand.ReceiveData:
                                            stRecvDataFromScale.strScaleKey = strScaleKey;
                                            stRecvDataFromScale.DataType = recvSendDataValue.GetDataType();
                                            stRecvDataFromScale.TransType = nWorkType;
                                            stRecvDataFromScale.nResult = recvSendDataValue.CommState;
                                            // nRecvCount is the number of items in this reply's
                                            // arrData.
                                            stRecvDataFromScale.nRecvCount = recvSendDataValue.arrData.Count;
                                            stRecvDataFromScale.objRecvData = new object[] { recvSendDataValue.arrData, null };
                                            // The record is stored under the scale key, one record
                                            // per scale. The upload getter's steps 1 and 2 read it
                                            // back from this map.
                                            m_mapScaleRecvData.Add(strScaleKey, stRecvDataFromScale);
                                            break;
                                        case (int)AppIWCSKeyCommand.FileNameData :
                                            ((object[])m_mapScaleRecvData[strScaleKey].objRecvData)[1] = recvSendDataValue.arrData;
                                            break;
                                    }

                                    // The same last-step rule as the download decides whether the
                                    // upload goes on: SendNext before the last step and Complete
                                    // on it.
                                    if (m_mapScaleSendInfo[strScaleKey].nCurrentDataIndex == (m_mapScaleSendInfo[strScaleKey].nTotalDataCount - 1))
                                    {
                                        retTransStatus = TransStatus.Complete;
                                    }
                                    else
                                    {
                                        retTransStatus = TransStatus.SendNext;
                                    }
                                }
                                else
                                {
                                    // 1Scale 1Enter 방식은 저울에서 바로 데이터가 전송되어 1초마다 Polling 상태에서 다시 PC측으로 전송하여
                                    // 범주별로 모아두지 못하기 떄문에 각 함수 완료 시마다 StRecvDataFromScale 자료구조로 만들어서 m_scaleRecvData로
                                    // 한번에 전송하도록 아래와 같이 변경함.
                                    
                                    StRecvDataFromScale stRecvDataFromScale = new StRecvDataFromScale();
                                    // Other upload data types arrive as one reply. That reply is
                                    // stored as a finished record with the same two-slot layout,
                                    // and the transfer completes at once.
                                    stRecvDataFromScale.strScaleKey = strScaleKey;
                                    stRecvDataFromScale.DataType = recvSendDataValue.GetDataType();
                                    stRecvDataFromScale.TransType = nWorkType;
                                    stRecvDataFromScale.nResult = recvSendDataValue.CommState;
                                    stRecvDataFromScale.nRecvCount = recvSendDataValue.arrData.Count;
                                    stRecvDataFromScale.objRecvData = new object[] { recvSendDataValue.arrData, null };
                                    m_mapScaleRecvData.Add(strScaleKey, stRecvDataFromScale);
                                    // Complete is returned only after the record is in
                                    // m_mapScaleRecvData, so a caller acting on Complete finds the
                                    // data stored.
                                    retTransStatus = TransStatus.Complete;
                                }
                            }
                            break;
                        case (int)WorkingType.DeleteOne: // Delete One
                        case (int)WorkingType.DeleteAll: // Delete All
                            {
                                // A single delete and a delete-all share the last-step rule. For
                                // example, with 2 steps in total, step 0 gives SendNext and step 1
                                // gives Complete.
                                if ((m_mapScaleSendInfo[strScaleKey].nCurrentDataIndex) == (m_mapScaleSendInfo[strScaleKey].nTotalDataCount - 1))
                                {
                                    retTransStatus = TransStatus.Complete;
                                }
                                else
                                {
                                    retTransStatus = TransStatus.SendNext;
                                }
                            }
                            break;
                    }
                    break;
                // The scale is still working. Upload, backup and delete-all then report
                // Processing. Other work types keep the start value Success.
                case (int)eZALDETORResultInfo.Processing:
                    switch (nWorkType)
                    {
                        case (int)WorkingType.Flow: // Upload
                        case (int)WorkingType.InfoBackup: // Backup Info
                        case (int)WorkingType.DeleteAll: // Delete All
                            retTransStatus = TransStatus.Processing;
                            break;
                    }
                    break;
                default:
                    // Any other CommState counts as a failure. The scale's raw code goes back
                    // through nErrorCode so the caller can report it.
                    nErrorCode = recvSendDataValue.CommState;
                    retTransStatus = TransStatus.Fail;
                    break;
            }
            return retTransStatus;
        }

        // WorkType KeyV2 체크하는 루틴 추가 2016.02.05
        /// <summary>
        /// 수신 데이터 검사
        /// </summary>
        /// <param name="strScaleKey"></param>
        /// <param name="nWorkType"></param>
        /// <param name="dataType"></param>
        /// <param name="iRecvData"></param>
        /// <param name="nErrorCode"></param>
        /// <returns></returns>
        private TransStatus CheckRecvKeyDataV2FromScale(string strScaleKey, int nWorkType, DataType dataType, IData iRecvData, out int nErrorCode)
        {
            // Starts at Processing, so a reply no branch handles keeps the transfer waiting
            // instead of moving it on or failing it.
            TransStatus retTransStatus = TransStatus.Processing;
            nErrorCode = (int)eZALDETORResultInfo.None;
            // Like the first checker, this reads the reply as SendData and takes its result from
            // CommState.
            SendData recvSendDataValue = iRecvData as SendData;

            switch (recvSendDataValue.CommState)
            {
                case (int)eZALDETORResultInfo.Success:
                    switch (nWorkType)
                    {
                        case (int)WorkingType.Flow: // Upload
                            {
                                if (dataType == DataType.FlowData)
                                {
                                    // Under a plain Success every listed upload step is set to
                                    // Processing, the same as the start value. So a Success reply
                                    // never moves a KeyV2 upload forward or finishes it. Moving
                                    // forward happens through StepSuccess and RecvComplete.
                                    KeyV2RecvData.ReceiveType nCurPlanStep = (KeyV2RecvData.ReceiveType)m_mapScaleSendInfo[strScaleKey].nCurrentDataIndex;
                                    switch (nCurPlanStep)
                                    {
                                        case (KeyV2RecvData.ReceiveType.KeyInformationData):
                                        case (KeyV2RecvData.ReceiveType.ObjectInformationData):
                                        case (KeyV2RecvData.ReceiveType.ImageFileName):
                                        case (KeyV2RecvData.ReceiveType.ContentsInformation):
                                        case (KeyV2RecvData.ReceiveType.FixedInformationDataComplete):
                                            // 전송중
                                            retTransStatus = TransStatus.Processing;
                                            break;
                                    }
                                }
                            }
                            break;
                    }
                    break;
                // StepSuccess means the scale finished one step of an upload. The current step
                // then decides whether to move on, finish or fail.
                case (int)eZALDETORResultInfo.StepSuccess:
                    switch (nWorkType)
                    {
                        case (int)WorkingType.Flow: // Upload
                            {
                                if (dataType == DataType.FlowData)
                                {
                                    // 1Scale 1Enter 방식은 저울에서 바로 데이터가 전송되어 1초마다 Polling 상태에서 다시 PC측으로 전송하여
                                    // 범주별로 모아두지 못하기 떄문에 각 함수 완료 시마다 StRecvDataFromScale 자료구조로 만들어서 m_scaleRecvData로
                                    // 한번에 전송하도록 아래와 같이 변경함 - 코드테이블 업로드시 모두 전송이 필요한것이 아니라 PLU/ClenPLU 업로드만 필요해서 대응
                                    KeyV2RecvData.ReceiveType nCurPlanStep = (KeyV2RecvData.ReceiveType)m_mapScaleSendInfo[strScaleKey].nCurrentDataIndex;
                                    switch (nCurPlanStep)
                                    {
                                        // The key-information and object-information steps always
                                        // move on to the next step.
                                        case (KeyV2RecvData.ReceiveType.KeyInformationData):
                                        case (KeyV2RecvData.ReceiveType.ObjectInformationData):
                                            // 전송중
                                            retTransStatus = TransStatus.SendNext;
                                            break;
                                        case (KeyV2RecvData.ReceiveType.ImageFileName):
                                            
                                            // At the ImageFileName step, a reply whose first item
                                            // is a KeyV2RecvData ends the upload here. A reply
                                            // that is empty or of another kind moves on to the
                                            // next step.
                                            if ((recvSendDataValue.arrData != null) && (recvSendDataValue.arrData.Count > 0)
                                                && (recvSendDataValue.arrData[0] is KeyV2RecvData))
                                            {
                                                // The item at the ContentsInformation position of
                                                // the received data is read as the image-name list
                                                // that decides the result.
                                                KeyV2ImageNameData value = (recvSendDataValue.arrData[0] as KeyV2RecvData).GetData(KeyV2RecvData.ReceiveType.ContentsInformation)
                                                                                    as KeyV2ImageNameData;
                                                // If that item is not a KeyV2ImageNameData, the
                                                // status stays at the start value Processing and
                                                // nothing is stored.
                                                if (value != null)
                                                {
                                                    // The upload completes only if IsAvailable(0) is
                                                    // true on the name data, and fails otherwise.
                                                    // Because the scale reported StepSuccess, a Fail
                                                    // here leaves nErrorCode at None.
                                                    retTransStatus = value.IsAvailable(0) ? TransStatus.Complete : TransStatus.Fail;
                                                    if(retTransStatus == TransStatus.Complete)
                                                    {
                                                        // Only a completed upload is stored. A failed check
                                                        // leaves m_mapScaleRecvData unchanged for this key.
                                                        StRecvDataFromScale stRecvDataFromScale = new StRecvDataFromScale();
                                                        stRecvDataFromScale.strScaleKey = strScaleKey;
                                                        stRecvDataFromScale.DataType = recvSendDataValue.GetDataType();                   
                                                        stRecvDataFromScale.TransType = nWorkType;                                       
                                                        stRecvDataFromScale.nResult = recvSendDataValue.CommState;                      
                                                        stRecvDataFromScale.nRecvCount = recvSendDataValue.arrData.Count;                  
                                                        // This checker stores the KeyV2RecvData object
                                                        // itself, not the two-slot array the first checker
                                                        // uses, so code reading the record must expect this
                                                        // form.
                                                        stRecvDataFromScale.objRecvData = recvSendDataValue.arrData[0];          
                                                        m_mapScaleRecvData.Add(strScaleKey, stRecvDataFromScale);                    
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                retTransStatus = TransStatus.SendNext;
                                            }
                                            break;
                                        case (KeyV2RecvData.ReceiveType.ContentsInformation):

                                            if ((recvSendDataValue.arrData != null) && (recvSendDataValue.arrData.Count > 0)
                                                && (recvSendDataValue.arrData[0] is KeyV2RecvData))
                                            {
                                                // At the ContentsInformation step, the upload
                                                // completes when the received object's ImageNameList
                                                // has at least one entry. An empty list fails with
                                                // nErrorCode left at None.
                                                retTransStatus = ((recvSendDataValue.arrData[0] as KeyV2RecvData).ImageNameList.Count > 0) ? TransStatus.Complete : TransStatus.Fail;
                                                    if (retTransStatus == TransStatus.Complete)
                                                    {
                                                        // A successful ContentsInformation reply is stored
                                                        // the same way as at the ImageFileName step.
                                                        StRecvDataFromScale stRecvDataFromScale = new StRecvDataFromScale();
                                                        stRecvDataFromScale.strScaleKey = strScaleKey;
                                                        stRecvDataFromScale.DataType = recvSendDataValue.GetDataType();                      
                                                        stRecvDataFromScale.TransType = nWorkType;                                        
                                                        stRecvDataFromScale.nResult = recvSendDataValue.CommState;                    
                                                        stRecvDataFromScale.nRecvCount = recvSendDataValue.arrData.Count;                   
                                                        stRecvDataFromScale.objRecvData = recvSendDataValue.arrData[0];                  
                                                        m_mapScaleRecvData.Add(strScaleKey, stRecvDataFromScale);                    
                                                    }
                                                }
                                            else
                                            {
                                                // A reply without a KeyV2RecvData first item moves
                                                // on to the next step instead.
                                                retTransStatus = TransStatus.SendNext;
                                            }                                     
                                            break;

                                        // The fixed-information step only keeps waiting. A later
                                        // RecvComplete reply ends the upload.
                                        case (KeyV2RecvData.ReceiveType.FixedInformationDataComplete):
                                            // 전송중
                                            retTransStatus = TransStatus.Processing;
                                            break;
                                    }
                                }
                            }
                            break;
                    }
                    break;
                // RecvComplete means the scale has delivered everything. Upload, backup and
                // delete-all store the reply as a finished record and complete. Other work types
                // keep the start value Processing.
                case (int)eZALDETORResultInfo.RecvComplete:
                    switch (nWorkType)
                    {
                        case (int)WorkingType.Flow: // Upload
                        case (int)WorkingType.InfoBackup: // Backup Info
                        case (int)WorkingType.DeleteAll: // Delete All
                            {
                                StRecvDataFromScale stRecvDataFromScale = new StRecvDataFromScale();
                                stRecvDataFromScale.strScaleKey = strScaleKey;
                                stRecvDataFromScale.DataType = recvSendDataValue.GetDataType();
                                stRecvDataFromScale.TransType = nWorkType;
                                stRecvDataFromScale.nResult = recvSendDataValue.CommState;
                                stRecvDataFromScale.nRecvCount = recvSendDataValue.arrData.Count;
                                // An empty list is stored as no received object.
                                stRecvDataFromScale.objRecvData = (recvSendDataValue.arrData.Count > 0) ? recvSendDataValue.arrData[0] : null;
                                // As in the other stores, the entry is added under the scale key,
                                // and the transfer is marked Complete only after this.
                                m_mapScaleRecvData.Add(strScaleKey, stRecvDataFromScale);
                                retTransStatus = TransStatus.Complete;
                            }
                            break;
                    }
                    break;
                // A scale still working keeps upload, backup and delete-all waiting. For other
                // work types this gives the same result as the start value.
                case (int)eZALDETORResultInfo.Processing:
                    switch (nWorkType)
                    {
                        case (int)WorkingType.Flow: // Upload
                        case (int)WorkingType.InfoBackup: // Backup Info
                        case (int)WorkingType.DeleteAll: // Delete All
                            retTransStatus = TransStatus.Processing;
                            break;
                    }
                    break;
                default:
                    retTransStatus = TransStatus.Fail;
                    // Any other CommState fails, and the scale's code goes back through
                    // nErrorCode.
                    nErrorCode = recvSendDataValue.CommState;
                    break;
            }
            return retTransStatus;
        }

        #endregion

        #region -> CL7200 <-> WSCS 일련처리

        /// <summary>
        /// 전송 데이터 Getting
        /// </summary>
        /// <param name="strScaleKey"></param>
        /// <param name="nTransType"></param>
        /// <returns></returns>
        private IData[] GetLabelData(string strScaleKey, TransType nTransType)
        {
            // Starts as null, not an empty array. It stays null for an unknown scale key and for
            // UploadAll, DeleteOne and DeleteAll, which have empty branches, so the result may be
            // null.
            IData[] retValue = null;

            if (m_mapScaleSendInfo.ContainsKey(strScaleKey) == true)
            {
                CScaleSendInfo stTransInfo = m_mapScaleSendInfo[strScaleKey];
                    
                // Label transfers ignore the step counter. Each call returns the whole payload for
                // its type.
                switch (nTransType)
                {
                    case TransType.UploadAll:
                        {
                        }
                        break;
                    case TransType.DeleteOne:
                    case TransType.DeleteAll:
                        {
                        }
                        break;
                    case TransType.Download :
                    {
                        // A download sends the transfer data as a one-element array. The direct
                        // cast throws an InvalidCastException if Data is not a Label_info, and a
                        // null Data gives a one-element array holding null.
                        retValue = new IData[] { (Label_info)m_CommTransInfo.Data };
                    }
                    break ;
                    case TransType.Upload :
                    {
                        // An upload passes Data through when it is already an IData array, and
                        // gives null otherwise.
                        retValue = m_CommTransInfo.Data as IData[];                    
                    }
                    break;
                }
            }
            return retValue;
        }

        /// <summary>
        /// 수신 데이터 검사
        /// </summary>
        /// <param name="strScaleKey"></param>
        /// <param name="nWorkType"></param>
        /// <param name="iRecvData"></param>
        /// <param name="nErrorCode"></param>
        /// <returns></returns>
        private TransStatus CheckRecvLabelDataFromScale(string strScaleKey, int nWorkType, IData iRecvData, out int nErrorCode)
        { 
            // Starts at Ready. That is returned for combinations not listed, such as a Success
            // reply for a delete or a Confirm reply for an upload.
            TransStatus retTransStatus = TransStatus.Ready;
            nErrorCode = (int)eZALDETORResultInfo.None;
            // The reply is read as SendData, whose CommState decides the result.
            SendData recvSendDataValue = iRecvData as SendData;

            switch (recvSendDataValue.CommState)
            {
                // A label download or upload completes on its first Success reply. Unlike the key
                // checkers, no step counter or last-step test is involved.
                case (int)eZALDETORResultInfo.Success:
                    switch (nWorkType)
                    {
                        case (int)WorkingType.Produce: // Downlod
                        case (int)WorkingType.Flow: // Upload
                            {
                                retTransStatus = TransStatus.Complete;
                            }
                            break;
                    }
                    break;
                // While the scale is still working, upload, backup and delete-all report
                // Processing. A Produce download keeps Ready.
                case (int)eZALDETORResultInfo.Processing:
                    switch (nWorkType)
                    {
                        case (int)WorkingType.Flow: // Upload
                        case (int)WorkingType.InfoBackup: // Backup Info
                        case (int)WorkingType.DeleteAll: // Delete All
                            retTransStatus = TransStatus.Processing;
                            break;
                    }
                    break;
                // A Confirm reply keeps download, backup and delete-all waiting as Processing. A
                // Confirm for an upload returns Ready.
                case (int)eZALDETORResultInfo.Confirm: //로우 업로드때
                    switch (nWorkType)
                    {
                        case (int)WorkingType.Produce: // Downlod
                        case (int)WorkingType.InfoBackup: // Backup Info
                        case (int)WorkingType.DeleteAll: // Delete All
                            retTransStatus = TransStatus.Processing;
                            break;
                    }
                    break;
                default:
                    // Any other CommState fails and returns the scale's code through nErrorCode.
                    nErrorCode = recvSendDataValue.CommState;
                    retTransStatus = TransStatus.Fail;
                    break;
            }

            return retTransStatus;
        }


        #endregion

    }
}
