/*
 * Builds the keypad payloads sent to a scale. These are the Key8000 header for CL8000-family
 * keypads, the Key arrays of PLU numbers, function codes, clerks and CL7200 button designs, and
 * the lists of PLU-to-picture links and image files to download. MakeTransmissionKeyPad8000Data
 * and SetTransmissionKeyPadData fill structures whose category, page and function arrays must
 * already be sized. The three PLU image builders walk either the keypad's PLUNo table or the V2
 * category/page/key tree, resize each picture found on disk, and save it under a _Temp folder
 * beneath AppPath.AppDocumentPath through SaveImageFile and GetEncoder. Image entries, and in the
 * older builders the link entries too, are kept only when the scale network type is TCPIP, while
 * the V2 link list takes every PLU key that has a picture file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO;

using AlteVik;
using AlteVik.AppDefines;
using CommManager;
using static Zaldetor.Scale.Data.Structure;

using KeyPad;
using SerializeableKeyPad;
using ExcelManager;

using AppScale = AlteVik.AppScale;

namespace CL_Works_Pro
{
    /// <summary>
    /// Key Pad Class
    /// </summary>
    public partial class frmKeyPad : Form, IDataTransaction
    {
        #region Constants


        #endregion Constants

        #region Private Static Method

        /// <summary>
        /// 전송 패킷(8000타입) 생성
        /// </summary>
        /// <remarks>
        /// 2017-12-06 지속적으로 header, body 전송 시도 시 발생하는 에러코드에 대한 별도 조치가 없어
        /// 큰 Data body 생성 이후 다시 Header 쪽으로 끌고 와서 생성
        /// </remarks>
        /// <param name="transType"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        private static Zaldetor.Scale.Data.Structure.Key8000 MakeTransmissionKeyPad8000Data(TransType transType, IKeypadData data, bool blAllKeySet, int nKeySet,
            Zaldetor.Scale.Data.Structure.Plu_ImageName[] imgNames = null)
        {
            // Starts from a default-constructed Key8000; for a transType that is neither
            // LoadKeypadData nor TransKeyPadData, this default is returned unchanged.
            Zaldetor.Scale.Data.Structure.Key8000 rtnData = new Zaldetor.Scale.Data.Structure.Key8000();


            // Both values stay 0 unless LoadKeypadData sees a type value in the ranges tested
            // below; the TransKeyPadData branch therefore always sends sub data 0 and matrix type
            // 0.
            int nSubDataType = 0;                                   // 구분자(Sub data)
            int nMetrixType = 0;                                    // Matrix Keypad type(0:Default, 1:4x4, 2:3x3, 3:2x2)

            switch (transType)
            {
                case CommManager.TransType.LoadKeypadData:          // 키패드 데이터 불러오기

                    // The enum's numeric value decides the sub data: only values 28 to 47 and 66
                    // to 73 switch to sub data 4.
                    int nTypeValue = (int)data.Type;
                    if ((nTypeValue >= 28 && nTypeValue <= 47) || (nTypeValue >= 66 && nTypeValue <= 73))
                    {
                        nSubDataType = 4;
                        // The matrix type is the enum value minus 16, so a type value of 30 sends
                        // 14 and a type value of 70 sends 54.
                        nMetrixType = nTypeValue - 16;
                        // For these types every category and page item array is rebuilt before the
                        // key setter runs, so the keys are written into freshly constructed
                        // entries.
                        ReMakeRtnData8000(ref rtnData);
                    }

                    // 헤더.
                    rtnData.nNo = 1;

                    // 서브데이터
                    rtnData.SetSubData(nSubDataType);
                    rtnData.nSelfMetrixType = nMetrixType;

                    // Only the CL8000 scale types listed here get their key buttons filled; any
                    // other type is returned with just the header number, sub data and matrix type
                    // set.
                    switch (data.Type)
                    {
                        case ScaleType.CL8000_Standard_10in_fixed_5x6:      // 고정 5x6
                        case ScaleType.CL8000_Standard_10in_fixed_4x5:      // 고정 4x5
                        case ScaleType.CL8000_Standard_10in_fixed_3x3:      // 고정 3x3
                        case ScaleType.CL8000_Standard_10in_fixed_2x2:      // 고정 2x2

                        case ScaleType.CL8000_Standard_10in_full_8x6:       // 가변 8x6
                        case ScaleType.CL8000_Standard_10in_full_7x5:       // 가변 7x5
                        case ScaleType.CL8000_Standard_10in_full_6x4:       // 가변 6x4
                        case ScaleType.CL8000_Standard_10in_full_5x4:       // 가변 5x4
                        case ScaleType.CL8000_Standard_10in_full_4x3:       // 가변 4x3

                        case ScaleType.CL8000_Standard_15in_fixed_8x6:      // 고정 8x6
                        case ScaleType.CL8000_Standard_15in_fixed_7x5:      // 고정 7x5
                        case ScaleType.CL8000_Standard_15in_fixed_5x4:      // 고정 5x4
                        case ScaleType.CL8000_Standard_15in_fixed_4x3:      // 고정 4x3
                        case ScaleType.CL8000_Standard_15in_fixed_3x2:      // 고정 3x2

                        case ScaleType.CL8000_Standard_15in_full_11x7:      // 가변 11x7
                        case ScaleType.CL8000_Standard_15in_full_9x6:       // 가변 9x6
                        case ScaleType.CL8000_Standard_15in_full_7x4:       // 가변 7x4
                        case ScaleType.CL8000_Standard_15in_full_5x3:       // 가변 5x3
                        case ScaleType.CL8000_Standard_15in_full_4x2:       // 가변 4x2

                        case ScaleType.CL8000_Self_8x5:                     // 셀프 8x5
                        case ScaleType.CL8000_Self_7x4:                     // 셀프 7x4
                        case ScaleType.CL8000_Self_6x3:                     // 셀프 6x3
                        case ScaleType.CL8000_Self_5x3:                     // 셀프 5x3
                        case ScaleType.CL8000_Self_4x2:                     // 셀프 4x2
                        case ScaleType.CL8000_Self_3x2:                     // 셀프 3x2
                        case ScaleType.CL8000_Self_2x1:                     // 셀프 2x1
                        case ScaleType.CL8000_Self_1x1:                     // 셀프 1x1

                        case ScaleType.CL8000_15INCH_EXTENDED_TYPE_7x5:     // 15인치 EXTENDED 7x5
                        case ScaleType.CL8000_15INCH_EXTENDED_TYPE_6x4:     // 15인치 EXTENDED 6x4
                        case ScaleType.CL8000_15INCH_EXTENDED_TYPE_5x3:     // 15인치 EXTENDED 5x3
                        case ScaleType.CL8000_15INCH_EXTENDED_TYPE_4x2:     // 15인치 EXTENDED 4x2
                        case ScaleType.CL8000_10INCH_EXTENDED_TYPE_5x4:     // 10인치 EXTENDED 5x4
                        case ScaleType.CL8000_10INCH_EXTENDED_TYPE_4x4:     // 10인치 EXTENDED 4x4
                        case ScaleType.CL8000_10INCH_EXTENDED_TYPE_3x3:     // 10인치 EXTENDED 3x3
                        case ScaleType.CL8000_10INCH_EXTENDED_TYPE_3x2:     // 10인치 EXTENDED 3x2

                            // Fills the key buttons of rtnData for the chosen key set, passing
                            // imgNames for picture links; rtnData goes by ref, so the arrays
                            // allocated above are the ones written.
                            SetTransmissionKeyPadData8000(data, ref rtnData, imgNames, nKeySet);     // 키버튼 셋팅
                            break;
                    }
                    break;

                case CommManager.TransType.TransKeyPadData:         // 키패드 데이터 전송
                                                                    // 헤더.
                    rtnData.nNo = 1;

                    // Sending all key sets switches on the four fixed category slots 0 to 3;
                    // otherwise only slot nKeySet is switched on, and an index outside
                    // arrPLUCategory throws.
                    if (blAllKeySet == true) // 9, 4개 카테고리 모두 셋팅 시
                    {
                        rtnData.arrPLUCategory[0].blUseCategory = true;
                        rtnData.arrPLUCategory[1].blUseCategory = true;
                        rtnData.arrPLUCategory[2].blUseCategory = true;
                        rtnData.arrPLUCategory[3].blUseCategory = true;
                    }
                    else // 키셋 1개
                    {
                        rtnData.arrPLUCategory[nKeySet].blUseCategory = true;
                    }

                    // 서브데이터
                    rtnData.SetSubData(nSubDataType);
                    rtnData.nSelfMetrixType = nMetrixType;
                    break;
            }

            return rtnData;
        }

        /// <summary>
        /// PLU 표에서 단품번호의 부서번호 (PLU 표에 없으면 nDefaultDeptNo)
        /// </summary>
        private static int GetDeptNoOfPLU(System.Data.DataTable tblPLU, uint nPLUNo, int nDefaultDeptNo)
        {
            // A null table gives an empty match list, so the default department is used. Otherwise
            // the filter for PLU 123 reads "PluNo = 123".
            System.Data.DataRow[] drs = tblPLU == null ? new System.Data.DataRow[0] : tblPLU.Select(string.Format("{0} = {1}", "PluNo", nPLUNo));
            // Only the first matching row is read. Its DeptNo is converted with ToType, with the
            // default department passed as the fallback argument.
            return drs.Length > 0 ? drs[0]["DeptNo"].ToType(nDefaultDeptNo) : nDefaultDeptNo;
        }

        /// <summary>
        /// 사용하는 카테고리 플래그 설정
        /// </summary>
        /// <param name="iKeyPadData"></param>
        /// <param name="keyPLUCategories"></param>
        private static void SetCategoryUseFlag(IKeypadData iKeyPadData, ref Zaldetor.Scale.Data.Structure.Key8000PLUCategory[] keyPLUCategories)
        {
            // Each dictionary key is read as "category_page"; for "3_1" the category index is 3.
            // Several used pages of one category simply set the same flag again.
            foreach (KeyValuePair<string, bool> keyvalue in ((KeyPadData)(object)iKeyPadData).dicUseCateogry)
            {
                int nCategoryIndex = Convert.ToInt32(keyvalue.Key.Split('_')[0]);            // Category Index

                // The parsed index is used as given, so a category number at or above the array
                // length throws.
                keyPLUCategories[nCategoryIndex].blUseCategory = true;
            }
        }

        /// <summary>
        /// 전송을 위한 data 초기화(구조체 설정)
        /// </summary>
        /// <param name="rtnData"></param>
        private static void ReMakeRtnData8000(ref Zaldetor.Scale.Data.Structure.Key8000 rtnData)
        {
            // 방어코드
            rtnData.arrPLUCategory = new Key8000PLUCategory[KeypadTools.CATEGORY_MAX_COUNT_8000];
            // Sizes come from KeypadTools.CATEGORY_MAX_COUNT_8000 and PAGE_MAX_COUNT_8000. Each
            // category gets its own item array, so no two categories share key items.
            for (int i = 0; i < KeypadTools.CATEGORY_MAX_COUNT_8000; i++)
            {
                rtnData.arrPLUCategory[i] = new Key8000PLUCategory();
                rtnData.arrPLUCategory[i].arrKeypadItem = new Key8000KeypadItem[KeypadTools.PAGE_MAX_COUNT_8000];
                for (int j = 0; j < KeypadTools.PAGE_MAX_COUNT_8000; j++)
                {
                    rtnData.arrPLUCategory[i].arrKeypadItem[j] = new Key8000KeypadItem();
                }
            }
        }

        /// <summary>
        /// 8000용 이미지(PLU/Image)
        /// </summary>
        /// <param name="data"></param>
        /// <param name="blAllKeySet"></param>
        /// <param name="nKeySet"></param>
        /// <param name="arrPLU"></param>
        /// <param name="arrImage"></param>
        private static void MakePLUImageData8000(IKeypadData data, bool blAllKeySet, int nKeySet, System.Data.DataTable tblPLU,
            out Plu_ImageName[] arrPLU, out Plu_image[] arrImage)
        {

            // A 99-slot category table is built and then marked by SetCategoryUseFlag, so every
            // category index in dicUseCateogry must be below 99.
            Zaldetor.Scale.Data.Structure.Key8000PLUCategory[] keyCategory = new Key8000PLUCategory[99];
            for (int n = 0; n < keyCategory.Length; n++)
            {
                keyCategory[n] = new Zaldetor.Scale.Data.Structure.Key8000PLUCategory();
            }

            // 사용하는 카테고리만 설정
            SetCategoryUseFlag(data, ref keyCategory);

            // PLU 연결을 위한 부서 번호 설정
            KeyPadData keyPadData = (KeyPadData)(object)data;
            // The keypad's own department is the fallback: it is used for a PLU that is not found
            // in tblPLU and for empty keys.
            int nDepartmentNo = keyPadData.DepartmentNo;

            string strImgLocation = string.Empty;

            List<Plu_ImageName> lstPLU = new List<Plu_ImageName>();
            List<Plu_image> lstImage = new List<Zaldetor.Scale.Data.Structure.Plu_image>();
            int nResizeType = AppInformation.AppKeypadResizeType;
            // Resized pictures are written to _Temp under the document path. The folder is created
            // up front because saving into a missing directory fails.
            string strTempPath = Path.Combine(AppPath.AppDocumentPath, @"_Temp");
            Image imgResize = null;
            if (Directory.Exists(strTempPath) == false)
                Directory.CreateDirectory(strTempPath);


            List<int> lstPage = new List<int>();
            List<string> lstCategoryPage = new List<string>();

            // Two filters are collected from the used-category keys: the distinct category
            // indexes, and "category-page" strings, for example "2-0" for the key "2_0".
            foreach (KeyValuePair<string, Boolean> dicKeypair in keyPadData.dicUseCateogry)
            {
                string[] strKey = dicKeypair.Key.Split('_');
                int nCategoryIndex = Convert.ToInt32(strKey[0]);            // Category Index
                int nPageIndex = Convert.ToInt32(strKey[1]);                // Page Index

                lstPage.Add(nCategoryIndex);
                lstCategoryPage.Add(string.Format("{0}-{1}", nCategoryIndex, nPageIndex)); // 이미지용으로 쓰임
            }

            lstPage = lstPage.Distinct().ToList();
            lstCategoryPage = lstCategoryPage.Distinct().ToList();

            // Unless nKeySet equals IMAGE_LIST_MAX_INDEX, the category filter is replaced by that
            // single key set. The page filter still applies, so only its used pages are visited.
            if (nKeySet != IMAGE_LIST_MAX_INDEX)
            {
                lstPage.Clear();
                lstPage.Add(nKeySet);
            }

            int nPLUCountPerPage = data.PLUCountPerPage;

            // PLUNo is indexed first by category and then by key position, and key positions are
            // grouped into pages of nPLUCountPerPage.
            for (int i = 0; i < keyPadData.PLUNo.Length; i++)
            {
                if (lstPage.Contains(i) == true)
                {
                    for (int j = 0; j < keyPadData.PLUNo[i].Length; j++)
                    {
                        // With 50 keys per page, key 73 falls on page 1 and key 49 on page 0.
                        int nPageIndex = j / nPLUCountPerPage;   // Keypad 10x5(PLUCountPerpage = 50 고정)
                        if (lstCategoryPage.Contains(string.Format("{0}-{1}", i, nPageIndex)) == false)
                        {
                            // A page is skipped as a whole. j sits on the page's first key here,
                            // so adding nPLUCountPerPage - 1 plus the loop increment lands on the
                            // next page's first key, for example 0 + 49 + 1 = 50.
                            j += nPLUCountPerPage - 1;
                            continue;
                        }

                        // A nonzero PLU gets its department from tblPLU and a picture lookup. A
                        // zero key still yields a link record with no picture under the keypad
                        // department.
                        if (keyPadData.PLUNo[i][j] != 0)
                        {
                            // CL8000 키패드에는 부서가 없다: PLU 의 부서는 PLU 표에서 찾는다.
                            int nDeptNo = GetDeptNoOfPLU(tblPLU, keyPadData.PLUNo[i][j], nDepartmentNo);
                            // The image path depends on both the department and the PLU number,
                            // which is why the department lookup has to come first.
                            strImgLocation = GetImageLocationByDeptNoAndPLUNo(nDeptNo, (int)keyPadData.PLUNo[i][j]);  // 이미지 위치

                            // When the picture exists, it is resized by AppKeypadResizeType and
                            // saved under _Temp with the same file name, and the link then points
                            // at that copy. Otherwise the original path is kept.
                            if (File.Exists(strImgLocation))
                            {
                                imgResize = KeypadTools.ResizeImage(KeypadTools.GetImageFromFile(strImgLocation), nResizeType);
                                // 이미지 파일 변환
                                strImgLocation = Path.Combine(strTempPath, Path.GetFileName(strImgLocation));
                                SaveImageFile(strImgLocation, ref imgResize);
                            }

                            // PLU 설정
                            Plu_ImageName plu = new Plu_ImageName();
                            // Only the bare file name goes into the link record, never the folder.
                            plu.strPictureFile = Path.GetFileName(strImgLocation) ?? string.Empty;
                            plu.nDepart = (ushort)nDeptNo;
                            plu.nPLU = keyPadData.PLUNo[i][j];

                            // Link entries are kept only when the scale network type is TCPIP; for
                            // any other type both output lists stay empty.
                            if (AppScale.ScaleManager.ScaleNetworkType == AlteVik.AppScale.ScaleNetworkType.TCPIP ||
                                 AppScale.ScaleManager.ScaleNetworkType == AlteVik.AppScale.ScaleNetworkType.TCPIP)
                            {
                                // 무선 or 유선시에만 저장
                                lstPLU.Add(plu);
                            }

                            // 이미지 설정                         
                            if (!string.IsNullOrEmpty(strImgLocation))
                            {
                                // The image entry carries the full path, which is the _Temp copy
                                // when a resized copy was made.
                                Plu_image img = new Plu_image();
                                img.strName = strImgLocation;

                                if (AppScale.ScaleManager.ScaleNetworkType == AlteVik.AppScale.ScaleNetworkType.TCPIP ||
                                     AppScale.ScaleManager.ScaleNetworkType == AlteVik.AppScale.ScaleNetworkType.TCPIP)
                                {
                                    // 무선 or 유선시에만 저장
                                    lstImage.Add(img);
                                }
                            }
                        }
                        else
                        {
                            // Empty keys still get a link record, so under TCPIP the scale
                            // receives one record for every visited key position.
                            Plu_ImageName plu = new Plu_ImageName();
                            plu.strPictureFile = "";
                            plu.nDepart = (ushort)nDepartmentNo;
                            plu.nPLU = keyPadData.PLUNo[i][j];

                            if (AppScale.ScaleManager.ScaleNetworkType == AlteVik.AppScale.ScaleNetworkType.TCPIP)
                            {
                                lstPLU.Add(plu);
                            }
                        }
                    }
                }
            }

            // Both out arrays are always assigned, and they are empty when nothing was collected.
            arrPLU = lstPLU.ToArray();
            arrImage = lstImage.ToArray();
        }


        /// <summary>
        /// 이미지(PLU/Image)
        /// </summary>
        /// <param name="data"></param>
        /// <param name="blAllKeySet"></param>
        /// <param name="nKeySet"></param>
        /// <param name="arrPLU"></param>
        /// <param name="arrImage"></param>
        private static void MakePLUImageData(TransType trType, IKeypadData data, bool blAllKeySet, int nKeySet, 
            out Plu_ImageName[] arrPLU, out Plu_image[] arrImage)
        {
            // Unlike the CL8000 builder, every PLU here uses the keypad's own department, with no
            // PLU table lookup.
            int nDepartmentNo = ((KeyPadData)(object)data).DepartmentNo;
            string strImgLocation = string.Empty;

            List<Plu_ImageName> lstPLU = new List<Plu_ImageName>();
            List<Plu_image> lstImage = new List<Zaldetor.Scale.Data.Structure.Plu_image>();
            int nResizeType = AppInformation.AppKeypadResizeType;
            string strTempPath = Path.Combine(AppPath.AppDocumentPath, @"_Temp");
            Image imgResize = null;
            if (Directory.Exists(strTempPath) == false)
                Directory.CreateDirectory(strTempPath);


            // Only LoadKeypadData collects entries; TransKeyPadData and any other type return two
            // empty arrays.
            switch (trType)
            {
                case CommManager.TransType.LoadKeypadData:          // 키패드 데이터 불러오기
                    for (int i = 0; i < ((KeyPadData)(object)data).PLUNo.Length; i++)
                    {
                        // Every key set is visited when blAllKeySet is true; otherwise only the
                        // one at index nKeySet is visited.
                        if (blAllKeySet == true || (blAllKeySet == false && nKeySet == i))
                        {
                            for (int j = 0; j < ((KeyPadData)(object)data).PLUNo[i].Length; j++)
                            {
                                // Zero PLU numbers are skipped entirely here, so empty keys
                                // produce no link record, unlike the CL8000 builder.
                                if (((KeyPadData)(object)data).PLUNo[i][j] != 0)
                                {
                                    strImgLocation = GetImageLocationByDeptNoAndPLUNo(nDepartmentNo, (int)((KeyPadData)(object)data).PLUNo[i][j]);  // 이미지 위치

                                    // This is the same resize-and-copy step as the CL8000 builder:
                                    // if the picture is found, the link and image entries point at
                                    // the _Temp copy.
                                    if (File.Exists(strImgLocation))
                                    {
                                        imgResize = KeypadTools.ResizeImage(KeypadTools.GetImageFromFile(strImgLocation), nResizeType);
                                        // 이미지 파일 변환
                                        strImgLocation = Path.Combine(strTempPath, Path.GetFileName(strImgLocation));
                                        SaveImageFile(strImgLocation, ref imgResize);
                                    }
                                    // PLU 설정
                                    Plu_ImageName plu = new Plu_ImageName();
                                    plu.strPictureFile = Path.GetFileName(strImgLocation) ?? string.Empty;
                                    plu.nDepart = (ushort)nDepartmentNo; 
                                    plu.nPLU = ((KeyPadData)(object)data).PLUNo[i][j];

                                    // Link and image entries are kept only for the TCPIP network
                                    // type.
                                    if (AppScale.ScaleManager.ScaleNetworkType == AlteVik.AppScale.ScaleNetworkType.TCPIP)
                                    {
                                        // 유선시에만 저장
                                        lstPLU.Add(plu);
                                    }

                                    // 이미지 설정
                                    if (!string.IsNullOrEmpty(strImgLocation))
                                    {
                                        Plu_image img = new Plu_image();
                                        img.strName = strImgLocation; // FileData : strName 

                                        if (AppScale.ScaleManager.ScaleNetworkType == AlteVik.AppScale.ScaleNetworkType.TCPIP)
                                        {
                                            // 유선시에만 저장
                                            lstImage.Add(img);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    break;

                case CommManager.TransType.TransKeyPadData:         // 키패드 데이터 전송
                    break;
            }

            arrPLU = lstPLU.ToArray();
            arrImage = lstImage.ToArray();
        }
        
        /// <summary>
        /// 이미지/PLU 링크 데이터 생성
        /// </summary>
        /// <param name="data"></param>
        /// <param name="lstImage"></param>
        /// <param name="lstPLU"></param>
        private static void MakeTransmissionPLUImageDataV2(IKeypadData data,
            out List<Plu_image> lstImage, out List<Plu_ImageName> lstPLU)
        {
            // Both lists are created before any work, so the caller gets empty lists when no
            // category has pages or no key has a picture.
            lstPLU = new List<Plu_ImageName>();
            lstImage = new List<Plu_image>();

            string strFileName = string.Empty;
            int nResizeType = AppInformation.AppKeypadResizeType;
            string strTempPath = Path.Combine(AppPath.AppDocumentPath, @"_Temp");
            Image imgResize = null;
            Image img = null;
            KeyPadDataV2 keyPadData = (KeyPadDataV2)(object)data;

            if (Directory.Exists(strTempPath) == false)
                Directory.CreateDirectory(strTempPath);

            // Walks the V2 tree from category to page to key, skipping null categories, page
            // lists, key lists and keys at each level.
            foreach (SerializableCategoryData categoryData in keyPadData.KeypadData.CategoryData)
            {
                if (categoryData == null || categoryData.PageData == null)
                    continue;

                #region Category Image
                // Category Image
                strFileName = Path.Combine(AppPath.AppCategoryImagePath, Path.GetFileName(categoryData.ImageName));
                // The category picture is looked up by its file name in AppCategoryImagePath; if
                // that file is missing, the category adds no entry.
                if (File.Exists(strFileName))
                {
                    img = KeypadTools.GetImageFromFile(strFileName);

                    // For Pole keypads, the original is copied into _Temp and resized over that
                    // copy only when UseAutoImageResizing_CL7200_U is set. Other types always
                    // resize and save the result to _Temp.
                    if (keyPadData.Type == ScaleType.Pole)
                    {
                        CopyImageFileToTempFolder(strFileName);
                        strFileName = Path.Combine(strTempPath, Path.GetFileName(strFileName));

                        if (AppInformation.UseAutoImageResizing_CL7200_U)
                        {
                            imgResize = KeypadTools.ResizeImage(img, nResizeType);
                            SaveImageFile(strFileName, ref imgResize);
                        }
                    }
                    else
                    {
                        imgResize = KeypadTools.ResizeImage(img, nResizeType);
                        // 이미지 파일 변환
                        strFileName = Path.Combine(strTempPath, Path.GetFileName(strFileName));
                        SaveImageFile(strFileName, ref imgResize);
                    }

                    // 이미지 설정
                    if (AppScale.ScaleManager.ScaleNetworkType == AlteVik.AppScale.ScaleNetworkType.TCPIP)
                    {
                        // The category picture is queued as a CategoryImage cast to Plu_image,
                        // only for TCPIP, and no PLU link record is made for it.
                        Plu_image categoryImage = (Plu_image)new CategoryImage();
                        categoryImage.strName = strFileName;
                        lstImage.Add(categoryImage);
                    }
                }
                #endregion
                
#region PLU Image
                foreach (SerializeablePageData pageData in categoryData.PageData)
                {
                    if (pageData == null || pageData.KeyData == null)
                        continue;

                    foreach (SerializableKeyData keyData in pageData.KeyData)
                    {
                        // Only keys whose KeyType is 1 are treated as PLU keys, and their KeyValue
                        // is taken as the PLU number.
                        if (keyData == null || keyData.KeyType != 1)
                            continue;

                        // The department comes from the key's owning category through
                        // Page.Category, so keys in different categories can resolve to different
                        // image locations.
                        strFileName = GetImageLocationByDeptNoAndPLUNo(keyData.Page.Category.DepartmentNo, keyData.KeyValue);

                        // A PLU key without a picture file gets neither a link record nor an image
                        // entry.
                        if (File.Exists(strFileName))
                        {
                            img = KeypadTools.GetImageFromFile(strFileName);

                            // The same Pole and non-Pole handling as for the category picture
                            // applies: both branches leave strFileName pointing at the _Temp copy.
                            if (keyPadData.Type == ScaleType.Pole)
                            {
                                CopyImageFileToTempFolder(strFileName);
                                strFileName = Path.Combine(strTempPath, Path.GetFileName(strFileName));
                                if (AppInformation.UseAutoImageResizing_CL7200_U)
                                {
                                    imgResize = KeypadTools.ResizeImage(img, nResizeType);

                                    // 이미지 파일 변환
                                    SaveImageFile(strFileName, ref imgResize);
                                }
                            }
                            else
                            {
                                imgResize = KeypadTools.ResizeImage(img, nResizeType);

                                // 이미지 파일 변환
                                strFileName = Path.Combine(strTempPath, Path.GetFileName(strFileName));
                                SaveImageFile(strFileName, ref imgResize);
                            }

                            // PLU 설정                            
                            Plu_ImageName plu = new Plu_ImageName()
                            {
                                strPictureFile = Path.GetFileName(strFileName) ?? string.Empty,
                                nDepart = (ushort)keyData.Page.Category.DepartmentNo,
                                nPLU = (uint)keyData.KeyValue
                            };

                            // The link record is added for any network type, while the picture
                            // file itself is queued only for TCPIP.
                            lstPLU.Add(plu);
                            // 이미지 설정
                            if (AppScale.ScaleManager.ScaleNetworkType == AlteVik.AppScale.ScaleNetworkType.TCPIP)
                            {
                                lstImage.Add(new Plu_image() { strName = strFileName });
                            }
                        }
                    }
                }
#endregion
            }
        }

        /// <summary>
        /// 이미지 파일을 임시 폴더로 복사
        /// </summary>
        /// <param name="strImageFile"></param>
        /// <returns></returns>
        public static bool CopyImageFileToTempFolder(string strImageFile)
        {
            bool blResult = false;
            string strFileName = string.Empty;
            string strTempPath = Path.Combine(AppPath.AppDocumentPath, @"_Temp");
  
            // Copies only when both the source file and the _Temp folder already exist,
            // overwriting a file of the same name. The folder is not created here, so callers
            // create it first. Returns true only after a copy.
            if (File.Exists(strImageFile) && Directory.Exists(strTempPath))
            {
                strFileName = Path.Combine(strTempPath, Path.GetFileName(strImageFile));
                File.Copy(strImageFile, strFileName, true);

                blResult = true;
            }
            return blResult;
        }

        /// <summary>
        /// 이미지 파일 저장
        /// </summary>
        /// <param name="strFile"></param>
        /// <param name="img"></param>
        private static void SaveImageFile(string strFile, ref Image img)
        {
            // The format is chosen from the lower-cased extension of the target path. Only
            // .jpg/.jpeg, .png and .bmp are written; any other extension, or a null image, returns
            // without writing.
            string strExtention = Path.GetExtension(strFile).ToLower();

            System.Drawing.Imaging.ImageFormat imgFormat = null;
            switch (strExtention)
            {
                case ".jpg":
                case ".jpeg":
                    imgFormat = System.Drawing.Imaging.ImageFormat.Jpeg;
                    break;
                case ".png":
                    imgFormat = System.Drawing.Imaging.ImageFormat.Png;
                    break;
                case ".bmp":
                    imgFormat = System.Drawing.Imaging.ImageFormat.Bmp;
                    break;
                    
                default:
                    imgFormat = null;
                    break;
            }

            if (imgFormat == null || img == null)
                return;

            // JPEG is written through an explicit codec at quality 90; PNG and BMP use the plain
            // Save overload.
            if (imgFormat == System.Drawing.Imaging.ImageFormat.Jpeg)              // JPEG 파일이 일 때
            {
                System.Drawing.Imaging.ImageCodecInfo imgEncoder = GetEncoder(System.Drawing.Imaging.ImageFormat.Jpeg);
                System.Drawing.Imaging.EncoderParameters param = new System.Drawing.Imaging.EncoderParameters(1);
                System.Drawing.Imaging.EncoderParameter jpgQuality = new System.Drawing.Imaging.EncoderParameter(System.Drawing.Imaging.Encoder.Quality, 90L); // Jpeg 파일 품질 설정
                param.Param[0] = jpgQuality;

                // Exceptions from Save are swallowed, so callers get no sign of a failed write and
                // go on using the target path.
                try
                {
                    img.Save(strFile, imgEncoder, param);
                }
                catch
                {
                }
            }
            else
            {
                try
                {
                    img.Save(strFile, imgFormat);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// 이미지 파일 인코딩 설정
        /// </summary>
        /// <param name="format"></param>
        /// <returns></returns>
        private static System.Drawing.Imaging.ImageCodecInfo GetEncoder(System.Drawing.Imaging.ImageFormat format)
        {
            // Returns the first codec in the GetImageDecoders list whose FormatID equals the
            // format's Guid, or null when none matches.
            foreach (System.Drawing.Imaging.ImageCodecInfo codec in System.Drawing.Imaging.ImageCodecInfo.GetImageDecoders())
            {
                if (codec.FormatID == format.Guid)
                {
                    return codec;
                }
            }
            return null;
        }

        #region Set Transmission Download Data - 전송 데이터 생성

        /// <summary>
        /// Transmission 데이터 생성
        /// </summary>
        /// <param name="data">수신한 키패드 데이터</param>
        /// <param name="rtnData">리턴할 데이터</param>
        /// <param name="imgNames">다운로드할 이미지 리스트</param>
        private static void SetTransmissionKeyPadData(IKeypadData data, ref Zaldetor.Scale.Data.Structure.Key rtnData, Plu_ImageName[] imgNames)
        {
            // The category count comes from the preallocated rtnData, and only categories already
            // flagged blUseCategory are filled. The caller must size the category, page, function,
            // clerk and design arrays beforehand.
            int nCategoryCount = rtnData.arrPLUCategory.Length;
            int nTotalCount = 0;                                    // 전체 키 갯수

            int nPLUCountPerPage = data.PLUCountPerPage;            // 한페이지 당 PLU Count(50)

            bool blCL7200Self = ((KeyPadData)(object)data).IsCL7200Self;

            KeyDataMain keyData = null;
            int nPageIndex = -1;
            int nButtonIndex = -1;

            // Keys per category depend on the model. CL5000 DoubleBody uses one page,
            // nPLUCountPerPage. CL7200 uses every FunctionKeyData entry. Other models, including
            // other CL5000 types, use half, so 100 entries give 50 keys.
            switch (data.Model)
            {
                case ScaleModel.CL5000:                  // 50*2

                    // 키버튼 총 갯수(타입에 따라 달라짐)
                    if (data.Type == ScaleType.DoubleBody)                // DD
                    {
                        nTotalCount = nPLUCountPerPage;
                    }
                    else
                    {
                        nTotalCount = ((KeyPadData)(object)data).FunctionKeyData.Length >> 1;
                    }
                    break;
                case ScaleModel.CL7200:                  // 전체 키버튼 사용
                    nTotalCount = ((KeyPadData)(object)data).FunctionKeyData.Length;    // 전체 건수
                    break;
                default:
                    nTotalCount = ((KeyPadData)(object)data).FunctionKeyData.Length >> 1;
                    break;
            }

            int i = 0, j = 0;

            for (i = 0; i < nCategoryCount; i++)
            {
                if (rtnData.arrPLUCategory[i].blUseCategory == true)
                {
                    for (j = 0; j < nTotalCount; j++)
                    {
                        #region Set Keypad Values
                        // 각 페이지별 갯수 초기화
                        nPageIndex = j / nPLUCountPerPage;      // Integer Type 소수점 이하 버림
                        nButtonIndex = j % nPLUCountPerPage;    // 나머지(Button Index)

                        keyData = ((KeyPadData)(object)data).GetKeyData(i, j);

                        // Key item types not handled below leave their PLU and function slots
                        // untouched.
                        switch (keyData.NormalKeyData.KeyItemType)
                        {
                            case KeyItem.PLU:
                                // arrFunctionPage is indexed by page only, not by category, so
                                // every used category writes into the same function slots and
                                // later categories overwrite earlier ones.
                                rtnData.arrPLUCategory[i].arrPLUPage[nPageIndex].arrPlu[nButtonIndex] = (uint)keyData.NormalKeyData.KeyItemValue;
                                rtnData.arrFunctionPage[nPageIndex].arrFunction[nButtonIndex] = KeypadTools.PLU_KEY_FLAG;             // 20150618 추가
                                // The shift-layer PLU is stored at the same button on the next
                                // page, nPageIndex + 1, so the PLU page array needs one page
                                // beyond the last normal page.
                                if (!blCL7200Self && keyData.ShiftKeyData != null) //20171107 셀프 PLU일 경우 Shift키에 대한 PLU추가는 안함.
                                {
                                    rtnData.arrPLUCategory[i].arrPLUPage[nPageIndex + 1].arrPlu[nButtonIndex] = (uint)keyData.ShiftKeyData.KeyItemValue;
                                }
                                break;

                            case KeyItem.Clerk:
                                rtnData.m_blSendClerk = true;

                                // A clerk code missing from dicClerkCode still sets m_blSendClerk
                                // but leaves the function and clerk slots unchanged.
                                if (KeypadTools.dicClerkCode.ContainsKey(keyData.NormalKeyData.KeyItemValue))
                                {
                                    // The clerk number is the key value minus 512, clamped to 0 to
                                    // 64. For a value of 515 it is 3, so arrClerk[2] becomes 3,
                                    // while the function slot keeps the raw key value.
                                    int n = Math.Min(Math.Max(keyData.NormalKeyData.KeyItemValue - 512, 0), 64);
                                    rtnData.arrFunctionPage[nPageIndex].arrFunction[nButtonIndex] = (uint)keyData.NormalKeyData.KeyItemValue;
                                    rtnData.arrClerk[n - 1] = (uint)n;
                                }
                                break;

                            case KeyItem.General:
                            case KeyItem.Pay:
                            case KeyItem.Currency:
                            case KeyItem.Tare:
                            case KeyItem.Individuality:
                            case KeyItem.Label:
                            case KeyItem.SpecialUse:
                                // Ordinary function keys store their raw key value in the function
                                // slot and leave the PLU slot as it was.
                                rtnData.arrFunctionPage[nPageIndex].arrFunction[nButtonIndex] = (uint)keyData.NormalKeyData.KeyItemValue;
                                break;

                            case KeyItem.None:
                                // An empty key clears its PLU and still marks the function slot
                                // with PLU_KEY_FLAG, the same marker a PLU key gets.
                                rtnData.arrPLUCategory[i].arrPLUPage[nPageIndex].arrPlu[nButtonIndex] = 0u;
                                rtnData.arrFunctionPage[nPageIndex].arrFunction[nButtonIndex] = KeypadTools.PLU_KEY_FLAG;             // 20150629 추가
                                break;
                        }

                        // 2016-10-11 CL7200 면 처리 추가
                        if (data.Model == ScaleModel.CL7200)
                        {
                            // For CL7200, every visited key sends a design record with key size,
                            // font size and back and font colour codes. The key data must then be
                            // a KeyDataMainCL7k, or the cast throws.
                            rtnData.m_blSendDesign = true;

                            KeyDataMainCL7k keyDataCL7200 = (KeyDataMainCL7k)(object)keyData;

                            rtnData.arrPLUCategory[i].arrPLUPage[nPageIndex].arrDesign[nButtonIndex].nKeySize = keyDataCL7200.KeySize; // int
                            rtnData.arrPLUCategory[i].arrPLUPage[nPageIndex].arrDesign[nButtonIndex].nFontSize = keyDataCL7200.KeyFontSize; // int
                            rtnData.arrPLUCategory[i].arrPLUPage[nPageIndex].arrDesign[nButtonIndex].nBackColorCode = keyDataCL7200.KeyBackColorCode;    // UInt
                            rtnData.arrPLUCategory[i].arrPLUPage[nPageIndex].arrDesign[nButtonIndex].nFontColorCode = keyDataCL7200.KeyFontColorCode;

                            // 2019-01-30 CL7200 Pole/Double Type일 경우 병합한 버튼에 대한 크기 변경
                            if (data.Type == ScaleType.Pole || data.Type == ScaleType.DoubleBody)
                            {
                                // Only keys whose size is not already 1 are remapped. MergeData is
                                // compared with the codes in KeypadTools.dicMergyFigure to choose
                                // size 1, 4, 3 or 2.
                                if (rtnData.arrPLUCategory[i].arrPLUPage[nPageIndex].arrDesign[nButtonIndex].nKeySize != 1)  // 1x1 크기가 아닐 경우-삭제된 데이터가 들어가있으면 안되기 때문에
                                {
                                    if (keyDataCL7200.MergeData == KeypadTools.dicMergyFigure[KeyPad.MergyFigure.NxN])
                                        rtnData.arrPLUCategory[i].arrPLUPage[nPageIndex].arrDesign[nButtonIndex].nKeySize = 1;
                                    else if (keyDataCL7200.MergeData == KeypadTools.dicMergyFigure[KeyPad.MergyFigure.DNxDN])
                                    {
                                        // DNxDN spans two by two: with Width 10 and button 12,
                                        // cells 13, 22 and 23 are set to size 0.
                                        rtnData.arrPLUCategory[i].arrPLUPage[nPageIndex].arrDesign[nButtonIndex].nKeySize = 4;
                                        rtnData.arrPLUCategory[i].arrPLUPage[nPageIndex].arrDesign[nButtonIndex + 1].nKeySize = 0;  // 삭제된 버튼
                                        rtnData.arrPLUCategory[i].arrPLUPage[nPageIndex].arrDesign[nButtonIndex + data.Width].nKeySize = 0;  // 삭제된 버튼
                                        rtnData.arrPLUCategory[i].arrPLUPage[nPageIndex].arrDesign[nButtonIndex + data.Width + 1].nKeySize = 0;  // 삭제된 버튼
                                    }
                                    else if (keyDataCL7200.MergeData == KeypadTools.dicMergyFigure[KeyPad.MergyFigure.NxDN])
                                    {
                                        // NxDN is double width (as DoMerge makes it): the cell to
                                        // the right (nButtonIndex + 1) is removed. The key becomes size 3.
                                        rtnData.arrPLUCategory[i].arrPLUPage[nPageIndex].arrDesign[nButtonIndex].nKeySize = 3;
                                        rtnData.arrPLUCategory[i].arrPLUPage[nPageIndex].arrDesign[nButtonIndex + 1].nKeySize = 0;  // 삭제된 버튼
                                    }
                                    else if (keyDataCL7200.MergeData == KeypadTools.dicMergyFigure[KeyPad.MergyFigure.DNxN])
                                    {
                                        // DNxN is double height: the cell directly below
                                        // (nButtonIndex + Width) is removed. The key becomes size 2.
                                        rtnData.arrPLUCategory[i].arrPLUPage[nPageIndex].arrDesign[nButtonIndex].nKeySize = 2;
                                        rtnData.arrPLUCategory[i].arrPLUPage[nPageIndex].arrDesign[nButtonIndex + data.Width].nKeySize = 0;  // 삭제된 버튼
                                    }
                                }
                            }

                            // Self keypads also send a product number for each button and set
                            // m_blSendProduct; the key data must then be a KeyDataMainCL7kSelf.
                            if (((KeyPadData)(object)data).IsCL7200Self)
                            {
                                KeyDataMainCL7kSelf keyDataCL7200Self = (KeyDataMainCL7kSelf)(object)keyDataCL7200;

                                rtnData.m_blSendProduct = true;

                                rtnData.arrPLUCategory[i].arrPLUPage[nPageIndex].arrProductNo[nButtonIndex] = keyDataCL7200Self.ProductNo;
                            }
                        }
                        #endregion
                    }
                }
            }

            #region Special Button (Function - CL5500 DD ONLY)
            // CL5500 DoubleBody has ten special keys in category 0, page 0, right after the
            // regular keys. With 50 keys per page they fill indexes 50 to 59 of the PLU and
            // function arrays.
            if (data.Model == ScaleModel.CL5500 && data.Type == ScaleType.DoubleBody)
            {
                KeyDataMain keySpecial;
                int nPLUCountPerPage2 = nPLUCountPerPage;
                int j2 = 0;
                for (int funcindex = 0; funcindex < 10; funcindex++)
                {
                    // Special keys are read by index 0 to 9 and cast to KeyDataMain; they ignore
                    // blUseCategory and always go to category 0.
                    keySpecial = (KeyDataMain)(object)((KeyPadData)(object)data).GetSpecialKeyData(funcindex);
                    j2 = nPLUCountPerPage2 + funcindex;
                    switch (keySpecial.NormalKeyData.KeyItemType)
                    {
                        case KeyItem.PLU:
                            rtnData.arrPLUCategory[0].arrPLUPage[0].arrPlu[j2] = (uint)keySpecial.NormalKeyData.KeyItemValue;
                            rtnData.arrFunctionPage[0].arrFunction[j2] = KeypadTools.PLU_KEY_FLAG;             // 20150618 추가
                            break;

                        case KeyItem.Clerk:
                            rtnData.m_blSendClerk = true;

                            if (KeypadTools.dicClerkCode.ContainsKey(keySpecial.NormalKeyData.KeyItemValue))
                            {
                                // The same clerk mapping as for regular keys applies: a value of
                                // 520 sets arrClerk[7] to 8 and puts 520 in the function slot.
                                int n = Math.Min(Math.Max(keySpecial.NormalKeyData.KeyItemValue - 512, 0), 64);
                                rtnData.arrFunctionPage[0].arrFunction[j2] = (uint)keySpecial.NormalKeyData.KeyItemValue;
                                rtnData.arrClerk[n - 1] = (uint)n;
                            }
                            break;

                        // SpecialUse is not among these cases, so a special key of that type
                        // leaves its slots unchanged.
                        case KeyItem.General:
                        case KeyItem.Pay:
                        case KeyItem.Currency:
                        case KeyItem.Tare:
                        case KeyItem.Individuality:
                        case KeyItem.Label:
                            rtnData.arrFunctionPage[0].arrFunction[j2] = (uint)keySpecial.NormalKeyData.KeyItemValue;
                            break;

                        case KeyItem.None:
                            rtnData.arrPLUCategory[0].arrPLUPage[0].arrPlu[j2] = 0u;
                            rtnData.arrFunctionPage[0].arrFunction[j2] = KeypadTools.PLU_KEY_FLAG;             // 20150629 추가
                            break;
                    }
                }
            }
            #endregion
        }

        
        #endregion Set Transmission Download Data - 전송 데이터 생성

        #endregion Private Static Method

    }
}
