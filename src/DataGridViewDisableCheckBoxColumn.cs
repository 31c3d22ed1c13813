/*
 * Check box column whose cells are created from a DataGridViewDisableCheckBoxCell template instead
 * of the default cell.
 */
using System.Windows.Forms;

namespace PW_Communicator
{
  public class DataGridViewDisableCheckBoxColumn : System.Windows.Forms.DataGridViewCheckBoxColumn
  {
    public DataGridViewDisableCheckBoxColumn()
    {
      this.CellTemplate = new DataGridViewDisableCheckBoxCell();
    }
  }
}
