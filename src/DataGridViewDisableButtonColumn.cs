/*
 * Button column whose cells are created from a DataGridViewDisableButtonCell template instead of
 * the default cell.
 */
using System.Windows.Forms;

namespace PW_Communicator
{
  public class DataGridViewDisableButtonColumn : System.Windows.Forms.DataGridViewButtonColumn
  {
    public DataGridViewDisableButtonColumn()
    {
      this.CellTemplate = new DataGridViewDisableButtonCell();
    }
  }
}
