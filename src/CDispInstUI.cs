/*
 * Gives the display form (CDispInstForm) one UI helper object per target model, so the form can
 * call the same hooks whichever target it talks to. CDispInstUI_Base implements every hook as an
 * empty virtual method, so a subclass only overrides what its model needs. CDispInstUI_PW6001
 * rebuilds the voltage, current and motor charts with new Range series on every initialization. It
 * also limits channel check boxes and buttons to the target's unit count and shows the motor image
 * menu items only when the target reports the motor option. CDispInstUI_PW3390 keeps the chart
 * series and only clears their points. It adds every channel control and always hides the motor
 * items. Each subclass hands waveform display back to its own form method, using the form and
 * target stored by the base constructor.
 */
using HIOKI_PWlink;
using System;
using System.Windows.Forms.DataVisualization.Charting;
using System.Windows.Forms;

using System.Drawing;

namespace PW_Communicator
{
    /// <summary>
    /// 表示器UIクラス
    /// </summary>
    public class CDispInstUI_Base
    {
        // 表示器フォーム
        protected CDispInstForm m_formDispInstForm;

        // 相手先機器
        protected CCommTarget m_CommTarget;

        /// <summary>
        /// 表示器UIクラスのコンストラクター
        /// </summary>
        /// <param name="_formDispInstForm">表示器フォーム</param>
        /// <param name="_target">相手側機種</param>
        public CDispInstUI_Base(CDispInstForm _formDispInstForm, CCommTarget _target = null)
        {
            // Every subclass reaches the form and target only through these two fields. The target
            // defaults to null, but the PW6001 overrides read it for UnitNum and OptInfo, so it
            // must be set before those methods run.
            m_formDispInstForm = _formDispInstForm;
            m_CommTarget = _target;
        }

        /// <summary>
        /// The base hook does nothing, so the wave update button keeps whatever Enabled state it
        /// already had.
        /// </summary>
        public virtual void Initialize_DispInstControl(Button btnWaveUpdate)
        {
        }

        /// <summary>
        /// This is a no-op here. CDispInstUI_PW3390 does not override it, so for that model the
        /// charts keep their existing series when this is called.
        /// </summary>
        public virtual void initialize_Chart(Chart chartU, Chart chartI, Chart chartMotor)
        {
        }
        /// <summary>
        /// This is a second chart initialization entry point with no default behavior. Subclasses
        /// decide whether it rebuilds the series or only clears data.
        /// </summary>
        public virtual void initialize_Chart2(Chart chartU, Chart chartI, Chart chartMotor)
        {
        }

        /// <summary>
        /// テーブルレイアウトにチェックボックスを追加
        /// </summary>
        /// <param name="tlp">テーブル</param>
        /// <param name="ColumnIndex">テーブルの列インデックス</param>
        /// <param name="RowIndex">テーブルの行インデックス</param>
        public virtual void AddChkControl(TableLayoutPanelEx tlp, int ColumnIndex, int RowIndex, int ChNo, CheckBox chk, bool chkDispEnable)
        {
        }

        /// <summary>
        /// The base version never places the button, so a model that does not override it shows no
        /// per-channel buttons.
        /// </summary>
        public virtual void AddBtnControl(TableLayoutPanelEx tlp, int ColumnIndex, int RowIndex, int ChNo, Button btn)
        {
        }

        /// <summary>
        /// This does nothing by default, so menu item visibility stays as the form set it.
        /// </summary>
        public virtual void BuildContextMenuStrip_Chart(ContextMenuStrip contextMenuStrip_Chart, ToolStripMenuItem saveChartImageMotorToolStripMenuItem, ToolStripMenuItem copyChartImageMotorToolStripMenuItem)
        {
        }

        /// <summary>
        /// This is a no-op here. CDispInstUI_PW3390 does not override it, so zoom reset has no
        /// effect for that model.
        /// </summary>
        public virtual void ChartAreaAxisZoomReset(Chart chartU, Chart chartI, Chart chartMotor)
        {
        }

