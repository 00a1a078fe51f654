/*
 * Reads a binary ROM image and turns its caption area into lookup tables. The public loader reads
 * the whole file and parses the fixed header at offset 0 to find the caption pointer. It then
 * passes byte offsets to private readers, each decoding one fixed-width layout: 60-byte caption
 * records or 32-byte PLU caption slots. Multi-byte fields are read with BitConverter in the host
 * byte order, and text is decoded with the current application language's encoding, with NUL
 * padding removed. A separate lookup maps a parameter or menu ID to its caption number through the
 * shared structure tables.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace CL_Works_Pro
{
    public static class HandleRomFile
    {
        //Caption
        private const int CAPTION_DATA_SIZE = 60;
        /// <summary>
        /// Distance from the caption pointer to the PLU caption block.
        /// </summary>
        private const int PLU_CAPTION_OFFSET = 78548;
        /// <summary>
        /// Caption text that marks the end of the record table.
        /// </summary>
        private const string END_OF_CAPTION_DATA = @"(end)";

        /// <summary>
        /// Returns false with both dictionaries empty when the file does not exist, otherwise fills
        /// them and returns true; read or parse errors are not caught here.
        /// </summary>
        public static bool GetCaptionDataFromRomFile(string strRomFile, out Dictionary<ushort, CAPTION_DATA> dicCaption, out Dictionary<int, string> dicPLUCaption)
        {
            int nOffset = 0;
            bool bRes = true;
            dicCaption = new Dictionary<ushort, CAPTION_DATA>();
            dicPLUCaption = new Dictionary<int, string>();

            if (System.IO.File.Exists(strRomFile))
            {
                byte[] bArrData = System.IO.File.ReadAllBytes(strRomFile);
                ROM_FILE_HEADER RomFileHeader = GetRomFileHeader(bArrData, 0);

                // PLU captions are read separately from the record scan below, so they are loaded
                // even when the table ends early at the marker.
                dicPLUCaption = GetPLUCaptionData(bArrData, (int)RomFileHeader.nCaptionPnt + PLU_CAPTION_OFFSET);

                // The scanned area is 72004 bytes, which holds 1200 whole 60-byte records; the
                // last 4 bytes are never read.
                int nCaptionEndPoint = (int)(RomFileHeader.nCaptionPnt + 72004UL);
                nOffset = (int)RomFileHeader.nCaptionPnt;
                for (; nOffset < nCaptionEndPoint; nOffset += CAPTION_DATA_SIZE)
                {
                    // Stops before a record that would run past the area end, so only whole
                    // records are decoded.
                    if ((nOffset + CAPTION_DATA_SIZE) > nCaptionEndPoint) break;

                    CAPTION_DATA currentData = GetCaptionData(bArrData, nOffset);

                    // The comparison uses the text after NUL removal, so a padded "(end)" still
                    // matches.
                    if (currentData.strCaption == END_OF_CAPTION_DATA)
                    {
                        break;
                    }

                    // Records with code 0 or empty text are skipped, and when a code repeats, the
                    // first record kept wins.
                    if (!dicCaption.ContainsKey(currentData.nCode) && currentData.nCode != 0 && !string.IsNullOrEmpty(currentData.strCaption))
                    {
                        dicCaption.Add(currentData.nCode, currentData);
                    }
                }
            }
            else
            {
                bRes = false;
            }

            return bRes;
        }

        /// <summary>
        /// 전달받은 키값이 등록된 캡션번호를 리턴한다.
        /// </summary>
        /// <param name="nID">캡션번호를 구하고자 하는 키</param>
        /// <returns>ID에 해당하는 캡션 번호</returns>
        public static ushort GetCaptionNoFromID(ushort nID)
        {
            ushort nCaptionNo = 0;
            Zaldetor.Scale.Data.Structure.PARAMETER_DATA ParaData;

            // The parameter table is searched first, and the menu table only when it has no entry;
            // 0 is returned when neither has the ID.
            if (Zaldetor.Scale.Data.Structure.dicParameterList.TryGetValue(nID, out ParaData) || Zaldetor.Scale.Data.Structure.dicMenuList.TryGetValue(nID, out ParaData))
            {
                nCaptionNo = ParaData.nCaptionNum;
            }

            return nCaptionNo;
        }

        /// <summary>
        /// Decodes one 60-byte caption record starting at nOffset; BitConverter throws if a field
        /// runs past the array end.
        /// </summary>
        private static CAPTION_DATA GetCaptionData(byte[] bArrData, int nOffset)
        {
            CAPTION_DATA captionData;
            captionData.nCode = BitConverter.ToUInt16(bArrData, nOffset);
            nOffset += sizeof(ushort);
            captionData.strCaption = Encoding.GetEncoding(AlteVik.AppInformation.AppLanguageCode).GetString(bArrData, nOffset, 34).Replace("\0", string.Empty); //Khmer=34 / 다른언어 30
            nOffset += 34;
            captionData.nInputType = BitConverter.ToUInt16(bArrData, nOffset);
            nOffset += sizeof(ushort);
            captionData.nSaveAddr = BitConverter.ToUInt32(bArrData, nOffset);
            nOffset += sizeof(uint);
            captionData.nSubmenuID = BitConverter.ToUInt16(bArrData, nOffset);
            nOffset += sizeof(ushort);
            captionData.nSubmenuN = BitConverter.ToUInt16(bArrData, nOffset);
            nOffset += sizeof(ushort);
            captionData.nInputLength = BitConverter.ToUInt16(bArrData, nOffset);
            nOffset += sizeof(ushort);
            captionData.nInputDLength = BitConverter.ToUInt16(bArrData, nOffset);
            nOffset += sizeof(ushort);
            captionData.bInputIType = bArrData[nOffset];
            nOffset += sizeof(byte);
            captionData.bInputX = bArrData[nOffset];
            nOffset += sizeof(byte);
            captionData.nInputMin = BitConverter.ToUInt32(bArrData, nOffset);
            nOffset += sizeof(uint);
            captionData.nInputMax = BitConverter.ToUInt32(bArrData, nOffset);
            nOffset += sizeof(uint);

            return captionData;
        }

        /// <summary>
        /// Reads up to 128 fixed 32-byte text slots and keys them 65000 to 65127; for example, slot
        /// 3 starts at nOffset+96 and gets key 65003.
        /// </summary>
        private static Dictionary<int, string> GetPLUCaptionData(byte[] bArrData, int nOffset)
        {
            Dictionary<int, string> dicData = new Dictionary<int, string>();

            for (int i = 0; i < 128; ++i)
            {
                // Ends at the first slot that would run past the file, so a short file yields
                // fewer entries rather than an exception.
                if ((nOffset + (32 * i) + 32) > bArrData.Length) break;
                dicData.Add(i + 65000, Encoding.GetEncoding(AlteVik.AppInformation.AppLanguageCode).GetString(bArrData, nOffset + (32 * i), 32).Replace("\0", string.Empty));
            }

            return dicData;
        }

        /// <summary>
        /// Decodes packed header fields: a 32-byte version text, then 2-byte IDs and 4-byte
        /// pointers and sizes, 94 bytes in total; the caption pointer sits at byte 50.
        /// </summary>
        private static ROM_FILE_HEADER GetRomFileHeader(byte[] bArrData, int nOffset)
        {
            ROM_FILE_HEADER Header;

            Header.strVer = Encoding.GetEncoding(AlteVik.AppInformation.AppLanguageCode).GetString(bArrData, nOffset, 32).Replace("\0", string.Empty);
            nOffset += 32;
            Header.nParamID = BitConverter.ToUInt16(bArrData, nOffset);
            nOffset += sizeof(ushort);
            Header.nParamPnt = BitConverter.ToUInt32(bArrData, nOffset);
            nOffset += sizeof(uint);
            Header.nParamSize = BitConverter.ToUInt32(bArrData, nOffset);
            nOffset += sizeof(uint);
            Header.nSymbolPnt = BitConverter.ToUInt32(bArrData, nOffset);
            nOffset += sizeof(uint);
            Header.nSymbolSize = BitConverter.ToUInt32(bArrData, nOffset);
            nOffset += sizeof(uint);
            Header.nCaptionPnt = BitConverter.ToUInt32(bArrData, nOffset);
            nOffset += sizeof(uint);
            Header.nCaptionSize = BitConverter.ToUInt32(bArrData, nOffset);
            nOffset += sizeof(uint);
            Header.nOriginPnt = BitConverter.ToUInt32(bArrData, nOffset);
            nOffset += sizeof(uint);
            Header.nOriginSize = BitConverter.ToUInt32(bArrData, nOffset);
            nOffset += sizeof(uint);
            Header.nKeypadID = BitConverter.ToUInt16(bArrData, nOffset);
            nOffset += sizeof(ushort);
            Header.nKeypadPnt = BitConverter.ToUInt32(bArrData, nOffset);
            nOffset += sizeof(uint);
            Header.nKeypadSize = BitConverter.ToUInt32(bArrData, nOffset);
            nOffset += sizeof(uint);
            Header.nFontPnt = BitConverter.ToUInt32(bArrData, nOffset);
            nOffset += sizeof(uint);
            Header.nFontSize = BitConverter.ToUInt32(bArrData, nOffset);
            nOffset += sizeof(uint);
            Header.nLabelID = BitConverter.ToUInt16(bArrData, nOffset);
            nOffset += sizeof(ushort);
            Header.nLabelPnt = BitConverter.ToUInt32(bArrData, nOffset);
            nOffset += sizeof(uint);
            Header.nLabelSize = BitConverter.ToUInt32(bArrData, nOffset);
            nOffset += sizeof(uint);

            return Header;
        }
    }
}
