/*
 * Edits a harmonic order range with spin boxes for the lower and upper orders, a drop-down for the
 * order selection, and a label for the item count. Each control change puts its new value into the
 * current range and passes it through UpdateSettingList, which normalizes, stores and redisplays
 * it.
 */
using System;
using System.Windows.Forms;
using HIOKI_PWlink;
using PW_Communicator.Properties;

namespace PW_Communicator
{
    public partial class HarmListOption : Form
    {
        public HARM_ORD_RANGE m_HarmOrd;

        public HarmListOption(HARM_ORD_RANGE harm_ord)
        {
            InitializeComponent();
            UpdateSettingList(harm_ord);
        }

        private void UpdateSettingList(HARM_ORD_RANGE harm_ord)
        {
            bool dummy = false;
            harm_ord.Normalize(out dummy);

            m_HarmOrd = harm_ord;

            // Maximum is set before Value and Minimum after it, so Value stays inside the limits.
            // Each box is bounded by the other's order, which keeps lower no greater than upper.
            numudUpper.Maximum = m_HarmOrd.upper_limit;
            // Changing Value raises ValueChanged, which re-enters this method.
            numudUpper.Value = m_HarmOrd.upper;
            numudUpper.Minimum = m_HarmOrd.lower;

            numudLower.Maximum = m_HarmOrd.upper;
            numudLower.Value = m_HarmOrd.lower;
            numudLower.Minimum = m_HarmOrd.lower_limit;

            switch (m_HarmOrd.sel)
            {
                case HARM_ORD_RANGE.ORD_SEL.EVEN:
                    cmbbxDataSel.Text = Resources.IDS_HARM_ORDER_EVEN;
                    break;
                case HARM_ORD_RANGE.ORD_SEL.ODD:
                    cmbbxDataSel.Text = Resources.IDS_HARM_ORDER_ODD;
                    break;
                default:
                    cmbbxDataSel.Text = Resources.IDS_HARM_ORDER_ALL;
                    break;
            }

            lblItemNumData.Text = m_HarmOrd.ItemNum.ToString();
        }

        private void numudUpper_ValueChanged(object sender, EventArgs e)
        {
            HARM_ORD_RANGE uppercopy = m_HarmOrd;

            uppercopy.upper = (uint)numudUpper.Value;
            UpdateSettingList(uppercopy);
        }

        private void numudLower_ValueChanged(object sender, EventArgs e)
        {
            HARM_ORD_RANGE lowercopy = m_HarmOrd;

            lowercopy.lower = (uint)numudLower.Value;
            UpdateSettingList(lowercopy);
        }
        
        private void cmbbxDataSel_SelectedIndexChanged(object sender, EventArgs e)
        {
            HARM_ORD_RANGE cmbbxcopy = m_HarmOrd;

            // The index is cast straight to ORD_SEL, so the items must stay in enum order.
            cmbbxcopy.sel = (HARM_ORD_RANGE.ORD_SEL)cmbbxDataSel.SelectedIndex;
            UpdateSettingList(cmbbxcopy);
        }

   }
}
