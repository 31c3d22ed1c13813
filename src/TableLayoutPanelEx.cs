using System.Windows.Forms;

namespace PW_Communicator
{
    /// <summary>
    /// TableLayoutPanel whose column and row styles can be set by index. Missing styles up to
    /// the index are added first, so a style can be set before the collection has grown.
    /// </summary>
    public class TableLayoutPanelEx : TableLayoutPanel
    {
        /// <summary>
        /// Sets the size type and width of column index. Styles added before it are AutoSize.
        /// The width is ignored for AutoSize; a negative width (a header made one pixel
        /// narrower than a column not laid out yet) counts as 0.
        /// </summary>
        public void SetColumnStyle(int index, SizeType sizeType, float width)
        {
            while (this.ColumnStyles.Count <= index)
            {
                this.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            }
            this.ColumnStyles[index].SizeType = sizeType;
            this.ColumnStyles[index].Width = System.Math.Max(0f, width);
        }

        /// <summary>
        /// Sets the size type and height of row index. Styles added before it are AutoSize.
        /// The height is ignored for AutoSize; a negative height counts as 0.
        /// </summary>
        public void SetRowStyle(int index, SizeType sizeType, float height = 0)
        {
            while (this.RowStyles.Count <= index)
            {
                this.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            }
            this.RowStyles[index].SizeType = sizeType;
            this.RowStyles[index].Height = System.Math.Max(0f, height);
        }
    }
}
