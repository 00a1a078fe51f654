/*
 * Maps scale work types to menu captions and turns the communication state a scale reports into a
 * TransStatus. That status tells the caller whether to keep waiting, send the next data block,
 * finish or fail. Each check method reads CommState from the received SendData: the continue and
 * normal-end states are sorted further by work type, and any other state is copied into nErrorCode
 * with TransStatus.Fail. Results the application reads later are stored in m_mapScaleRecvData
 * under the scale key. The PLU check also reads m_mapScaleSendInfo and m_CommTransInfo, which must
 * already describe the current transfer.
 */
using System;
using System.Collections.Generic;
using Zaldetor.Common;
using AlteVik;
using AlteVik.AppDefines;
using Zaldetor.Scale;
using Zaldetor.Scale.Data;
using Zaldetor.Scale.Data.Structure;

namespace CommManager
{
    public partial class AppCommManager
    {
        /// <summary>
        ///  機能名称を取得する
        /// </summary>
        /// <param name="nDataType">データタイプ</param>
        /// <returns></returns>
        private String GetDataTypeString(int nDataType)
        {
            // A work type with no case here, including those grouped under the unused label,
            // returns this empty string.
            string strDataName = "";
            switch (nDataType)
            {
                //ツール系
                case (int)GlobalDefine.WorkType.WORK_TYPE_PLU:
                    // The PLU name comes from a caption lookup rather than a menu map, so it is
                    // the only named case that needs no entry in either map.
                    strDataName = AppFunctions.GetCaption(AppCaptionCategory.Tool, "TOOL_PLU", "PLU");
                    break;

                //データ系
                case (int)GlobalDefine.WorkType.WORK_TYPE_GENRE:    //部門テーブル
                    // Data-table work types take their names from m_mapDataMenuList and
                    // sales-floor types from m_mapStoreMenuList, so each sub-menu code used below
                    // needs an entry in its map before this method is called.
                    strDataName = m_mapDataMenuList[DataSubMenuCode.Depart];
                    break;
                case (int)GlobalDefine.WorkType.WORK_TYPE_DISCOUNT:    //割引テーブル
                    strDataName = m_mapDataMenuList[DataSubMenuCode.Discount];
                    break;
                case (int)GlobalDefine.WorkType.WORK_TYPE_DISCOUNT_KEY:    //割引キーテーブル
                    strDataName = m_mapDataMenuList[DataSubMenuCode.DiscKey];
                    break;
                case (int)GlobalDefine.WorkType.WORK_TYPE_GROUP:    //グループテーブル
                    strDataName = m_mapDataMenuList[DataSubMenuCode.Group];
                    break;
                case (int)GlobalDefine.WorkType.WORK_TYPE_TAX:    //税テーブル
                    strDataName = m_mapDataMenuList[DataSubMenuCode.Tax];
                    break;
                case (int)GlobalDefine.WorkType.WORK_TYPE_TAG:    //売り場メッセージテーブル
                    strDataName = m_mapDataMenuList[DataSubMenuCode.SalesMessage];
                    break;
                case (int)GlobalDefine.WorkType.WORK_TYPE_ORIGIN:    //産地テーブル
                    strDataName = m_mapDataMenuList[DataSubMenuCode.Origin];
                    break;
                case (int)GlobalDefine.WorkType.WORK_TYPE_ORIGIN_AMENDMENT:    //独自産地名称
                    strDataName = m_mapDataMenuList[DataSubMenuCode.IndOrigin];
                    break;
                case (int)GlobalDefine.WorkType.WORK_TYPE_NATION:   //国テーブル
                    strDataName = m_mapDataMenuList[DataSubMenuCode.Country];
                    break;
                case (int)GlobalDefine.WorkType.WORK_TYPE_TARE:    //風袋テーブル
                    strDataName = m_mapDataMenuList[DataSubMenuCode.Tare];
                    break;
                case (int)GlobalDefine.WorkType.WORK_TYPE_BARCODE:    //バーコードテーブル
                    strDataName = m_mapDataMenuList[DataSubMenuCode.Barcode];
                    break;
                case (int)GlobalDefine.WorkType.WORK_TYPE_SYMBOL:   //シンボルコードテーブル
                    strDataName = m_mapDataMenuList[DataSubMenuCode.SymbCode];
                    break;
                case (int)GlobalDefine.WorkType.WORK_TYPE_INGREDIENT:    //原材料テーブル
                    strDataName = m_mapDataMenuList[DataSubMenuCode.Ingredi];
                    break;
                case (int)GlobalDefine.WorkType.WORK_TYPE_NUTRITION:    //栄養成分テーブル
                    strDataName = m_mapDataMenuList[DataSubMenuCode.Nutri];
                    break;
                case (int)GlobalDefine.WorkType.WORK_TYPE_NUTRITION_EU:    //栄養成分テーブル(EU法対応版)
                    strDataName = m_mapDataMenuList[DataSubMenuCode.NutriEU];
                    break;
                case (int)GlobalDefine.WorkType.WORK_TYPE_KANZEI_TABLE:    //関税コードテーブル
                    strDataName = m_mapDataMenuList[DataSubMenuCode.CustomTable];
                    break;
                case (int)GlobalDefine.WorkType.WORK_TYPE_COLOR:    //色テーブル
                    strDataName = m_mapDataMenuList[DataSubMenuCode.Color];
                    break;
                case (int)GlobalDefine.WorkType.WORK_TYPE_TRACEABILITY:
                    strDataName = m_mapDataMenuList[DataSubMenuCode.Traceability];
                    break;
                case (int)GlobalDefine.WorkType.WORK_TYPE_K_TRACEABILITY:
                    strDataName = m_mapDataMenuList[DataSubMenuCode.KTraceability];
                    break;
                case (int)GlobalDefine.WorkType.WORK_TYPE_K_TRACE_GRADE:
                    strDataName = m_mapDataMenuList[DataSubMenuCode.K_TraceGrade];
                    break;

                //売場系
                case (int)GlobalDefine.WorkType.WORK_TYPE_CATEGORY:
                    strDataName = m_mapStoreMenuList[StoreSubMenuCode.General];
                    break;
                case (int)GlobalDefine.WorkType.WORK_TYPE_SCREEN:
                    strDataName = m_mapStoreMenuList[StoreSubMenuCode.Config];
                    break;
                case (int)GlobalDefine.WorkType.WORK_TYPE_WALLPAPER:
                    strDataName = m_mapStoreMenuList[StoreSubMenuCode.Desktop];
                    break;
                case (int)GlobalDefine.WorkType.WORK_TYPE_SAVER:
                    strDataName = m_mapStoreMenuList[StoreSubMenuCode.ScreenSaver];
                    break;
                case (int)GlobalDefine.WorkType.WORK_TYPE_CATEGORYINFO:
                    strDataName = m_mapStoreMenuList[StoreSubMenuCode.SparSaleScreenSetting];
                    break;
                case (int)GlobalDefine.WorkType.WORK_TYPE_CATEGORY_IMAGE:
                    strDataName = m_mapStoreMenuList[StoreSubMenuCode.CategoryImage];
                    break;
                // 未使用
                case (int)GlobalDefine.WorkType.WORK_TYPE_MALT:
                case (int)GlobalDefine.WorkType.WORK_TYPE_EXPOSE:
                case (int)GlobalDefine.WorkType.WORK_TYPE_OPERATOR:
                case (int)GlobalDefine.WorkType.WORK_TYPE_RECOGNIZE:
                case (int)GlobalDefine.WorkType.WORK_TYPE_RANK:
                case (int)GlobalDefine.WorkType.WORK_TYPE_AREA:
                case (int)GlobalDefine.WorkType.WORK_TYPE_PSW_SET:
                case (int)GlobalDefine.WorkType.WORK_TYPE_TIME_01:
                case (int)GlobalDefine.WorkType.WORK_TYPE_ZONE:
                case (int)GlobalDefine.WorkType.WORK_TYPE_WEEK3_TABLE:
                case (int)GlobalDefine.WorkType.WORK_TYPE_DAY_31A:
                case (int)GlobalDefine.WorkType.WORK_TYPE_DAY_31B:
                case (int)GlobalDefine.WorkType.WORK_TYPE_DAY_60:
                default:
                    break;
            }
            return strDataName;
        }

