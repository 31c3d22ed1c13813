using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace HIOKI_PWlink
{
    /// <summary>
    /// One group of instrument settings, shown as one tab page of the instrument setting dialog.
    /// </summary>
    public class CSettingItems
    {
        /// <summary>
        /// Text of the tab page.
        /// </summary>
        public string m_TabLabel;

        /// <summary>
        /// The settings of the group in display order. An entry may be null; it takes no rows.
        /// </summary>
        public CSettingItem[] m_Items;

        /// <summary>
        /// Creates a group.
        /// </summary>
        /// <param name="tab_label">Text of the tab page.</param>
        /// <param name="items">The settings in display order.</param>
        /// <param name="colmn_num">Number of value columns the page needs.</param>
        /// <param name="row_num">Number of rows the page needs.</param>
        public CSettingItems(string tab_label, CSettingItem[] items, int colmn_num, int row_num)
        {
            m_TabLabel = tab_label;
            m_Items = items;
            ColmnNum = colmn_num;
            RowNum = row_num;
        }

        /// <summary>
        /// Creates a group whose page has as many rows as its settings.
        /// </summary>
        /// <param name="tab_label">Text of the tab page.</param>
        /// <param name="items">The settings in display order.</param>
        /// <param name="colmn_num">Number of value columns the page needs.</param>
        public CSettingItems(string tab_label, CSettingItem[] items, int colmn_num)
            : this(tab_label, items, colmn_num, (items != null) ? items.Length : 0)
        {
        }

        /// <summary>
        /// Number of entries in m_Items; 0 means the group gets no page.
        /// </summary>
        public int ItemNum
        {
            get
            {
                return (m_Items != null) ? m_Items.Length : 0;
            }
        }

        /// <summary>
        /// Number of value columns of the page, not counting the label column.
        /// </summary>
        public int ColmnNum { get; private set; }

        /// <summary>
        /// Number of rows of the page.
        /// </summary>
        public int RowNum { get; private set; }

        /// <summary>
        /// Gives every control of the group back the enabled state its setting records.
        /// </summary>
        public void RestoreControlEnableStatus()
        {
            for (int i = 0; i < ItemNum; i++)
            {
                if (m_Items[i] != null)
                {
                    m_Items[i].RestoreControlEnableStatus();
                }
            }
        }
    }

    /// <summary>
    /// One instrument setting with the controls that show and edit it. The base class is a row
    /// that only shows text (e.g. the channel names above the per-channel settings); the derived
    /// classes hold values.
    /// </summary>
    public class CSettingItem
    {
        /// <summary>
        /// Text of the label column.
        /// </summary>
        public string m_Label;

        /// <summary>
        /// Texts of the value columns of a text-only row; may be null.
        /// </summary>
        protected string[] m_ColumnTexts;

        /// <summary>
        /// Creates a text-only row.
        /// </summary>
        /// <param name="label">Text of the label column.</param>
        /// <param name="column_texts">Texts of the value columns.</param>
        public CSettingItem(string label, params string[] column_texts)
        {
            m_Label = label;
            m_ColumnTexts = column_texts;
        }

        /// <summary>
        /// Places the setting's controls into a page from a row on.
        /// </summary>
        /// <param name="panel">The page's layout panel.</param>
        /// <param name="row">First row to use.</param>
        /// <returns>Number of rows used.</returns>
        public virtual int RegistControl(TableLayoutPanel panel, int row)
        {
            panel.Controls.Add(MakeLabel(m_Label, ContentAlignment.MiddleLeft), 0, row);
            if (m_ColumnTexts != null)
            {
                for (int i = 0; i < m_ColumnTexts.Length; i++)
                {
                    panel.Controls.Add(MakeLabel(m_ColumnTexts[i], ContentAlignment.MiddleCenter), i + 1, row);
                }
            }
            return 1;
        }

        /// <summary>
        /// Reads the setting from the instrument and shows it.
        /// </summary>
        /// <param name="target">The instrument, open or not.</param>
        /// <returns>True when the instrument answered.</returns>
        public virtual bool Download(CCommTarget target)
        {
            return true;
        }

        /// <summary>
        /// Sends the values that differ from what the instrument has.
        /// </summary>
        /// <param name="target">The instrument, open or not.</param>
        /// <returns>True when every change could be sent.</returns>
        public virtual bool Upload(CCommTarget target)
        {
            return true;
        }

        /// <summary>
        /// Shows the setting's values in its controls.
        /// </summary>
        public virtual void UpdateControl()
        {
        }

        /// <summary>
        /// Gives the controls the enabled state recorded for them.
        /// </summary>
        public virtual void RestoreControlEnableStatus()
        {
        }

        /// <summary>
        /// Adds the values as "key=value" lines for a settings file.
        /// </summary>
        /// <param name="lines">Lines of the file.</param>
        public virtual void SaveValues(List<string> lines)
        {
        }

        /// <summary>
        /// Takes the values a settings file holds for this setting; values the setting does not
        /// allow are left out.
        /// </summary>
        /// <param name="values">The file's values by key.</param>
        public virtual void LoadValues(Dictionary<string, string> values)
        {
        }

        /// <summary>
        /// Makes a label for a cell of the page.
        /// </summary>
        protected static Label MakeLabel(string text, ContentAlignment align)
        {
            Label label = new Label();
            label.Text = text;
            label.TextAlign = align;
            label.AutoSize = false;
            label.Dock = DockStyle.Fill;
            return label;
        }

        /// <summary>
        /// Runs an action on the control's thread.
        /// </summary>
        protected static void RunOnControlThread(Control control, Action action)
        {
            if ((control != null) && control.IsHandleCreated && control.InvokeRequired)
            {
                control.Invoke(action);
            }
            else
            {
                action();
            }
        }
    }

    /// <summary>
    /// A setting that takes one of a list of values, once or once per channel, shown as one
    /// drop-down list per value. The instrument is asked with "header?" (per channel
    /// "header? ch") and set with "header value" (per channel "header ch,value").
    /// </summary>
    public class CSettingChoiceItem : CSettingItem
    {
        /// <summary>
        /// Command header, e.g. ":VOLTage:RANGe".
        /// </summary>
        public string m_Command;

        /// <summary>
        /// Number of channels for a per-channel setting; 0 for one value.
        /// </summary>
        public int m_ChNum;

        /// <summary>
        /// Values as the instrument names them.
        /// </summary>
        public string[] m_Choices;

        /// <summary>
        /// Values as the drop-down lists show them, in the order of m_Choices.
        /// </summary>
        public string[] m_ChoiceLabels;

        /// <summary>
        /// The values, one per channel (one for a single value): what the controls show and the
        /// file stores. Null where not known.
        /// </summary>
        public string[] m_Setting;

        /// <summary>
        /// The values as last read from the instrument.
        /// </summary>
        protected string[] m_InstrumentSetting;

        /// <summary>
        /// Enabled state of each control: false when the instrument did not answer for it.
        /// </summary>
        protected bool[] m_ControlEnable;

        /// <summary>
        /// The drop-down lists, once registered.
        /// </summary>
        protected ComboBox[] m_Controls;

        /// <summary>
        /// Set while the controls are filled from the values, so their change events leave the
        /// values alone.
        /// </summary>
        private bool m_Updating;

        /// <summary>
        /// Creates a setting.
        /// </summary>
        /// <param name="label">Text of the label column.</param>
        /// <param name="command">Command header.</param>
        /// <param name="ch_num">Number of channels; 0 for one value.</param>
        /// <param name="choices">Values as the instrument names them.</param>
        /// <param name="choice_labels">Values as shown; null to show the instrument's names.</param>
        public CSettingChoiceItem(string label, string command, int ch_num, string[] choices, string[] choice_labels = null)
            : base(label)
        {
            m_Command = command;
            m_ChNum = ch_num;
            m_Choices = choices;
            m_ChoiceLabels = choice_labels ?? choices;
            int n = ValueNum;
            m_Setting = new string[n];
            m_InstrumentSetting = new string[n];
            m_ControlEnable = new bool[n];
            for (int i = 0; i < n; i++)
            {
                m_ControlEnable[i] = true;
            }
        }

        /// <summary>
        /// Number of values: the channels, or 1.
        /// </summary>
        public int ValueNum
        {
            get
            {
                return (m_ChNum > 0) ? m_ChNum : 1;
            }
        }

        /// <inheritdoc/>
        public override int RegistControl(TableLayoutPanel panel, int row)
        {
            panel.Controls.Add(MakeLabel(m_Label, ContentAlignment.MiddleLeft), 0, row);
            m_Controls = new ComboBox[ValueNum];
            for (int i = 0; i < ValueNum; i++)
            {
                ComboBox combo = new ComboBox();
                combo.DropDownStyle = ComboBoxStyle.DropDownList;
                combo.Items.AddRange(m_ChoiceLabels);
                combo.Anchor = AnchorStyles.Left | AnchorStyles.Right;
                combo.Tag = i;
                combo.SelectedIndexChanged += Control_SelectedIndexChanged;
                m_Controls[i] = combo;
                panel.Controls.Add(combo, i + 1, row);
            }
            UpdateControl();
            RestoreControlEnableStatus();
            return 1;
        }

        private void Control_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBox combo = (ComboBox)sender;
            if (!m_Updating && (0 <= combo.SelectedIndex))
            {
                m_Setting[(int)combo.Tag] = m_Choices[combo.SelectedIndex];
            }
        }

        /// <summary>
        /// The query of one value.
        /// </summary>
        /// <param name="index">Channel index from 0, or 0 for a single value.</param>
        protected virtual string QueryString(int index)
        {
            return (m_ChNum > 0) ? string.Format(CultureInfo.InvariantCulture, "{0}? {1}", m_Command, index + 1) : m_Command + "?";
        }

        /// <summary>
        /// The command that sets one value.
        /// </summary>
        /// <param name="index">Channel index from 0, or 0 for a single value.</param>
        /// <param name="value">The value as the instrument names it.</param>
        protected virtual string CommandString(int index, string value)
        {
            return (m_ChNum > 0)
                ? string.Format(CultureInfo.InvariantCulture, "{0} {1},{2}", m_Command, index + 1, value)
                : m_Command + " " + value;
        }

        /// <summary>
        /// The allowed value that an answer or a file names, in the spelling of m_Choices; null
        /// when none does.
        /// </summary>
        protected virtual string FindChoice(string text)
        {
            string value = text.Trim();
            return Array.Find(m_Choices, c => string.Equals(c, value, StringComparison.OrdinalIgnoreCase));
        }

        /// <inheritdoc/>
        public override bool Download(CCommTarget target)
        {
            bool result = true;
            for (int i = 0; i < ValueNum; i++)
            {
                string value = FindChoice(target.ExecQuery(QueryString(i)));
                m_ControlEnable[i] = (value != null);
                if (value == null)
                {
                    result = false;
                    continue;
                }
                m_Setting[i] = value;
                m_InstrumentSetting[i] = value;
            }
            RunOnControlThread(FirstControl, () =>
            {
                UpdateControl();
                RestoreControlEnableStatus();
            });
            return result;
        }

        /// <inheritdoc/>
        public override bool Upload(CCommTarget target)
        {
            bool result = true;
            for (int i = 0; i < ValueNum; i++)
            {
                if ((m_Setting[i] == null) || (m_Setting[i] == m_InstrumentSetting[i]))
                {
                    continue;
                }
                // What the instrument has is known only from the next Download: it may refuse.
                if (target.SendCommand(CommandString(i, m_Setting[i])) <= 0)
                {
                    result = false;
                }
            }
            return result;
        }

        /// <inheritdoc/>
        public override void UpdateControl()
        {
            if (m_Controls == null)
            {
                return;
            }
            m_Updating = true;
            try
            {
                for (int i = 0; i < ValueNum; i++)
                {
                    m_Controls[i].SelectedIndex = (m_Setting[i] != null) ? Array.IndexOf(m_Choices, m_Setting[i]) : -1;
                }
            }
            finally
            {
                m_Updating = false;
            }
        }

        /// <inheritdoc/>
        public override void RestoreControlEnableStatus()
        {
            if (m_Controls == null)
            {
                return;
            }
            for (int i = 0; i < ValueNum; i++)
            {
                m_Controls[i].Enabled = m_ControlEnable[i];
            }
        }

        /// <summary>
        /// Key of a value in a settings file: the header, per channel followed by the channel.
        /// </summary>
        protected string FileKey(int index)
        {
            return (m_ChNum > 0) ? m_Command + " " + (index + 1).ToString(CultureInfo.InvariantCulture) : m_Command;
        }

        /// <inheritdoc/>
        public override void SaveValues(List<string> lines)
        {
            for (int i = 0; i < ValueNum; i++)
            {
                if (m_Setting[i] != null)
                {
                    lines.Add(FileKey(i) + "=" + m_Setting[i]);
                }
            }
        }

        /// <inheritdoc/>
        public override void LoadValues(Dictionary<string, string> values)
        {
            for (int i = 0; i < ValueNum; i++)
            {
                string text;
                if (values.TryGetValue(FileKey(i), out text))
                {
                    string value = FindChoice(text);
                    if (value != null)
                    {
                        m_Setting[i] = value;
                        // The instrument may have changed since it was read: the next Upload sends the value.
                        m_InstrumentSetting[i] = null;
                    }
                }
            }
        }

        private Control FirstControl
        {
            get
            {
                return ((m_Controls != null) && (m_Controls.Length > 0)) ? m_Controls[0] : null;
            }
        }
    }

    /// <summary>
    /// A button in the page that asks the program to open a dialog; it holds no value.
    /// </summary>
    public class CSettingButtonItem : CSettingItem
    {
        /// <summary>
        /// Text of the button.
        /// </summary>
        public string m_ButtonText;

        /// <summary>
        /// Runs when the button is clicked.
        /// </summary>
        private readonly Action m_Click;

        /// <summary>
        /// The button, once registered.
        /// </summary>
        protected Button m_Button;

        /// <summary>
        /// Creates a button row.
        /// </summary>
        /// <param name="label">Text of the label column.</param>
        /// <param name="button_text">Text of the button.</param>
        /// <param name="click">Runs when the button is clicked.</param>
        public CSettingButtonItem(string label, string button_text, Action click)
            : base(label)
        {
            m_ButtonText = button_text;
            m_Click = click;
        }

        /// <inheritdoc/>
        public override int RegistControl(TableLayoutPanel panel, int row)
        {
            panel.Controls.Add(MakeLabel(m_Label, ContentAlignment.MiddleLeft), 0, row);
            m_Button = new Button();
            m_Button.Text = m_ButtonText;
            m_Button.AutoSize = true;
            m_Button.Anchor = AnchorStyles.Left;
            m_Button.Click += (sender, e) => m_Click();
            panel.Controls.Add(m_Button, 1, row);
            return 1;
        }

        /// <inheritdoc/>
        public override void RestoreControlEnableStatus()
        {
            if (m_Button != null)
            {
                m_Button.Enabled = true;
            }
        }
    }
}
