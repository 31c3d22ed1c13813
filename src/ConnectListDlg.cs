/*
 * A dialog that lists up to MaxTargetNum communication targets, one fixed row per slot. The
 * constructor creates every row as NO_CONNECT, and SetConnectList only stores the array, so rows
 * change only through SetConnectListItem. Add, edit and delete index CommTargetTable directly, so
 * a table with at least MaxTargetNum entries must be set first. Add and edit open AddDlg and, on
 * OK, replace the slot and rewrite its row. Delete resets the row and clears the target object in
 * place.
 */
using System;
using System.Windows.Forms;
using HIOKI_PWlink;

namespace PW_Communicator
{
  public partial class ConnectListDlg : Form
  {
    public CCommTarget[] CommTargetTable;
    /// <summary>
    /// Sets both the number of rows created and the number of slots Add searches.
    /// </summary>
    private const int MaxTargetNum = 4;

    public ConnectListDlg()
    {
      InitializeComponent();
      CreateListItem();
    }

    public void SetConnectList(CCommTarget[] list)
    {
      this.CommTargetTable = list;
    }

    public CCommTarget[] GetConnectList()
    {
      return this.CommTargetTable;
    }

    private void CreateListItem()
    {

      for (int i = 0; i < MaxTargetNum; i++)
      {
        ListViewItem item = new ListViewItem((i + 1).ToString(), 0);
        listViewConnect.Items.Add(item);
        InitListItem(i);
      }
    }

    private void InitListItem(int item_no)
    {
      ListViewItem item = listViewConnect.Items[item_no];

      item.SubItems.Clear();
      // Rows show 1-based slot numbers, so slot 0 shows as "1".
      item.Text = (item_no + 1).ToString();
      item.SubItems.Add("NO_CONNECT");
    }

    private void RegistListItem(int item_no)
    {
      CCommTarget target = this.CommTargetTable[item_no];
      // AddDlg receives the 0-based slot index as text, not the 1-based row label.
      AddDlg add = new AddDlg(item_no.ToString(), target, AddDlg.OPTION.NONE);
      if (add.ShowDialog(this) == DialogResult.OK)
      {
        this.CommTargetTable[item_no] = add.m_CommTarget;
        SetConnectListItem(item_no, this.CommTargetTable[item_no]);
      }
    }

    private void btnAdd_Click(object sender, EventArgs e)
    {
      for (int i = 0; i < MaxTargetNum; i++)
      {
        // A slot counts as empty if it is null or its target has no interface, and Add fills the
        // first such slot.
        if ((this.CommTargetTable[i] == null) || this.CommTargetTable[i].GetIf() == null)
        {
          RegistListItem(i);
          return;
        }
      }
      MessageBox.Show("No Empty Target!!");
        }

    public bool SetConnectListItem(int item_no,CCommTarget target )
    {
      // Only the upper bound is checked.
      if (item_no >= MaxTargetNum)
      {
        Console.WriteLine("ConnectListDlg.SetConnectListItem: err: item_no={0} is too large!!", item_no);
        return false;
            }
      ListViewItem item = listViewConnect.Items[item_no];

      item.SubItems.Clear();
      item.Text = (item_no + 1).ToString();
      // The sub-items follow the column order: model, serial, FarmVer, interface type, then the
      // address from inf1.
      item.SubItems.Add(target.m_IdnData.ModelName);
      item.SubItems.Add(target.m_IdnData.SerialNo);
      item.SubItems.Add(target.m_IdnData.FarmVersion);
      item.SubItems.Add(target.GetIfOptionString("TYPE"));
      item.SubItems.Add(target.m_CommSetting.inf1);

      return true;
    }

    private void listViewConnect_MouseDoubleClick(object sender, MouseEventArgs e)
    {
      // MultiSelect is off, so at most one row is selected, and element 0 is that row.
      int index = listViewConnect.SelectedIndices[0];
      RegistListItem(index);
    }

    private void listViewConnect_MouseClick(object sender, MouseEventArgs e)
    {
      if (e.Button != MouseButtons.Right)
      {
        return;
      }
      contextMenuStrip_Connect.Show(Cursor.Position);
    }

    private void editToolStripMenuItem_Click(object sender, EventArgs e)
    {
      int index = listViewConnect.SelectedIndices[0];
      RegistListItem(index);
    }

    private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
    {
      int index = listViewConnect.SelectedIndices[0];
      InitListItem(index);
      // The target object is cleared rather than removed, so any holder of the array sees the same
      // object emptied.
      if (this.CommTargetTable[index] != null)
        this.CommTargetTable[index].Clear();
    }


  }
}