        /// <summary>
        /// 受信データの処理分岐
        /// 複数データ
        /// </summary>
        /// <param name="strScaleKey">計量器Key</param>
        /// <param name="nWorkType">作業タイプ</param>
        /// <param name="iRecvData">処理結果データ格納用</param>
        /// <param name="nErrorCode">エラー時にTransStatus.Fail</param>
        /// <returns>データ処理状態</returns>
        private TransStatus CheckRecvMultiDataFromScale(String strScaleKey, int nWorkType, IData iRecvData, out int nErrorCode)
        {
            // nErrorCode starts as the normal-end code, so the out value is set on every path and
            // differs from that code only when the result is Fail.
            nErrorCode = (int)CommMng.Cassonic.COMM_ZALDETOR_ERROR.ZALDETOR_COM_NORMAL_END;
            // A direct cast is used, so iRecvData must be a SendData or an InvalidCastException is
            // thrown.
            SendData RecvData = (SendData)iRecvData;

            // The result depends on CommState alone: continue means more data follows, normal end
            // finishes the transfer, and any other state is a failure code.
            switch (RecvData.CommState)
            {
                case (int)CommMng.Cassonic.COMM_ZALDETOR_ERROR.ZALDETOR_COM_CONTINUE:
                    return TransStatus.Processing;

                case (int)CommMng.Cassonic.COMM_ZALDETOR_ERROR.ZALDETOR_COM_NORMAL_END:
                    return TransStatus.Complete;

                default:
                    nErrorCode = RecvData.CommState;
                    return TransStatus.Fail;
            }
        }

