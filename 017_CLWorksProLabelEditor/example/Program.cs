// Example of the label editor pieces (017_CLWorksProLabelEditor with 007's label classes):
//   LabelExample [label file]
// loads the label format file (LabelForm.LoadLabelFile: header, PrtRender decoding the command
// block into fields), shows it drawn (each field renders through ZaldetorPrtRender, here the
// stand-in in stubs/ZaldetorPrtRender) and opens frmStringProperties on its first text field;
// what OK changes is drawn again. Without a file it writes a small label format file first.
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using AlteVik;
using CL_Works_Pro_LabelEditor;

namespace LabelExample
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            AppPath.AppWorkingPath = Application.StartupPath;
            AppPath.AppDocumentPath = Application.StartupPath;

            string strPath = args.Length > 0 ? args[0] : WriteSampleLabel(Path.Combine(Path.GetTempPath(), "LabelExample.lbl"));
            LabelForm labelForm = new LabelForm();
            labelForm.LoadLabelFile(strPath);
            labelForm.m_shapes.Deselect();

            Form wnd = new Form();
            wnd.Text = string.Format("{0} - {1} ({2} fields)", Path.GetFileName(strPath), labelForm.m_clLabelHeader.name, labelForm.m_shapes.m_arrList.Count);
            wnd.ClientSize = new Size(Math.Max(200, (int)labelForm.m_clLabelHeader.width + 20), Math.Max(100, (int)labelForm.m_clLabelHeader.height + 20));
            wnd.BackColor = Color.LightGray;
            Panel pnlLabel = new Panel();
            pnlLabel.Location = new Point(10, 10);
            pnlLabel.Size = new Size(labelForm.m_clLabelHeader.width, labelForm.m_clLabelHeader.height);
            pnlLabel.BackColor = Color.White;
            // One label dot per pixel. (Shapes.DrawUnselected draws at zoom 0.1 under PageScale 10,
            // which Mono's libgdiplus does not apply, so the fields are drawn one by one.)
            pnlLabel.Paint += (s, e) =>
            {
                foreach (Ele ele in labelForm.m_shapes.m_arrList)
                {
                    ele.Draw(e.Graphics, 0, 0, 1f);
                }
            };
            wnd.Controls.Add(pnlLabel);

            wnd.Shown += (s, e) => wnd.BeginInvoke((MethodInvoker)delegate
            {
                foreach (Ele ele in labelForm.m_shapes.m_arrList)
                {
                    if (ele.fieldType != Define.FieldType.String)
                        continue;
                    DataTable dtTTFFont = new DataTable();
                    dtTTFFont.Columns.Add("FontID", typeof(int));
                    dtTTFFont.Columns.Add("FontName", typeof(string));
                    using (frmStringProperties dlg = new frmStringProperties((PropertyString)ele.GetPropertyData(), dtTTFFont))
                    {
                        dlg.StartPosition = FormStartPosition.CenterScreen;
                        if (dlg.ShowDialog(wnd) == DialogResult.OK && dlg.IsUpdated())
                        {
                            PropertyString prop = dlg.GetProperties();
                            ele.SetPropertyData(prop);
                            ele.SetAlignLeft(prop.Left);
                            ele.SetAlignTop(prop.Top);
                            ele.SetSameAll(prop.Width, prop.Height);
                            pnlLabel.Invalidate();
                        }
                    }
                    break;
                }
            });
            Application.Run(wnd);
        }

        private static byte[] Word(int n)
        {
            return new byte[] { (byte)(n >> 8), (byte)n };
        }

        /// <summary>
        /// A label format file: 128-byte header (name, id, size, item count), then the command
        /// block at 128 (ESC 'S' text, 'B' barcode, 'L' lines; sub-commands after commas, words
        /// high byte first).
        /// </summary>
        private static string WriteSampleLabel(string strPath)
        {
            const byte ESC = 0x1B;
            List<byte> cmd = new List<byte>();
            cmd.AddRange(new byte[] { ESC, (byte)'L', (byte)'X' }); cmd.AddRange(Word(4));
            cmd.AddRange(new byte[] { (byte)',', (byte)'Y' }); cmd.AddRange(Word(4));
            cmd.AddRange(new byte[] { (byte)',', (byte)'B', 2, 0 }); cmd.AddRange(Word(307)); cmd.AddRange(Word(215)); // frame (drawn first: a field's image is opaque)
            cmd.AddRange(new byte[] { ESC, (byte)'S', (byte)'X' }); cmd.AddRange(Word(16));
            cmd.AddRange(new byte[] { (byte)',', (byte)'Y' }); cmd.AddRange(Word(16));
            cmd.AddRange(new byte[] { (byte)',', (byte)'W' }); cmd.AddRange(Word(280));
            cmd.AddRange(new byte[] { (byte)',', (byte)'H' }); cmd.AddRange(Word(40));
            cmd.AddRange(new byte[] { (byte)',', (byte)'M', 1, (byte)',', (byte)'N', 1 });           // magnitude 1 x 1
            cmd.AddRange(new byte[] { (byte)',', (byte)'*', (byte)',', (byte)'F', 29 });              // PLU name, bold
            cmd.AddRange(new byte[] { (byte)',', (byte)'@', (byte)',', (byte)'Y' }); cmd.AddRange(Word(64));
            cmd.AddRange(new byte[] { (byte)',', (byte)'[' }); cmd.AddRange(Encoding.ASCII.GetBytes("Price/kg")); cmd.Add(0);
            cmd.AddRange(new byte[] { (byte)',', (byte)'X' }); cmd.AddRange(Word(160));
            cmd.AddRange(new byte[] { (byte)',', (byte)'W' }); cmd.AddRange(Word(136));
            cmd.AddRange(new byte[] { (byte)',', (byte)'F', 6 });                                     // unit price
            cmd.AddRange(new byte[] { ESC, (byte)'L', (byte)'X' }); cmd.AddRange(Word(16));
            cmd.AddRange(new byte[] { (byte)',', (byte)'Y' }); cmd.AddRange(Word(110));
            cmd.AddRange(new byte[] { (byte)',', (byte)'H', 3, 0 }); cmd.AddRange(Word(295));           // line
            cmd.AddRange(new byte[] { ESC, (byte)'B', (byte)'X' }); cmd.AddRange(Word(16));
            cmd.AddRange(new byte[] { (byte)',', (byte)'Y' }); cmd.AddRange(Word(124));
            cmd.AddRange(new byte[] { (byte)',', (byte)'T', 0, (byte)',', (byte)'W', 2 });
            cmd.AddRange(new byte[] { (byte)',', (byte)'H' }); cmd.AddRange(Word(80)); cmd.AddRange(Word(60)); cmd.AddRange(Word(18));
            cmd.AddRange(new byte[] { (byte)',', (byte)'F', 0 });                                     // barcode

            byte[] file = new byte[128 + 4096];
            Encoding.ASCII.GetBytes(".LBL.").CopyTo(file, 0);
            Encoding.ASCII.GetBytes("ZALDETOR").CopyTo(file, 8);
            BitConverter.GetBytes((short)1).CopyTo(file, 26);
            BitConverter.GetBytes((short)312).CopyTo(file, 28);
            BitConverter.GetBytes((short)220).CopyTo(file, 30);
            Encoding.ASCII.GetBytes("SAMPLE").CopyTo(file, 32);
            BitConverter.GetBytes(file.Length).CopyTo(file, 48);
            BitConverter.GetBytes(128).CopyTo(file, 52);
            BitConverter.GetBytes((short)6).CopyTo(file, 56);
            cmd.CopyTo(file, 128);
            File.WriteAllBytes(strPath, file);
            return strPath;
        }
    }
}
