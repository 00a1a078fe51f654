/*
 * Picks the record or records that the next transfer step sends to a scale, either from the
 * payload array held in m_CommTransInfo.Data or as a freshly built request record. The per-scale
 * entry in m_mapScaleSendInfo supplies nCurrentDataIndex, so the dispatchers (GetPluData,
 * GetPluImageData, GetTableData) return element nCurrentDataIndex of that payload for downloads
 * and single deletes. For uploads and delete-all they return a template record instead. The CL8000
 * variants return arrays or batches rather than a single record. Every reader casts
 * m_CommTransInfo.Data to the array type matching the data type, so the caller must store the
 * payload in that form before asking for data.
 */
using System;
using System.Collections.Generic;
using AlteVik;
using AlteVik.AppDefines;
using Zaldetor.Scale;
using static Zaldetor.Scale.Data;
using static Zaldetor.Scale.Data.Structure;

namespace CommManager
{
    public partial class AppCommManager
    {
        /// <summary>
        /// 設定値データ取得
        /// </summary>
        /// <param name="strScaleKey">計量器Key</param>
        /// <param name="nTransType">転送種別</param>
        /// <returns>設定値データ</returns>
        private IData[] GetParameterData(String strScaleKey, TransType nTransType)
        {
            //パラメータに必要なのはCComTransInfo.Data
            IData[] IData = new IData[0];
            // Yields an empty array, not null, when the scale key is unknown or the payload is not
            // an IData array.
            if (m_mapScaleSendInfo.ContainsKey(strScaleKey) &&
                m_CommTransInfo.Data is IData[])
            {
                // The payload itself is returned, with no copy and no index, so every parameter
                // record goes out in one call.
                IData = m_CommTransInfo.Data as IData[];
            }

            return IData;
        }

        /// <summary>
        /// PLUデータ取得
        /// </summary>
        /// <param name="strScaleKey">計量器Key</param>
        /// <param name="nTransType">転送種別</param>
        /// <returns>PLUデータ</returns>
        private IData GetPluData(String strScaleKey, TransType nTransType)
        {
            Plu scaleData = null;
            // An unknown scale key skips the switch and returns null, so callers must handle a
            // null record.
            if (m_mapScaleSendInfo.ContainsKey(strScaleKey))
            {
                var sendInfo = m_mapScaleSendInfo[strScaleKey];

                // Transfer types without a case here, such as Upload, also leave the result null.
                switch (nTransType)
                {
                    //ダウンロード
                    case TransType.Download:
                        {
                            // Download and single delete both send the PLU at the scale's current
                            // position in the payload.
                            scaleData = GetDownPLUData(sendInfo.nCurrentDataIndex);
                            break;
                        }
                    //全削除
                    case TransType.DeleteAll:
                        {
                            // Delete-all needs no payload record, only an empty Plu as the request
                            // body.
                            scaleData = new Plu();
                            break;
                        }
                    //一個削除
                    case TransType.DeleteOne:
                        {
                            scaleData = GetDownPLUData(sendInfo.nCurrentDataIndex);
                            break;
                        }
                    //全アップロード
                    case TransType.UploadAll:
                        {
                            // The upload-all request carries department 1 and PLU 1 and ignores
                            // the payload and the current index.
                            Plu plu = new Plu()
                            {
                                //必要なデータをセットする
                                nDepart = 1,
                                nPLU = 1
                            };
                            scaleData = plu;
                            break;
                        }
                }
            }

            // Null here means an unknown key, an unhandled transfer type, or an index past the end
            // of the PLU array.
            return scaleData;
        }

        /// <summary>
        /// PLU画像データ取得
        /// </summary>
        /// <param name="strScaleKey">計量器Key</param>
        /// <param name="nTransType">転送種別</param>
        /// <returns>PLU画像データ</returns>
        private IData GetPluImageData(String strScaleKey, TransType nTransType)
        {
            // Stays null for any transfer type other than Download and DeleteOne, and for an
            // unknown scale key.
            Plu_image scaleData = null;
            if (m_mapScaleSendInfo.ContainsKey(strScaleKey))
            {
                var sendInfo = m_mapScaleSendInfo[strScaleKey];

                switch (nTransType)
                {
                    //ダウンロード or 個数削除
                    case TransType.Download:
                    case TransType.DeleteOne:
                        {
                            // Both transfer types read the image at the scale's current index, so
                            // each call yields one image record.
                            scaleData = GetDownPLUImageData(sendInfo.nCurrentDataIndex);
                            break;
                        }
                }
            }

            return scaleData;
        }