        /// <summary>
        /// The base version displays nothing. Only subclasses route wave data to a form drawing
        /// method.
        /// </summary>
        public virtual void GetWaveDataAndDisplayChart(InstWave inst_wave, uint option)
        {
        }

        /// <summary>
        /// This is a no-op here and is not overridden by CDispInstUI_PW3390, so the panel's state
        /// is left unchanged for that model.
        /// </summary>
        public virtual void ChartOnceEnable(TableLayoutPanelEx tlp)
        {
        }


    }


    /// <summary>
    /// 表示器UIクラス　PW6001用
    /// </summary>
    public class CDispInstUI_PW6001 : CDispInstUI_Base
    {
        // PW6001 chart用変数
        private Series m_chartU_series_U1 = new Series();
        /// <summary>
        /// The sixteen series fields are six voltage, six current and four motor channels.
        /// initialize_Series disposes and replaces each of them whenever initialize_Chart runs, so
        /// these starting instances are only placeholders that keep the fields non-null.
        /// </summary>
        private Series m_chartU_series_U2 = new Series();
        private Series m_chartU_series_U3 = new Series();
        private Series m_chartU_series_U4 = new Series();
        private Series m_chartU_series_U5 = new Series();
        private Series m_chartU_series_U6 = new Series();
        private Series m_chartI_series_I1 = new Series();
        private Series m_chartI_series_I2 = new Series();
        private Series m_chartI_series_I3 = new Series();
        private Series m_chartI_series_I4 = new Series();
        private Series m_chartI_series_I5 = new Series();
        private Series m_chartI_series_I6 = new Series();
        private Series m_chartMotor_series_CHA = new Series();
        private Series m_chartMotor_series_CHB = new Series();
        private Series m_chartMotor_series_CHC = new Series();
        private Series m_chartMotor_series_CHD = new Series();


        /// <summary>
        /// 表示器UIクラスのコンストラクター
        /// </summary>
        /// <param name="_formDispInstForm">表示器フォーム</param>
        /// <param name="_target">相手側機種</param>
        public CDispInstUI_PW6001(CDispInstForm _formDispInstForm, CCommTarget _target = null)
            : base(_formDispInstForm,_target)
        {
        }

        /// <summary>
        /// 表示器コントロールの初期化。
        /// PW6001は、波形取り込みが相手先をプリセットから毎回取り込む
        /// </summary>
        /// <param name="btnWaveUpdate"></param>
        public override void Initialize_DispInstControl(Button btnWaveUpdate)
        {
            // Leaving the button enabled lets the user request a new capture from the target at
            // any time.
            btnWaveUpdate.Enabled = true;
        }

