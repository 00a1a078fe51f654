/*
 * Keeps one shared, static list of picture file names keyed by department number and PLU number.
 * AddData adds a pair or swaps in a new file name for a known pair. ClearImageValue removes a
 * pair's entry. Both find entries through FindChangedImageIndexNo, and ImageMappingInfo is the
 * read-only record held in the list.
 */
using System.Collections.Generic;

namespace CL_Works_Pro
{
    static class KeyPadBuffer
    {
        public static List<ImageMappingInfo> lstImageMappingInfo = new List<ImageMappingInfo>();
        /// <summary>
        /// Each department/PLU pair keeps a single entry: an unknown pair is appended, a known pair
        /// with a different file name is replaced in place, and a known pair with the same name is
        /// left as it is.
        /// </summary>
        public static void AddData(int nDeptNo, int nPLUNo, string strPictureFileName)
        {
            ImageMappingInfo clImageMappingInfo = new ImageMappingInfo(nDeptNo, nPLUNo, strPictureFileName);

            bool blChangePictureFile = false;
            int nIndex = 0;

            if(KeyPadBuffer.lstImageMappingInfo.Count == 0)
            {
                KeyPadBuffer.lstImageMappingInfo.Add(clImageMappingInfo);
            }
            else
            {
                // Exists stops at the first matching pair, and the delegate also records whether
                // that entry's file name differs, which the replacement step below depends on.
                if(!KeyPadBuffer.lstImageMappingInfo.Exists(delegate (ImageMappingInfo imageMappingInfo)
                {
                    if (imageMappingInfo.nPLUNo == nPLUNo && imageMappingInfo.nDeptNo == nDeptNo)
                    {
                        if(imageMappingInfo.strPictureFile != strPictureFileName)
                        {
                            blChangePictureFile = true;
                        }

                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }))
                {
                    KeyPadBuffer.lstImageMappingInfo.Add(clImageMappingInfo);
                }

                if(blChangePictureFile)
                {
                    // Example: the list holds (1,5,a) and (2,7,b), and AddData(2,7,c) finds index
                    // 1 and overwrites that entry with (2,7,c).
                    if (KeyPadBuffer.FindChangedImageIndexNo(KeyPadBuffer.lstImageMappingInfo, clImageMappingInfo, out nIndex))
                    {
                        KeyPadBuffer.lstImageMappingInfo[nIndex] = clImageMappingInfo;
                    }
                }

            }
        }

        /// <summary>
        /// Linear scan that compares only department and PLU numbers and ignores the file name;
        /// when found, the out value is the first match's index, otherwise it ends equal to the
        /// list count.
        /// </summary>
        public static bool FindChangedImageIndexNo(List<ImageMappingInfo> lstImageMappingInfo, ImageMappingInfo clImageMappingInfo, out int nIndexNo)
        {
            bool blFind = false;
            nIndexNo = 0;
            foreach (ImageMappingInfo clImageInfo in lstImageMappingInfo)
            {
                //전달된 이미지 매핑정보의 deptno 와 plu no 의 값이 리스트 내의 deptno와 plu no의 값이 같은 경우 처리
                if (clImageMappingInfo.nDeptNo == clImageInfo.nDeptNo && clImageMappingInfo.nPLUNo == clImageInfo.nPLUNo)
                {
                    blFind = true;
                    break;
                }

                ++nIndexNo;
            }

            return blFind;
        }

        public static void ClearImageValue(int nDeptNo, int nPLUNo)
        {
            // A zero in either number returns without touching the list.
            if (nDeptNo == 0 || nPLUNo == 0)
            {
                return;
            }

            ImageMappingInfo clImageMappingInfo = new ImageMappingInfo(nDeptNo, nPLUNo, "");
            int nIndex = 0;

            if (KeyPadBuffer.FindChangedImageIndexNo(KeyPadBuffer.lstImageMappingInfo, clImageMappingInfo, out nIndex))
            {
                // An entry whose file name is null or empty stays in the list.
                if (lstImageMappingInfo.Count > 0 &&
                    nIndex >= 0 && nIndex < lstImageMappingInfo.Count &&
                    !string.IsNullOrEmpty(lstImageMappingInfo[nIndex].strPictureFile))
                {
                    lstImageMappingInfo.RemoveAt(nIndex);
                }
            }
        }
    }

    class ImageMappingInfo
    {
        public int nDeptNo { get; private set; }
        public int nPLUNo { get; private set; }
        public string strPictureFile { get; private set; }
        public ImageMappingInfo(int nDeptNo, int nPLUNo, string strPictureFile)
        {
            this.nDeptNo = nDeptNo;
            this.nPLUNo = nPLUNo;
            this.strPictureFile = strPictureFile;
        }
    }
}