        /// <summary>
        /// ダウンロードデータ配列からPLUデータを返す
        /// </summary>
        /// <param name="nDataIndex">データインデックス</param>
        /// <returns>PLUデータ</returns>
        private Plu GetDownPLUData(int nDataIndex)
        {
            //--------------------------------------------------
            //PLUデータ送信処理では、送信前にセット時に
            //IConvertbleクラスを継承したクラスの配列をIDataに詰める際に
            //キャストに失敗するので個別にキャストを行う
            //--------------------------------------------------
            Plu scaleData = null;
            // The PLU array can arrive either wrapped as element 0 of an object array or as the
            // payload itself; this method accepts both.
            Plu[] PluArray = null;
            // A Plu[] also passes the object[] test through array covariance. For a payload of
            // three Plu, Length is 3 and element 0 is a single Plu, not an array, so the as-cast
            // below gives null and the direct cast is used instead.
            if (((m_CommTransInfo.Data as object[]).Length) > 1)//カテゴリ画像を同時に送る場合がある
            {
                // Pattern ① applies when the first slot holds the whole PLU array and later slots
                // hold other data, such as category images.
                PluArray = (m_CommTransInfo.Data as object[])[0] as Plu[]; //パターン①
            }
            // Reached both for a one-element payload and when slot 0 is not a Plu[]; the direct
            // cast then throws if the payload is not a Plu array at all.
            if (PluArray == null)
            {
                //--------------------------------------------------
                //値のセットでエラーが起きていると考えられるため、
                //一応パターン①の場合もパターン②を試すように
                //キャストの失敗時はパターン②を行うように修正しました。
                //--------------------------------------------------
                PluArray = (Plu[])m_CommTransInfo.Data; //パターン②
            }
            
            // An index at or past the end yields null rather than an exception; for a five-PLU
            // payload, index 5 returns null.
            if (nDataIndex < PluArray.GetLength(0))
            {
                scaleData = PluArray[nDataIndex];
            }

            return scaleData;
        }

        /// <summary>
        /// ダウンロードデータ配列からPLU画像データを返す
        /// </summary>
        /// <param name="nDataIndex">データインデックス</param>
        /// <returns>PLU画像データ</returns>
        private Plu_image GetDownPLUImageData(int nDataIndex)
        {
            //--------------------------------------------------
            //PLUデータ送信処理では、送信前にセット時に
            //IConvertbleクラスを継承したクラスの配列をIDataに詰める際に
            //キャストに失敗するので個別にキャストを行う
            //--------------------------------------------------
            Plu_image scaleData = null;
            // Unlike GetDownPLUData there is no wrapped form, so the payload must be a Plu_image
            // array itself.
            Plu_image[] pluImageArray = (Plu_image[])m_CommTransInfo.Data;
            // As with PLUs, an index at or past the array length returns null.
            if (nDataIndex < pluImageArray.GetLength(0))
            {
                scaleData = pluImageArray[nDataIndex];
            }

            return scaleData;
        }

        /// <summary>
        /// Static, so one value is shared by every AppCommManager instance; per the comment, it
        /// counts from 0.
        /// </summary>
        private static int sendStartIndex //indexは0スタートです
        {
            get;
            set;
        }



        /// <summary>
        /// テーブルデータ取得
        /// </summary>
        /// <param name="strScaleKey">計量器Key</param>
        /// <param name="nTransType">転送種別</param>
        /// <param name="nDataType">データ種別</param>
        /// <returns>テーブルデータ</returns>
        private IData GetTableData(String strScaleKey, TransType nTransType, DataType nDataType)
        {
            IData scaleData = null;
            // As in the PLU getters, an unknown scale key returns null without looking at the
            // transfer type.
            if (m_mapScaleSendInfo.ContainsKey(strScaleKey))
            {
                var sendInfo = m_mapScaleSendInfo[strScaleKey];

                // Only the Download and DeleteOne branches use the current index to read the
                // payload; the others build a request record.
                switch (nTransType)
                {
                    //ダウンロード
                    case TransType.Download:
                        {
                            scaleData = GetDownTableData(nDataType, sendInfo.nCurrentDataIndex);
                            break;
                        }
                    //アップロード
                    case TransType.Upload:
                        {
                            // Upload and UploadAll build the same request, so a single-table
                            // upload and a full upload send identical first records.
                            scaleData = GetUploadAllTableData(nDataType, sendInfo.nCurrentDataIndex);
                            break;
                        }
                    //全アップロード
                    case TransType.UploadAll:
                        {
                            scaleData = GetUploadAllTableData(nDataType, sendInfo.nCurrentDataIndex);
                            break;
                        }
                    //全削除
                    case TransType.DeleteAll:
                        {
                            // GetDeleteAllTableData is called with the same type and index as the
                            // other branches.
                            scaleData = GetDeleteAllTableData(nDataType, sendInfo.nCurrentDataIndex);
                            break;
                        }
                    //一個削除
                    case TransType.DeleteOne:
                        {
                            // Single delete reads the payload the same way as download, but
                            // through a narrower list of supported data types.
                            scaleData = GetDeleteOneTableData(nDataType, sendInfo.nCurrentDataIndex);
                            break;
                        }
                    
                }
            }
            // Null means an unknown key, an unhandled transfer type, or whatever the chosen helper
            // returned.
            return scaleData;
        }