        /// <summary>
        /// Chart1　初期化
        /// </summary>
        public override void initialize_Chart(Chart chartU, Chart chartI, Chart chartMotor)
        {
            // Every series uses the Range type, which takes two Y values (low and high) per point,
            // so the data added later must supply both.
            SeriesChartType charttype = SeriesChartType.Range;

            {
                // The points of each existing series are cleared before the series are removed
                // from the collection. This happens on the first call too, when the charts still
                // hold whatever series they started with.
                foreach (Series series in chartU.Series)
                {
                    series.Points.Clear();
                }
                chartU.Series.Clear();
                // The collection is disposed after being emptied, and it is filled again below
                // with the new series.
                chartU.Series.Dispose();

                foreach (Series series in chartI.Series)
                {
                    series.Points.Clear();
                }
                chartI.Series.Clear();
                chartI.Series.Dispose();

                foreach (Series series in chartMotor.Series)
                {
                    series.Points.Clear();
                }
                chartMotor.Series.Clear();
                chartMotor.Series.Dispose();

                // This must run after the old series are removed from the charts and before any
                // properties are set. It disposes and recreates every field, so any configuration
                // done earlier would be lost on the discarded objects.
                initialize_Series();

                // --------- U系
                m_chartU_series_U1.ChartArea = "ChartArea1";
                // Each voltage series goes into "ChartArea1" with legend "Legend1".
                // IsXValueIndexed places points by their index instead of their X value, so gaps
                // in X do not stretch the plot.
                m_chartU_series_U1.ChartType = charttype;
                m_chartU_series_U1.IsXValueIndexed = true;
                m_chartU_series_U1.Name = "U1";
                m_chartU_series_U1.Legend = "Legend1";

                m_chartU_series_U2.ChartArea = "ChartArea1";
                m_chartU_series_U2.ChartType = charttype;
                m_chartU_series_U2.IsXValueIndexed = true;
                m_chartU_series_U2.Name = "U2";
                m_chartU_series_U2.Legend = "Legend1";

                m_chartU_series_U3.ChartArea = "ChartArea1";
                m_chartU_series_U3.ChartType = charttype;
                m_chartU_series_U3.IsXValueIndexed = true;
                m_chartU_series_U3.Name = "U3";
                m_chartU_series_U3.Legend = "Legend1";

                m_chartU_series_U4.ChartArea = "ChartArea1";
                m_chartU_series_U4.ChartType = charttype;
                m_chartU_series_U4.IsXValueIndexed = true;
                m_chartU_series_U4.Name = "U4";
                m_chartU_series_U4.Legend = "Legend1";

                m_chartU_series_U5.ChartArea = "ChartArea1";
                m_chartU_series_U5.ChartType = charttype;
                m_chartU_series_U5.IsXValueIndexed = true;
                m_chartU_series_U5.Name = "U5";
                m_chartU_series_U5.Legend = "Legend1";

                m_chartU_series_U6.ChartArea = "ChartArea1";
                m_chartU_series_U6.ChartType = charttype;
                m_chartU_series_U6.IsXValueIndexed = true;
                m_chartU_series_U6.Name = "U6";
                m_chartU_series_U6.Legend = "Legend1";

                // I系
                m_chartI_series_I1.ChartArea = "ChartArea1";
                // The current series name their legend "I1", not "Legend1". The current chart must
                // provide a legend under that name for these series to be listed.
                m_chartI_series_I1.ChartType = charttype;
                m_chartI_series_I1.IsXValueIndexed = true;
                m_chartI_series_I1.Name = "I1";
                m_chartI_series_I1.Legend = "I1";

                m_chartI_series_I2.ChartArea = "ChartArea1";
                m_chartI_series_I2.ChartType = charttype;
                m_chartI_series_I2.IsXValueIndexed = true;
                m_chartI_series_I2.Name = "I2";
                m_chartI_series_I2.Legend = "I1";

                m_chartI_series_I3.ChartArea = "ChartArea1";
                m_chartI_series_I3.ChartType = charttype;
                m_chartI_series_I3.IsXValueIndexed = true;
                m_chartI_series_I3.Name = "I3";
                m_chartI_series_I3.Legend = "I1";

                m_chartI_series_I4.ChartArea = "ChartArea1";
                m_chartI_series_I4.ChartType = charttype;
                m_chartI_series_I4.IsXValueIndexed = true;
                m_chartI_series_I4.Name = "I4";
                m_chartI_series_I4.Legend = "I1";

                m_chartI_series_I5.ChartArea = "ChartArea1";
                m_chartI_series_I5.ChartType = charttype;
                m_chartI_series_I5.IsXValueIndexed = true;
                m_chartI_series_I5.Name = "I5";
                m_chartI_series_I5.Legend = "I1";

                m_chartI_series_I6.ChartArea = "ChartArea1";
                m_chartI_series_I6.ChartType = charttype;
                m_chartI_series_I6.IsXValueIndexed = true;
                m_chartI_series_I6.Name = "I6";
                m_chartI_series_I6.Legend = "I1";



                // The motor series use names with a space ("CH A" to "CH D") and the legend name
                // "CH A". Code that looks a series up by name in the chart's Series collection
                // must use exactly this spelling.
                m_chartMotor_series_CHA.ChartArea = "ChartArea1";
                m_chartMotor_series_CHA.ChartType = charttype;
                m_chartMotor_series_CHA.IsXValueIndexed = true;
                m_chartMotor_series_CHA.Name = "CH A";
                m_chartMotor_series_CHA.Legend = "CH A";

                m_chartMotor_series_CHB.ChartArea = "ChartArea1";
                m_chartMotor_series_CHB.ChartType = charttype;
                m_chartMotor_series_CHB.IsXValueIndexed = true;
                m_chartMotor_series_CHB.Name = "CH B";
                m_chartMotor_series_CHB.Legend = "CH A";

                m_chartMotor_series_CHC.ChartArea = "ChartArea1";
                m_chartMotor_series_CHC.ChartType = charttype;
                m_chartMotor_series_CHC.IsXValueIndexed = true;
                m_chartMotor_series_CHC.Name = "CH C";
                m_chartMotor_series_CHC.Legend = "CH A";

                m_chartMotor_series_CHD.ChartArea = "ChartArea1";
                m_chartMotor_series_CHD.ChartType = charttype;
                m_chartMotor_series_CHD.IsXValueIndexed = true;
                m_chartMotor_series_CHD.Name = "CH D";
                m_chartMotor_series_CHD.Legend = "CH A";


                // The add order sets drawing and legend order within each chart. Names must stay
                // unique per chart, because the Series collection is keyed by name.
                chartU.Series.Add(m_chartU_series_U1);
                chartU.Series.Add(m_chartU_series_U2);
                chartU.Series.Add(m_chartU_series_U3);
                chartU.Series.Add(m_chartU_series_U4);
                chartU.Series.Add(m_chartU_series_U5);
                chartU.Series.Add(m_chartU_series_U6);

                chartI.Series.Add(m_chartI_series_I1);
                chartI.Series.Add(m_chartI_series_I2);
                chartI.Series.Add(m_chartI_series_I3);
                chartI.Series.Add(m_chartI_series_I4);
                chartI.Series.Add(m_chartI_series_I5);
                chartI.Series.Add(m_chartI_series_I6);

                chartMotor.Series.Add(m_chartMotor_series_CHA);
                chartMotor.Series.Add(m_chartMotor_series_CHB);
                chartMotor.Series.Add(m_chartMotor_series_CHC);
                chartMotor.Series.Add(m_chartMotor_series_CHD);
            }
        }

