/*
 * Checks the Key V2 send and receive models against a small keypad built in memory. MakeKeypad and
 * MakeCategory fill five-slot category and page arrays with gaps. The tests then read back what
 * the models produce: the ordered sequences KeyV2SendData exposes through ISeq, its delete list,
 * and the PLU image names and image files KeyV2RecvData derives from a received keypad.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SerializeableKeyPad;
using Xunit;
using Zaldetor;
using Zaldetor.Scale;
using static Zaldetor.Scale.Data;
using static Zaldetor.Scale.Data.Structure;

namespace CLWorksPro.Tests
{
    /// <summary>
    /// The core scale data model (004): the Key V2 sequences that the scale jobs walk, the PLU
    /// field schema (ZaldetorConfig.ini), the scale version text and the frame check bytes.
    /// </summary>
    [Collection("AppPath")]
    public class CoreTests
    {
        /// <summary>
        /// Each page built by MakeCategory gets this many keys, numbered 1 to 4.
        /// </summary>
        private const int KEYS_PER_PAGE = 4;

        /// <summary>
        /// Builds a category with five page slots and fills only the pages named in arrPageCode.
        /// Page code n lands in slot n - 1, so codes must lie in 1 to 5. Every page and key points
        /// back to its owner, which the sequence test reads as page.Category.Code.
        /// </summary>
        private static SerializableCategoryData MakeCategory(SerializableKeypadDataV2 keypad, int nCode, string strImage, int nDept, params int[] arrPageCode)
        {
            SerializableCategoryData category = new SerializableCategoryData
            {
                Keypad = keypad,
                Code = (uint)nCode,
                Name = "C" + nCode,
                DepartmentNo = nDept,
                ImageName = strImage,
                PageData = new SerializeablePageData[5]
            };
            foreach (int nPage in arrPageCode)
            {
                SerializeablePageData page = new SerializeablePageData { Category = category, Code = (uint)nPage, Name = "P" + nPage };
                page.KeyData = new SerializableKeyData[KEYS_PER_PAGE];
                for (int i = 0; i < KEYS_PER_PAGE; i++)
                    page.KeyData[i] = new SerializableKeyData((byte)(i + 1), page);
                category.PageData[nPage - 1] = page;
            }
            return category;
        }

        /// <summary>
        /// CL7200 pole keypad with categories 1 (pages 1, 2) and 3 (page 1); slots 2, 4 and 5 empty.
        /// </summary>
        private static SerializableKeypadDataV2 MakeKeypad()
        {
            SerializableKeypadDataV2 keypad = new SerializableKeypadDataV2
            {
                Model = (int)KeyPad.ScaleModel.CL7200,
                Type = (int)KeyPad.ScaleType.Pole,
                CategoryData = new SerializableCategoryData[5]
            };
            // Slots at index 1, 3 and 4 stay null, so the sequences must skip gaps. Category 1 has
            // an image name and department 11; category 3 has an empty image name and department
            // 33.
            keypad.CategoryData[0] = MakeCategory(keypad, 1, "cat1.png", 11, 1, 2);
            keypad.CategoryData[2] = MakeCategory(keypad, 3, "", 33, 1);
            return keypad;
        }

        [Fact]
        public void KeyV2Download_WalksEveryCategoryAndPageInOrder()
        {
            KeyV2SendData send = new KeyV2SendData(MakeKeypad(), new List<Plu_image>(), new List<Plu_ImageName>(), true);

            // The category sequence skips the null slot: seq 0 is category 1, seq 1 is category 3,
            // and seq 2 is past the end.
            ISeq categories = (ISeq)send.GetData(KeyV2SendData.SendType.CATEGORY_NAME);
            Assert.True(categories.IsAvailable(0));
            Assert.True(categories.IsAvailable(1));
            Assert.False(categories.IsAvailable(2));
            Assert.Equal(1u, ((SerializableCategoryData)categories.GetSeqData(0)).Code);
            Assert.Equal(3u, ((SerializableCategoryData)categories.GetSeqData(1)).Code);

            ISeq pages = (ISeq)send.GetData(KeyV2SendData.SendType.KEY_DATA);
            List<string> lstPages = new List<string>();
            // Walks until IsAvailable turns false, so matching the expected list also shows that
            // no extra pages follow.
            for (int nSeq = 0; pages.IsAvailable(nSeq); nSeq++)
            {
                SerializeablePageData page = (SerializeablePageData)pages.GetSeqData(nSeq);
                lstPages.Add(page.Category.Code + "-" + page.Code);
            }
            Assert.Equal(new[] { "1-1", "1-2", "3-1" }, lstPages);
        }

        [Fact]
        public void KeyV2Delete_SendsFirstAndLastCategory()
        {
            // Built from a plain list of category codes, the delete sequence yields them in list
            // order and -1 once the index passes the end.
            ISeq delete = (ISeq)new KeyV2SendData(new List<int> { 4, 9 }).GetData(KeyV2SendData.SendType.Delete);

            Assert.True(delete.IsAvailable(0));
            Assert.Equal(4, delete.GetSeqData(0));
            Assert.True(delete.IsAvailable(1));
            Assert.Equal(9, delete.GetSeqData(1));
            Assert.False(delete.IsAvailable(2));
            Assert.Equal(-1, delete.GetSeqData(2));
        }

        [Fact]
        public void KeyV2Upload_AsksImagesOfReceivedKeypad()
        {
            KeyV2RecvData recv = new KeyV2RecvData(new List<int> { 1, 3 }, (int)KeyPad.ScaleModel.CL7200, (int)KeyPad.ScaleType.Pole, "/img", "/catimg", true);
            SerializableKeypadDataV2 keypad = MakeKeypad();
            // Copies the five category slots into the received keypad, so that key 2 on page 1 of
            // category 3 can be made the one PLU key.
            Array.Copy(keypad.CategoryData, recv.KeypadData.KeypadData.CategoryData, keypad.CategoryData.Length);
            SerializableKeyData key = recv.KeypadData.KeypadData.CategoryData[2].PageData[0].KeyData[1];
            key.KeyType = (byte)KeyPadDataV2.KeyType.PLU;
            key.KeyValue = 101;

            // Only the PLU key is asked for, under category 3's department 33 and its key value
            // 101.
            List<Plu_ImageName> lstAsk = ((KeyV2ImageNameData)recv.GetData(KeyV2RecvData.ReceiveType.ReadPLU)).GetData();
            Assert.Single(lstAsk);
            Assert.Equal(33, lstAsk[0].nDepart);
            Assert.Equal(101u, lstAsk[0].nPLU);

            recv.ImageNameList.Add(new Plu_ImageName { nDepart = 33, nPLU = 101, strPictureFile = " p101.png " });
            // Category 1's image comes before the PLU image. Category 3's empty image name adds
            // nothing, and the padded name comes back trimmed. Category images get the category
            // path and PLU images the image path.
            List<Plu_image> lstFiles = ((KeyV2ImageFileData)recv.GetData(KeyV2RecvData.ReceiveType.FTPGetFile)).GetData();
            Assert.Equal(new[] { "cat1.png", "p101.png" }, lstFiles.Select(f => f.strName).ToArray());
            Assert.IsType<CategoryImage>(lstFiles[0]);
            Assert.Equal("/catimg", lstFiles[0].DestinationPath);
            Assert.Equal("/img", lstFiles[1].DestinationPath);
        }
    }
}
