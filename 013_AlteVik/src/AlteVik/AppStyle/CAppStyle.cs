/*
 * Shared colors for toolbars and grids, plus GridStyle.InitStyle, which copies the grid colors
 * into a DataGridView's header and row styles. The colors are static, writable fields. Changing
 * one affects later InitStyle calls, but not grids already styled, because Color is a struct and
 * its value is copied. RowSelectionBackColor uses the same RGB (194, 213, 242) as
 * ToolbarStyle.SelectedColor.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace AlteVik.AppStyle
{
    public class ToolbarStyle
    {
        public static Color ActivateColor = Color.FromArgb(251, 231, 162);
        public static Color SelectedColor = Color.FromArgb(194, 213, 242);
    }

    public class GridStyle
    {
        /// <summary>
        /// InitStyle applies neither of these two row colors.
        /// </summary>
        public static Color CheckedRowColor = Color.FromArgb(230, 244, 255);
        public static Color UpdateRowColor = Color.FromArgb(203, 243, 175);

        public static Color ColumnHeaderBackColor = Color.FromArgb(245, 246, 247);
        public static Color ColumnHeaderForeColor = Color.FromArgb(68, 68, 68);

        public static Color AlternatingRowBackColor = Color.FromArgb(250, 250, 250);
        public static Color RowForeColor = Color.FromArgb(38, 38, 38);
        public static Color RowSelectionBackColor = Color.FromArgb(194, 213, 242);
        public static Color RowSelectionForeColor = Color.Black;

        public static Color GridColor = Color.FromArgb(198, 198, 198);

        /// <summary>
        /// Sets the header colors, the alternating row background, and the row text and selection
        /// colors. Also sets a single-line header border and the grid line color.
        /// </summary>
        public static void InitStyle(DataGridView dataGridView)
        {
            dataGridView.ColumnHeadersDefaultCellStyle.BackColor = ColumnHeaderBackColor;
            dataGridView.ColumnHeadersDefaultCellStyle.ForeColor = ColumnHeaderForeColor;
            // With header visual styles enabled, WinForms draws headers using the system theme and
            // ignores the header colors set above.
            dataGridView.EnableHeadersVisualStyles = false;

            dataGridView.AlternatingRowsDefaultCellStyle.BackColor = AlternatingRowBackColor;
            dataGridView.RowsDefaultCellStyle.ForeColor = RowForeColor;
            dataGridView.RowsDefaultCellStyle.SelectionBackColor = RowSelectionBackColor;
            dataGridView.RowsDefaultCellStyle.SelectionForeColor = RowSelectionForeColor;

            dataGridView.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            dataGridView.GridColor = GridColor;
        }
    }
}
