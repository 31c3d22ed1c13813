/*
 * Charts harmonic orders 0 to 50 of one channel: the measured value as bars and maximum and
 * minimum as lines. GetData copies values from CMeasItem into a table and calls UpdateRangeInfo,
 * which fills m_RangeValue from the device's voltage and current ranges. Binding on load uses
 * column 0 as X and one series for each other column, and the Y axis is set by the harmonic type.
 * UpdateGraph later rebinds fresh data. A click on the chart saves it as an image.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Drawing;
using System.Windows.Forms.DataVisualization.Charting;

using HIOKI_PWlink;

namespace PW_Communicator
{
    public partial class HarmGraph : System.Windows.Forms.Form
    {
        private string m_Title;
        private CDispSetting.HARM_ITEM_LIST_ELEMENT m_HarmListElement;
        private CCommTarget m_CommTarget;
        private CMeasItem m_MeasItem;
        /// <summary>
        /// -1 means no range is known; the Y maximum is capped only when this is above zero, at 1.5
        /// times the range, e.g. 300 gives 450.
        /// </summary>
        private double m_RangeValue = -1;
        private HARM_ITEM_TYPE m_HarmType;

        public HarmGraph()
        {
            InitializeComponent();
        }

        //グラフ初期起動時
        public HarmGraph(CCommTarget target, string graph_title, CDispSetting.HARM_ITEM_LIST_ELEMENT harm_list_element, CMeasItem meas_item, HARM_ITEM_TYPE harm_type)
        {
            InitializeComponent();
            m_CommTarget = target;
            m_Title = graph_title;
            m_HarmListElement = harm_list_element;
            m_MeasItem = meas_item;
            m_HarmType = harm_type;
        }

        private void HarmGraph_Load(object sender, EventArgs e)
        {
            InitializeGraph();
        }

        private void InitializeGraph()
        {
            try
            {
                this.chartHarm.Series.Clear();


                //データ取得
                DataSet datasource = GetData();

                //データソース設定
                this.chartHarm.DataSource = datasource;

                // The title is added once, on load; UpdateGraph does not add another.
                this.chartHarm.Titles.Add(m_Title);

                //今回使用列番号(ループ処理で、X軸につかう列を除外)
                //列0はx軸に使われている。
                for (int i = 1; i < datasource.Tables[0].Columns.Count; i++)
                {
                    //今回使用列名
                    string tmpSeriesName = datasource.Tables[0].Columns[i].ColumnName;
                    //シリーズ追加
                    this.chartHarm.Series.Add(tmpSeriesName);
                    //チャートの種類設定
                    this.chartHarm.Series[tmpSeriesName].ChartType = (i == 1) ? SeriesChartType.Column : SeriesChartType.Line;

 
                    
                    //X軸にする列取得し｛設定
                    this.chartHarm.Series[tmpSeriesName].XValueMember = datasource.Tables[0].Columns[0].ColumnName;
                    //横目盛り無し
                    this.chartHarm.ChartAreas[0].AxisX.MajorGrid.Enabled = false;
                    this.chartHarm.ChartAreas[0].AxisX.MinorGrid.Enabled = false;

                    this.chartHarm.ChartAreas[0].AxisX.Minimum = 0;
                    // The scale runs to 51 so the bar at order 50 is fully shown; an interval of
                    // 10 labels 0, 10, 20 and up to 50.
                    this.chartHarm.ChartAreas[0].AxisX.Maximum = 51;
                    this.chartHarm.ChartAreas[0].AxisX.Interval = 10;
                    this.chartHarm.ChartAreas[0].AxisX.IntervalOffsetType = DateTimeIntervalType.Number;
                    this.chartHarm.ChartAreas[0].AxisX.IsInterlaced = true;



                    //Y軸にする列名設定
                    this.chartHarm.Series[tmpSeriesName].YValueMembers = tmpSeriesName;

                    // Hidden on screen; ExecSaveChartImage turns it on only while saving.
                    this.chartHarm.Legends[0].Enabled = false;

                    // Harmonic content is fixed at 0 to 100 %, phase at -180 to 180 degrees; other
                    // types take the measurement's unit, and m_RangeValue was already set by
                    // GetData above.
                    switch (m_HarmType)
                    {
                        case HARM_ITEM_TYPE.HUM:
                            this.chartHarm.ChartAreas[0].AxisY.Maximum = 100;
                            this.chartHarm.ChartAreas[0].AxisY.Minimum = 0;
                            this.chartHarm.ChartAreas[0].AxisY.IsLogarithmic = false;
                            this.chartHarm.ChartAreas[0].AxisY.Title = "%";                            
                            break;

                        case HARM_ITEM_TYPE.PHASE:
                            this.chartHarm.ChartAreas[0].AxisY.Maximum = 180;
                            this.chartHarm.ChartAreas[0].AxisY.Minimum = -180;
                            this.chartHarm.ChartAreas[0].AxisY.IsLogarithmic = false;
                            this.chartHarm.ChartAreas[0].AxisY.Title = "degree";
                            break;

                        default:
                            this.chartHarm.ChartAreas[0].AxisY.IsLogarithmic = false;
                            this.chartHarm.ChartAreas[0].AxisY.Title = m_MeasItem.m_MeasUnit;
                            if(m_RangeValue > 0)
                                this.chartHarm.ChartAreas[0].AxisY.Maximum = m_RangeValue * 1.5;
                            break;
                    }

                    this.chartHarm.ChartAreas[0].AxisY.TextOrientation = TextOrientation.Stacked; 
                    this.chartHarm.ChartAreas[0].AxisY.TitleAlignment = StringAlignment.Far; 


                }

                this.chartHarm.ChartAreas[0].AxisX.Title = "Order";

                // Rows reach the series only here, after the X and Y members are named.
                this.chartHarm.DataBind();

            }
            catch (Exception e)
            {
                // A failure is only logged; the form stays open with whatever was set so far.
                System.Console.WriteLine("HarmGraph::InitializeGraph():" + e.Message);
            }
        }

        private DataSet GetData()
        {
            DataSet datasource = new DataSet();
            DataTable dtDataSource = new DataTable();
            try
            {
                 // The column order is fixed: InitializeGraph takes column 0 as X and column 1 as
                 // the bar series.
                 dtDataSource.Columns.Add("Order", Type.GetType("System.Int32"));
                 dtDataSource.Columns.Add("Data", Type.GetType("System.Double"));
                 dtDataSource.Columns.Add("Max.Data", Type.GetType("System.Double"));
                 dtDataSource.Columns.Add("Min.Data", Type.GetType("System.Double"));
                 datasource.Tables.Add(dtDataSource);

                DataRow newRow;
                int maxOrder = 50;          //高調波次数 データ50まで
                
                int ch = m_HarmListElement.ch;

                for (int order = 0; order <= maxOrder; order++)
                {
                    //new row object create
                    newRow = datasource.Tables[0].NewRow();
                    //store each range value
                    newRow[0] = order.ToString();

                    int data_type = 0;
                    // Type 0 is the value for this order; types 1 and 2 below are the maximum and
                    // minimum.
                    newRow[1] = m_MeasItem.GetMeasValue(ch, data_type, order).ToString();
                    int max_type = 1;
                    int min_type = 2;

                    // Only order 0 is tested: if either string is empty, the maximum and minimum
                    // cells stay empty for every order, so those lines get no values.
                    string strMaxData = m_MeasItem.GetMeasValueString(ch, max_type, 0, true);
                    string strMinData = m_MeasItem.GetMeasValueString(ch, min_type, 0, true);

                    if (!string.IsNullOrEmpty(strMaxData) && !string.IsNullOrEmpty(strMinData))
                    {
                        newRow[2] = m_MeasItem.GetMeasValue(ch, max_type, order).ToString();
                        newRow[3] = m_MeasItem.GetMeasValue(ch, min_type, order).ToString();
                    }

                    datasource.Tables[0].Rows.Add(newRow);
                }

                // The range is read again on each fetch, so UpdateGraph also picks up a changed
                // range.
                UpdateRangeInfo();

            }
            catch (Exception e)
            {
                System.Console.WriteLine("HarmGraph::GetData():" + e.Message);
            }

            return datasource;
        }

        
        //Settingウィンドウからグラフ更新
        public void UpdateGraph()
        {
            DataSet datasource = GetData();

            this.chartHarm.DataSource = datasource;
            // Only GV rescales here; the fixed HUM and PHASE scales set on load are kept.
            if (m_HarmType == HARM_ITEM_TYPE.GV &&  m_RangeValue >  0)
                this.chartHarm.ChartAreas[0].AxisY.Maximum = m_RangeValue * 1.5;
            this.chartHarm.DataBind();

            
        }

        
        private void UpdateRangeInfo()
        {
            int channel = m_HarmListElement.ch;
            //電圧レンジ
            double voltage = m_CommTarget.GetRangeValue(CCommTarget.RANGE_TYPE.VOLTAGE, channel);
            //電流レンジ
            double current = m_CommTarget.GetRangeValue(CCommTarget.RANGE_TYPE.CURRENT, channel);
            // Item 0 uses the voltage range, item 1 the current range, and any other item their
            // product, e.g. 300 V and 5 A give 1500 and a Y maximum of 2250.
            switch (m_HarmListElement.item_no)
            {
                //電圧
                case 0:
                    m_RangeValue = voltage;
                    break;
                //電流
                case 1:
                    m_RangeValue = current;
                    break;
                //他
                default:
                    m_RangeValue = voltage * current;
                    break;
            }
        }
      

        private void chartHarm_Click(object sender, EventArgs e)
        {
            ExecSaveChartImage();
        }

        private void ExecSaveChartImage()
        {
            Chart chart = chartHarm;
            SaveFileDialog dlg = new SaveFileDialog();
            {
                //ファイル名
                dlg.FileName = "PW333xHarmonicsBarGraphImage";
                //ファイルのフィルタリング
                dlg.Filter = "Bitmap (*.bmp)|*.bmp|JPEG (*.jpg)|*.jpg|EMF (*.emf)|*.emf|PNG (*.png)|*.png|GIF (*.gif)|*.gif|TIFF (*.tif)|*.tif";
                //ダイアログボックスに最初に表示するフィルタリング設定（JPEG）
                dlg.FilterIndex = 2;
                //起動されたディレクトリを覚える
                dlg.RestoreDirectory = true;
            }

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                ChartImageFormat img_format = ChartImageFormat.Bmp;

                // The format follows the name's ending; a name that matches none keeps Bmp.
                if (dlg.FileName.EndsWith("bmp")) { img_format = ChartImageFormat.Bmp; }
                else if (dlg.FileName.EndsWith("jpg")) { img_format = ChartImageFormat.Jpeg; }
                else if (dlg.FileName.EndsWith("emf")) { img_format = ChartImageFormat.Emf; }
                else if (dlg.FileName.EndsWith("gif")) { img_format = ChartImageFormat.Gif; }
                else if (dlg.FileName.EndsWith("png")) { img_format = ChartImageFormat.Png; }
                else if (dlg.FileName.EndsWith("tif")) { img_format = ChartImageFormat.Tiff; }

                // The legend is shown only for the saved image and hidden again afterwards.
                Legend legend = chart.Legends[0];
                legend.Enabled = true;
                chart.SaveImage(dlg.FileName, img_format);
                legend.Enabled = false;
            }
            dlg.Dispose();
        }
    }
}