        /// <summary>
        /// ダウンロードデータ配列からテーブルデータを返す
        /// </summary>
        /// <param name="nDataType">データタイプ</param>
        /// <param name="nDataIndex">データインデックス</param>
        /// <returns>テーブルデータ</returns>
        private IData GetDownTableData(DataType nDataType, int nDataIndex)
        {
            //--------------------------------------------------
            //テーブルデータ送信処理では、送信前にセット時に
            //IConvertbleクラスを継承したクラスの配列をIDataに詰める際に
            //キャストに失敗するので個別にキャストを行う
            //--------------------------------------------------
            IData scaleData = null;
            // Filled by exactly one case below, so the bounds check after the switch reads
            // whichever typed array matched.
            IData[] arrScaleData = null;

            // Each case casts the payload to the exact array type, then relies on array covariance
            // to view it as IData[]. The cast throws InvalidCastException if the payload is an
            // array of a different record type.
            switch (nDataType)
            {
                case DataType.Depart: //部門名称
                    {
                        {
                            // The typed variable is assigned to the IData[] field as is, so the
                            // returned element is the same object held in the payload, not a copy.
                            var WkData = (Depart[])m_CommTransInfo.Data;
                            arrScaleData = WkData;
                            break;
                        }
                    }
                case DataType.Discount: //割引テーブル
                    {
                        {
                            var WkData = (Discount[])m_CommTransInfo.Data;
                            arrScaleData = WkData;
                            break;
                        }
                    }
                case DataType.DiscountKey: //割引キー優先設定
                    {
                        {
                            var WkData = (DiscountKey[])m_CommTransInfo.Data;
                            arrScaleData = WkData;
                            break;
                        }
                    }
                case DataType.Group: //グループ名称
                    {
                        {
                            var WkData = (Group[])m_CommTransInfo.Data;
                            arrScaleData = WkData;
                            break;
                        }
                    }
                case DataType.Tax: //税率（▲は数値の上にポインタが来ている）
                    {
                        {
                            var WkData = (Tax[])m_CommTransInfo.Data;
                            arrScaleData = WkData;
                            break;
                        }
                    }
                case DataType.SaleMsg: //売り場メッセージ
                    {
                        {
                            var WkData = (SaleMsg[])m_CommTransInfo.Data;
                            arrScaleData = WkData;
                            break;
                        }
                    }
                case DataType.Origin: //産地名称
                    {
                        {
                            var WkData = (Origin[])m_CommTransInfo.Data;
                            arrScaleData = WkData;
                            break;
                        }
                    }
                case DataType.Nation: //国名
                    {
                        {
                            var WkData = (Nation[])m_CommTransInfo.Data;
                            arrScaleData = WkData;
                            break;
                        }
                    }
                case DataType.Tare: //風袋データ
                    {
                        {
                            var WkData = (Tare[])m_CommTransInfo.Data;
                            arrScaleData = WkData;
                            break;
                        }
                    }
                case DataType.Barcode: //JANコードテーブル
                    {
                        {
                            var WkData = (Barcode[])m_CommTransInfo.Data;
                            arrScaleData = WkData;
                            break;
                        }
                    }
                case DataType.Symbol: //シンボルテーブル
                    {
                        {
                            var WkData = (Symbol[])m_CommTransInfo.Data;
                            arrScaleData = WkData;
                            break;
                        }
                    }
                case DataType.Ingredient: //原材料名称
                    {
                        {
                            var WkData = (Ingredient[])m_CommTransInfo.Data;
                            arrScaleData = WkData;
                            break;
                        }
                    }
                case DataType.NutritionInfo: //栄養成分
                    {
                        // Only 0 selects the domestic Nutrition layout; any other setting expects
                        // a NutritionEU array, so the mode must match how the payload was built.
                        if (AppInformation.AppApplyEURegulation == 0)
                        {
                            // AppApplyEURegulation = 0 は国内モード
                            var WkData = (Nutrition[])m_CommTransInfo.Data;
                            arrScaleData = WkData;
                        }
                        else
                        {
                            // AppApplyEURegulation = 1 は海外モード (食品表示EU対応)
                            var WkData = (NutritionEU[])m_CommTransInfo.Data;
                            arrScaleData = WkData;
                        }
                        break;
                    }
                case DataType.KTraceability:
                    {
                        {
                            var WkData = (KTraceability[])m_CommTransInfo.Data;
                            arrScaleData = WkData;
                            break;
                        }
                    }
                case DataType.Ktrace_Grade:
                    {
                        {
                            var WkData = (Ktrace_Grade[])m_CommTransInfo.Data;
                            arrScaleData = WkData;
                            break;
                        }
                    }
                case DataType.Ktrace_Part:
                    {
                        {
                            var WkData = (Ktrace_Part[])m_CommTransInfo.Data;
                            arrScaleData = WkData;
                            break;
                        }
                    }
                case DataType.Ktrace_Use:
                    {
                        {
                            var WkData = (Ktrace_Use[])m_CommTransInfo.Data;
                            arrScaleData = WkData;
                            break;
                        }
                    }
                case DataType.Ktrace_Slaught:
                    {
                        {
                            var WkData = (Ktrace_slaught[])m_CommTransInfo.Data;
                            arrScaleData = WkData;
                            break;
                        }
                    }
                case DataType.Traceability:
                    {
                        {
                            var WkData = (Traceability[])m_CommTransInfo.Data;
                            arrScaleData = WkData;
                            break;
                        }
                    }
                case DataType.Slaught:
                    {
                        {
                            var WkData = (Slaught[])m_CommTransInfo.Data;
                            arrScaleData = WkData;
                            break;
                        }
                    }
                case DataType.Cutting:
                    {
                        {
                            var WkData = (Cutting[])m_CommTransInfo.Data;
                            arrScaleData = WkData;
                            break;
                        }
                    }
                // RemoteType1 payloads use the Parameter8000 record type rather than a type named
                // after the data type.
                case DataType.RemoteType1: //リモートタイプ1画面情報
                    {
                        {
                            var WkData = (Parameter8000[])m_CommTransInfo.Data;
                            arrScaleData = WkData;
                            break;
                        }
                    }
                // CategoryInfo payloads are SparSaleScreenSetting records.
                case DataType.CategoryInfo: //商品情報(部門毎
                    {
                        {
                            var WkData = (SparSaleScreenSetting[])m_CommTransInfo.Data;
                            arrScaleData = WkData;
                            break;
                        }
                    }

                // Data types not listed above leave arrScaleData unset.
                default: //念のため
                    break;
            }

            // Index range check: with a ten-record Tare array, index 9 returns the last record and
            // index 10 returns null.
            if (nDataIndex < arrScaleData.GetLength(0))
            {
                scaleData = arrScaleData[nDataIndex];
            }

            return scaleData;
        }