        public override void initialize_Chart2(Chart chartU, Chart chartI, Chart chartMotor)
        {
            // For this model the second entry point does a full rebuild, the same as
            // initialize_Chart. CDispInstUI_PW3390 only clears points instead.
            initialize_Chart(chartU, chartI, chartMotor);
        }

        /// <summary>
        /// チェックボックスの追加。PW6001の場合は取り込み途中で追加するため、コントローラNo　と　ColumnIndex が一致しないため(PW3365の場合一致する)、
        /// </summary>
        /// <param name="tlp"></param>
        /// <param name="ColumnIndex"></param>
        /// <param name="RowIndex"></param>
        /// <param name="ChNo"></param>
        public override void AddChkControl(TableLayoutPanelEx tlp, int ColumnIndex, int RowIndex, int ChNo, CheckBox chk, bool chkDispEnable)
        {
            // The font is set even when the check box is not added to the panel below.
            chk.Font = new Font("MS UI Gothic", 9); 

            // ChNo is zero-based and UnitNum is a count, so channels 0 to UnitNum-1 are shown.
            // With UnitNum 4, for example, ChNo 0–3 are added and ChNo 4 and 5 are not. The cast
            // requires the target to be a CPw6001 object; otherwise it throws.
            if (ChNo <= ((CPw6001)m_CommTarget).UnitNum - 1)
            {
                tlp.Controls.Add(chk, ColumnIndex, RowIndex);

                // インスタンスの表示フラグと一致させる。
                chk.Checked = chkDispEnable;
            }
            else
            {
                // A channel beyond the unit count is forced unchecked and never added to the
                // panel, so it cannot show as displayed.
                chk.Checked = false;
            }
        }

