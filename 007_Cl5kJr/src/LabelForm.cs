/*
 * Loads a label file made of a 128-byte binary header followed by a 4096-byte print scenario, and
 * keeps the parsed header and a shape list for the editor. LoadLabelFile reads the header through
 * InterpreteLabelHeader and passes the scenario to the renderer. It then calls MakeCMPFile, which
 * reopens the same file and copies each embedded image into its own temp file with a fixed 32-byte
 * header. The AddField methods turn a property object's Left/Top/Width/Height into corner
 * coordinates and append it to m_shapes, which IsFieldExist then scans.
 */
using System;
using System.Text;
using System.IO;

using System.Drawing.Imaging;

namespace CL_Works_Pro_LabelEditor
{
    public class LabelForm
    {
        /// <summary>
        /// Number of image slots MakeCMPFile walks in m_clLabelHeader.labelImageInfo.
        /// </summary>
        const int DF_MAX_IMAGE_COUNT = 5;

        int m_fieldType;
        int m_fontTable;

        public PrtRender m_prtRender;

        /// <summary>
        /// Set only by LoadLabelFile; MakeCMPFile reads it, so it must be filled before that call.
        /// </summary>
        public CLabelHeader m_clLabelHeader;
        public Shapes m_shapes = new Shapes();

        public LabelForm()
        {
            // The renderer gets a reference back to this form at construction.
            m_prtRender = new PrtRender(this);
        }

        //--------------------------------------------------------
        // CMP 파일 만들기
        private void MakeCMPFile(string filePath)
        {
            byte[] dest;
            byte[] tmpBuff;
            byte[] ctmpBuff;
            int tmpSize;
            string fileName;
            FileStream fp;

            CCmpHeader cmpHead = new CCmpHeader();

            // One temp file is written per non-empty slot; an empty slot, or one whose size is
            // zero, is skipped.
            for (int i = 0; i < DF_MAX_IMAGE_COUNT; i++)
            {
                if (m_clLabelHeader.labelImageInfo[i] == null || m_clLabelHeader.labelImageInfo[i].size == 0)
                    continue;

                tmpSize = m_clLabelHeader.labelImageInfo[i].size;
                // The temp file is named after the image id, so two slots with the same id write
                // to the same file and the later one wins.
                fileName = string.Format("{0}\\{1}.cmp", Path.GetTempPath(), m_clLabelHeader.labelImageInfo[i].id);

                fp = File.OpenRead(filePath);
                long imageAddress = m_clLabelHeader.labelImageInfo[i].address;
                // Skips a slot whose byte range does not fit inside the file, e.g. file length
                // 1000, size 200 and address 850: 850 > 800, so nothing is written for it.
                if (tmpSize < 0 || imageAddress < 0 || imageAddress > fp.Length - tmpSize)
                {
                    fp.Close();
                    continue;
                }
                tmpBuff = new byte[tmpSize];
                fp.Seek(imageAddress, SeekOrigin.Begin);
                fp.Read(tmpBuff, 0, tmpSize);

                // CBarFileWriter의 구조체를 굳이 사용할 필요 없이, CCmpHeader 구조체를 이용해 필드에 맞게 넣어준다.
                cmpHead.format = ".CMP.";    //5
                cmpHead.company = "ZALDETOR";   //10
                cmpHead.usage = "PTO";   //4
                cmpHead.version[0] = 1;
                cmpHead.version[1] = 0;
                cmpHead.id = m_clLabelHeader.labelImageInfo[i].id;
                cmpHead.width = m_clLabelHeader.labelImageInfo[i].width;
                cmpHead.height = m_clLabelHeader.labelImageInfo[i].height;
                fp.Close();

                fp = File.Open(fileName, FileMode.Create);

                // 32바이트는 변하지 않는 길이.
                dest = new byte[32 + tmpSize];
                // Layout: format in bytes 0-4 with byte 5 left zero, version at 6-7, company at
                // 8-17, 4 reserved bytes at 18-21, usage at 22-25, then id, width and height; with
                // 2-byte values these end exactly at offset 32.
                int offset = 0;
                ctmpBuff = Encoding.Default.GetBytes(cmpHead.format);
                Array.Copy(ctmpBuff, 0, dest, offset, 5);
                offset += 6;
                dest[offset++] = cmpHead.version[0];
                dest[offset++] = cmpHead.version[1];

                ctmpBuff = Encoding.Default.GetBytes(cmpHead.company);
                // Copies the whole encoded string; a value longer than its slot would run into the
                // next field, since offset then moves by the fixed slot size.
                Array.Copy(ctmpBuff, 0, dest, offset, ctmpBuff.Length);
                offset += 10;

                offset += 4; // reserved

                ctmpBuff = Encoding.Default.GetBytes(cmpHead.usage);
                Array.Copy(ctmpBuff, 0, dest, offset, ctmpBuff.Length);
                offset += 4;

                ctmpBuff = BitConverter.GetBytes(cmpHead.id);
                Array.Copy(ctmpBuff, 0, dest, offset, ctmpBuff.Length);
                offset += ctmpBuff.Length;

                ctmpBuff = BitConverter.GetBytes(cmpHead.width);
                Array.Copy(ctmpBuff, 0, dest, offset, ctmpBuff.Length);
                offset += ctmpBuff.Length;

                ctmpBuff = BitConverter.GetBytes(cmpHead.height);
                Array.Copy(ctmpBuff, 0, dest, offset, ctmpBuff.Length);
                offset += ctmpBuff.Length;

                // The raw image bytes follow directly after the header, and only offset + tmpSize
                // bytes are written.
                Array.Copy(tmpBuff, 0, dest, offset, tmpSize);
                fp.Write(dest, 0, offset + tmpSize);
                fp.Close();
            }
        }