        /// <summary>
        /// ダウンロードデータ配列からテーブルデータを返す(CL8000)
        /// </summary>
        /// <param name="nDataType">データタイプ</param>
        /// <param name="nDataIndex">データインデックス</param>
        /// <returns>テーブルデータ</returns>
        private IData[] GetDeleteOneTableData4CL8000(DataType nDataType, int nDataIndex)
        {
            //--------------------------------------------------
            //テーブルデータ送信処理では、送信前にセット時に
            //IConvertbleクラスを継承したクラスの配列をIDataに詰める際に
            //キャストに失敗するので個別にキャストを行う
            //--------------------------------------------------
            IData[] iplu = (IData[])m_CommTransInfo.Data;
            // A configured batch size of 11000 means send the whole array in one call; any other
            // value is the number of records per batch.
            int iCount = AppInformation.AppSendCountCL8000 == 11000 ? iplu.Length : AppInformation.AppSendCountCL8000;
            // The batch array is sized up front, and the loop below shrinks the result only when
            // it reaches the total record count.
            IData[] sendData = new IData[iCount];


            // Copies consecutive records starting at nDataIndex, so the caller advances nDataIndex
            // by one batch per call.
            for (int i = 0; i < iCount; i++)
            {
                //送信クラス
                if (nDataIndex + i == m_CommTransInfo.nMaxCount)
                {
                    // 上記条件文を満たしている場合、切り捨て
                    IData[] IDataKire = new IData[i];
                    // Example: batch 100, nDataIndex 950 and nMaxCount 1000 stop the loop at i =
                    // 50, so records 950 to 999 are copied into a 50-slot array.
                    for (int j = 0; j < IDataKire.Length; j++)
                    {
                        IDataKire[j] = sendData[j];
                    }
                    // Returning here keeps null slots out of the final, shorter batch.
                    return IDataKire;      // 切り捨てて返す
                }

                // No cap is applied beyond nMaxCount, so the payload array must hold at least
                // nMaxCount records.
                sendData[i] = iplu[nDataIndex + i];

            }
            // A full batch is returned when the range ends before nMaxCount.
            return sendData;
        }