        /// <summary>
        /// ボタンの追加
        /// </summary>
        /// <param name="tlp"></param>
        /// <param name="ColumnIndex"></param>
        /// <param name="RowIndex"></param>
        /// <param name="ChNo"></param>
        /// <param name="btn"></param>
        public override void AddBtnControl(TableLayoutPanelEx tlp, int ColumnIndex, int RowIndex, int ChNo, Button btn)
        {
            // The same unit-count rule as AddChkControl applies. A button for a channel at or past
            // UnitNum is simply not placed, and nothing else is done with it.
            if (ChNo <= ((CPw6001)m_CommTarget).UnitNum - 1)
            {
                tlp.Controls.Add(btn, ColumnIndex, RowIndex);
            }
        }

        /// <summary>
        /// チャート用コンテキストメニュー作成
        /// </summary>
        /// <param name="contextChart"></param>
        /// <param name="saveChartImageMotorToolStripMenuItem"></param>
        /// <param name="copyChartImageMotorToolStripMenuItem"></param>
        public override void BuildContextMenuStrip_Chart(ContextMenuStrip contextChart, ToolStripMenuItem saveChartImageMotorToolStripMenuItem, ToolStripMenuItem copyChartImageMotorToolStripMenuItem)
        {
            // The CSV item is found by its name string. If no item has that name, the indexer
            // yields null and this line throws.
            contextChart.Items["csvOutputToolStripMenuItem"].Visible = true;
            // The motor image save and copy items appear only when the target's OptInfo flags
            // include OPT_MOTOR_SIG. Both branches set visibility explicitly, so calling this
            // again after the option changes updates the menu either way.
            if (m_CommTarget.OptInfo.HasFlag(CCommTarget.OPT_INFO.OPT_MOTOR_SIG))
            {
                saveChartImageMotorToolStripMenuItem.Visible = true;
                copyChartImageMotorToolStripMenuItem.Visible = true;
            }
            else
            {
                saveChartImageMotorToolStripMenuItem.Visible = false;
                copyChartImageMotorToolStripMenuItem.Visible = false;
            }

        }

        public override void ChartAreaAxisZoomReset(Chart chartU, Chart chartI, Chart chartMotor)
        {
            // ZoomReset(0) undoes all stored zoom levels on each axis. Only the first chart area
            // of each chart is reset.
            chartU.ChartAreas[0].AxisX.ScaleView.ZoomReset(0);
            chartU.ChartAreas[0].AxisY.ScaleView.ZoomReset(0);
            chartI.ChartAreas[0].AxisX.ScaleView.ZoomReset(0);
            chartI.ChartAreas[0].AxisY.ScaleView.ZoomReset(0);
            chartMotor.ChartAreas[0].AxisX.ScaleView.ZoomReset(0);
            chartMotor.ChartAreas[0].AxisY.ScaleView.ZoomReset(0);
        }

        public override void GetWaveDataAndDisplayChart(InstWave anInst_wave, uint option)
        {
            // The form does the actual fetch and drawing for this model. This class only chooses
            // which form method runs.
            m_formDispInstForm.GetWaveDispChartPW6001(anInst_wave, option);
        }

        public override void ChartOnceEnable(TableLayoutPanelEx tlp)
        {
            // The panel ends visible and disabled. It is hidden while Enabled goes to true and
            // then straight back to false, and then shown again.
            tlp.Visible = false;
            tlp.Enabled = true;
            tlp.Enabled = false;
            tlp.Visible = true;
        }
 
