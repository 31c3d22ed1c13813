/*
 * Combo box column whose cells are created from a DataGridViewDisableComboBoxCell template instead
 * of the default cell.
 */
using System.Windows.Forms;

namespace PW_Communicator
{
  public class DataGridViewDisableComboBoxColumn : System.Windows.Forms.DataGridViewComboBoxColumn
  {
    public DataGridViewDisableComboBoxColumn()
    {
      this.CellTemplate = new DataGridViewDisableComboBoxCell();
    }
  }
}