        /// <summary>
        /// ダウンロードデータ配列からテーブルデータを返す(CL8000)
        /// </summary>
        /// <param name="nDataType">データタイプ</param>
        /// <param name="nDataIndex">データインデックス</param>
        /// <returns>テーブルデータ</returns>
        private IData[] GetDownTableData4CL8000(DataType nDataType, int nDataIndex)  //← テーブルデータ
        {

            // 送信クラス処理
            int iCount = AppInformation.AppSendCountCL8000;

            //--------------------------------------------------
            //テーブルデータ送信処理では、送信前にセット時に
            //IConvertbleクラスを継承したクラスの配列をIDataに詰める際に
            //キャストに失敗するので個別にキャストを行う
            //--------------------------------------------------
            object scaleData = m_CommTransInfo.Data;

            // The CL8000 download returns a whole array, not one element; batching and index
            // handling are left to the caller except for the image cases.
            IData[] arrScaleData = null;

            List<IData> sendData = new List<IData>();

            // IDataに型キャストできないため、個別に型変換

            switch (nDataType)
            {
                // The CategoryName payload is an object array whose element 1 holds the name
                // records; element 0 holds other data.
                case DataType.CategoryName://分類名称詳細設定
                    {
                        // A null result here means slot 1 was not an IData-compatible array.
                        IData[] iplu = (scaleData as object[])[1] as IData[];
                        arrScaleData = iplu;
                        break;
                    }
                case DataType.PluImage:
                    {
                        // Image payloads are the typed array itself, viewed as IData[] without
                        // copying.
                        IData[] iplu = (scaleData as object[]) as IData[];
                        // This writes into the shared payload array, so slot 0 of
                        // m_CommTransInfo.Data is overwritten with the selected image and the
                        // previous first image is lost for later calls. Example: index 3 copies
                        // element 3 over element 0, then sends from the front.
                        iplu[0] = iplu[nDataIndex]; //単体送信にするため、対象となるデータをインデックスの先頭に移動
                        arrScaleData = iplu;
                        break;
                    }
                case DataType.CategoryImage:
                    {
                        // Same single-image handling as PluImage: element nDataIndex is copied
                        // into slot 0 of the shared payload.
                        IData[] iplu = (scaleData as object[]) as IData[];
                        iplu[0] = iplu[nDataIndex];
                        arrScaleData = iplu;
                        break;
                    }
                default:
                    {
                        // The exact type test separates a plain object[] wrapper from a typed
                        // array such as Depart[], which is not typeof(object[]) even though it
                        // converts to it.
                        if (scaleData.GetType() == typeof(object[]))
                        {
                            //並列データの場合は0番目の階層を取る
                            arrScaleData = (scaleData as object[])[0] as IData[];
                        }
                        else
                        {
                            //並列の場合以外
                            arrScaleData = scaleData as IData[];
                        }
                        break;
                    }
            }

            // The array is returned by reference, so changes made by the caller reach
            // m_CommTransInfo.Data.
            return arrScaleData;
        }