        // 파일을 가져와서 데이터를 로딩할 때 사용한다.
        public void LoadLabelFile(string filePath)
        {
            // Buffer sizes match the file layout: a 128-byte header, then the scenario starting at
            // offset 128.
            byte[] labelHeader = new byte[128];

            // One byte larger than what is read, so the byte after the scenario data stays zero.
            byte[] scenario = new byte[4096 + 1];

            FileStream fp = File.OpenRead(filePath);

            // Read's return value is not checked, so in a shorter file the bytes it does not fill
            // stay zero.
            fp.Read(labelHeader, 0, 128);
            m_clLabelHeader = InterpreteLabelHeader(labelHeader);

            fp.Seek(128, SeekOrigin.Begin);
            fp.Read(scenario, 0, 4096);
            fp.Close();

            // RENDERING 준비
            m_prtRender.PrtInterpreter(scenario, 4096);

            // CMP 파일 만들기.
            MakeCMPFile(filePath);
        }

        // LABEL 파일에 면한 라벨 헤더 가져오기
        private CLabelHeader InterpreteLabelHeader(byte[] data)
        {
            CLabelHeader label = new CLabelHeader();

            int pos = 0;
            // L is the width of the current field; pos advances by L after each one, keeping the
            // offsets in step with the writer's layout.
            int L = 6;

            // Only the first 5 bytes of the 6-byte format slot are turned into text; the sixth is
            // skipped.
            label.format = CommonFunc.ConvertByteArrayToString(data, pos, L - 1);
            pos += L;

            label.version[0] = data[pos]; pos++;
            label.version[1] = data[pos]; pos++;

            L = 10;
            label.company = CommonFunc.ConvertByteArrayToString(data, pos, L);
            pos += L;

            label.model[0] = data[pos]; pos++;
            label.model[1] = data[pos]; pos++;
            // After model, pos is 22, so usage sits at 22-25, id at 26, width at 28 and height at
            // 30, matching the CMP header offsets.
            pos += 2; // reserved [ 2 ] 

            L = 4;
            label.usage = CommonFunc.ConvertByteArrayToString(data, pos, L);
            pos += L;

            L = 2;
            label.id = BitConverter.ToInt16(data, pos);
            pos += L;

            L = 2;
            label.width = BitConverter.ToInt16(data, pos);
            pos += L;

            L = 2;
            label.height = BitConverter.ToInt16(data, pos);
            pos += L;

            L = 16;
            label.name = CommonFunc.ConvertByteArrayToString(data, pos, L);
            pos += L;

            L = 4;
            label.sizeLabel = BitConverter.ToInt32(data, pos);
            pos += L;

            L = 4;
            label.itemAddr = BitConverter.ToInt32(data, pos);
            pos += L;

            L = 2;
            label.itemCount = BitConverter.ToInt16(data, pos);
            // pos is now 58; each image entry takes 14 bytes, so five entries end exactly at 128,
            // the header size.
            pos += L;

            // INFO Serial에 따른, labeImageInfo 객체 초기화, 바인딩 
            for (int i = 0; i < label.labelImageInfo.Length; i++)
            {
                // Every slot gets a fresh object, so MakeCMPFile's null check only matters when
                // the header was built another way.
                label.labelImageInfo[i] = new CLabelImageInfo();
                CLabelImageInfo info = label.labelImageInfo[i];

                L = 4;
                info.address = BitConverter.ToInt32(data, pos);
                pos += L;

                L = 4;
                info.size = BitConverter.ToInt32(data, pos);
                pos += L;

                L = 2;
                info.id = BitConverter.ToInt16(data, pos);
                pos += L;

                L = 2;
                info.width = BitConverter.ToInt16(data, pos);
                pos += L;

                L = 2;
                info.height = BitConverter.ToInt16(data, pos);
                pos += L;
            }

            return label;
        }

