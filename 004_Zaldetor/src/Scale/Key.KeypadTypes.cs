/*
 * Data shapes for scale key layouts: pages of PLU keys and function keys, categories made of
 * pages, the Key8000 record, and the CL7200 Key V2 send and receive helpers. The constructors
 * create the nested pages, key designs, image name entries and categories up front, so those slots
 * can be indexed without null checks. Key8000PLUCategory.arrKeypadItem is the exception.
 * KeyV2SendData is built either from a keypad and image lists, for download, or from a list of
 * category codes, for deletion. Its GetData returns one new IData part for each SendType step.
 * GetPLUImageNameToRecv turns a received keypad into a list of image name requests, one per
 * department and PLU pair.
 */
using System;
using System.Collections.Generic;

namespace Zaldetor.Scale
{
    public partial class Data
    {
        public partial class Structure
        {
            #region Key pages

            /// <summary>
            /// 키 한 개의 모양 (크기, 글자 크기, 글자/바탕 색 코드)
            /// </summary>
            public class KeyDesign
            {
                public int nKeySize;
                public int nFontSize;
                public int nFontColorCode;
                public int nBackColorCode;
            }

            /// <summary>
            /// PLU 키 페이지. Arrays hold KEY_SLOT_COUNT keys, ten more than a full page.
            /// </summary>
            public class KeyPLUPage
            {
                /// <summary>
                /// A page has ten slots more than Key.KEY_MAX_IN_PAGE. Every per-key array below
                /// uses this same length, so one index points to the same key in all of them.
                /// </summary>
                public const int KEY_SLOT_COUNT = Key.KEY_MAX_IN_PAGE + 10;

                public uint[] arrPlu = new uint[KEY_SLOT_COUNT];
                public string[] arrPluName = new string[KEY_SLOT_COUNT];
                public Plu_ImageName[] arrImgName = new Plu_ImageName[KEY_SLOT_COUNT];
                public ushort[] arrProductNo = new ushort[KEY_SLOT_COUNT];
                public KeyDesign[] arrDesign = new KeyDesign[KEY_SLOT_COUNT];

                /// <summary>
                /// Only the object arrays need filling. arrPlu and arrProductNo start at 0, and
                /// arrPluName entries stay null until they are assigned.
                /// </summary>
                public KeyPLUPage()
                {
                    for (int i = 0; i < KEY_SLOT_COUNT; i++)
                    {
                        arrImgName[i] = new Plu_ImageName();
                        arrDesign[i] = new KeyDesign();
                    }
                }
            }

            /// <summary>
            /// PLU 키 카테고리 (KEY_PAGE_COUNT 페이지)
            /// </summary>
            public class KeyPLUCategory
            {
                public bool blUseCategory = false;
                /// <summary>
                /// Holds one page per Key.KEY_PAGE_COUNT. The constructor creates every page, so
                /// arrPLUPage[i] is never null after construction.
                /// </summary>
                public KeyPLUPage[] arrPLUPage = new KeyPLUPage[Key.KEY_PAGE_COUNT];

                public KeyPLUCategory()
                {
                    for (int i = 0; i < arrPLUPage.Length; i++)
                        arrPLUPage[i] = new KeyPLUPage();
                }
            }

            /// <summary>
            /// 기능 키 페이지
            /// </summary>
            public class KeyFunctionPage
            {
                /// <summary>
                /// Has the same slot count as a PLU page, so function keys and PLU keys use the
                /// same index for the same position.
                /// </summary>
                public uint[] arrFunction = new uint[KeyPLUPage.KEY_SLOT_COUNT];
            }

            /// <summary>
            /// 8000 키패드 항목: 한 페이지의 키 (Key 의 KeyPLUPage 와 같은 칸, 008 Key 코덱이 읽고 쓴다)
            /// </summary>
            public class Key8000KeypadItem : KeyPLUPage
            {
            }

            /// <summary>
            /// 8000 키패드 카테고리
            /// </summary>
            public class Key8000PLUCategory
            {
                public bool blUseCategory = false;
                /// <summary>
                /// Unlike KeyPLUCategory, nothing allocates this array here. It stays null until it
                /// is assigned, so check it before indexing.
                /// </summary>
                public Key8000KeypadItem[] arrKeypadItem;
            }

            /// <summary>
            ///  KEY(8000) 구조체 <see cref="Data.Structure"/>: the shape of Key with 8000 categories.
            /// </summary>
            public class Key8000 : IData
            {
                /// <summary>
                /// Uses Key's code, so GetCode returns the same structure code for Key and Key8000.
                /// Only the runtime type tells the two apart.
                /// </summary>
                public const int Code = Key.Code;
                public const string Name = "KEY";

