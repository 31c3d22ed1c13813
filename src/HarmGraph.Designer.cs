namespace PW_Communicator
{
    partial class HarmGraph
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HarmGraph));
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea1 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.Legend legend1 = new System.Windows.Forms.DataVisualization.Charting.Legend();
            System.Windows.Forms.DataVisualization.Charting.Series series1 = new System.Windows.Forms.DataVisualization.Charting.Series();
            this.chartHarm = new System.Windows.Forms.DataVisualization.Charting.Chart();
            ((System.ComponentModel.ISupportInitialize)(this.chartHarm)).BeginInit();
            this.SuspendLayout();
            // 
            // chartHarm
            // 
            resources.ApplyResources(this.chartHarm, "chartHarm");
            chartArea1.Name = "ChartArea1";
            this.chartHarm.ChartAreas.Add(chartArea1);
            legend1.Name = "Legend1";
            this.chartHarm.Legends.Add(legend1);
            this.chartHarm.Name = "chartHarm";
            series1.ChartArea = "ChartArea1";
            series1.Legend = "Legend1";
            series1.Name = "Series1";
            this.chartHarm.Series.Add(series1);
            this.chartHarm.Click += new System.EventHandler(this.chartHarm_Click);
            // 
            // HarmGraph
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.chartHarm);
            this.Name = "HarmGraph";
            this.Load += new System.EventHandler(this.HarmGraph_Load);
            ((System.ComponentModel.ISupportInitialize)(this.chartHarm)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.DataVisualization.Charting.Chart chartHarm;
    }
}
