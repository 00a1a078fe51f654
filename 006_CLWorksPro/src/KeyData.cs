/*
 * Keeps the keypad layout for a ScaleModel and ScaleType as a tree of categories, pages and key
 * slots inside a serializable object, and converts single keys between that stored byte form and
 * editor key objects. KeyPadDataV2 is either built empty, with the first category and page seeded,
 * or wrapped around already loaded data. Editor grid positions become slot indexes through Width
 * and PLUCountPerPage, and for the alphabet self-service type also through the shared
 * frmKeyPad.m_CurrSpeedKeyIndex. SetKeyData writes an editor key into an existing slot, and
 * GetKeyData reads one back as a KeyDataMainCL7k or KeyDataMainCL7kSelf. The Init, Move,
 * DeletePageData and DeleteCategoryData methods take 1-based codes, while the Get methods and the
 * key-level methods take 0-based indexes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using AlteVik;
using CL_Works_Pro;
using KeyPad;
using SerializeableKeyPad;

[Serializable]
public class KeyPadDataV2 :
    IKeypadData
{
    /// <summary>
    /// Byte codes stored in SerializableKeyData.KeyType; SetKeyData writes None, PLU, Category or
    /// Function, and InitPageData starts every key at None.
    /// </summary>
    public enum KeyType : int
    {
        None = 0,
        PLU = 1,
        Function = 2,
        Category = 3,
        ProductNo = 4,
    }
    /// <summary>
    /// Holds all layout state; Model and Type below are views over its int fields, so setting them
    /// writes straight into the serialized data.
    /// </summary>
    public SerializableKeypadDataV2 KeypadData { get; private set; }
    public ScaleModel Model
    {
        get => (ScaleModel)KeypadData.Model;
        set => KeypadData.Model = (int)value;
    }
    public ScaleType Type
    {
        get => (ScaleType)KeypadData.Type;
        set => KeypadData.Type = (int)value;
    }
    /// <summary>
    /// Key slots per page, read from KeypadInfo for this model and type; it sizes each page's
    /// KeyData array and splits flat indexes into page and slot.
    /// </summary>
    public int PLUCountPerPage { get; private set; }
    /// <summary>
    /// Keys per grid row, taken from the KEYPAD_SIZE width; used to turn a row and column into a
    /// slot index.
    /// </summary>
    public int Width { get; private set; }
    
    /// <summary>
    /// 알파벳 스피드키에서 알파벳 페이지(서브 카테고리)만 사용할 지 설정해주는 필드
    /// </summary>
    [System.Runtime.Serialization.OptionalField(VersionAdded = 2)]
    public bool IsUseSubCategory = true;

    /// <summary>
    /// Builds an empty layout with a CATEGORY_MAX_COUNT category array. Model and Type are set
    /// before the KeypadInfo lookups because those lookups read them back, and Initialize then
    /// seeds the first category and page.
    /// </summary>
    public KeyPadDataV2(ScaleModel model, ScaleType type)
    {
        KeypadData = new SerializableKeypadDataV2();
        KeypadData.CategoryData = new SerializableCategoryData[KeypadTools.CATEGORY_MAX_COUNT];
        this.Model = model;
        this.Type = type;
        PLUCountPerPage = KeypadInfo.Get(Model, Type, "PLU_COUNT_PER_PAGE").ToType<int>();
        Width = KeypadInfo.Get(Model, Type, "KEYPAD_SIZE").ToType<Size>().Width;
        Initialize();
    }
    /// <summary>
    /// Keypad data of a scale to be filled from the scale (Key V2 upload).
    /// </summary>
    public KeyPadDataV2(int nModel, int nType, bool isUseSubCategory)
        : this((ScaleModel)nModel, (ScaleType)nType)
    {
        // Runs after the chained constructor, so Initialize has already sized the seeded pages
        // through GetPageMaxCode while IsUseSubCategory was still at its initial true.
        IsUseSubCategory = isUseSubCategory;
    }
    /// <summary>
    /// Wraps loaded data as it is: Initialize does not run, and Model and Type for the KeypadInfo
    /// lookups come from the data.
    /// </summary>
    public KeyPadDataV2(SerializableKeypadDataV2 data)
    {
        KeypadData = data;
        PLUCountPerPage = KeypadInfo.Get(Model, Type, "PLU_COUNT_PER_PAGE").ToType<int>();
        Width = KeypadInfo.Get(Model, Type, "KEYPAD_SIZE").ToType<Size>().Width;
    }
    /// <summary>
    /// Only CL7200 and CL8000 models with the three listed types get seed data; any other
    /// combination leaves every category slot null. The two self types get category 1 with page 1,
    /// while Pole names category 1 Default and also seeds the INDEX_CATEGORY_CODE category with its
    /// page 1.
    /// </summary>
    private void Initialize()
    {
        int pageMaxCode = GetPageMaxCode(Type);
        switch (this.Model)
        {
            case ScaleModel.CL7200:
            case ScaleModel.CL8000:
                switch (Type)
                {
                    case ScaleType.CL7200_Self_Alphabet_8x4:
                        {
                            InitCategoryData(1, "", "");
                            InitPageData(1, 1, "", pageMaxCode);
                        }
                        break;
                    case ScaleType.Pole:
                        {
                            InitCategoryData(1, "Default", "");
                            InitPageData(1, 1, "", pageMaxCode);

                            InitCategoryData(KeypadTools.INDEX_CATEGORY_CODE, "", "");
                            InitPageData(KeypadTools.INDEX_CATEGORY_CODE, 1, "", pageMaxCode);
                        }
                        break;
                    case ScaleType.CL8000_Self_7x4:
                        {
                            InitCategoryData(1, "", "");
                            InitPageData(1, 1, "", pageMaxCode);
                        }
                        break;
                }
                break;
        }
    }
    public void SetKeyData(CtrlKeyMain keyMain, int nCategoryIndex, int nPageIndex, int nY, int nX)
    {
        // Example: with Width 8, nY 2 and nX 3 the slot is 8*2+3 = 19, and on row 0 the slot is
        // just nX.
        int nXYIndex = nY > 0 ? Width * nY + nX : nY + nX;

        switch (Type)
        {
            case ScaleType.CL7200_Self_Alphabet_8x4:
                {
                    // The alphabet type shows one speed-key page at a time, so the page index
                    // selected in frmKeyPad moves the slot forward by m_CurrSpeedKeyIndex *
                    // ALPHABET_KEYCOUNT_PER_PAGE; that static must be current when this runs.
                    nXYIndex = (frmKeyPad.m_CurrSpeedKeyIndex == 0 ? nXYIndex : nXYIndex + frmKeyPad.m_CurrSpeedKeyIndex * KeypadTools.ALPHABET_KEYCOUNT_PER_PAGE);                                        
                }
                break;
            default:
                break;
        }

        SetKeyData(keyMain, nCategoryIndex, nPageIndex, nXYIndex);
    }
    /// <summary>
    /// Does nothing when the slot does not exist, because it never creates categories, pages or
    /// keys; InitPageData or InitKeyData must have run first.
    /// </summary>
    public void SetKeyData(CtrlKeyMain data, int nCategoryIndex, int nPageIndex, int nXYIndex)
    {
        SerializableKeyData key = GetKey(nCategoryIndex, nPageIndex, nXYIndex);

        if (key != null)
        {
            // An empty editor key is stored as None only for the alphabet type and as PLU for
            // every other type, judged by the control's Type rather than this layout's. Category
            // stays Category, and every item kind not listed becomes Function.
            switch (data.NormalKey.Item)
            {
                case KeyItem.None:
                    if(data.Type == ScaleType.CL7200_Self_Alphabet_8x4)
                    {
                        key.KeyType = (byte)KeyType.None;
                    }
                    else
                    {
                        key.KeyType = (byte)KeyType.PLU;
                    }
                    break;
                case KeyItem.PLU:
                    key.KeyType = (byte)KeyType.PLU;
                    break;
                case KeyItem.Category:
                    key.KeyType = (byte)KeyType.Category;
                    break;
                default:
                    key.KeyType = (byte)KeyType.Function;
                    break;
            }
            key.KeyValue = data.NormalKey.Value;
            key.SpeedKeyName = data.NormalKey.Text;
            key.LabelData = KeypadTools.GetSerializedLabel(data.NormalKey.Label);
            // Merge size and colours are stored as enum codes found by reverse lookup in the
            // KeypadTools dictionaries, with NxN, Black and White passed as the fallback codes.
            key.KeySize = (byte)KeypadTools.dicMergyFigure.FindKeyByValue<MergyFigure, Size>(data.MergeData, MergyFigure.NxN);
            key.FontSize = (byte)data.NormalKey.FontSize;
            key.FontColor = (byte)KeypadTools.dicKeyFontColorToColor.FindKeyByValue<KeyFontColor, Color>(data.ForeColor, KeyFontColor.Black);
            key.BackGroundColor = (byte)KeypadTools.dicKeyBackColorToColor.FindKeyByValue<KeyBackColor, Color>(data.BackgroundColor, KeyBackColor.White);

            // ProductNo is copied only for the alphabet type, again checked on the control's Type.
            if(data.Type == ScaleType.CL7200_Self_Alphabet_8x4)
            {
                key.ProductNo = data.ProductNo;
            }
        }
    }

    /// <summary>
    /// Accepts codes 1 through INDEX_CATEGORY_CODE, stores the category at index code - 1, and
    /// creates the category array if it is absent. Any category already in that slot is replaced
    /// together with its pages. DepartmentNo is DEFAULT_DEPT_NO when
    /// AppInformation.UseDefaultDeptOnly is set and otherwise equals the code. Returns false only
    /// for an out-of-range code.
    /// </summary>
    public bool InitCategoryData(int nCategoryCode, string strCategoryName, string strImageName)
    {
        bool blReturn = false;

        if (nCategoryCode.IsBetween(1, KeypadTools.INDEX_CATEGORY_CODE, true))
        {
            int nCategoryIndex = nCategoryCode - 1;
            if (KeypadData.CategoryData == null)
            {
                KeypadData.CategoryData = new SerializableCategoryData[(int)KeypadTools.CATEGORY_MAX_COUNT];
            }
            KeypadData.CategoryData[nCategoryIndex] = new SerializableCategoryData
            {
                Keypad = KeypadData,
                Code = (uint)nCategoryCode,
                Name = strCategoryName,
                DepartmentNo =  AlteVik.AppInformation.UseDefaultDeptOnly ? KeypadTools.DEFAULT_DEPT_NO : nCategoryCode,
                ImageName = strImageName
            };
            blReturn = true;
        }
        return blReturn;
    }
    /// <summary>
    /// Returns true only when it creates a new page; an existing page is left untouched. The call
    /// fails when the category is missing, so InitCategoryData must come first. The category's page
    /// array is created with nPageMaxCode slots, and that value is also the upper page code, which
    /// is why callers pass GetPageMaxCode(Type).
    /// </summary>
    public bool InitPageData(int nCategoryCode, int nPageCode, string strName, int nPageMaxCode)
    {
        bool blReturn = false;
        
        if (nCategoryCode.IsBetween(KeypadTools.CATEGORY_MIN_CODE, KeypadTools.INDEX_CATEGORY_CODE, true) &&
            nPageCode.IsBetween(KeypadTools.PAGE_MIN_VALUE, nPageMaxCode, true))
        {
            int nCategoryIndex = nCategoryCode - 1;

            if (GetCategory(nCategoryIndex) != null)
            {
                if (KeypadData.CategoryData[nCategoryIndex].PageData == null)
                {
                    switch (KeypadData.Type)
                    {
                        case (int)ScaleType.CL7200_Self_Alphabet_8x4:
                            {
                                KeypadData.CategoryData[nCategoryIndex].PageData = new SerializeablePageData[nPageMaxCode];
                            }
                            break;
                        default:
                            {
                                KeypadData.CategoryData[nCategoryIndex].PageData = new SerializeablePageData[nPageMaxCode];
                            }
                            break;
                    }
                }

                int nPageIndex = nPageCode - 1;
                if (GetPage(nCategoryIndex, nPageIndex) == null)
                {
                    KeypadData.CategoryData[nCategoryIndex].PageData[nPageIndex] = new SerializeablePageData
                    {
                        Category = KeypadData.CategoryData[nCategoryIndex],
                        Code = (uint)nPageCode,
                        Name = strName
                    };

                    // Each new page gets PLUCountPerPage blank keys numbered 1 upward, so a key's
                    // No here is its slot index + 1.
                    KeypadData.CategoryData[nCategoryIndex].PageData[nPageIndex].KeyData = KeypadTools.CreateJaggedArray<SerializableKeyData[]>(PLUCountPerPage);
                    for (int i = 0; i < KeypadData.CategoryData[nCategoryIndex].PageData[nPageIndex].KeyData.Length; i++)
                    {
                        KeypadData.CategoryData[nCategoryIndex].PageData[nPageIndex].KeyData[i] = new SerializableKeyData((byte)(i + 1), KeypadData.CategoryData[nCategoryIndex].PageData[nPageIndex])
                        {
                            KeyType = (byte)KeyType.None,
                            KeyValue = 0,
                            FontSize = (byte)KeypadTools.DEFAULT_FONT_SIZE,
                            KeySize = (byte)MergyFigure.NxN,
                            FontColor = (byte)KeyFontColor.Black,
                            BackGroundColor = (byte)KeyBackColor.White,
                            SpeedKeyName = string.Empty,
                            LabelData = null
                        };
                    }
                    blReturn = true;
                }
            }
        }
        return blReturn;
    }
    /// <summary>
    /// Negative indexes are ignored. Indexes here are 0-based, hence the + 1 when the code-based
    /// Init methods are called.
    /// </summary>
    public void InitKeyData(int nCategoryIndex, int nPageIndex, int nXYIndex)
    {
        if (nCategoryIndex >= 0 && nPageIndex >= 0 && nXYIndex >= 0)
        {
            // The category and page are created on demand so the key slot below can exist.
            if (GetPage(nCategoryIndex, nPageIndex) == null)
            {
                if (GetCategory(nCategoryIndex) == null) InitCategoryData(nCategoryIndex + 1, "", "");
                InitPageData(nCategoryIndex + 1, nPageIndex + 1, "", GetPageMaxCode(Type));
            }

            if (GetKey(nCategoryIndex, nPageIndex, nXYIndex) == null)
            {
                // A key created here gets No equal to its 0-based slot, while InitPageData,
                // InsertKeyData and DeleteKeyData number from slot + 1. Only KeySize is set.
                KeypadData.CategoryData[nCategoryIndex].PageData[nPageIndex].KeyData[nXYIndex] = new SerializableKeyData((byte)nXYIndex, KeypadData.CategoryData[nCategoryIndex].PageData[nPageIndex])
                {
                    KeySize = (byte)MergyFigure.NxN
                };
            }
        }
    }
    /// <summary>
    /// A null or empty list changes nothing and clears no flags. Otherwise every existing category
    /// from CATEGORY_MIN_CODE to CATEGORY_MAX_CODE is first marked unused, then the listed ones are
    /// marked used; listed codes with no category are skipped.
    /// </summary>
    public void SetCategoryUse(List<int> lstCheckedCategoryCode)
    {
        if (lstCheckedCategoryCode != null && lstCheckedCategoryCode.Count > 0)
        {
            SerializableCategoryData category;
            for (int i = KeypadTools.CATEGORY_MIN_CODE; i <= KeypadTools.CATEGORY_MAX_CODE; i++)
            {
                category = GetCategory(i - 1);
                if (category != null)
                {
                    category.Use = false;
                }
            }
            foreach (int nCode in lstCheckedCategoryCode)
            {
                category = GetCategory(nCode - 1);
                if (category != null)
                {
                    category.Use = true;
                }
            }
        }
    }
    /// <summary>
    /// Uses the same row, column and speed-key page conversion as SetKeyData, so both address the
    /// same slot.
    /// </summary>
    public IKeyData GetKeyData(int nCategory, int nPage, int nY, int nX)
    {
        int nXYIndex = nY > 0 ? Width * nY + nX : nY + nX;

        switch (Type)
        {
            case ScaleType.CL7200_Self_Alphabet_8x4:
                {
                    nXYIndex = (frmKeyPad.m_CurrSpeedKeyIndex == 0 ? nXYIndex : nXYIndex + frmKeyPad.m_CurrSpeedKeyIndex * KeypadTools.ALPHABET_KEYCOUNT_PER_PAGE);                 
                }
                break;
            default:
                break;
        }

        return GetKeyData(nCategory, nPage, nXYIndex);
    }
    /// <summary>
    /// Never returns null: an empty slot yields a blank key with item None, value 0, NxN size,
    /// default font size and Black on White.
    /// </summary>
    public IKeyData GetKeyData(int nCategoryIndex, int n1DIndex, int nXY)
    {
        IKeyData result = null;

        SerializableKeyData keyData = GetKey(nCategoryIndex, n1DIndex, nXY);
        if (keyData == null)
        {
            switch (Type)
            {
                case ScaleType.CL7200_Self_Alphabet_8x4:
                    result = new KeyDataMainCL7kSelf(new KeyDataSub(null, KeyItem.None, 0), null, null,
                            KeypadTools.dicMergyFigure[MergyFigure.NxN], (byte)KeypadTools.DEFAULT_FONT_SIZE, (byte)KeyFontColor.Black, (byte)KeyBackColor.White, (ushort)0);
                    break;
                default:
                    result = new KeyDataMainCL7k(new KeyDataSub(null, KeyItem.None, 0), null, null,
                        KeypadTools.dicMergyFigure[MergyFigure.NxN], (byte)KeypadTools.DEFAULT_FONT_SIZE, (byte)KeyFontColor.Black, (byte)KeyBackColor.White, string.Empty);
                    break;
            }                
            
        }
        else
        {
            // For the alphabet type only the label, item kind, value and ProductNo come from the
            // stored key; size, font size and colours are forced to their defaults. Other types
            // rebuild every field from the stored bytes and pass SpeedKeyName in as the label
            // text.
            switch (Type)
            {
                case ScaleType.CL7200_Self_Alphabet_8x4:
                    var _newSub = new KeyDataSub(keyData.LabelData, KeypadTools.GetItemType(keyData.KeyValue, keyData.KeyType), keyData.KeyValue);
                    var _merge = KeypadTools.dicMergyFigure[MergyFigure.NxN];
                    result = new KeyDataMainCL7kSelf(_newSub,
                            null,
                            null,
                            _merge,
                            (byte)KeypadTools.DEFAULT_FONT_SIZE, 
                            (byte)KeyFontColor.Black, (byte)KeyBackColor.White,
                            keyData.ProductNo);
                    break;
                default:
                    // The stored KeySize byte is cast back to MergyFigure to look up its Size, and
                    // a stored font size of 0 becomes DEFAULT_FONT_SIZE in the constructor.
                    result = new KeyDataMainCL7k(new KeyDataSub(keyData.LabelData, KeypadTools.GetItemType(keyData.KeyValue, keyData.KeyType), keyData.KeyValue),
                            null,
                            null,
                            KeypadTools.dicMergyFigure[(MergyFigure)keyData.KeySize],
                            keyData.FontSize, keyData.FontColor, keyData.BackGroundColor,keyData.SpeedKeyName);
                    break;
            }
        }

        return result;
    }
    
    /// <summary>
    /// Codes come in array order, skipping empty slots and Code 0; while each category sits at
    /// index Code - 1, that order is ascending.
    /// </summary>
    public List<int> GetCategoryCodeList()
    {
        List<int> list = new List<int>();

        if (KeypadData.CategoryData != null)
        {
            foreach (SerializableCategoryData category in KeypadData.CategoryData)
            {
                if (category != null && category.Code != 0) list.Add((int)category.Code);
            }
        }

        return list;
    }
    /// <summary>
    /// Code of the nSeq-th existing category (0-based, in code order), -1 when there is none.
    /// </summary>
    public int GetNextCategoryCode(int nSeq)
    {
        List<int> list = GetCategoryCodeList();
        // Example: with categories 1, 3 and 4, nSeq 1 gives 3 and nSeq 3 gives -1.
        return nSeq.IsBetween(0, list.Count - 1, true) ? list[nSeq] : -1;
    }
    /// <summary>
    /// Category and page index of the nSeq-th existing page, walking the pages of every category
    /// in code order; false when there is none.
    /// </summary>
    public bool GetNextCategoryAndPage(int nSeq, out int nCategoryIndex, out int nPageIndex)
    {
        // Example: category 1 has pages 1 and 2 and category 3 has page 1; nSeq 2 returns category
        // index 2 and page index 0. Both outputs stay -1 when the result is false.
        nCategoryIndex = -1;
        nPageIndex = -1;

        int nCount = 0;
        foreach (int nCategoryCode in GetCategoryCodeList())
        {
            foreach (int nPageCode in GetPageCodeList(nCategoryCode - 1))
            {
                if (nCount == nSeq)
                {
                    nCategoryIndex = nCategoryCode - 1;
                    nPageIndex = nPageCode - 1;
                    return true;
                }
                nCount++;
            }
        }
        return false;
    }
    /// <summary>
    /// Takes a 0-based index. It returns an empty list for an index outside the category array or a
    /// category without a page array, and otherwise lists page codes in slot order, skipping empty
    /// slots and Code 0.
    /// </summary>
    public List<int> GetPageCodeList(int nCategoryIndex)
    {
        List<int> list = new List<int>();

        if (nCategoryIndex.IsBetween(0, KeypadData.CategoryData.Length - 1, true) &&
            KeypadData.CategoryData[nCategoryIndex].PageData != null)
        {
            foreach (var page in KeypadData.CategoryData[nCategoryIndex].PageData)
            {
                if (page != null && page.Code != 0)
                {
                    list.Add((int)page.Code);
                }
            }
        }
        return list;
    }
    public void InsertKeyData(int nCategory, int nPage, int nY, int nX, bool blInsertOnTheLeft)
    {
        // Flattens across pages: with PLUCountPerPage 32, Width 8, nPage 1, nY 2 and nX 3 the
        // index is 32 + 16 + 3 = 51. Unlike SetKeyData, row 0 needs no special case here.
        InsertKeyData(nCategory, this.PLUCountPerPage * nPage + this.Width * nY + nX, blInsertOnTheLeft);
    }
    public void InsertKeyData(int nCategoryIndex, int n1DIndex, bool blInsertOnTheLeft)
    {
        // The keys of the page from the insert point move one slot on; the last key drops off.
        int nPageIndex = n1DIndex / PLUCountPerPage;
        // Continuing the example, 51 gives page 1 and slot 19, or slot 20 when inserting on the
        // right. Inserting to the right of the last slot makes nIndex equal to the length, so the
        // page is left unchanged.
        int nIndex = n1DIndex % PLUCountPerPage + (blInsertOnTheLeft ? 0 : 1);
        SerializeablePageData page = GetPage(nCategoryIndex, nPageIndex);
        if (page == null || page.KeyData == null || nIndex >= page.KeyData.Length)
            return;
        for (int i = page.KeyData.Length - 1; i > nIndex; i--)
            page.KeyData[i] = page.KeyData[i - 1];
        // The inserted key is blank, with NxN size, the default font size and an empty name.
        page.KeyData[nIndex] = new SerializableKeyData((byte)(nIndex + 1), page) { KeySize = (byte)MergyFigure.NxN, FontSize = (byte)KeypadTools.DEFAULT_FONT_SIZE, SpeedKeyName = string.Empty };
        // Key objects were moved by reference, so every No is rewritten to slot + 1 to match its
        // new position.
        for (int i = 0; i < page.KeyData.Length; i++)
            if (page.KeyData[i] != null) page.KeyData[i].No = (byte)(i + 1);
    }
    public void DeleteKeyData(int nCategory, int nPage, int nY, int nX)
    {
        // Uses the same page, row and column flattening as InsertKeyData.
        DeleteKeyData(nCategory, this.PLUCountPerPage * nPage + this.Width * nY + nX);
    }
    public void DeleteKeyData(int nCategoryIndex, int n1DIndex)
    {
        // The keys after the deleted one move one slot back; the page ends with an empty key.
        int nPageIndex = n1DIndex / PLUCountPerPage;
        int nIndex = n1DIndex % PLUCountPerPage;
        SerializeablePageData page = GetPage(nCategoryIndex, nPageIndex);
        if (page == null || page.KeyData == null || nIndex >= page.KeyData.Length)
            return;
        for (int i = nIndex; i < page.KeyData.Length - 1; i++)
            page.KeyData[i] = page.KeyData[i + 1];
        // The freed last slot gets a blank key numbered with the page length, which is that slot +
        // 1.
        page.KeyData[page.KeyData.Length - 1] = new SerializableKeyData((byte)page.KeyData.Length, page) { KeySize = (byte)MergyFigure.NxN, FontSize = (byte)KeypadTools.DEFAULT_FONT_SIZE, SpeedKeyName = string.Empty };
        for (int i = 0; i < page.KeyData.Length; i++)
            if (page.KeyData[i] != null) page.KeyData[i].No = (byte)(i + 1);
    }
    /// <summary>
    /// Takes 1-based codes and refuses when the category has fewer than two pages, so this method
    /// never removes a category's last page. It only clears the slot, and it returns true even if
    /// that slot was already empty.
    /// </summary>
    public bool DeletePageData(int nCategoryCode, int nPageCode)
    {
        bool result = false;

        var nCategoryIndex = nCategoryCode - 1;
        var nPageIndex = nPageCode - 1;
        var pages = GetPageCodeList(nCategoryIndex);

        if (nCategoryIndex.IsBetween(0, KeypadData.CategoryData.Length - 1, true) &&
            nPageIndex.IsBetween(0, KeypadData.CategoryData[nCategoryIndex].PageData.Length - 1, true) &&
            pages.Count > 1)
        {
            KeypadData.CategoryData[nCategoryIndex].PageData[nPageIndex] = null;
            result = true;
        }
        return result;
    }
    /// <summary>
    /// Refuses while only one category exists. Like DeletePageData, it clears the slot and returns
    /// true whether or not a category was there.
    /// </summary>
    public bool DeleteCategoryData(int nCategoryCode)
    {
        bool result = false;
        var nCategoryIndex = nCategoryCode - 1;

        if (nCategoryIndex.IsBetween(0, KeypadData.CategoryData.Length - 1, true) && GetCategoryCodeList().Count > 1)
        {
            KeypadData.CategoryData[nCategoryIndex] = null;
            result = true;
        }
        return result;
    }

    /// <summary>
    /// Codes are turned into indexes in place. The category object replaces whatever sits at the
    /// destination, and its Code is rewritten to destination index + 1 so that index = Code - 1
    /// still holds; the source slot is cleared only when it differs. Example: moving code 2 to code
    /// 5 leaves the category at index 4 with Code 5.
    /// </summary>
    public bool MoveCategoryData(int nSrcCategoryCode, int nDestinationCategoryCode)
    {
        bool result = false;
        nSrcCategoryCode--;
        nDestinationCategoryCode--;

        if (nSrcCategoryCode >= 0 && nDestinationCategoryCode >= 0 &&
            nSrcCategoryCode < KeypadData.CategoryData.Length &&
            nDestinationCategoryCode < KeypadData.CategoryData.Length)
        {
            KeypadData.CategoryData[nDestinationCategoryCode] = KeypadData.CategoryData[nSrcCategoryCode];
            KeypadData.CategoryData[nDestinationCategoryCode].Code = (uint)nDestinationCategoryCode + 1;

            if (nSrcCategoryCode != nDestinationCategoryCode)
            {
                KeypadData.CategoryData[nSrcCategoryCode] = null;
            }
            result = true;
        }
        return result;
    }

    /// <summary>
    /// Takes 1-based codes for the category and both pages, and returns false when either page
    /// index falls outside that category's page array.
    /// </summary>
    public bool MovePageData(int CategoryCode, int nSrcPageCode, int nDestinationPageCode)
    {
        bool result = false;
        var nCategoryIndex = CategoryCode - 1;
        var nSrcPageIndex = nSrcPageCode - 1;
        var nDestinationPageIndex = nDestinationPageCode - 1;

        if (nSrcPageIndex >= 0 && nDestinationPageIndex >= 0 &&
            nSrcPageIndex < KeypadData.CategoryData[nCategoryIndex].PageData.Length &&
            nDestinationPageIndex < KeypadData.CategoryData[nCategoryIndex].PageData.Length)
        {
            // The page keeps its old Code after the move, unlike MoveCategoryData, and any page at
            // the destination is overwritten. Moving to itself leaves it in place.
            KeypadData.CategoryData[nCategoryIndex].PageData[nDestinationPageIndex] = KeypadData.CategoryData[nCategoryIndex].PageData[nSrcPageIndex];
            if (nSrcPageIndex != nDestinationPageIndex)
            {
                KeypadData.CategoryData[nCategoryIndex].PageData[nSrcPageIndex] = null;
            }
            result = true;
        }
        return result;
    }
    
    /// <summary>
    /// Returns null for a negative index; otherwise it returns the slot's content, which is null
    /// for an empty slot.
    /// </summary>
    public SerializableCategoryData GetCategory(int nCategoryIndex)
    {
        SerializableCategoryData category = null;

        if (nCategoryIndex >= 0)
        {
            if (KeypadData.CategoryData[nCategoryIndex] != null)
            {
                category = KeypadData.CategoryData[nCategoryIndex];
            }
        }
        return category;
    }
    /// <summary>
    /// Counts category slots, not existing categories; returns -1 when the array is absent.
    /// </summary>
    public int GetMaxCategory()
    {
        return (KeypadData.CategoryData != null ? KeypadData.CategoryData.Length : -1);
    }
    /// <summary>
    /// Returns null when the category, its page array or the page slot is missing.
    /// </summary>
    public SerializeablePageData GetPage(int nCategoryIndex, int nPageIndex)
    {
        SerializeablePageData result = null;
        SerializableCategoryData category = GetCategory(nCategoryIndex);

        if (category != null)
        {
            if (category.PageData != null && category.PageData[nPageIndex] != null)
            {
                result = category.PageData[nPageIndex];
            }
        }
        return result;
    }

    /// <summary>
    /// Counts page slots of the category; returns -1 when the category or its page array is
    /// missing.
    /// </summary>
    public int GetMaxPage(int nCategoryIndex)
    {
        int result = -1;
        SerializableCategoryData category = GetCategory(nCategoryIndex);
        if (category != null && category.PageData != null)
        {
            result = category.PageData.Length;
        }
        return result;
    }
    /// <summary>
    /// Returns null for a missing page, an index at or past the key array length, or an empty slot.
    /// </summary>
    public SerializableKeyData GetKey(int nCategoryIndex, int nPageIndex, int nXYIndex)
    {
        SerializableKeyData key = null;
        SerializeablePageData page = GetPage(nCategoryIndex, nPageIndex);

        if (page != null)
        {
            if (page.KeyData != null && page.KeyData.Length > nXYIndex && page.KeyData[nXYIndex] != null)
            {
                key = page.KeyData[nXYIndex];
            }
        }
        return key;
    }
    /// <summary>
    /// Counts key slots of the page; returns -1 when the page or its key array is missing.
    /// </summary>
    public int GetMaxKey(int nCategoryIndex, int nPageIndex)
    {
        int nResult = -1;
        SerializeablePageData page = GetPage(nCategoryIndex, nPageIndex);
        if (page != null && page.KeyData != null)
        {
            nResult = page.KeyData.Length;
        }
        return nResult;
    }
    /// <summary>
    /// Gives both the highest valid page code and the size of new page arrays. The alphabet type
    /// allows ALPHABET_PAGE_MAX_CODE pages when IsUseSubCategory is set and a single page
    /// otherwise; every other type allows PAGE_MAX_VALUE. The flag is read at call time.
    /// </summary>
    public int GetPageMaxCode(ScaleType type)
    {
        int nResult = 0;

        if (type == ScaleType.CL7200_Self_Alphabet_8x4)
        {
            nResult = IsUseSubCategory ? KeypadTools.ALPHABET_PAGE_MAX_CODE : 1;
        }
        else
        {
            nResult = KeypadTools.PAGE_MAX_VALUE;
        }
        return nResult;
    }
}
/// <summary>
/// Editor-side form of one key: the normal part, an optional shift part, and the background colour
/// and image.
/// </summary>
public class KeyDataMain : IKeyData
{
    public Color BackColor { get; private set; }
    public Image BackImage { get; private set; }
    public KeyDataSub NormalKeyData { get; private set; }
    public KeyDataSub ShiftKeyData { get; private set; }

    /// <summary>
    /// ShiftKeyData stays null when the control has no shift key.
    /// </summary>
    public KeyDataMain(CtrlKeyMain keyMain)
    {
        NormalKeyData = new KeyDataSub(keyMain.NormalKey);
        ShiftKeyData = keyMain.ShiftKey != null ? new KeyDataSub(keyMain.ShiftKey) : null;
        
        BackColor = keyMain.BackColor;
        BackImage = keyMain.BackgroundImage;
    }
    /// <summary>
    /// The KeyDataSub objects passed in are stored as given, not copied.
    /// </summary>
    public KeyDataMain(KeyDataSub normal, KeyDataSub shift,
        Color backColor, Image backImage)
    {
        NormalKeyData = normal;
        if (shift != null)
        {
            ShiftKeyData = shift;
        }
        BackColor = backColor;
        BackImage = backImage;
    }
}
/// <summary>
/// Adds merge size and colour codes; the font size has no field of its own and is kept on the
/// normal part's label.
/// </summary>
public class KeyDataMainCL7k : KeyDataMain
{
    public Size MergeData { get; private set; }
    public byte KeyFontSize
    {
        get => (byte)NormalKeyData.LabelData.FontSize;
    }
    public byte KeySize
    {
        // Reverse lookup of MergeData in dicMergyFigure, with NxN passed as the fallback code.
        get => (byte)KeypadTools.dicMergyFigure.FindKeyByValue<MergyFigure, Size>(MergeData, MergyFigure.NxN);
    }
    public byte KeyFontColorCode { get; private set; }
    public byte KeyBackColorCode { get; private set; }    

    public KeyDataMainCL7k(CtrlKeyMain keyMain)
        : base(keyMain)
    {
        // The control's font size is written into the label that the base constructor just built
        // from the control.
        MergeData = keyMain.MergeData;
        NormalKeyData.LabelData.FontSize = keyMain.NormalKey.FontSize;
        KeyFontColorCode = (byte)KeypadTools.dicKeyFontColorToColor.FindKeyByValue<KeyFontColor, Color>(keyMain.ForeColor, KeyFontColor.Black);
        KeyBackColorCode = (byte)KeypadTools.dicKeyBackColorToColor.FindKeyByValue<KeyBackColor, Color>(keyMain.BackgroundColor, KeyBackColor.White);
    }
    /// <summary>
    /// The base BackColor here is always the White colour, and the requested colour is kept only as
    /// KeyBackColorCode. A font size of 0 becomes DEFAULT_FONT_SIZE, and colour codes missing from
    /// the dictionaries fall back to Black and White. The font size is written into the label
    /// object held by normal.
    /// </summary>
    public KeyDataMainCL7k(KeyDataSub normal, KeyDataSub shift,
        Image image, Size mergeData,
        byte nKeyFontSize,
        byte nKeyFontColor, byte nKeyBackColor)
        : base(normal, shift, KeypadTools.dicKeyBackColorToColor[KeyBackColor.White], image)
    {
        MergeData = mergeData;
        NormalKeyData.LabelData.FontSize = nKeyFontSize == 0 ? KeypadTools.DEFAULT_FONT_SIZE : nKeyFontSize;
        KeyFontColorCode = KeypadTools.dicKeyFontColorToColor.ContainsKey((KeyFontColor)nKeyFontColor) ? nKeyFontColor : (byte)KeyFontColor.Black;
        KeyBackColorCode = KeypadTools.dicKeyBackColorToColor.ContainsKey((KeyBackColor)nKeyBackColor) ? nKeyBackColor : (byte)KeyBackColor.White;
    }
    /// <summary>
    /// Works like the previous overload and also sets the label text to strKeyName, which
    /// GetKeyData fills from the stored SpeedKeyName.
    /// </summary>
    public KeyDataMainCL7k(KeyDataSub normal, KeyDataSub shift,
        Image image, Size mergeData,
        byte nKeyFontSize,
        byte nKeyFontColor, byte nKeyBackColor, string strKeyName)
        : base(normal, shift, KeypadTools.dicKeyBackColorToColor[KeyBackColor.White], image)
    {
        MergeData = mergeData;
        NormalKeyData.LabelData.FontSize = nKeyFontSize == 0 ? KeypadTools.DEFAULT_FONT_SIZE : nKeyFontSize;
        KeyFontColorCode = KeypadTools.dicKeyFontColorToColor.ContainsKey((KeyFontColor)nKeyFontColor) ? nKeyFontColor : (byte)KeyFontColor.Black;
        KeyBackColorCode = KeypadTools.dicKeyBackColorToColor.ContainsKey((KeyBackColor)nKeyBackColor) ? nKeyBackColor : (byte)KeyBackColor.White;
        NormalKeyData.LabelData.Text = strKeyName;
    }
}
/// <summary>
/// Alphabet self-service form that adds a product number. Its byte-based constructor chains to the
/// overload that leaves the label text unchanged.
/// </summary>
public class KeyDataMainCL7kSelf : KeyDataMainCL7k
{
    public ushort ProductNo { get; private set; }

    public KeyDataMainCL7kSelf(CtrlKeyMain keyMain)
       : base(keyMain)
    {
        ProductNo = keyMain.ProductNo;
    }
    public KeyDataMainCL7kSelf(KeyDataSub normal, KeyDataSub shift,
      Image image, Size mergeData,
      byte nKeyFontSize,
      byte nKeyFontColor, byte nKeyBackColor, ushort nProductNo)
          : base(normal, shift, image, mergeData, nKeyFontSize, nKeyFontColor, nKeyBackColor)
    {
        ProductNo = nProductNo;
    }
}
/// <summary>
/// One key part: its label, item kind and value, plus a clerk number on some paths.
/// </summary>
public class KeyDataSub
{
    public SerializeableLabelData LabelData { get; private set; }
    public KeyItem KeyItemType { get; private set; }
    public int KeyItemValue { get; private set; }
    public string KeyItemNameValue { get; private set; }
    public string KeyItemImgName { get; private set; }
    public int ClerkNo { get; private set; }


    /// <summary>
    /// Passes on the control part's clerk number, so this path leaves KeyItemNameValue unset.
    /// </summary>
    public KeyDataSub(CtrlKeyMain.CtrlKeySub keySub)
    {
        InitKeyDataSub(KeypadTools.GetSerializedLabel(keySub.Label), keySub.Item, keySub.Value, keySub.ClerkNo);
    }
    public KeyDataSub(SerializeableLabelData objLabel, KeyItem item, int nValue, int nClerkNo)
    {
        InitKeyDataSub(objLabel, item, nValue, nClerkNo);
    }
    public KeyDataSub(SerializeableLabelData objLabel, KeyItem item, int nValue)
    {
        InitKeyDataSub(objLabel, item, nValue);
    }

    /// <summary>
    /// A null label is replaced by a serialized default label. KeyItemNameValue is copied from the
    /// label text only when a label was given, and ClerkNo stays 0.
    /// </summary>
    private void InitKeyDataSub(SerializeableLabelData objLabel, KeyItem item, int nValue)
    {
        LabelData = objLabel == null ? KeypadTools.GetSerializedLabel(KeypadTools.GetDefaultLabel()) : objLabel;
        KeyItemType = item;
        KeyItemValue = nValue;
        if (objLabel != null)
        {
            KeyItemNameValue = objLabel.Text;
        }
    }

    /// <summary>
    /// Unlike the three-argument overload, this one sets ClerkNo but never KeyItemNameValue.
    /// </summary>
    private void InitKeyDataSub(SerializeableLabelData objLabel, KeyItem item, int nValue, int nClerkNo)
    {
        LabelData = objLabel == null ? KeypadTools.GetSerializedLabel(KeypadTools.GetDefaultLabel()) : objLabel;
        KeyItemType = item;
        KeyItemValue = nValue;
        ClerkNo = nClerkNo;
    }
}