                private int m_nSubDataType = 0;

                public bool m_blSendFunction = false;
                public bool m_blSendPlu = false;
                public bool m_blSendClerk = false;
                public bool m_blSendDesign = false;
                public bool m_blSendProduct = false;

                public int nCommState = 0;
                public uint nNo = 0;
                public string strName;
                public int nSelfMetrixType = 0;

                /// <summary>
                /// Fixed at 32 clerk entries, each starting at 0.
                /// </summary>
                public uint[] arrClerk = new uint[32];
                public Key8000PLUCategory[] arrPLUCategory = new Key8000PLUCategory[Key.KEY_CATEGORY_COUNT];
                public KeyFunctionPage[] arrFunctionPage = new KeyFunctionPage[Key.KEY_PAGE_COUNT];

                public int GetCode()
                {
                    return Code;
                }
                public string GetName()
                {
                    return Name;
                }
                public string GetVersion()
                {
                    return "1.0";
                }

                /// <summary>
                /// Returns the value last passed to SetSubData, or 0 if SetSubData was never
                /// called.
                /// </summary>
                public int GetSubData()
                {
                    return m_nSubDataType;
                }
                public void SetSubData(int nSubData)
                {
                    m_nSubDataType = nSubData;
                }

                /// <summary>
                /// Creates every function page and every category. Each category's arrKeypadItem is
                /// still left null.
                /// </summary>
                public Key8000()
                {
                    for (int i = 0; i < arrFunctionPage.Length; ++i)
                        arrFunctionPage[i] = new KeyFunctionPage();

                    for (int i = 0; i < arrPLUCategory.Length; ++i)
                        arrPLUCategory[i] = new Key8000PLUCategory();
                }
            }

            #endregion

            #region KeyV2SendData

            /// <summary>
            /// Key V2 (CL7200) 전송 데이터: hands out one part per step. The download steps are the
            /// SendType values before Delete, in order; Delete and AllDelete stay last.
            /// </summary>
            public class KeyV2SendData
            {
                /// <summary>
                /// The members count up from 0 in the order written: IMAGE_FILE_DATA is 0, KEY_DATA
                /// is 4, Delete is 5 and AllDelete is 6. A download can step from 0 to KEY_DATA by
                /// adding one. Adding a member before Delete changes the step order and renumbers
                /// Delete and AllDelete.
                /// </summary>
                public enum SendType
                {
                    IMAGE_FILE_DATA = 0,
                    IMAGE_NAME_DATA,
                    CATEGORY_NAME,
                    PAGE_NAME,
                    KEY_DATA,
                    Delete,
                    AllDelete,
                }

                private KeyPadDataV2 m_keyData;
                private List<Plu_image> m_lstImage;
                private List<Plu_ImageName> m_lstImageName;
                private List<int> m_lstCategoryCode;

                /// <summary>
                /// 키패드 전송 (이미지 파일, 이미지 이름, 카테고리, 페이지, 키)
                /// </summary>
                public KeyV2SendData(SerializeableKeyPad.SerializableKeypadDataV2 keypadData, List<Plu_image> lstImage, List<Plu_ImageName> lstImageName, bool isUseSubCategory)
                {
                    // The keypad is wrapped in KeyPadDataV2 and its category codes are read from
                    // it. This lets the Delete step also run on an object built for download.
                    m_keyData = new KeyPadDataV2(keypadData);
                    m_keyData.IsUseSubCategory = isUseSubCategory;
                    // A null list becomes an empty one, so the image file and image name steps
                    // never receive null.
                    m_lstImage = lstImage ?? new List<Plu_image>();
                    m_lstImageName = lstImageName ?? new List<Plu_ImageName>();
                    m_lstCategoryCode = m_keyData.GetCategoryCodeList();
                }

                /// <summary>
                /// 카테고리 삭제
                /// </summary>
                public KeyV2SendData(List<int> lstCategoryCode)
                {
                    // m_keyData stays null here. For such an object, CATEGORY_NAME, PAGE_NAME and
                    // KEY_DATA return null, and the two image steps return empty parts.
                    m_lstImage = new List<Plu_image>();
                    m_lstImageName = new List<Plu_ImageName>();
                    m_lstCategoryCode = lstCategoryCode ?? new List<int>();
                }