        /// <summary>
        /// 受信データの処理分岐
        /// 設定値
        /// </summary>
        /// <param name="strScaleKey">計量器Key</param>
        /// <param name="nWorkType">作業タイプ</param>
        /// <param name="iRecvData">受信データ</param>
        /// <param name="nErrorCode">エラーコード格納用</param>
        /// <returns>データ処理状態</returns>
        private TransStatus CheckRecvParameterFromScale(String strScaleKey, int nWorkType, IData iRecvData, out int nErrorCode)
        {
            // ts starts as Ready, which is what the caller gets for a continue or normal-end state
            // whose work type has no case below.
            TransStatus ts = TransStatus.Ready;
            SendData RecvData = iRecvData as SendData;
            nErrorCode = (int)CommMng.Cassonic.COMM_ZALDETOR_ERROR.ZALDETOR_COM_NORMAL_END;

            switch (RecvData.CommState)
            {
                //処理中
                case (int)CommMng.Cassonic.COMM_ZALDETOR_ERROR.ZALDETOR_COM_CONTINUE:
                    {
                        // While the scale continues, only stock-data retrieval and the legacy PLU
                        // delete report Processing; every other work type stays Ready.
                        switch (nWorkType)
                        {
                            case (int)GlobalDefine.WorkType.WORK_TYPE_GET_PLU_STOCK_DATA:
                            case (int)GlobalDefine.WorkType.WORK_TYPE_LEGACY_PLU_DEL_8000:
                                ts = TransStatus.Processing;
                                break;
                            default:
                                break;
                        }
                        break;
                    }
                case (int)CommMng.Cassonic.COMM_ZALDETOR_ERROR.ZALDETOR_COM_NORMAL_END: //処理正常完了
                    {
                        //必要な送信が全て完了していれば、処理完了とする。
                        switch (nWorkType)
                        {
                            // A PLU download returns nothing the application has to read, so a
                            // normal end alone completes it.
                            case (int)GlobalDefine.WorkType.WORK_TYPE_PLU_DL:
                                ts = TransStatus.Complete;
                                break;
                            case (int)GlobalDefine.WorkType.WORK_TYPE_IMAGE_DL:
                                {
                                    //アプリケーションが参照できるマップに詰める
                                    StRecvDataFromScale fromScaleDataResult;
                                    fromScaleDataResult = new StRecvDataFromScale();

                                    // The image download result is packed with the scale key, data
                                    // type, work type, final state and received item count, so the
                                    // application can find it in m_mapScaleRecvData after the
                                    // transfer.
                                    fromScaleDataResult.strScaleKey = strScaleKey;
                                    fromScaleDataResult.DataType = RecvData.GetDataType();
                                    fromScaleDataResult.TransType = nWorkType;
                                    fromScaleDataResult.nResult = RecvData.CommState;
                                    fromScaleDataResult.nRecvCount = RecvData.arrData.Count;
                                    fromScaleDataResult.objRecvData = RecvData.arrData;

                                    // The entry is stored before Complete is set, so the result is
                                    // already in the map when the caller acts on the returned
                                    // status.
                                    m_mapScaleRecvData.Add(strScaleKey, fromScaleDataResult);
                                    ts = TransStatus.Complete;
                                    break;
                                }
                            default:
                                break;
                        }
                        break;
                    }
                default:
                    // Any other state is treated as an error code from the scale and is passed
                    // back through nErrorCode.
                    nErrorCode = RecvData.CommState;
                    ts = TransStatus.Fail;
                    break;
            }
            return ts;
        }