        /// <summary>
        /// chart1 / chart2　クラス初期化。 メソッドがぜんぜん再利用できないため、まとめている。
        /// </summary>
        private void initialize_Series()
        {
            // Each field is disposed and replaced with a new empty Series. When called from
            // initialize_Chart, the series being disposed have already been removed from the
            // charts, so no chart keeps a disposed series. On the first call, the unused starting
            // instances are disposed.
            if (m_chartU_series_U1 != null)
            {
                m_chartU_series_U1.Dispose();
                m_chartU_series_U1 = null;
            }
            m_chartU_series_U1 = new Series();
            if (m_chartU_series_U2 != null)
            {
                m_chartU_series_U2.Dispose();
                m_chartU_series_U2 = null;
            }
            m_chartU_series_U2 = new Series();
            if (m_chartU_series_U3 != null)
            {
                m_chartU_series_U3.Dispose();
                m_chartU_series_U3 = null;
            }
            m_chartU_series_U3 = new Series();
            if (m_chartU_series_U4 != null)
            {
                m_chartU_series_U4.Dispose();
                m_chartU_series_U4 = null;
            }
            m_chartU_series_U4 = new Series();
            if (m_chartU_series_U5 != null)
            {
                m_chartU_series_U5.Dispose();
                m_chartU_series_U5 = null;
            }
            m_chartU_series_U5 = new Series();
            if (m_chartU_series_U6 != null)
            {
                m_chartU_series_U6.Dispose();
                m_chartU_series_U6 = null;
            }
            m_chartU_series_U6 = new Series();
            // The six current series are handled the same way as the voltage series above.
            if (m_chartI_series_I1 != null)
            {
                m_chartI_series_I1.Dispose();
                m_chartI_series_I1 = null;
            }
            m_chartI_series_I1 = new Series();
            if (m_chartI_series_I2 != null)
            {
                m_chartI_series_I2.Dispose();
                m_chartI_series_I2 = null;
            }
            m_chartI_series_I2 = new Series();
            if (m_chartI_series_I3 != null)
            {
                m_chartI_series_I3.Dispose();
                m_chartI_series_I3 = null;
            }
            m_chartI_series_I3 = new Series();
            if (m_chartI_series_I4 != null)
            {
                m_chartI_series_I4.Dispose();
                m_chartI_series_I4 = null;
            }
            m_chartI_series_I4 = new Series();
            if (m_chartI_series_I5 != null)
            {
                m_chartI_series_I5.Dispose();
                m_chartI_series_I5 = null;
            }
            m_chartI_series_I5 = new Series();
            if (m_chartI_series_I6 != null)
            {
                m_chartI_series_I6.Dispose();
                m_chartI_series_I6 = null;
            }
            m_chartI_series_I6 = new Series();

            // The four motor series are replaced last. The motor chart gets them even when the
            // target lacks the motor option, because initialize_Chart adds all sixteen series
            // unconditionally.
            if (m_chartMotor_series_CHA != null)
            {
                m_chartMotor_series_CHA.Dispose();
                m_chartMotor_series_CHA = null;
            }
            m_chartMotor_series_CHA = new Series();
            if (m_chartMotor_series_CHB != null)
            {
                m_chartMotor_series_CHB.Dispose();
                m_chartMotor_series_CHB = null;
            }
            m_chartMotor_series_CHB = new Series();
            if (m_chartMotor_series_CHC != null)
            {
                m_chartMotor_series_CHC.Dispose();
                m_chartMotor_series_CHC = null;
            }
            m_chartMotor_series_CHC = new Series();
            if (m_chartMotor_series_CHD != null)
            {
                m_chartMotor_series_CHD.Dispose();
                m_chartMotor_series_CHD = null;
            }
            m_chartMotor_series_CHD = new Series();

        }


    }



