/*
 * A settings dialog for one calculation operation that sets the unit prefix, the number of digits
 * and a manual unit string. Load fills both lists, runs the operation, then takes the current
 * result value or, if that is null, the backup value. It shows that value's engineering string as
 * an example and preselects its prefix and digit count. Each handler writes its change straight
 * into the operation at once, so m_CalcOpe is the only shared state.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using HIOKI_PWlink;

namespace PW_Communicator
{
  public partial class CalcSettingDetail : Form
  {
    /// <summary>
    /// Null when the dialog is opened without an operation; then Load only fills the lists and
    /// every handler does nothing.
    /// </summary>
    CalcOperationBase m_CalcOpe = null;
    /// <param name="calc_ope">CalcOperationのインスタンス</param>
    public CalcSettingDetail(CalcOperationBase calc_ope = null)
    {
      InitializeComponent();

      m_CalcOpe = calc_ope;
    }

    private void CalcSettingDetail_Load(object sender, EventArgs e)
    {
      try
      {
        SetSubUnitList();
        SetKetaList();
        if (m_CalcOpe != null)
        {
          //結果が前回のものか
          m_CalcOpe.ExecOperation();
          lblExample.Text = string.Empty;
          
          Exp3Value exp3_value = m_CalcOpe.m_Result.m_Exp3Value != null ? m_CalcOpe.m_Result.m_Exp3Value : m_CalcOpe.m_ResultValueBkup;
          // With neither a current nor a backup value there is nothing to preview, so the prefix
          // and digit controls are disabled.
          if (exp3_value != null)
          {
            lblExample.Text = exp3_value.GetValueStringEng();
            // Setting SelectedItem here and SelectedIndex below raises the SelectedIndexChanged
            // handlers, which copy the same values back into the operation and rewrite lblExample.
            cmbbxSubUnit.SelectedItem = Exp3Value.Exp2SubUnit(exp3_value.m_ExpDisp);
            // m_Keta is used directly as the list index, which works because entry i of the digit
            // list is the text of i.
            cmbbxKeta.SelectedIndex = exp3_value.m_Keta;
          }
          else
          {
            lblExample.Enabled = false;
            cmbbxSubUnit.Enabled = false;
            cmbbxKeta.Enabled = false;
          }
          txtbxUnitString.Text = m_CalcOpe.m_UnitStringManual;
                   
        }
        
      }
      catch (Exception ex) { Console.WriteLine("CalcSetting::CalcSettingDetail_Load():" + ex.Message); }

    }

    /// <summary>
    /// ret never changes, so this returns true; errors are only logged.
    /// </summary>
    private bool SetSubUnitList()
    {
      bool ret = true;
      //リストセット
      try
      {
        string[] sub_unit_list = { "m", "", "k", "M", "G" };
        this.cmbbxSubUnit.Items.Clear();
        this.cmbbxSubUnit.Items.AddRange(sub_unit_list);
      }
      catch (Exception ex) { Console.WriteLine("CalcSetting::SetSubUnitList():" + ex.Message); }
      return ret;
    }

    private bool SetKetaList()
    {
      bool ret = true;
      //リストセット
      try
      {
        // The index of each entry equals its value (index 3 holds "3"), which Load relies on.
        string[] keta_list = { "0", "1", "2", "3", "4", "5" };
        this.cmbbxKeta.Items.Clear();
        this.cmbbxKeta.Items.AddRange(keta_list);
      }
      catch (Exception ex) { Console.WriteLine("CalcSetting::SetKetaList():" + ex.Message); }
      return ret;
    }

    private void txtbxUnitString_TextChanged(object sender, EventArgs e)
    {
      if (m_CalcOpe != null)
      {
        // Runs on every keystroke, so the operation already holds the text before OK is pressed.
        m_CalcOpe.m_UnitStringManual = txtbxUnitString.Text;
      }
    }

    private void cmbbxSubUnit_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (m_CalcOpe != null)
      {
        string sub_unit = (string)cmbbxSubUnit.SelectedItem;
        // The backup value is always updated, while the current result follows only when it
        // exists, so the label is built from the backup.
        m_CalcOpe.m_ResultValueBkup.m_ExpDisp = Exp3Value.SubUnit2Exp(sub_unit);
        Exp3Value exp3_value = m_CalcOpe.m_Result.m_Exp3Value;
        if (exp3_value != null)
          exp3_value.m_ExpDisp = m_CalcOpe.m_ResultValueBkup.m_ExpDisp;
        //ラベル表示
        lblExample.Text = m_CalcOpe.m_ResultValueBkup.GetValueStringEng();
      }
    }

    private void cmbbxKeta_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (m_CalcOpe != null)
      {
        string keta = (string)cmbbxKeta.SelectedItem;
        // Cannot fail to parse, because every list entry is a digit string.
        m_CalcOpe.m_ResultValueBkup.m_Keta = int.Parse(keta);
        Exp3Value exp3_value = m_CalcOpe.m_Result.m_Exp3Value;
        if (exp3_value != null)
          exp3_value.m_Keta = m_CalcOpe.m_ResultValueBkup.m_Keta;

        //ラベル表示
        lblExample.Text = m_CalcOpe.m_ResultValueBkup.GetValueStringEng();
      }
    }
  }
}
