/*
 * Reads and writes keypad data files and builds or unpacks .kpc packages through one fixed scratch
 * folder under the document path. A .kpd file is the keypad object written with BinaryFormatter. A
 * .kpc file is a zip of one .kpd, an Image folder, a CategoryImage folder and an INI image list.
 * Export clears the scratch folder, fills it, zips it and deletes it. Import unzips into it,
 * copies the keypad and images into the application folders, and leaves the folder for the caller
 * to read and later remove with CloseWorkspace. Every method uses that one folder, so two
 * packaging runs must not overlap.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Runtime.Serialization.Formatters.Binary;
using AlteVik;
using CL_Works_Pro;

namespace KeyPad
{
    /// <summary>
    /// 키패드 파일: .kpd = 키패드 데이터 직렬화, .kpc = .kpd 와 이미지와 ImageList.ini 를 묶은 zip.
    /// 작업 폴더는 AppDocumentPath\__KPD_TEMP__.
    /// </summary>
    public static class HandleKPDFile
    {
        public const string WORKSPACE_FOLDER = "__KPD_TEMP__";
        public const string IMAGE_LIST_FILE = "ImageList.ini";
        public const string IMAGE_FOLDER = "Image";
        public const string CATEGORY_IMAGE_FOLDER = "CategoryImage";
        /// <summary>
        /// Written as VERSION under INFORMATION in every exported image list, before any image
        /// entries.
        /// </summary>
        public const int IMAGE_LIST_VERSION = 2;

        /// <summary>
        /// Rebuilt from AppPath.AppDocumentPath on each access, so it follows any change to that
        /// path.
        /// </summary>
        private static string WorkspacePath
        {
            get { return Path.Combine(AppPath.AppDocumentPath, WORKSPACE_FOLDER); }
        }

        /// <summary>
        /// Writes the whole object graph of data to strFile with BinaryFormatter, replacing any
        /// existing file. It returns false with a message for null data, an empty name or any
        /// thrown error.
        /// </summary>
        public static bool SerializeKeyPadDataFile(IKeypadData data, string strFile, out string strMsg)
        {
            strMsg = string.Empty;
            if (data == null || string.IsNullOrEmpty(strFile))
            {
                strMsg = "No keypad data or file name.";
                return false;
            }
            try
            {
                // Resolving the full path first means a relative or bare file name still yields a
                // folder to check and create.
                string strDir = Path.GetDirectoryName(Path.GetFullPath(strFile));
                if (!Directory.Exists(strDir))
                    Directory.CreateDirectory(strDir);
                // FileMode.Create truncates an existing file before writing. An exception during
                // Serialize leaves whatever was already written, and the catch only reports the
                // message.
                using (FileStream fs = new FileStream(strFile, FileMode.Create, FileAccess.Write))
                {
                    new BinaryFormatter().Serialize(fs, data);
                }
                return true;
            }
            catch (Exception ex)
            {
                strMsg = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Reads one object from strFile and accepts it only if it implements IKeypadData, so
        /// either keypad class may come back. Any other stored type gives "Not a keypad file."
        /// </summary>
        public static bool DeserializeKeyPadDataFile(string strFile, out IKeypadData data, out string strMsg)
        {
            data = null;
            strMsg = string.Empty;
            try
            {
                using (FileStream fs = new FileStream(strFile, FileMode.Open, FileAccess.Read))
                {
                    // The as cast yields null instead of throwing when the stored object is of
                    // another type, and the check below turns that into a failure.
                    data = new BinaryFormatter().Deserialize(fs) as IKeypadData;
                }
                if (data == null)
                {
                    strMsg = "Not a keypad file.";
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                // Keeps the out value null on every failure path.
                data = null;
                strMsg = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// 빈 작업 폴더를 만든다.
        /// </summary>
        public static bool InitWorkSpace(string strKPCFile, out string strMsg)
        {
            strMsg = string.Empty;
            try
            {
                // Deletes the folder with all its contents, so anything left by an earlier import
                // or export is lost before a fresh empty folder is made.
                if (Directory.Exists(WorkspacePath))
                    Directory.Delete(WorkspacePath, true);
                Directory.CreateDirectory(WorkspacePath);
                return true;
            }
            catch (Exception ex)
            {
                strMsg = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// .kpc 를 작업 폴더에 풀고, .kpd 를 키패드 폴더에 (kpc 이름으로), 이미지를 이미지 폴더에 복사한다.
        /// ImageList.ini 는 작업 폴더에 남는다.
        /// </summary>
        public static bool ImportKPCFile(string strKPCFile, out string strMsg)
        {
            strMsg = string.Empty;
            try
            {
                // Expects the folder to hold none of the package's files, as after InitWorkSpace.
                // ExtractToDirectory creates the folder if needed but throws IOException when a
                // file it would write already exists.
                ZipFile.ExtractToDirectory(strKPCFile, WorkspacePath);

                // Only the top level of the extracted tree is searched, and only the first match
                // is used.
                string[] arrKPD = Directory.GetFiles(WorkspacePath, KeypadTools.KEYPAD_FILE_EXTENSION_FILTER);
                if (arrKPD.Length == 0)
                {
                    strMsg = "No keypad file in the package.";
                    return false;
                }
                if (!Directory.Exists(AppPath.AppKeyPadPath))
                    Directory.CreateDirectory(AppPath.AppKeyPadPath);
                // The installed keypad takes the package's name, not the stored .kpd name:
                // importing Deli.kpc writes AppKeyPadPath\Deli.kpd and overwrites a keypad of that
                // name.
                string strKPD = Path.Combine(AppPath.AppKeyPadPath, string.Format("{0}.{1}", Path.GetFileNameWithoutExtension(strKPCFile), KeypadTools.KEYPAD_FILE_EXTENSION));
                File.Copy(arrKPD[0], strKPD, true);

                // Images overwrite same-named files in the application folders, and a package
                // without either folder skips that copy. ImageList.ini is not read here and stays
                // in the scratch folder.
                CopyFolder(Path.Combine(WorkspacePath, IMAGE_FOLDER), AppPath.AppImagePath);
                CopyFolder(Path.Combine(WorkspacePath, CATEGORY_IMAGE_FOLDER), AppPath.AppCategoryImagePath);
                return true;
            }
            catch (Exception ex)
            {
                strMsg = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// .kpd, 키가 쓰는 PLU/카테고리 이미지와 ImageList.ini 를 .kpc 로 묶는다.
        /// </summary>
        public static bool ExportKPCFile(IKeypadData data, string strKPDFile, string strKPCFile, out string strMsg)
        {
            strMsg = string.Empty;
            // Starts from an empty scratch folder; if that fails, its message is returned
            // unchanged.
            if (!InitWorkSpace(strKPCFile, out strMsg))
                return false;
            try
            {
                // The keypad keeps its own file name inside the package; import later renames it
                // after the package.
                File.Copy(strKPDFile, Path.Combine(WorkspacePath, Path.GetFileName(strKPDFile)), true);

                string strImageDir = Path.Combine(WorkspacePath, IMAGE_FOLDER);
                string strCategoryImageDir = Path.Combine(WorkspacePath, CATEGORY_IMAGE_FOLDER);
                // Both folders are created even when no image is copied, so the archive always
                // contains them.
                Directory.CreateDirectory(strImageDir);
                Directory.CreateDirectory(strCategoryImageDir);

                // PLU 이미지 목록: 키패드에 있는 PLU 중 이미지가 있는 것
                HashSet<int> setPLU = GetPLUNumbers(data);
                string strImageList = Path.Combine(WorkspacePath, IMAGE_LIST_FILE);
                WinAPI.SetInIValue("INFORMATION", "VERSION", IMAGE_LIST_VERSION.ToString(), strImageList);
                int nIndex = 0;
                foreach (ImageMappingInfo info in KeyPadBuffer.lstImageMappingInfo)
                {
                    // Entries are kept only for PLUs that appear on this keypad and have a picture
                    // name. Keys run 000 to 998, so at most 999 entries are written and later
                    // matches are skipped. Each value is dept|PLU|file, e.g. 1|42|apple.png.
                    if (nIndex >= 999 || !setPLU.Contains(info.nPLUNo) || string.IsNullOrEmpty(info.strPictureFile))
                        continue;
                    WinAPI.SetInIValue("IMAGE_LIST", string.Format("{0:D3}", nIndex++),
                        string.Format("{0}|{1}|{2}", info.nDeptNo, info.nPLUNo, info.strPictureFile), strImageList);
                    // A listed picture that is missing from the image folder is still written to
                    // the list but is not copied.
                    string strSrc = Path.Combine(AppPath.AppImagePath, info.strPictureFile);
                    if (File.Exists(strSrc))
                        File.Copy(strSrc, Path.Combine(strImageDir, Path.GetFileName(strSrc)), true);
                }

                // Category images exist only in the category-based layout; the other layout adds
                // none.
                KeyPadDataV2 dataV2 = data as KeyPadDataV2;
                if (dataV2 != null && dataV2.KeypadData.CategoryData != null)
                {
                    foreach (var category in dataV2.KeypadData.CategoryData)
                    {
                        if (category == null || string.IsNullOrEmpty(category.ImageName))
                            continue;
                        string strSrc = Path.Combine(AppPath.AppCategoryImagePath, category.ImageName);
                        if (File.Exists(strSrc))
                            File.Copy(strSrc, Path.Combine(strCategoryImageDir, Path.GetFileName(strSrc)), true);
                    }
                }

                // CreateFromDirectory throws when the target exists, so an older package is
                // removed first.
                if (File.Exists(strKPCFile))
                    File.Delete(strKPCFile);
                // The scratch folder is the zip root, so the .kpd, ImageList.ini and both image
                // folders sit at the top of the archive.
                ZipFile.CreateFromDirectory(WorkspacePath, strKPCFile);
                // The result also depends on removing the scratch folder: a failed cleanup returns
                // false even though the package was written.
                return CloseWorkspace(out strMsg);
            }
            catch (Exception ex)
            {
                strMsg = ex.Message;
                string strTemp;
                // Cleanup runs on failure too, but its message is discarded so the original error
                // is the one returned.
                CloseWorkspace(out strTemp);
                return false;
            }
        }

        /// <summary>
        /// A missing folder counts as success, so this can be called more than once.
        /// </summary>
        public static bool CloseWorkspace(out string strMsg)
        {
            strMsg = string.Empty;
            try
            {
                if (Directory.Exists(WorkspacePath))
                    Directory.Delete(WorkspacePath, true);
                return true;
            }
            catch (Exception ex)
            {
                strMsg = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Collects every non-zero PLU number on any key of either layout. The older layout goes
        /// through its PLUNo projection, where non-PLU keys are already 0. The newer one walks
        /// category, page and key, skips null levels and takes only keys of type PLU.
        /// </summary>
        private static HashSet<int> GetPLUNumbers(IKeypadData data)
        {
            HashSet<int> set = new HashSet<int>();
            KeyPadData dataV1 = data as KeyPadData;
            if (dataV1 != null)
            {
                foreach (uint[] arr in dataV1.PLUNo)
                    foreach (uint n in arr)
                        if (n != 0) set.Add((int)n);
            }
            KeyPadDataV2 dataV2 = data as KeyPadDataV2;
            if (dataV2 != null && dataV2.KeypadData.CategoryData != null)
            {
                foreach (var category in dataV2.KeypadData.CategoryData)
                {
                    if (category == null || category.PageData == null) continue;
                    foreach (var page in category.PageData)
                    {
                        if (page == null || page.KeyData == null) continue;
                        foreach (var key in page.KeyData)
                            if (key != null && key.KeyType == (byte)KeyPadDataV2.KeyType.PLU && key.KeyValue != 0)
                                set.Add(key.KeyValue);
                    }
                }
            }
            return set;
        }

        /// <summary>
        /// Copies only the top-level files of strSrc and overwrites same names in strDest.
        /// Subfolders are ignored, and a missing source does nothing.
        /// </summary>
        private static void CopyFolder(string strSrc, string strDest)
        {
            if (!Directory.Exists(strSrc))
                return;
            if (!Directory.Exists(strDest))
                Directory.CreateDirectory(strDest);
            foreach (string strFile in Directory.GetFiles(strSrc))
                File.Copy(strFile, Path.Combine(strDest, Path.GetFileName(strFile)), true);
        }
    }
}