        /// <summary>
        /// 受信データの処理分岐
        /// PLU(小分類)
        /// </summary>
        /// <param name="strScaleKey">計量器Key</param>
        /// <param name="nWorkType">作業タイプ</param>
        /// <param name="iRecvData">受信データ</param>
        /// <param name="nErrorCode">エラーコード格納用</param>
        /// <returns>データ処理状態</returns>
        ///
        private TransStatus CheckRecvPLUDataFromScale(String strScaleKey, int nWorkType, IData iRecvData, out int nErrorCode)
        {
            // ts starts as Success rather than Ready, so a continue or normal-end state for a work
            // type with no case below returns Success.
            TransStatus ts = TransStatus.Success;
            SendData RecvData = (SendData)iRecvData;
            nErrorCode = (int)CommMng.Cassonic.COMM_ZALDETOR_ERROR.ZALDETOR_COM_NORMAL_END;

            switch (RecvData.CommState)
            {
                //処理中
                case (int)CommMng.Cassonic.COMM_ZALDETOR_ERROR.ZALDETOR_COM_CONTINUE:
                    {
                        switch (nWorkType)
                        {
                            // Image download, stock-data retrieval and the legacy PLU delete keep
                            // waiting while the scale reports that it continues.
                            case (int)GlobalDefine.WorkType.WORK_TYPE_IMAGE_DL:
                            case (int)GlobalDefine.WorkType.WORK_TYPE_GET_PLU_STOCK_DATA:
                            case (int)GlobalDefine.WorkType.WORK_TYPE_LEGACY_PLU_DEL_8000:
                                ts = TransStatus.Processing;
                                break;
                            default:
                                break;
                        }
                        break;
                    }
                case (int)CommMng.Cassonic.COMM_ZALDETOR_ERROR.ZALDETOR_COM_NORMAL_END: //処理正常完了
                    {
                        switch (nWorkType)
                        {
                            //送信系では、次送信データがあれば、TransStatus.SendNextにする。
                            case (int)GlobalDefine.WorkType.WORK_TYPE_PLU_DL:
                            case (int)GlobalDefine.WorkType.WORK_TYPE_IMAGE_DL:
                            case (int)GlobalDefine.WorkType.WORK_TYPE_LEGACY_PLUIMAGE_DL_8000:
                                {
                                    // m_mapScaleSendInfo must hold an entry for strScaleKey. The
                                    // transfer ends when the current index reaches the last
                                    // position: with nTotalDataCount 5, index 4 gives Complete and
                                    // indexes 0 to 3 give SendNext.
                                    if (m_mapScaleSendInfo[strScaleKey].nCurrentDataIndex ==
                                        (m_mapScaleSendInfo[strScaleKey].nTotalDataCount - 1))
                                    {
                                        ts = TransStatus.Complete;
                                        //カテゴリ画像送信時は前半送信完了後、更に送信を継続する
                                        if (RecvData.arrData.ToArray()[0] is CategoryImage)
                                        {
                                            ts = TransStatus.SendNext;
                                        }
                                    }
                                    else
                                    {
                                        ts = TransStatus.SendNext;
                                    }
                                    break;
                                }
                            case (int)GlobalDefine.WorkType.WORK_TYPE_GET_PLU_STOCK_DATA: // ステーショナリーデータ取得
                                {
                                    //アプリケーションが参照できるマップに詰める
                                    StRecvDataFromScale fromScaleDataResult;
                                    // Stock data is recorded for the application the same way an
                                    // image download is recorded in the parameter check, and the
                                    // transfer then completes.
                                    fromScaleDataResult = new StRecvDataFromScale();

                                    fromScaleDataResult.strScaleKey = strScaleKey;
                                    fromScaleDataResult.DataType = RecvData.GetDataType();
                                    fromScaleDataResult.TransType = nWorkType;
                                    fromScaleDataResult.nResult = RecvData.CommState;
                                    fromScaleDataResult.nRecvCount = RecvData.arrData.Count;
                                    fromScaleDataResult.objRecvData = RecvData.arrData;

                                    m_mapScaleRecvData.Add(strScaleKey, fromScaleDataResult);
                                    ts = TransStatus.Complete;
                                    break;
                                }
                            case (int)GlobalDefine.WorkType.WORK_TYPE_LEGACY_PLU_DEL_8000: //cl6000互換 PLU削除
                                {
                                    // The legacy PLU delete needs no further sends, so a normal
                                    // end completes it.
                                    ts = TransStatus.Complete;
                                    break;
                                }
                            case (int)GlobalDefine.WorkType.WORK_TYPE_DATE_TIME: //日時合わせの転送ステータスをDataに応じて管理する
                                {
                                    // The date-time step ends with SendNext only when the current
                                    // transfer's data class is PLU_STOCK, which chains the
                                    // stationery button data after it. For any other class the
                                    // result stays Success.
                                    switch ((GlobalDefine.ComRecvDataClass)m_CommTransInfo.DataType)
                                    {
                                        case GlobalDefine.ComRecvDataClass.PLU_STOCK:
                                            //ステーショナリーボタンの送信(c/d/e項目)
                                            ts = TransStatus.SendNext;
                                            break;
                                    }
                                    break;
                                }
                            default:
                                break;
                        }
                        break;
                    }
                default:
                    // Any other state is treated as an error code from the scale and returned
                    // through nErrorCode, the same as in the other checks.
                    nErrorCode = RecvData.CommState;
                    ts = TransStatus.Fail;
                    break;
            }
            return ts;
        }
    }
}