    /// <summary>
    /// 表示器UIクラス　PW3390用
    /// </summary>
    public class CDispInstUI_PW3390 : CDispInstUI_Base
    {
        /// <summary>
        /// 表示器UIクラスのコンストラクター
        /// </summary>
        /// <param name="_formDispInstForm">表示器フォーム</param>
        /// <param name="_target">相手側機種</param>
        public CDispInstUI_PW3390(CDispInstForm _formDispInstForm, CCommTarget _target = null)
            : base(_formDispInstForm, _target)
        {
        }


        /// <summary>
        /// 表示器コントロールの初期化。
        /// PW3390は、波形取り込みボタンを無効にする
        /// </summary>
        /// <param name="btnWaveUpdate"></param>
        public override void Initialize_DispInstControl(Button btnWaveUpdate)
        {
            // For this model the button stays disabled, so the user cannot request a capture
            // through it.
            btnWaveUpdate.Enabled = false;
        }


        public override void initialize_Chart2(Chart chartU, Chart chartI, Chart chartMotor)
        {
            // Unlike the PW6001 version, this keeps the existing series objects and their settings
            // and removes only their data points. The charts are therefore ready for new data
            // without being rebuilt.
            foreach (Series series in chartU.Series)
            {
                series.Points.Clear();
            }
            foreach (Series series in chartI.Series)
            {
                series.Points.Clear();
            }
            foreach (Series series in chartMotor.Series)
            {
                series.Points.Clear();
            }
        }

        /// <summary>
        /// チェックボックスの追加。
        /// </summary>
        /// <param name="tlp"></param>
        /// <param name="ColumnIndex"></param>
        /// <param name="RowIndex"></param>
        /// <param name="ChNo"></param>
        public override void AddChkControl(TableLayoutPanelEx tlp, int ColumnIndex, int RowIndex, int ChNo, CheckBox chk, bool chkDispEnable)
        {
            // No unit-count check is made and ChNo is ignored, so every requested check box is
            // placed and synced to chkDispEnable.
            tlp.Controls.Add(chk, ColumnIndex, RowIndex);

            // インスタンスの表示フラグと一致させる。
            chk.Checked = chkDispEnable;
        }

        /// <summary>
        /// ボタンの追加
        /// </summary>
        /// <param name="tlp"></param>
        /// <param name="ColumnIndex"></param>
        /// <param name="RowIndex"></param>
        /// <param name="ChNo"></param>
        /// <param name="btn"></param>
        public override void AddBtnControl(TableLayoutPanelEx tlp, int ColumnIndex, int RowIndex, int ChNo, Button btn)
        {
            // The button is always placed at the given cell, and ChNo is not used.
            tlp.Controls.Add(btn, ColumnIndex, RowIndex);
        }

        /// <summary>
        /// チャート用コンテキストメニュー作成
        /// </summary>
        /// <param name="contextChart"></param>
        /// <param name="saveChartImageMotorToolStripMenuItem"></param>
        /// <param name="copyChartImageMotorToolStripMenuItem"></param>
        public override void BuildContextMenuStrip_Chart(ContextMenuStrip contextChart, ToolStripMenuItem saveChartImageMotorToolStripMenuItem, ToolStripMenuItem copyChartImageMotorToolStripMenuItem)
        {
            // The CSV item is shown as in the PW6001 version, but the motor items are hidden no
            // matter what the target's OptInfo flags contain.
            contextChart.Items["csvOutputToolStripMenuItem"].Visible = true;

            // Motor信号は無い
            saveChartImageMotorToolStripMenuItem.Visible = false;
            copyChartImageMotorToolStripMenuItem.Visible = false;
        }

        public override void GetWaveDataAndDisplayChart(InstWave anInst_wave, uint option)
        {
            // Wave data for this model is drawn by the form's GetWaveDispChartPW333x, a different
            // routine from the PW6001 one.
            m_formDispInstForm.GetWaveDispChartPW333x(anInst_wave, option);
        }

    }//class
}