        // 바코드 object를 Drawing 객체에 insert
        public void AddFieldBarcode(PropertyBarcode data)
        {
            int x = data.Left;
            int y = data.Top;
            int x1 = data.Left + data.Width;
            // Barcodes use FullHeight rather than Height for the bottom edge, e.g. Top 10 with
            // FullHeight 40 gives y1 = 50.
            int y1 = data.Top + data.FullHeight;

            if (data.BarType < 12)
            {
                // Types 0-11 take the sample text at their own index; every type from 12 up shares
                // the entry at index 13.
                data.SampleNumber = Define.BarcodeTextTable[data.BarType];
            }
            else
            {
                data.SampleNumber = Define.BarcodeTextTable[13];
            }

            // Properties를 m_arrList에 추가
            m_shapes.AddBarcode(x, y, x1, y1, data);
        }

        // 직선을 Drawing 객체에 insert
        public void AddFieldLine(PropertyBoxLine data)
        {
            int x = data.Left;
            int y = data.Top;
            int x1 = data.Left + data.Width;
            // Corners are computed as origin plus size, so a negative Width or Height gives x1 < x
            // or y1 < y.
            int y1 = data.Top + data.Height;

            // 일단, Shapes 객체의 컨테이너 ArrayList타입 m_arrList에 추가
            m_shapes.AddLine(x, y, x1, y1, data);

        }

        // 문자열  Drawing 객체에 insert
        public void AddFieldString(PropertyString data)
        {
            int x = data.Left;
            int y = data.Top;
            int x1 = data.Left + data.Width;
            int y1 = data.Top + data.Height;

            m_shapes.AddString(x, y, x1, y1, data);
        }

        // 사각형 Drawing 객체에 insert
        public void AddFieldRect(PropertyBoxLine data)
        {
            int x = data.Left;
            int y = data.Top;
            int x1 = data.Left + data.Width;
            int y1 = data.Top + data.Height;

            // 일단, Shapes 객체의 컨테이너 ArrayList타입 m_arrList에 추가
            m_shapes.AddRect(x, y, x1, y1, data);
        }

        // 이미지  Drawing 객체에 insert
        public void AddFieldImage(PropertyImage data)
        {
            int x = data.Left;
            int y = data.Top;
            int x1 = data.Left + data.Width;
            int y1 = data.Top + data.Height;

            m_shapes.AddImage(x, y, x1, y1, data);
        }

        //----------------------------------------------------------
        // 특정 필드넘버를 갖는 필드가 존재하는 지 체크
        public bool IsFieldExist(int fieldNo)
        {
            bool bFlag = false;
            // Only string shapes are inspected; barcodes, lines, rectangles and images never count
            // as a match.
            foreach (Ele shape in m_shapes.m_arrList)
            {
                // 문자열 필드 체크
                if (shape.fieldType == Define.FieldType.String)
                {
                    PropertyString field = (PropertyString)shape.GetPropertyData();
                    // The number stored in the string's FieldType property is compared with
                    // fieldNo, and the first match ends the scan.
                    if (field.FieldType == fieldNo)
                    {
                        bFlag = true;
                        break;
                    }
                }
            }
            return bFlag;
        }

        public int FontTable
        {
            get { return m_fontTable; }
            set { m_fontTable = value; }
        }

    }
}
