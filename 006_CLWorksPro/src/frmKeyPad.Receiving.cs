/*
 * Handles keypad data coming back from a scale and builds the Key records sent to one.
 * ReceiveDataFromMain looks up the sending scale in a freshly loaded scale list by strScaleKey. It
 * maps that scale's model and type through GetModel, MatchModel, GetScaleType and MatchType, and
 * applies the payload only when CheckScaleType finds both equal to the keypad held in
 * m_currKeyPadData. ProcSetCurrKeyPadData then picks a loader by payload shape: an object array of
 * key list and image list, a KeyV2RecvData holding changed categories, or a plain data list.
 * ReceiveDataFromMain2 repeats the lookup, mapping and loading inline for the two keypad-receive
 * transfer types, and MakeTransmissionKeyPadData builds the outgoing Key for the KeyNewDL and
 * KeyNewDLRecv transfer types.
 */
using static Zaldetor.Scale.Data.Structure;
using AlteVik;
using AlteVik.AppDefines;
using AlteVik.AppScale;
using KeyPad;
using CommManager;
using DBManager;
using ExcelManager;
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace CL_Works_Pro
{
    public partial class frmKeyPad : Form, IDataTransaction
    {
        /// <summary>
        /// Finds the sending scale in m_lstScaleList by strScaleKey and converts its stored model
        /// string to ScaleModel, passing ScaleModel.None as the fallback to ToEnum. An unknown key
        /// also gives ScaleModel.None. If several entries share a key, Find returns the first one.
        /// The caller reloads the list just before this runs, so the lookup sees the current scale
        /// registrations.
        /// </summary>
        private ScaleModel GetModel(StRecvDataFromScale recvData)
        {
            ScaleInfo scaleInfo = m_lstScaleList.Find(delegate (ScaleInfo i) { return (i.strScaleKey == recvData.strScaleKey); });

            if (scaleInfo != null)
            {
                return scaleInfo.strModel.ToEnum(ScaleModel.None);
            }
            else
            {
                return ScaleModel.None;
            }
        }

        /// <summary>
        /// Only the Polish country code changes anything here; every other country and model passes
        /// through unchanged. This must run before MatchType, because MatchType's branches test the
        /// mapped model. Example: a Polish CL3000 registered as Bench becomes CL5200 and then
        /// resolves through the CL5200 Bench rule to CL5200_Bencn_9x6, never through the CL3000
        /// rule.
        /// </summary>
        private ScaleModel MatchModel(ScaleModel scaleModel)
        {
            if (AppInformation.AppCountryCode == AppCountryCodeName.PL && scaleModel == ScaleModel.CL3000)
            {
                scaleModel = ScaleModel.CL5200;
            }
            // ▼ポーランドバージョンのCL5000 はCL5500扱いとする。
            else if (AppInformation.AppCountryCode == AppCountryCodeName.PL && scaleModel == ScaleModel.CL5000)
            {
                scaleModel = ScaleModel.CL5500;
            }
            // ▲ポーランドバージョンのCL5000 はCL5500扱いとする。

            return scaleModel;
        }

        /// <summary>
        /// Same lookup as GetModel, but it returns the registered nType cast straight to ScaleType,
        /// or ScaleType.None when the key is not found. The cast does not check that the number is
        /// a defined enum member.
        /// </summary>
        private ScaleType GetScaleType(StRecvDataFromScale recvData)
        {
            ScaleInfo scaleInfo = m_lstScaleList.Find(delegate (ScaleInfo i) { return (i.strScaleKey == recvData.strScaleKey); });
            if (scaleInfo != null)
            {
                return (ScaleType)scaleInfo.nType;
            }
            else
            {
                return ScaleType.None;
            }
        }

        /// <summary>
        /// Turns the generic registered type into the layout-specific type that keypad data
        /// carries, so CheckScaleType can compare it with m_currKeyPadData.Type. The first group
        /// lists the model and type pairs whose exact layout is fixed or is read from the payload.
        /// </summary>
        private ScaleType MatchType(ScaleModel scaleModel, ScaleType scaleType, StRecvDataFromScale recvData)
        {
            if ((scaleModel == ScaleModel.CL7200 && (scaleType == ScaleType.Self)) ||
                (scaleModel == ScaleModel.CL3000 && (scaleType == ScaleType.Bench)) ||
                (scaleModel == ScaleModel.CL5200 && (scaleType == ScaleType.Bench)) ||
                (scaleModel == ScaleModel.CL5000 && (scaleType == ScaleType.Self)) ||
                (scaleModel == ScaleModel.CL5500 && (scaleType == ScaleType.Self)))
            {
                // Only an object array of exactly two entries (a key list and an image list)
                // supplies the Key read below. Any other payload shape keeps the generic type,
                // apart from the CL7200 alphabet case further down.
                if (recvData.objRecvData != null && recvData.objRecvData is object[])
                {
                    object[] obj = recvData.objRecvData as object[];
                    if (obj.Length == 2)
                    {
                        // The layout is read from the first item of the first list, which is taken
                        // to be a Key.
                        Key k = ((List<Zaldetor.Scale.Data.IData>)obj[0])[0] as Key;
                        if (scaleModel == ScaleModel.CL7200 && scaleType == ScaleType.Self)
                        {
                            // The type is offset from CL7200_Self_7x4 by nSelfMetrixType − 1. A
                            // value of 1 yields CL7200_Self_7x4 itself and 2 yields the next enum
                            // member, so this depends on the declaration order of the CL7200 self
                            // members.
                            scaleType = ScaleType.CL7200_Self_7x4 + (k.nSelfMetrixType - 1);
                        }
                        else if (scaleModel == ScaleModel.CL3000 && scaleType == ScaleType.Bench)
                        {
                            scaleType = ScaleType.CL3000_Bench;
                        }
                        else if (scaleModel == ScaleModel.CL5200 && scaleType == ScaleType.Bench)
                        {
                            scaleType = ScaleType.CL5200_Bencn_9x6;
                        }
                        else if ((scaleModel == ScaleModel.CL5000 || scaleModel == ScaleModel.CL5500) && scaleType == ScaleType.Self)
                        {
                            scaleType = ScaleType.Self100;
                        }
                    }
                }
                else if (scaleModel == ScaleModel.CL7200 && m_currKeyPadData.Type == ScaleType.CL7200_Self_Alphabet_8x4)
                {
                    scaleType = ScaleType.CL7200_Self_Alphabet_8x4;
                }
            }
            else
            {
                // Pairs outside the first group keep their registered type unless one of the rules
                // below copies the edited type. A kept type then passes CheckScaleType only if it
                // already equals m_currKeyPadData.Type.
                if (scaleModel == ScaleModel.CL8000 && (scaleType == ScaleType.Self || scaleType == ScaleType.Standard))
                {
                    // CL8000(セルフ)とキーパッドのチェックに関しては、アプリ側のキーパッド設定からダウンロードしたキーパッドを使用する為、キーパッドの設定が紐付いていれば一致しているとみなす
                    scaleType = m_currKeyPadData.Type;
                }

                //0015695: CL-Works Pro:ポーランド仕様CL5200-9x6_12x6　キーパッド設定時のエラーについて
                if (scaleModel == ScaleModel.CL5200 && scaleType == ScaleType.Hanging)
                {
                    // CL5200 Hanging copies the edited layout type in the same way, so only the
                    // model has to agree. This case is also reached by a Polish CL3000 registered
                    // as Hanging, which MatchModel has already turned into CL5200.
                    scaleType = m_currKeyPadData.Type;
                }
            }
            return scaleType;
        }

        /// <summary>
        /// Both the model and the type must equal the keypad being edited. Example: a scale
        /// resolved to CL5500 with Self100 matches a keypad edited as CL5500/Self100 but not one
        /// edited as CL5200/Self100.
        /// </summary>
        private bool CheckScaleType(ScaleModel scaleModel, ScaleType scaleType)
        {
            bool blModelCorrect = false;
            bool blTypeCorrect = false;

            //0001131: キーパッドのUPDで違うスケールのキーパッドに反映されてしまう不具合
            if (m_currKeyPadData.Model == scaleModel)
            {
                blModelCorrect = true;
            }

            if (m_currKeyPadData.Type == scaleType)
            {
                blTypeCorrect = true;
            }

            return blModelCorrect & blTypeCorrect;
        }

        /// <summary>
        /// 受信したデータについてキーパッドをセットする　画像情報を受信した場合
        /// </summary>
        /// <param name="recvData"></param>
        private void ProcSetCurrKeyPadDataIncludeImage(StRecvDataFromScale recvData)
        {
            // The model comes from the keypad being edited, not from the sender. The caller has
            // already required the two to be equal.
            ScaleModel scaleModel = m_currKeyPadData.Model;

            object[] obj = recvData.objRecvData as object[];
            // Each guard returns before m_currKeyPadData or the image mapping is touched, so a
            // payload of the wrong shape leaves the editor as it was.
            if (obj == null) { return; }

            List<Zaldetor.Scale.Data.IData> lstData = obj[0] as List<Zaldetor.Scale.Data.IData>;
            if (lstData == null) { return; }
            if (lstData.Count <= 0) { return; }
            Key key = lstData[0] as Key;

            // The edited keypad is replaced as a whole by one built from the received Key.
            m_currKeyPadData = Cl5kSeriseAndCl7kSelfSetKeyData(key, scaleModel);

            // The mapping is cleared before the image list is checked. A payload whose second
            // entry is not a list therefore ends with no images mapped, and no stale entries from
            // the previous keypad remain.
            KeyPadBuffer.lstImageMappingInfo.Clear();
            List<Zaldetor.Scale.Data.IData> lstImageData = obj[1] as List<Zaldetor.Scale.Data.IData>;
            if (lstImageData == null) { return; }
            // The foreach casts every element to Plu_ImageName. Path.GetFileName drops any
            // directory part, so only the bare file name is stored for each department and PLU
            // pair.
            foreach (Zaldetor.Scale.Data.Structure.Plu_ImageName n in lstImageData)
            {
                KeyPadBuffer.AddData(n.nDepart, (int)n.nPLU, Path.GetFileName(n.strPictureFile));
            }
        }

        /// <summary>
        /// 受信したデータについてキーパッドをセットする
        /// </summary>
        /// <param name="recvData"></param>
        private void ProcSetCurrentKeyPadData(StRecvDataFromScale recvData)
        {
            // As in the image variant, the model is that of the keypad being edited.
            ScaleModel scaleModel = m_currKeyPadData.Model;

            List<Zaldetor.Scale.Data.IData> lstData = recvData.objRecvData as List<Zaldetor.Scale.Data.IData>;

            // A null or empty list leaves m_currKeyPadData unchanged.
            if (lstData != null)
            {
                if (lstData.Count > 0)
                {
                    // CL8000 data is built from a Key8000 through LordedorSetKeyData; every other
                    // model reads a Key through Cl5kSeriseAndCl7kSelfSetKeyData.
                    if (scaleModel == ScaleModel.CL8000)
                    {
                        // 키패드 크기의 답이 먼저 오고, 보낸 뒤의 답에는 Key8000 이 없다: 그때는 그대로 둔다.
                        Key8000 key8000 = lstData.OfType<Key8000>().FirstOrDefault();
                        if (key8000 != null)
                            m_currKeyPadData = LordedorSetKeyData(key8000, scaleModel);
                    }
                    else
                    {
                        // Only element 0 is read; any later items in the list are ignored.
                        Key key = lstData[0] as Key;
                        m_currKeyPadData = Cl5kSeriseAndCl7kSelfSetKeyData(key, scaleModel);
                    }
                }
            }
        }

        /// <summary>
        /// Loads a KeyV2RecvData reply. Instead of replacing the keypad, it merges only the
        /// received categories into the current V2 keypad, reloads the image mapping, and then
        /// redraws the category and page grids.
        /// </summary>
        private void ProcSetCurrentKeyPadDataV2(StRecvDataFromScale recvData)
        {
            Zaldetor.Scale.Data.Structure.KeyV2RecvData recvKeypadData = recvData.objRecvData as Zaldetor.Scale.Data.Structure.KeyV2RecvData;
            if (recvKeypadData != null)
            {
                // 0015998: キーパッドのアップロード名称が「アップロードデータ」と表示されてしまうことがある
                chkIndexCategory.Checked = false;

                // Categories that are not in lstRecvCategoryCode keep their current content.
                RefreshUploadKeypad(recvKeypadData);

                // The mapping is cleared even when ImageNameList is null or empty, so images of
                // the previous keypad never stay mapped.
                KeyPadBuffer.lstImageMappingInfo.Clear();
                if (recvKeypadData.ImageNameList != null && recvKeypadData.ImageNameList.Count > 0)
                {
                    foreach (Zaldetor.Scale.Data.Structure.Plu_ImageName n in recvKeypadData.ImageNameList)
                    {
                        KeyPadBuffer.AddData(n.nDepart, (int)n.nPLU, Path.GetFileName(n.strPictureFile));
                    }
                }
            }

            // 1.5版からキーパッド編集時にここから画面の書き直しをしなくなったので、ここで実施する
            RefreshCategoryDgv(false);
            // Category codes in the grid are 1-based, while RefreshPageDgv takes a zero-based
            // index, so code 3 opens index 2. A cell value that does not convert gives the default
            // 0, which skips the page refresh; the key selection still runs.
            if (dgvCategory.Rows != null && dgvCategory.Rows.Count > 0)
            {
                int category = dgvCategory.Rows[0].Cells[COLUMN_CATEGORY_CODE].Value.ToType<int>(0);
                if (category > 0)
                {
                    RefreshPageDgv(category - 1);
                    ShowCurrentCategoryAndPage();
                }
                // Selects the key at ZERO_POSITION in the Speed group of the redrawn keypad.
                SelectKey(ZERO_POSITION, KeyGroup.Speed, true);
            }
        }

        /// <summary>
        /// 受信したデータについてキーパッド情報をセットする
        /// </summary>
        /// <param name="recvData"></param>
        private void ProcSetCurrKeyPadData(StRecvDataFromScale recvData)
        {
            if (recvData.objRecvData == null)
            {
                return;
            }

            {  // 0100863: 漢字入力関連
                // The object array has to be caught here. The last branch treats every other
                // payload as a data list, and an array would cast to null there, so nothing would
                // load.
                if (recvData.objRecvData is object[])
                {
                    ProcSetCurrKeyPadDataIncludeImage(recvData);
                    return;
                }
            }

            // A KeyV2RecvData merges categories; any other payload goes to the plain list loader.
            if (recvData.objRecvData is Zaldetor.Scale.Data.Structure.KeyV2RecvData)
            {
                ProcSetCurrentKeyPadDataV2(recvData);
            }
            else if (recvData.objRecvData != null)
            {
                ProcSetCurrentKeyPadData(recvData);
            }
        }

        #region Implement of IDataTransaction

        /// <summary>
        /// Sub ReceiveDataFromMain.メイン画面から受信されたデータ（キーパッド）
        /// </summary>
        /// <param name="recvData"></param>
        public void ReceiveDataFromMain(StRecvDataFromScale recvData)
        {
            // A reply with nRecvCount 0 is dropped before anything else happens, including the
            // scale list reload.
            if (recvData.nRecvCount == 0) { return; }
            // The list is reloaded on every reply because GetModel and GetScaleType search it by
            // strScaleKey.
            m_lstScaleList = ScaleManager.GetScaleList();
            ScaleModel scaleModel = GetModel(recvData);
            ScaleType scaleType = GetScaleType(recvData);
            // The model is mapped before the type because MatchType tests the mapped model.
            // Example: a Polish CL5000 registered as Self becomes CL5500 here, and MatchType then
            // turns Self into Self100.
            scaleModel = MatchModel(scaleModel);
            scaleType = MatchType(scaleModel, scaleType, recvData);
            // Received data is applied only when both the mapped model and the mapped type equal
            // the keypad being edited; otherwise the data is dropped and the user is told, once
            // the transfer window that hands the reply on while it closes is gone.
            if (CheckScaleType(scaleModel, scaleType))
            {
                // DrawKeyPadDataFile must follow the load, because the load either replaces
                // m_currKeyPadData or changes its categories in place.
                ProcSetCurrKeyPadData(recvData);
                DrawKeyPadDataFile(m_currKeyPadData);
                SelectKey(ZERO_POSITION, KeyGroup.Speed, true);
            }
            else
            {
                // BeginInvoke queues the message box on this form's UI thread instead of showing
                // it inline, so this method returns before the user answers.
                BeginInvoke(new MethodInvoker(() => MessageBox.Show(this, AppFunctions.GetCaption(AppCaptionCategory.KeyPadForm, "MSG_MODEL_TYPE_MISMATCHED", "Model or Type Mismatched!"), "CL-Works Pro", MessageBoxButtons.OK, MessageBoxIcon.Error)));
            }
        }

        /// <summary>
        /// Acts only on KeyNewDLRecv and KeyNewDLRecvV2; every other TransType returns without
        /// effect. It repeats the lookup, mapping and loading of ReceiveDataFromMain inline with a
        /// wider table, so changes to MatchModel or MatchType do not reach it.
        /// </summary>
        public void ReceiveDataFromMain2(StRecvDataFromScale recvData)
        {
            if (recvData.TransType == (int)TransType.KeyNewDLRecv || recvData.TransType == (int)TransType.KeyNewDLRecvV2)
            {
                if (recvData.nRecvCount == 0) { return; }
                m_lstScaleList = ScaleManager.GetScaleList();
                /// 0000107 - 2015/10/23 UPD 複数スケールの設定がある場合はそれぞれの列を検索して接続モデルを取得し直すようにする
                ScaleInfo map = m_lstScaleList.Find(delegate(ScaleInfo i) { return (i.strScaleKey == recvData.strScaleKey); });
                ScaleModel scaleModel = (map == null) ? ScaleModel.None : map.strModel.ToEnum(ScaleModel.None);
                ScaleType scaleType = (ScaleType)((map == null) ? 0 : map.nType);
                // Unlike MatchModel, a Polish CL3000 registered as Hanging becomes CL5500, and one
                // with any other type becomes CL5200.
                if (AppInformation.AppCountryCode == AppCountryCodeName.PL && scaleModel == ScaleModel.CL3000)
                {
                    if (scaleType == ScaleType.Hanging)
                    {
                        scaleModel = ScaleModel.CL5500;
                    }
                    else
                    {
                        scaleModel = ScaleModel.CL5200;
                    }
                }
                else if (AppInformation.AppCountryCode == AppCountryCodeName.PL && scaleModel == ScaleModel.CL5000)
                {
                    scaleModel = ScaleModel.CL5500;
                }

                // Compared with MatchType, this group also accepts CN1 Bench, CL5200 Hanging and
                // CL5500 Hanging.
                if ((scaleModel == ScaleModel.CL7200 && (scaleType == ScaleType.Self)) ||
                    (scaleModel == ScaleModel.CL3000 && (scaleType == ScaleType.Bench)) ||
                    (scaleModel == ScaleModel.CN1 && (scaleType == ScaleType.Bench)) ||
                    (scaleModel == ScaleModel.CL5200 && (scaleType == ScaleType.Bench)) ||
                    (scaleModel == ScaleModel.CL5200 && (scaleType == ScaleType.Hanging)) ||
                    (scaleModel == ScaleModel.CL5500 && (scaleType == ScaleType.Hanging)) ||
                    (scaleModel == ScaleModel.CL5000 && (scaleType == ScaleType.Self)) ||
                    (scaleModel == ScaleModel.CL5500 && (scaleType == ScaleType.Self))
                    )
                {
                    if (recvData.objRecvData != null && recvData.objRecvData is object[])
                    {
                        object[] obj = recvData.objRecvData as object[];
                        if (obj.Length == 2)
                        {
                            Key k = ((List<Zaldetor.Scale.Data.IData>)obj[0])[0] as Key;
                            if (scaleModel == ScaleModel.CL7200 && scaleType == ScaleType.Self)
                            {
                                scaleType = ScaleType.CL7200_Self_7x4 + (k.nSelfMetrixType - 1);
                            }
                            else if ((scaleModel == ScaleModel.CL3000 || scaleModel == ScaleModel.CN1)
                                && scaleType == ScaleType.Bench)
                            {
                                scaleType = ScaleType.CL3000_Bench;
                            }
                            else if (scaleModel == ScaleModel.CL5200 && scaleType == ScaleType.Bench)
                            {
                                scaleType = ScaleType.CL5200_Bencn_9x6;
                            }
                            else if ((scaleModel == ScaleModel.CL5200 || scaleModel == ScaleModel.CL5500)
                                && scaleType == ScaleType.Hanging)
                            {
                                // Both hanging models resolve to the same layout. Example: a
                                // Polish CL3000 registered as Hanging becomes CL5500 above, and
                                // here it becomes CL5200_Hanging_12x6.
                                scaleType = ScaleType.CL5200_Hanging_12x6;
                            }
                            else if ((scaleModel == ScaleModel.CL5000 || scaleModel == ScaleModel.CL5500) 
                                && scaleType == ScaleType.Self)
                            {
                                scaleType = ScaleType.Self100;
                            }
                        }
                    }
                    else if (scaleModel == ScaleModel.CL7200 && m_currKeyPadData.Type == ScaleType.CL7200_Self_Alphabet_8x4)
                    {
                        scaleType = ScaleType.CL7200_Self_Alphabet_8x4;
                    }
                }
                else
                {
                    // Only Self is copied here, so a CL8000 registered as Standard keeps its
                    // registered type and must already equal the edited type.
                    if (scaleModel == ScaleModel.CL8000 && (scaleType == ScaleType.Self))
                    {
                        // CL8000(セルフ)とキーパッドのチェックに関しては、アプリ側のキーパッド設定からダウンロードしたキーパッドを使用する為、キーパッドの設定が紐付いていれば一致しているとみなす
                        scaleType = m_currKeyPadData.Type;
                    }
                }

                // This is the same rule as CheckScaleType, but a mismatch is reported below with a
                // blocking MessageBox shown at once.
                if (m_currKeyPadData.Model == scaleModel && m_currKeyPadData.Type == scaleType)
                {
                    if (recvData.objRecvData != null && recvData.objRecvData is object[])
                    {
                        object[] objRecvData = recvData.objRecvData as object[];
                        if (objRecvData != null && objRecvData.Length == 2)
                        {
                            List<Zaldetor.Scale.Data.IData> lstData = objRecvData[0] as List<Zaldetor.Scale.Data.IData>;
                            if (lstData != null)
                            {
                                if (lstData.Count > 0)
                                {
                                    Key key = lstData[0] as Key;
                                    m_currKeyPadData = Cl5kSeriseAndCl7kSelfSetKeyData(key, scaleModel);
                                }
                            }
                            // Only CL7200 keypads get their image mapping reloaded on this path;
                            // every other model keeps its current mapping. The model tested here
                            // is that of the keypad just rebuilt.
                            if (m_currKeyPadData.Model == ScaleModel.CL7200)
                            {
                                List<Zaldetor.Scale.Data.IData> lstImageData = objRecvData[1] as List<Zaldetor.Scale.Data.IData>;
                                if (lstImageData != null)
                                {
                                    // Unlike ProcSetCurrKeyPadDataIncludeImage, the mapping is
                                    // cleared only once the second entry is known to be a list, so
                                    // a non-list entry keeps the previous mapping.
                                    KeyPadBuffer.lstImageMappingInfo.Clear();
                                    if (lstImageData != null)
                                    {
                                        foreach (Zaldetor.Scale.Data.Structure.Plu_ImageName n in lstImageData)
                                        {
                                            KeyPadBuffer.AddData(n.nDepart, (int)n.nPLU, Path.GetFileName(n.strPictureFile));
                                        }
                                    }
                                }
                            }
                            // Redraws and selects the first speed key, then returns so the code
                            // below is not reached.
                            DrawKeyPadDataFile(m_currKeyPadData);
                            SelectKey(ZERO_POSITION, KeyGroup.Speed, true);
                            return;
                        }
                    }
                    else
                    {
                        if (recvData.objRecvData != null && recvData.objRecvData != null)
                        {
                            // When the payload is not a list, the cast yields null and the current
                            // keypad is redrawn unchanged.
                            List<Zaldetor.Scale.Data.IData> lstData = recvData.objRecvData as List<Zaldetor.Scale.Data.IData>;

                            if (lstData != null)
                            {
                                if (lstData.Count > 0)
                                {
                                    Key key = lstData[0] as Key;
                                    m_currKeyPadData = Cl5kSeriseAndCl7kSelfSetKeyData(key, scaleModel);
                                }
                            }
                            DrawKeyPadDataFile(m_currKeyPadData);
                            SelectKey(ZERO_POSITION, KeyGroup.Speed, true);
                            return;
                        }
                        else if (recvData.objRecvData is KeyV2RecvData)
                        {
                            Zaldetor.Scale.Data.Structure.KeyV2RecvData recvKeypadData = recvData.objRecvData as Zaldetor.Scale.Data.Structure.KeyV2RecvData;
                            if (recvKeypadData != null)
                            {
// 0014605 アップロードキーパッドを再度開くと、名前などは表示されないが数字の小さいカテゴリが見えないようにしてほしい 
                                chkIndexCategory.Checked = false;
                                RefreshUploadKeypad(recvKeypadData);

// 0014474 キーパッドアップロードでPLU画像が送信されない
                                KeyPadBuffer.lstImageMappingInfo.Clear();
                                if (recvKeypadData.ImageNameList != null && recvKeypadData.ImageNameList.Count > 0)
                                {
                                    foreach (Zaldetor.Scale.Data.Structure.Plu_ImageName n in recvKeypadData.ImageNameList)
                                    {
                                        KeyPadBuffer.AddData(n.nDepart, (int)n.nPLU, Path.GetFileName(n.strPictureFile));
                                    }
                                }
                            }

                            // 1.5版からキーパッド編集時にここから画面の書き直しをしなくなったので、ここで実施する
                            RefreshCategoryDgv(false);
                            if (dgvCategory.Rows != null && dgvCategory.Rows.Count > 0)
                            {
                                int category = dgvCategory.Rows[0].Cells[COLUMN_CATEGORY_CODE].Value.ToType<int>(0);
                                if (category > 0)
                                {
                                    RefreshPageDgv(category - 1);
                                    ShowCurrentCategoryAndPage();
                                }
                                SelectKey(ZERO_POSITION, KeyGroup.Speed, true);
                                return;
                            }
                        }
                    }
                }
                else
                {
                    // Shown synchronously on the calling thread; no data is applied.
                    MessageBox.Show(this, AppFunctions.GetCaption(AppCaptionCategory.KeyPadForm, "MSG_MODEL_TYPE_MISMATCHED", "Model or Type Mismatched!"), "CL-Works Pro", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }
        }

        /// <summary>
        /// アップロードしたキーパッドをリフレッシュする
        /// </summary>
        /// <param name="recvKeypadData"></param>
        private void RefreshUploadKeypad(Zaldetor.Scale.Data.Structure.KeyV2RecvData recvKeypadData)
        {
            foreach (int category in recvKeypadData.lstRecvCategoryCode)
            {
                ((KeyPadDataV2)m_currKeyPadData).KeypadData.CategoryData[category - 1] = recvKeypadData.KeypadData.KeypadData.CategoryData[category - 1];
            }
        }


        /// <summary>
        /// Builds the Key to send, choosing the content by transType. KeyNewDL sets the layout
        /// codes and category flags, and for most types fills in the key content. KeyNewDLRecv sets
        /// the layout codes, the category flags and the send flags, but never fills in key content.
        /// Any other transfer type returns a new Key with only its defaults. blAllKeySet and
        /// nKeySet choose which of the first four category entries are marked in use, and imgNames
        /// is passed through to SetTransmissionKeyPadData.
        /// </summary>
        private static Key MakeTransmissionKeyPadData(TransType transType, KeyPad.IKeypadData data, bool blAllKeySet, int nKeySet, Plu_ImageName[] imgNames = null)
        {
            Key keyTrans = new Key();
            int sub = 0;
            int selfmetrix = 0;

            switch (transType)
            {
                case TransType.KeyNewDL:
                    switch (data.Type)
                    {
                        case ScaleType.Bench:
                        case ScaleType.Pole:
                        case ScaleType.Hanging:
                        case ScaleType.Self:
                        case ScaleType.DoubleBody:
                        case ScaleType.CL5200_Bencn_9x6:
                        case ScaleType.CL3000_Bench:
                        case ScaleType.Self100:
                        case ScaleType.CL5200_Hanging_12x6:
                            // For the basic layouts, sub is the enum's integer value. Self100 also
                            // sets selfmetrix to 6, and every other basic type leaves selfmetrix
                            // at 0.
                            sub = (int)data.Type;
                            if (data.Type == ScaleType.Self100)
                            {
                                selfmetrix = 6;
                            }
                            break;

                        case ScaleType.CL7200_Self_7x4:
                        case ScaleType.CL7200_Self_8x5:
                        case ScaleType.CL7200_Self_9x6:
                        case ScaleType.CL7200_Self_6x3:
                        case ScaleType.CL8000_Standard_10in_fixed_5x6:
                        case ScaleType.CL8000_Standard_10in_fixed_4x5:
                        case ScaleType.CL8000_Standard_10in_fixed_3x3:
                        case ScaleType.CL8000_Standard_10in_fixed_2x2:
                        case ScaleType.CL8000_Standard_10in_full_8x6:
                        case ScaleType.CL8000_Standard_10in_full_7x5:
                        case ScaleType.CL8000_Standard_10in_full_6x4:
                        case ScaleType.CL8000_Standard_10in_full_5x4:
                        case ScaleType.CL8000_Standard_10in_full_4x3:
                        case ScaleType.CL8000_Standard_10in_full_3x2:
                        case ScaleType.CL8000_Standard_15in_fixed_8x6:
                        case ScaleType.CL8000_Standard_15in_fixed_7x5:
                        case ScaleType.CL8000_Standard_15in_fixed_5x4:
                        case ScaleType.CL8000_Standard_15in_fixed_4x3:
                        case ScaleType.CL8000_Standard_15in_fixed_3x2:
                        case ScaleType.CL8000_Standard_15in_full_11x7:
                        case ScaleType.CL8000_Standard_15in_full_9x6:
                        case ScaleType.CL8000_Standard_15in_full_7x4:
                        case ScaleType.CL8000_Standard_15in_full_5x3:
                        case ScaleType.CL8000_Standard_15in_full_4x2:

                        case ScaleType.CL8000_Self_8x5:
                        case ScaleType.CL8000_Self_7x4:
                        case ScaleType.CL8000_Self_6x3:
                        case ScaleType.CL8000_Self_5x3:
                        case ScaleType.CL8000_Self_4x2:
                        case ScaleType.CL8000_Self_3x2:
                        case ScaleType.CL8000_Self_2x1:
                        case ScaleType.CL8000_Self_1x1:

                        case ScaleType.CL8000_15INCH_EXTENDED_TYPE_7x5:
                        case ScaleType.CL8000_15INCH_EXTENDED_TYPE_6x4:
                        case ScaleType.CL8000_15INCH_EXTENDED_TYPE_5x3:
                        case ScaleType.CL8000_15INCH_EXTENDED_TYPE_4x2:
                        case ScaleType.CL8000_10INCH_EXTENDED_TYPE_5x4:
                        case ScaleType.CL8000_10INCH_EXTENDED_TYPE_4x4:
                        case ScaleType.CL8000_10INCH_EXTENDED_TYPE_3x3:
                        case ScaleType.CL8000_10INCH_EXTENDED_TYPE_3x2:
                        
                            // For the CL7200 and CL8000 grid layouts, sub is fixed at 4 and
                            // selfmetrix is the type's integer value minus 16, so the result
                            // depends on these members' numeric values.
                            sub = 4;
                            selfmetrix = (int)data.Type - 16;
                            break;

                        // None and any unlisted type leave sub and selfmetrix at 0.
                        case ScaleType.None:
                        default:
                            break;
                    }

                    keyTrans.nNo = 1;

                    // CL8000 keypads get no category flags. Other models get either all four
                    // entries (indices 0 to 3) or only index nKeySet; for example, nKeySet 2 marks
                    // only arrPLUCategory[2].
                    if (data.Model != ScaleModel.CL8000)
                    {
                        if (blAllKeySet)
                        {
                            keyTrans.arrPLUCategory[0].blUseCategory = true;
                            keyTrans.arrPLUCategory[1].blUseCategory = true;
                            keyTrans.arrPLUCategory[2].blUseCategory = true;
                            keyTrans.arrPLUCategory[3].blUseCategory = true;
                        }
                        else
                        {
                            keyTrans.arrPLUCategory[nKeySet].blUseCategory = true;
                        }
                    }

                    // SetSubData is called after the switch so that it receives the computed sub
                    // value.
                    keyTrans.SetSubData(sub);
                    keyTrans.nSelfMetrixType = selfmetrix;
                    keyTrans.m_blSendFunction = true;
                    keyTrans.m_blSendPlu = true;


                    // The CL8000 layouts listed here skip SetTransmissionKeyPadData, so their key
                    // content is not filled in. Every other type, including the basic and CL7200
                    // layouts, gets its content from data and imgNames through the ref parameter.
                    switch (data.Type)
                    {
                        case ScaleType.CL8000_Standard_10in_fixed_5x6:
                        case ScaleType.CL8000_Standard_10in_fixed_4x5:
                        case ScaleType.CL8000_Standard_10in_fixed_3x3:
                        case ScaleType.CL8000_Standard_10in_fixed_2x2:
                        case ScaleType.CL8000_Standard_10in_full_8x6:
                        case ScaleType.CL8000_Standard_10in_full_7x5:
                        case ScaleType.CL8000_Standard_10in_full_6x4:
                        case ScaleType.CL8000_Standard_10in_full_5x4:
                        case ScaleType.CL8000_Standard_10in_full_4x3:
                        case ScaleType.CL8000_Standard_15in_fixed_8x6:
                        case ScaleType.CL8000_Standard_15in_fixed_7x5:
                        case ScaleType.CL8000_Standard_15in_fixed_5x4:
                        case ScaleType.CL8000_Standard_15in_fixed_4x3:
                        case ScaleType.CL8000_Standard_15in_fixed_3x2:
                        case ScaleType.CL8000_Standard_15in_full_11x7:
                        case ScaleType.CL8000_Standard_15in_full_9x6:
                        case ScaleType.CL8000_Standard_15in_full_7x4:
                        case ScaleType.CL8000_Standard_15in_full_5x3:
                        case ScaleType.CL8000_Standard_15in_full_4x2:

                        case ScaleType.CL8000_Self_8x5:
                        case ScaleType.CL8000_Self_7x4:
                        case ScaleType.CL8000_Self_6x3:
                        case ScaleType.CL8000_Self_5x3:
                        case ScaleType.CL8000_Self_4x2:
                        case ScaleType.CL8000_Self_3x2:
                        case ScaleType.CL8000_Self_2x1:
                        case ScaleType.CL8000_Self_1x1:

                        case ScaleType.CL8000_15INCH_EXTENDED_TYPE_7x5:
                        case ScaleType.CL8000_15INCH_EXTENDED_TYPE_6x4:
                        case ScaleType.CL8000_15INCH_EXTENDED_TYPE_5x3:
                        case ScaleType.CL8000_15INCH_EXTENDED_TYPE_4x2:
                        case ScaleType.CL8000_10INCH_EXTENDED_TYPE_5x4:
                        case ScaleType.CL8000_10INCH_EXTENDED_TYPE_4x4:
                        case ScaleType.CL8000_10INCH_EXTENDED_TYPE_3x3:
                        case ScaleType.CL8000_10INCH_EXTENDED_TYPE_3x2:

                            break;
                        default:
                            SetTransmissionKeyPadData(data, ref keyTrans, imgNames);
                            break;
                    }
                    break;

                // 0014116: 【CL-Works Pro】キーパッドデータをアップロードすると、撤去前の「７」の設定がアップロードデータに反映された状態で表示され、「７」の設定が表示されない　(※撤去前ファイルは「８」に設定
                case TransType.KeyNewDLRecv:
                    // On the receive path, category flags are set for every model, CL8000
                    // included.
                    keyTrans.nNo = 1;
                    if (blAllKeySet)
                    {
                        keyTrans.arrPLUCategory[0].blUseCategory = true;
                        keyTrans.arrPLUCategory[1].blUseCategory = true;
                        keyTrans.arrPLUCategory[2].blUseCategory = true;
                        keyTrans.arrPLUCategory[3].blUseCategory = true;
                    }
                    else
                    {
                        keyTrans.arrPLUCategory[nKeySet].blUseCategory = true;
                    }

                    // Only the basic and CL7200 self layouts set sub and selfmetrix here; any
                    // other type, CL8000 included, leaves both at 0.
                    switch (data.Type)
                    {
                        case ScaleType.Bench:
                        case ScaleType.Pole:
                        case ScaleType.Hanging:
                        case ScaleType.Self:
                        case ScaleType.DoubleBody:
                        case ScaleType.CL5200_Bencn_9x6:
                        case ScaleType.CL3000_Bench:
                        case ScaleType.Self100:
                        case ScaleType.CL5200_Hanging_12x6:
                            sub = (int)data.Type;
                            if (data.Type == ScaleType.Self100)
                            {
                                selfmetrix = 6;
                            }
                            break;

                        case ScaleType.CL7200_Self_7x4:
                        case ScaleType.CL7200_Self_8x5:
                        case ScaleType.CL7200_Self_9x6:
                        case ScaleType.CL7200_Self_6x3:

                            sub = 4;
                            selfmetrix = (int)data.Type - 16;
                            break;
                            
                        case ScaleType.None:
                        default:
                            break;
                    }
                    keyTrans.SetSubData(sub);
                    keyTrans.nSelfMetrixType = selfmetrix;
                    keyTrans.m_blSendFunction = true;
                    keyTrans.m_blSendPlu = true;
                    // The receive request also asks for clerk data. Design data is requested only
                    // for CL7200 keypads.
                    keyTrans.m_blSendClerk = true;  

                    keyTrans.m_blSendDesign = data.Model == ScaleModel.CL7200;
                    // Only a KeyPadData sets the product flag, taking it from IsCL7200Self; other
                    // IKeypadData implementations leave it at Key's default.
                    if (data is KeyPadData)
                    {
                        keyTrans.m_blSendProduct = ((KeyPadData)data).IsCL7200Self;
                    }

                    break;
                // Any other transfer type returns the new Key untouched.
                default:
                    break;
            }
            return keyTrans;
        }
        #endregion

    }
}