        /// <summary>
        /// 全テーブルのアップロード要求を送る為の送信データ
        /// </summary>
        /// <param name="nDataType"></param>
        /// <param name="nDataIndex"></param>
        /// <returns></returns>
        private IData GetUploadAllTableData(DataType nDataType, int nDataIndex)  //← テーブルデータ
        {
            // Builds a one-record request for the start of the table; nDataIndex does not affect
            // the result.
            IData scaleData = null;
            switch (nDataType)
            {
                case DataType.Depart: //部門テーブル
                    {
                        // Record number 1 marks the request for the table's first entry.
                        Depart WkData = new Depart() { nNo = 1 };
                        scaleData = WkData;
                        break;
                    }
                case DataType.Discount: //割引テーブル
                    {
                        Discount WkData = new Discount() { nDeptNo = 1, nPluNo = 1, nNo = 1 };
                        // Discount is the only case that reads the payload; it copies the sub data
                        // of the first Discount in m_CommTransInfo.Data, so that payload must be a
                        // non-empty Discount array.
                        WkData.SetSubData(((Discount[])m_CommTransInfo.Data)[0].GetSubData());
                        scaleData = WkData;
                        break;
                    }
                case DataType.DiscountKey: //割引キー優先テーブル
                    {
                        DiscountKey WkData = new DiscountKey() { nNo = 1 };
                        scaleData = WkData;
                        break;
                    }
                case DataType.Group: //グループテーブル
                    {
                        Group WkData = new Group() { nNo = 1 };
                        scaleData = WkData;
                        break;
                    }
                case DataType.Tax: //消費税テーブル
                    {
                        Tax WkData = new Tax() { nNo = 1 };
                        scaleData = WkData;
                        break;
                    }
                case DataType.SaleMsg: //売り場メッセージテーブル
                    {
                        SaleMsg WkData = new SaleMsg() { nNo = 1 };
                        scaleData = WkData;
                        break;
                    }
                case DataType.Origin: //産地テーブル
                    {
                        Origin WkData = new Origin() { nNo = 1 };
                        scaleData = WkData;
                        break;
                    }
                case DataType.Nation: //国テーブル
                    {
                        Nation WkData = new Nation() { nNo = 1 };
                        scaleData = WkData;
                        break;
                    }
                case DataType.Tare: //風袋テーブル
                    {
                        Tare WkData = new Tare() { nNo = 1 };
                        scaleData = WkData;
                        break;
                    }
                case DataType.Barcode: //JANテーブル
                    {
                        Barcode WkData = new Barcode() { nNo = 1 };
                        scaleData = WkData;
                        break;
                    }
                case DataType.Symbol: //シンボルテーブル
                    {
                        Symbol WkData = new Symbol() { nNo = 1 };
                        scaleData = WkData;
                        break;
                    }
                case DataType.Ingredient: //原材料テーブル
                    {
                        Ingredient WkData = new Ingredient() { nNo = 1 };
                        scaleData = WkData;
                        break;
                    }
                case DataType.NutritionInfo: //栄養成分テーブル
                    {
                        // The nutrition request type follows the same mode switch as the download
                        // path: 0 selects Nutrition, any other value selects NutritionEU.
                        if (AppInformation.AppApplyEURegulation == 0)
                        {
                            // AppApplyEURegulation = 0で国内モード
                            Nutrition WkData = new Nutrition() { nNo = 1 };
                            scaleData = WkData;
                        }
                        else
                        {
                            // AppApplyEURegulation = 1で海外モード(食品表示EU法 対応版)
                            NutritionEU WkData = new NutritionEU() { nNo = 1 };
                            scaleData = WkData;
                        }
                        break;
                    }
                case DataType.KTraceability:
                    {
                        KTraceability WkData = new KTraceability() { nNo = 1 };
                        scaleData = WkData;

                        break;
                    }
                case DataType.Ktrace_Grade:
                    {
                        Ktrace_Grade WkData = new Ktrace_Grade() { nNo = 1 };
                        scaleData = WkData;

                        break;
                    }
                case DataType.Ktrace_Part:
                    {
                        Ktrace_Part WkData = new Ktrace_Part() { nNo = 1 };
                        scaleData = WkData;

                        break;
                    }
                case DataType.Ktrace_Use:
                    {
                        Ktrace_Use WkData = new Ktrace_Use() { nNo = 1 };
                        scaleData = WkData;

                        break;
                    }
                case DataType.Ktrace_Slaught:
                    {
                        Ktrace_slaught WkData = new Ktrace_slaught() { nNo = 1 };
                        scaleData = WkData;

                        break;
                    }
                case DataType.Traceability:
                    {
                        Traceability WkData = new Traceability() { nNo = 1 };
                        scaleData = WkData;

                        break;
                    }
                case DataType.Slaught:
                    {
                        Slaught WkData = new Slaught() { nNo = 1 };
                        scaleData = WkData;

                        break;
                    }
                case DataType.Cutting:
                    {
                        Cutting WkData = new Cutting() { nNo = 1 };
                        scaleData = WkData;

                        break;
                    }
                case DataType.RemoteType1:
                    {
                        // This record is keyed by nId instead of nNo, and the request starts from
                        // 0 rather than 1.
                        Parameter8000 WkData = new Parameter8000() { nId = 0 };
                        scaleData = WkData;

                        break;
                    }
                case DataType.CategoryInfo:
                    {
                        // CategoryInfo also uses nId, but starts at 1 like the nNo-based tables.
                        SparSaleScreenSetting WkData = new SparSaleScreenSetting() { nId = 1 };
                        scaleData = WkData;

                        break;
                    }
                // Types such as Plu or CategoryName are not handled here and give null.
                default: //念のため
                    break;
            }

            return scaleData;
        }