                /// <summary>
                /// The part of the given step; the keypad parts are null when no keypad was given.
                /// </summary>
                public IData GetData(SendType type)
                {
                    // Each call builds a new part. A value not listed in the switch leaves obj
                    // null, and null is returned.
                    IData obj = null;

                    switch (type)
                    {
                        case SendType.IMAGE_FILE_DATA:
                            KeyV2ImageFileData imageFile = new KeyV2ImageFileData();
                            // AddRange copies the references into the part's own list. Adding to
                            // or removing from m_lstImage later does not change a part already
                            // returned, but the Plu_image objects themselves are shared.
                            imageFile.ImageFileList.AddRange(m_lstImage);
                            obj = imageFile;
                            break;

                        case SendType.IMAGE_NAME_DATA:
                            obj = new KeyV2ImageNameData(m_lstImageName);
                            break;

                        case SendType.CATEGORY_NAME:
                            if (m_keyData != null) obj = new KeyV2CategoryName(m_keyData);
                            break;

                        case SendType.PAGE_NAME:
                            if (m_keyData != null) obj = new KeyV2PageName(m_keyData);
                            break;

                        case SendType.KEY_DATA:
                            if (m_keyData != null) obj = new KeyV2KeyData(m_keyData);
                            break;

                        case SendType.Delete:
                            obj = new KeyV2DeleteCategory(m_lstCategoryCode);
                            break;

                        case SendType.AllDelete:
                            obj = new KeyV2DeleteAllCategory();
                            break;
                    }

                    return obj;
                }
            }

            #endregion

            #region KeyV2RecvData

            public partial class KeyV2RecvData
            {
                /// <summary>
                /// Upload steps in order; Scales treats the steps before PLU as keypad steps.
                /// </summary>
                public enum ReceiveType
                {
                    /// <summary>
                    /// None is 0, so ReadCategory is 1, ReadKey is 3, PLU is 6 and
                    /// ObjectInformationData is 11. Adding a member moves the numbers of every
                    /// member after it.
                    /// </summary>
                    None = 0,
                    ReadCategory,
                    ReadPage,
                    ReadKey,
                    ReadPLU,
                    FTPGetFile,
                    PLU,
                    ContentsInformation,
                    FixedInformationDataComplete,
                    ImageFileName,
                    KeyInformationData,
                    ObjectInformationData,
                }

                /// <summary>
                /// One image name request per PLU key of the received keypad (department of the
                /// key's category, PLU number of the key), each PLU once.
                /// </summary>
                public List<Plu_ImageName> GetPLUImageNameToRecv(KeyPadDataV2 keypadData)
                {
                    List<Plu_ImageName> lstImageName = new List<Plu_ImageName>();
                    // The set key joins the department and the PLU as "department_PLU". For
                    // example, department 2 with PLU 15 gives "2_15". A second key with the same
                    // pair is skipped, while the same PLU under another department is still added.
                    HashSet<string> setAdded = new HashSet<string>();

                    int nCategoryCount = keypadData.GetMaxCategory();
                    for (int nCategory = 0; nCategory < nCategoryCount; nCategory++)
                    {
                        SerializeableKeyPad.SerializableCategoryData category = keypadData.GetCategory(nCategory);
                        // Missing categories, pages or key arrays are skipped instead of raising
                        // an error, so a partly filled keypad still gives the requests for the
                        // keys it has.
                        if (category == null || category.PageData == null)
                            continue;

                        for (int nPage = 0; nPage < category.PageData.Length; nPage++)
                        {
                            SerializeableKeyPad.SerializeablePageData page = category.PageData[nPage];
                            if (page == null || page.KeyData == null)
                                continue;

                            foreach (SerializeableKeyPad.SerializableKeyData key in page.KeyData)
                            {
                                // Only PLU-type keys with a positive KeyValue count. Empty keys
                                // and keys of other types produce no request.
                                if (key == null || key.KeyType != (byte)KeyPadDataV2.KeyType.PLU || key.KeyValue <= 0)
                                    continue;

                                Plu_ImageName item = new Plu_ImageName();
                                item.nDepart = (UInt16)category.DepartmentNo;
                                item.nPLU = (UInt32)key.KeyValue;
                                // Each request carries only the department and the PLU, with the
                                // picture file name left empty.
                                item.strPictureFile = string.Empty;

                                if (setAdded.Add(item.nDepart + "_" + item.nPLU))
                                    lstImageName.Add(item);
                            }
                        }
                    }

                    // The list keeps the order in which each pair was first met: category, then
                    // page, then key position.
                    return lstImageName;
                }
            }

            #endregion
        }
    }
}
