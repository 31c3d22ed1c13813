using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace PW_Communicator
{
    /// <summary>
    /// Button cell that can be shown greyed out. Enabled only changes the drawing; the grid's
    /// owner reads it to decide whether a click does anything.
    /// </summary>
    public class DataGridViewDisableButtonCell : DataGridViewButtonCell
    {
        /// <summary>
        /// False draws the cell as a disabled button with grey text.
        /// </summary>
        public bool Enabled { get; set; }

        public DataGridViewDisableButtonCell()
        {
            this.Enabled = true;
        }

        /// <summary>
        /// Copies the cell, including Enabled. The grid clones its column's template for each
        /// new row.
        /// </summary>
        public override object Clone()
        {
            DataGridViewDisableButtonCell cell = (DataGridViewDisableButtonCell)base.Clone();
            cell.Enabled = this.Enabled;
            return cell;
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
            DataGridViewElementStates elementState, object value, object formattedValue, string errorText,
            DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle,
            DataGridViewPaintParts paintParts)
        {
            if (this.Enabled)
            {
                base.Paint(graphics, clipBounds, cellBounds, rowIndex, elementState, value, formattedValue,
                    errorText, cellStyle, advancedBorderStyle, paintParts);
                return;
            }

            Rectangle content = DisabledCellPainter.PaintFrame(graphics, cellBounds, paintParts, cellStyle.BackColor,
                BorderWidths(advancedBorderStyle), cellStyle.Padding,
                () => PaintBorder(graphics, clipBounds, cellBounds, cellStyle, advancedBorderStyle));

            if ((paintParts & DataGridViewPaintParts.ContentBackground) != 0 && content.Width > 0 && content.Height > 0)
            {
                ButtonRenderer.DrawButton(graphics, content, PushButtonState.Disabled);
            }
            if ((paintParts & DataGridViewPaintParts.ContentForeground) != 0)
            {
                // Centred whatever the cell alignment, as the enabled button draws its text.
                DisabledCellPainter.DrawGreyText(graphics, formattedValue as string, cellStyle.Font,
                    DataGridViewContentAlignment.MiddleCenter, content);
            }
        }
    }

    /// <summary>
    /// Check box cell that can be shown greyed out. Enabled only changes the drawing; ReadOnly
    /// is what stops the user from changing the value.
    /// </summary>
    public class DataGridViewDisableCheckBoxCell : DataGridViewCheckBoxCell
    {
        /// <summary>
        /// False draws the check box in its disabled state.
        /// </summary>
        public bool Enabled { get; set; }

        public DataGridViewDisableCheckBoxCell()
        {
            this.Enabled = true;
        }

        /// <summary>
        /// Copies the cell, including Enabled.
        /// </summary>
        public override object Clone()
        {
            DataGridViewDisableCheckBoxCell cell = (DataGridViewDisableCheckBoxCell)base.Clone();
            cell.Enabled = this.Enabled;
            return cell;
        }

        /// <summary>
        /// Commits a click's new state at once. Mono's check box cell only shows the new state
        /// and raises neither CurrentCellDirtyStateChanged nor CellValueChanged until the current
        /// cell changes, while the grids that hold these cells act on the click itself.
        /// </summary>
        protected override void OnContentClick(DataGridViewCellEventArgs e)
        {
            base.OnContentClick(e);
            if ((DataGridView != null) && (DataGridView.CurrentCell == this) && !Equals(Value, EditedFormattedValue))
            {
                DataGridView.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
            DataGridViewElementStates elementState, object value, object formattedValue, string errorText,
            DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle,
            DataGridViewPaintParts paintParts)
        {
            if (this.Enabled)
            {
                base.Paint(graphics, clipBounds, cellBounds, rowIndex, elementState, value, formattedValue,
                    errorText, cellStyle, advancedBorderStyle, paintParts);
                return;
            }

            Rectangle content = DisabledCellPainter.PaintFrame(graphics, cellBounds, paintParts, cellStyle.BackColor,
                BorderWidths(advancedBorderStyle), cellStyle.Padding,
                () => PaintBorder(graphics, clipBounds, cellBounds, cellStyle, advancedBorderStyle));

            if ((paintParts & DataGridViewPaintParts.ContentForeground) != 0)
            {
                // The formatted value is a CheckState for three-state cells and a bool otherwise.
                CheckBoxState state = CheckBoxState.UncheckedDisabled;
                if (formattedValue is CheckState)
                {
                    CheckState check = (CheckState)formattedValue;
                    if (check == CheckState.Checked)
                    {
                        state = CheckBoxState.CheckedDisabled;
                    }
                    else if (check == CheckState.Indeterminate)
                    {
                        state = CheckBoxState.MixedDisabled;
                    }
                }
                else if (formattedValue is bool && (bool)formattedValue)
                {
                    state = CheckBoxState.CheckedDisabled;
                }

                Size glyph = CheckBoxRenderer.GetGlyphSize(graphics, state);
                Point location = new Point(content.X + (content.Width - glyph.Width) / 2,
                                           content.Y + (content.Height - glyph.Height) / 2);
                CheckBoxRenderer.DrawCheckBox(graphics, location, state);
            }
        }
    }

    /// <summary>
    /// Combo box cell that can be shown greyed out. Enabled only changes the drawing; ReadOnly
    /// is what stops the user from changing the value.
    /// </summary>
    public class DataGridViewDisableComboBoxCell : DataGridViewComboBoxCell
    {
        /// <summary>
        /// False draws the cell on a control-coloured background with grey text.
        /// </summary>
        public bool Enabled { get; set; }

        public DataGridViewDisableComboBoxCell()
        {
            this.Enabled = true;
        }

        /// <summary>
        /// Copies the cell, including Enabled.
        /// </summary>
        public override object Clone()
        {
            DataGridViewDisableComboBoxCell cell = (DataGridViewDisableComboBoxCell)base.Clone();
            cell.Enabled = this.Enabled;
            return cell;
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
            DataGridViewElementStates elementState, object value, object formattedValue, string errorText,
            DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle,
            DataGridViewPaintParts paintParts)
        {
            if (this.Enabled)
            {
                base.Paint(graphics, clipBounds, cellBounds, rowIndex, elementState, value, formattedValue,
                    errorText, cellStyle, advancedBorderStyle, paintParts);
                return;
            }

            Rectangle content = DisabledCellPainter.PaintFrame(graphics, cellBounds, paintParts, SystemColors.Control,
                BorderWidths(advancedBorderStyle), cellStyle.Padding,
                () => PaintBorder(graphics, clipBounds, cellBounds, cellStyle, advancedBorderStyle));

            Rectangle text_area = content;
            if (this.DisplayStyle != DataGridViewComboBoxDisplayStyle.Nothing && content.Height > 0)
            {
                // Drop-down arrow at the right, as wide as the cell is high (at most).
                int button_width = System.Math.Min(content.Height, content.Width);
                Rectangle button = new Rectangle(content.Right - button_width, content.Y, button_width, content.Height);
                if ((paintParts & DataGridViewPaintParts.ContentBackground) != 0 && button.Width > 0)
                {
                    ControlPaint.DrawComboButton(graphics, button, ButtonState.Inactive);
                }
                text_area.Width -= button_width;
            }
            if ((paintParts & DataGridViewPaintParts.ContentForeground) != 0)
            {
                DisabledCellPainter.DrawGreyText(graphics, formattedValue as string, cellStyle.Font, cellStyle.Alignment, text_area);
            }
        }
    }

    /// <summary>
    /// Drawing shared by the disabled cells.
    /// </summary>
    internal static class DisabledCellPainter
    {
        /// <summary>
        /// Paints what every disabled cell paints first: the background in backColor and the
        /// border (paintBorder, the cell's own PaintBorder), each when it is to be painted. Gives
        /// the content area: inside the border widths, less the cell padding.
        /// </summary>
        public static Rectangle PaintFrame(Graphics graphics, Rectangle cellBounds, DataGridViewPaintParts paintParts,
            Color backColor, Rectangle borderWidths, Padding padding, System.Action paintBorder)
        {
            if ((paintParts & DataGridViewPaintParts.Background) != 0)
            {
                using (SolidBrush brush = new SolidBrush(backColor))
                {
                    graphics.FillRectangle(brush, cellBounds);
                }
            }
            if ((paintParts & DataGridViewPaintParts.Border) != 0)
            {
                paintBorder();
            }
            return new Rectangle(cellBounds.X + borderWidths.X + padding.Left,
                                 cellBounds.Y + borderWidths.Y + padding.Top,
                                 cellBounds.Width - borderWidths.X - borderWidths.Width - padding.Horizontal,
                                 cellBounds.Height - borderWidths.Y - borderWidths.Height - padding.Vertical);
        }

        /// <summary>
        /// Draws text in the system grey text colour, aligned as asked (centred vertically).
        /// </summary>
        public static void DrawGreyText(Graphics graphics, string text, Font font, DataGridViewContentAlignment alignment, Rectangle area)
        {
            if (string.IsNullOrEmpty(text) || area.Width <= 0 || area.Height <= 0)
            {
                return;
            }
            TextFormatFlags flags = TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine;
            switch (alignment)
            {
                case DataGridViewContentAlignment.TopLeft:
                case DataGridViewContentAlignment.MiddleLeft:
                case DataGridViewContentAlignment.BottomLeft:
                    flags |= TextFormatFlags.Left;
                    break;
                case DataGridViewContentAlignment.TopRight:
                case DataGridViewContentAlignment.MiddleRight:
                case DataGridViewContentAlignment.BottomRight:
                    flags |= TextFormatFlags.Right;
                    break;
                default:
                    flags |= TextFormatFlags.HorizontalCenter;
                    break;
            }
            flags |= TextFormatFlags.VerticalCenter;
            TextRenderer.DrawText(graphics, text, font, area, SystemColors.GrayText, flags);
        }
    }
}