        /// <summary>
        /// 全テーブルのアップロード要求を送る為の送信データ(CL8000)
        /// </summary>
        /// <param name="nDataType"></param>
        /// <param name="sendPage"></param>
        /// <returns></returns>
        private IData[] GetUploadAllTableData4CL8000(DataType nDataType, int sendPage)  //← テーブルデータ
        {
            // Unlike GetUploadAllTableData, each request is a one-element array whose number field
            // carries the caller's page start instead of a fixed 1.
            IData[] scaleData = null;
            switch (nDataType)
            {
                case DataType.Plu: //PLU
                    {
                        // The Plu record's nNo is ushort, so sendPage is narrowed to 16 bits; the
                        // other tables take a uint.
                        Plu[] WkData = new Plu[] { new Plu() };
                        //-------------------------------------
                        WkData[0].nNo = (ushort)sendPage; //送信先頭index番号
                        scaleData = WkData;
                        break;
                    }
                case DataType.Depart: //部門テーブル
                    {
                        // Every table case follows the same pattern: one blank record whose number
                        // field is set to sendPage.
                        Depart[] WkData = new Depart[] { new Depart() };
                        //-------------------------------------
                        WkData[0].nNo = (uint)sendPage; //送信先頭index番号
                        scaleData = WkData;
                        break;
                    }
                case DataType.Origin: //産地テーブル
                    {
                        Origin[] WkData = new Origin[] { new Origin() };
                        //-------------------------------------
                        WkData[0].nNo = (uint)sendPage; //送信先頭index番号
                        scaleData = WkData;
                        break;
                    }
                case DataType.Group: //グループテーブル
                    {
                        Group[] WkData = new Group[] { new Group() };
                        //-------------------------------------
                        WkData[0].nNo = (uint)sendPage; //送信先頭index番号
                        scaleData = WkData;
                        break;
                    }
                case DataType.SaleMsg: //売り場メッセージテーブル
                    {
                        SaleMsg[] WkData = new SaleMsg[] { new SaleMsg() };
                        //-------------------------------------
                        WkData[0].nNo = (uint)sendPage; //送信先頭index番号
                        scaleData = WkData;
                        break;
                    }
                case DataType.Barcode: //JANテーブル
                    {
                        Barcode[] WkData = new Barcode[] { new Barcode() };
                        //-------------------------------------
                        WkData[0].nNo = (uint)sendPage; //送信先頭index番号
                        scaleData = WkData;
                        break;
                    }
                case DataType.Tax: //消費税テーブル
                    {
                        Tax[] WkData = new Tax[] { new Tax() };
                        //-------------------------------------
                        WkData[0].nNo = (uint)sendPage; //送信先頭index番号
                        scaleData = WkData;
                        break;
                    }
                case DataType.Tare: //風袋テーブル
                    {
                        Tare[] WkData = new Tare[] { new Tare() };
                        //-------------------------------------
                        WkData[0].nNo = (uint)sendPage; //送信先頭index番号
                        scaleData = WkData;
                        break;
                    }
                case DataType.Symbol: //シンボルテーブル
                    {
                        Symbol[] WkData = new Symbol[] { new Symbol() };
                        //-------------------------------------
                        WkData[0].nNo = (uint)sendPage; //送信先頭index番号
                        scaleData = WkData;
                        break;
                    }
                case DataType.CategoryName: //分類名称
                    {
                        CategoryName[] WkData = new CategoryName[] { new CategoryName() };
                        //-------------------------------------
                        WkData[0].nNo = (uint)sendPage; //送信先頭index番号
                        scaleData = WkData;
                        break;
                    }
                case DataType.RemoteType1:
                    {
                        // Parameter8000 and SparSaleScreenSetting carry the start position in nId
                        // instead of nNo.
                        Parameter8000[] WkData = new Parameter8000[] { new Parameter8000() };
                        //-------------------------------------
                        WkData[0].nId = (uint)sendPage; //送信先頭index番号
                        scaleData = WkData;
                        break;
                    }
                case DataType.CategoryInfo: //分類情報(部門毎)
                    {
                        SparSaleScreenSetting[] WkData = new SparSaleScreenSetting[] { new SparSaleScreenSetting() };
                        //-------------------------------------
                        WkData[0].nId = (uint)sendPage; //送信先頭index番号
                        scaleData = WkData;
                        break;
                    }
                default: //念のため
                    break;
            }

            // Null for data types with no case, for example Discount and the nutrition and trace
            // tables.
            return scaleData;
        }

