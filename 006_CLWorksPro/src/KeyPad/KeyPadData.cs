/*
 * Holds a keypad without category pages of its own as plain jagged arrays: one array per key set
 * with all its pages laid end to end, plus ten special keys. The constructor sizes everything from
 * KeypadInfo for the model and type. The grid accessors turn page, row and column into one flat
 * index and convert between the stored KeyRecord and the editor's CtrlKeyMain and KeyDataMain
 * objects. Insert and delete shift records within one page only, and dicUseCateogry records which
 * set and page combinations ever received a key.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using SerializeableKeyPad;

namespace KeyPad
{
    /// <summary>
    /// 카테고리와 페이지가 없는 키패드 (CL3000/5000/5200/5500/7000, CL7200 Self, CL8000 Key):
    /// 키 세트마다 페이지를 이어 붙인 키 배열 (페이지 0 = 일반, 페이지 1 = 시프트 ...), 기능/확장 키 10개.
    /// .kpd 파일로 그대로 직렬화된다.
    /// </summary>
    [Serializable]
    public class KeyPadData : IKeypadData
    {
        /// <summary>
        /// 저장되는 키 한 개
        /// </summary>
        [Serializable]
        public class KeyRecord
        {
            public KeyItem Item;
            public int Value;
            public string Text;
            /// <summary>
            /// Passed only to the normal face in ToKeyData; the shift face gets no clerk number.
            /// </summary>
            public int ClerkNo;
            public KeyItem ShiftItem;
            public int ShiftValue;
            public string ShiftText;
            /// <summary>
            /// Merge shape stored as a MergyFigure byte; it defaults to a single 1x1 key.
            /// </summary>
            public byte KeySize = (byte)MergyFigure.NxN;
            public byte FontSize = (byte)KeypadTools.DEFAULT_FONT_SIZE;
            public byte FontColor = (byte)KeyFontColor.Black;
            public byte BackColor = (byte)KeyBackColor.White;
            /// <summary>
            /// Used only when ToKeyData builds the self-service key form.
            /// </summary>
            public ushort ProductNo;
        }

        /// <summary>
        /// Four function keys plus six extension keys, matching the 4x1 and 1x6 arrays in
        /// KeypadTools.
        /// </summary>
        public const int SPECIAL_KEY_COUNT = 10;

        public ScaleModel Model { get; private set; }
        public ScaleType Type { get; private set; }
        /// <summary>
        /// Number of keys on one page; together with Width it defines the flat layout. It is 0 when
        /// KeypadInfo has no value, which leaves every key array empty.
        /// </summary>
        public int PLUCountPerPage { get; private set; }
        public int Width { get; private set; }
        public int PageCount { get; private set; }

        public int DepartmentNo;
        /// <summary>
        /// Selects which KeyDataMain subclass ToKeyData builds.
        /// </summary>
        public bool IsCL7200Self;

        /// <summary>
        /// 키 세트 -> 페이지를 이은 키 위치 -> 키
        /// </summary>
        public KeyRecord[][] KeyData;

        /// <summary>
        /// 기능 키 0..3, 확장 키 4..9
        /// </summary>
        public KeyRecord[] SpecialKeyData;

        /// <summary>
        /// 사용하는 키 세트와 페이지 ("세트_페이지")
        /// </summary>
        public Dictionary<string, bool> dicUseCateogry = new Dictionary<string, bool>();

        public KeyPadData(ScaleModel model, ScaleType type)
        {
            Model = model;
            Type = type;
            // True for that model with every type except Pole, DoubleBody and the 8x4 alphabet
            // type.
            IsCL7200Self = (model == ScaleModel.CL7200 && type != ScaleType.Pole && type != ScaleType.DoubleBody && type != ScaleType.CL7200_Self_Alphabet_8x4);

            object obj;
            PLUCountPerPage = KeypadInfo.TryGet(model, type, KeypadInfo.PLU_COUNT_PER_PAGE, out obj) ? (int)obj : 0;
            Width = KeypadInfo.TryGet(model, type, KeypadInfo.KEYPAD_SIZE, out obj) ? ((Size)obj).Width : 0;
            // 일반 + 시프트 두 면이 기본
            PageCount = KeypadInfo.TryGet(model, type, KeypadInfo.PAGE_COUNT, out obj) ? Math.Max(2, (int)obj) : 2;
            // Number of key sets. It falls back to the key category count of the scale data
            // structure when KeypadInfo has none.
            int nKeySetCount = KeypadInfo.TryGet(model, type, KeypadInfo.CATEGORY_MAX, out obj) ? (int)obj : Zaldetor.Scale.Data.Structure.Key.KEY_CATEGORY_COUNT;

            KeyData = new KeyRecord[nKeySetCount][];
            for (int i = 0; i < nKeySetCount; i++)
            {
                // Each set holds all its pages back to back: with 72 keys per page and 2 pages
                // that is 144 records, and page 1 starts at index 72.
                KeyData[i] = new KeyRecord[PLUCountPerPage * PageCount];
                // Every slot gets its own record, so reads never meet null.
                for (int j = 0; j < KeyData[i].Length; j++)
                    KeyData[i][j] = new KeyRecord();
            }
            SpecialKeyData = new KeyRecord[SPECIAL_KEY_COUNT];
            for (int i = 0; i < SPECIAL_KEY_COUNT; i++)
                SpecialKeyData[i] = new KeyRecord();
        }

        /// <summary>
        /// 첫 키 세트의 키 (길이 = 전체 키 수; 전송할 키 수를 정한다)
        /// </summary>
        public KeyRecord[] FunctionKeyData
        {
            // Returns the live first-set array, not a copy, or an empty array when there are no
            // sets.
            get { return KeyData.Length > 0 ? KeyData[0] : new KeyRecord[0]; }
        }

        /// <summary>
        /// 키 세트마다 PLU 키의 PLU 번호 (PLU 가 아니면 0)
        /// </summary>
        public uint[][] PLUNo
        {
            // Built anew on each read. A PLU key with a negative Value maps to 0, the same as any
            // non-PLU key, so callers treat 0 as no PLU.
            get
            {
                uint[][] arr = new uint[KeyData.Length][];
                for (int i = 0; i < KeyData.Length; i++)
                {
                    arr[i] = new uint[KeyData[i].Length];
                    for (int j = 0; j < KeyData[i].Length; j++)
                        arr[i][j] = KeyData[i][j].Item == KeyItem.PLU ? (uint)Math.Max(0, KeyData[i][j].Value) : 0u;
                }
                return arr;
            }
        }

        private int GetFlatIndex(int nPage, int nY, int nX)
        {
            // With 72 keys per page and width 12, page 1, row 2, column 3 gives 72 + 24 + 3 = 99.
            // Row and column are not checked against the page; only IsValid bounds the result
            // later.
            return PLUCountPerPage * nPage + Width * nY + nX;
        }

        private bool IsValid(int nKeySet, int nFlat)
        {
            // Checks the set index and the flat index against the actual arrays, so out-of-range
            // input is rejected instead of throwing.
            return nKeySet >= 0 && nKeySet < KeyData.Length && nFlat >= 0 && nFlat < KeyData[nKeySet].Length;
        }

        public IKeyData GetKeyData(int nCategory, int nPage, int nY, int nX)
        {
            return GetKeyData(nCategory, GetFlatIndex(nPage, nY, nX));
        }

        public KeyDataMain GetKeyData(int nKeySet, int nFlatIndex)
        {
            // An out-of-range position yields a blank record instead of failing, so callers always
            // get a key object.
            KeyRecord rec = IsValid(nKeySet, nFlatIndex) ? KeyData[nKeySet][nFlatIndex] : new KeyRecord();
            return ToKeyData(rec);
        }

        private KeyDataMain ToKeyData(KeyRecord rec)
        {
            // Both faces take the normal face's font size, and a null caption becomes empty.
            KeyDataSub normal = new KeyDataSub(new SerializeableLabelData { Text = rec.Text ?? string.Empty, FontSize = rec.FontSize }, rec.Item, rec.Value, rec.ClerkNo);
            KeyDataSub shift = new KeyDataSub(new SerializeableLabelData { Text = rec.ShiftText ?? string.Empty, FontSize = rec.FontSize }, rec.ShiftItem, rec.ShiftValue);
            // An unknown KeySize byte falls back to the 1x1 size.
            Size szMerge = KeypadTools.dicMergyFigure.ContainsKey((MergyFigure)rec.KeySize) ? KeypadTools.dicMergyFigure[(MergyFigure)rec.KeySize] : KeypadTools.dicMergyFigure[MergyFigure.NxN];
            // The self-service form carries ProductNo; the other form carries the normal caption
            // instead.
            if (IsCL7200Self)
                return new KeyDataMainCL7kSelf(normal, shift, null, szMerge, rec.FontSize, rec.FontColor, rec.BackColor, rec.ProductNo);
            return new KeyDataMainCL7k(normal, shift, null, szMerge, rec.FontSize, rec.FontColor, rec.BackColor, rec.Text ?? string.Empty);
        }

        /// <summary>
        /// Copies an editor key into an existing record in place. Size and colors are mapped back
        /// to their enums by value; one not listed in KeypadTools falls back to 1x1, black text or
        /// a white background.
        /// </summary>
        private static void FromCtrlKey(KeyRecord rec, CtrlKeyMain key)
        {
            rec.Item = key.NormalKey.Item;
            rec.Value = key.NormalKey.Value;
            rec.Text = key.NormalKey.Text;
            rec.ClerkNo = key.NormalKey.ClerkNo;
            rec.ShiftItem = key.ShiftKey.Item;
            rec.ShiftValue = key.ShiftKey.Value;
            rec.ShiftText = key.ShiftKey.Text;
            rec.KeySize = (byte)KeypadTools.dicMergyFigure.FindKeyByValue<MergyFigure, Size>(key.MergeData, MergyFigure.NxN);
            // Only the normal face's font size is stored; the shift face's size is not kept.
            rec.FontSize = (byte)key.NormalKey.FontSize;
            rec.FontColor = (byte)KeypadTools.dicKeyFontColorToColor.FindKeyByValue<KeyFontColor, Color>(key.ForeColor, KeyFontColor.Black);
            rec.BackColor = (byte)KeypadTools.dicKeyBackColorToColor.FindKeyByValue<KeyBackColor, Color>(key.BackgroundColor, KeyBackColor.White);
            rec.ProductNo = key.ProductNo;
        }

        public void SetKeyData(CtrlKeyMain data, int nCategory, int nPage, int nY, int nX)
        {
            int nFlat = GetFlatIndex(nPage, nY, nX);
            // The position is checked before any write, so a bad position or a null key changes
            // nothing.
            if (data == null || !IsValid(nCategory, nFlat))
                return;
            FromCtrlKey(KeyData[nCategory][nFlat], data);
            // An entry such as 0_1 (set 0, page 1) is only ever set to true here. Writing an empty
            // key afterwards leaves the mark in place.
            if (data.NormalKey.Item != KeyItem.None)
                dicUseCateogry[string.Format("{0}_{1}", nCategory, nPage)] = true;
        }

        public IKeyData GetSpecialKeyData(int nIndex)
        {
            return ToKeyData(nIndex >= 0 && nIndex < SpecialKeyData.Length ? SpecialKeyData[nIndex] : new KeyRecord());
        }

        public void SetSpecialKeyData(CtrlKeyMain key, int nIndex)
        {
            // Indices 0 to 3 are function keys and 4 to 9 extension keys; any other index is
            // ignored.
            if (key != null && nIndex >= 0 && nIndex < SpecialKeyData.Length)
                FromCtrlKey(SpecialKeyData[nIndex], key);
        }

        /// <summary>
        /// 엑셀에서 읽은 PLU 번호를 키에 넣는다.
        /// </summary>
        public void SetKeyExcelData(CtrlKeyMain key, int nCategory, int nPage, int nRow, int nCol, int nPLUNo)
        {
            int nFlat = GetFlatIndex(nPage, nRow, nCol);
            if (!IsValid(nCategory, nFlat))
                return;
            KeyRecord rec = KeyData[nCategory][nFlat];
            // PLU number 0 clears the key to None. The caption is cleared either way, while the
            // clerk, shift and style fields keep their old values.
            rec.Item = nPLUNo == 0 ? KeyItem.None : KeyItem.PLU;
            rec.Value = nPLUNo;
            rec.Text = string.Empty;
            if (nPLUNo != 0)
                dicUseCateogry[string.Format("{0}_{1}", nCategory, nPage)] = true;
        }

        /// <summary>
        /// 페이지 안에서 키를 한 칸씩 밀고 빈 키를 넣는다 (페이지 끝 키는 밀려난다).
        /// </summary>
        public void InsertKeyData(int nCategory, int nPage, int nY, int nX, bool blInsertOnTheLeft)
        {
            // Inserting to the right targets the next slot. With 72 keys per page, inserting right
            // of flat key 10 puts the blank at 11, moves keys 11 to 70 up one slot and drops the
            // old key 71. Inserting right of a page's last key gives an index past the page end
            // and does nothing.
            int nFlat = GetFlatIndex(nPage, nY, nX) + (blInsertOnTheLeft ? 0 : 1);
            int nPageEnd = PLUCountPerPage * (nPage + 1) - 1;
            // Checks that the whole page exists in this set before touching it.
            if (!IsValid(nCategory, nPageEnd) || nFlat > nPageEnd)
                return;
            for (int i = nPageEnd; i > nFlat; i--)
                KeyData[nCategory][i] = KeyData[nCategory][i - 1];
            KeyData[nCategory][nFlat] = new KeyRecord();
        }

        /// <summary>
        /// 키를 지우고 페이지 안의 뒤 키를 한 칸씩 당긴다 (페이지 끝은 빈 키).
        /// </summary>
        public void DeleteKeyData(int nCategory, int nPage, int nY, int nX)
        {
            int nFlat = GetFlatIndex(nPage, nY, nX);
            int nPageEnd = PLUCountPerPage * (nPage + 1) - 1;
            if (!IsValid(nCategory, nPageEnd) || nFlat > nPageEnd)
                return;
            // Works forward so each slot takes its right neighbour before that neighbour is
            // overwritten; the removed record is dropped.
            for (int i = nFlat; i < nPageEnd; i++)
                KeyData[nCategory][i] = KeyData[nCategory][i + 1];
            // The last slot gets a fresh record so it does not share a reference with the slot
            // before it.
            KeyData[nCategory][nPageEnd] = new KeyRecord();
        }
    }
}