        /// <summary>
        /// 凍個別削除転送時のテーブルデータを返す
        /// </summary>
        /// <param name="nDataType"></param>
        /// <param name="nDataIndex"></param>
        /// <returns></returns>
        private IData GetDeleteOneTableData(DataType nDataType, int nDataIndex)  //← テーブルデータ
        {
            //--------------------------------------------------
            //テーブルデータ送信処理では、送信前にセット時に
            //IConvertbleクラスを継承したクラスの配列をIDataに詰める際に
            //キャストに失敗するので個別にキャストを行う
            //--------------------------------------------------
            IData scaleData = null;
            // Mirrors GetDownTableData for single deletes: the record to delete is read from the
            // payload at nDataIndex.
            IData[] arrScaleData = null;

            // DiscountKey, RemoteType1 and CategoryInfo have cases in GetDownTableData but not
            // here, so they reach the default branch.
            switch (nDataType)
            {
                case DataType.Depart: //部門名称
                    {
                        {
                            // As in the download path, the cast requires the payload to be exactly
                            // this record array type, or it throws InvalidCastException.
                            var WkData = (Depart[])m_CommTransInfo.Data;
                            arrScaleData = WkData;
                            break;
                        }
                    }
                case DataType.Discount: //割引テーブル
                    {
                        {
                            var WkData = (Discount[])m_CommTransInfo.Data;
                            arrScaleData = WkData;
                            break;
                        }
                    }
                case DataType.Group: //グループ名称
                    {
                        {
                            var WkData = (Group[])m_CommTransInfo.Data;
                            arrScaleData = WkData;
                            break;
                        }
                    }
                case DataType.Tax: //税率（▲は数値の上にポインタが来ている）
                    {
                        {
                            var WkData = (Tax[])m_CommTransInfo.Data;
                            arrScaleData = WkData;
                            break;
                        }
                    }
                case DataType.SaleMsg: //売り場メッセージ
                    {
                        {
                            var WkData = (SaleMsg[])m_CommTransInfo.Data;
                            arrScaleData = WkData;
                            break;
                        }
                    }
                case DataType.Origin: //産地名称
                    {
                        {
                            var WkData = (Origin[])m_CommTransInfo.Data;
                            arrScaleData = WkData;
                            break;
                        }
                    }
                case DataType.Nation: //国名
                    {
                        {
                            var WkData = (Nation[])m_CommTransInfo.Data;
                            arrScaleData = WkData;
                            break;
                        }
                    }
                case DataType.Tare: //風袋データ
                    {
                        {
                            var WkData = (Tare[])m_CommTransInfo.Data;
                            arrScaleData = WkData;
                            break;
                        }
                    }
                case DataType.Barcode: //JANコードテーブル
                    {
                        {
                            var WkData = (Barcode[])m_CommTransInfo.Data;
                            arrScaleData = WkData;
                            break;
                        }
                    }
                case DataType.Symbol: //シンボルテーブル
                    {
                        {
                            var WkData = (Symbol[])m_CommTransInfo.Data;
                            arrScaleData = WkData;
                            break;
                        }
                    }
                case DataType.Ingredient: //原材料名称
                    {
                        {
                            var WkData = (Ingredient[])m_CommTransInfo.Data;
                            arrScaleData = WkData;
                            break;
                        }
                    }
                case DataType.NutritionInfo: //栄養成分
                    {
                        // The deletion payload must use the same nutrition layout the mode
                        // selects: Nutrition for 0, NutritionEU otherwise.
                        if (AppInformation.AppApplyEURegulation == 0)
                        {
                            // AppApplyEURegulation = 0 は国内モード
                            var WkData = (Nutrition[])m_CommTransInfo.Data;
                            arrScaleData = WkData;
                        }
                        else
                        {
                            // AppApplyEURegulation = 1 は海外モード (食品表示EU対応)
                            var WkData = (NutritionEU[])m_CommTransInfo.Data;
                            arrScaleData = WkData;
                        }
                        break;
                    }
                case DataType.KTraceability:
                    {
                        {
                            var WkData = (KTraceability[])m_CommTransInfo.Data;
                            arrScaleData = WkData;
                            break;
                        }
                    }
                case DataType.Ktrace_Grade:
                    {
                        {
                            var WkData = (Ktrace_Grade[])m_CommTransInfo.Data;
                            arrScaleData = WkData;
                            break;
                        }
                    }
                case DataType.Ktrace_Part:
                    {
                        {
                            var WkData = (Ktrace_Part[])m_CommTransInfo.Data;
                            arrScaleData = WkData;
                            break;
                        }
                    }
                case DataType.Ktrace_Use:
                    {
                        {
                            var WkData = (Ktrace_Use[])m_CommTransInfo.Data;
                            arrScaleData = WkData;
                            break;
                        }
                    }
                case DataType.Ktrace_Slaught:
                    {
                        {
                            var WkData = (Ktrace_slaught[])m_CommTransInfo.Data;
                            arrScaleData = WkData;
                            break;
                        }
                    }
                case DataType.Traceability:
                    {
                        {
                            var WkData = (Traceability[])m_CommTransInfo.Data;
                            arrScaleData = WkData;
                            break;
                        }
                    }
                case DataType.Slaught:
                    {
                        {
                            var WkData = (Slaught[])m_CommTransInfo.Data;
                            arrScaleData = WkData;
                            break;
                        }
                    }
                case DataType.Cutting:
                    {
                        {
                            var WkData = (Cutting[])m_CommTransInfo.Data;
                            arrScaleData = WkData;
                            break;
                        }
                    }

                // Unlisted data types leave arrScaleData unset.
                default: //念のため
                    break;
            }

            // An index at or past the array length returns null, so there is nothing to delete for
            // that position.
            if (nDataIndex < arrScaleData.GetLength(0))
            {
                scaleData = arrScaleData[nDataIndex];
            }

            return scaleData;
        }
    }
}
