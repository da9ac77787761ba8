using dynaROCK_MiniRemote.RS232;
namespace dynaROCK_MiniRemote
{
    partial class Form1
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private string[] ports = null;            // names of available serial ports
        string activePortName = "";
        int activePortIdx = 0;

        VALDELIO_RS232 m_rs232DynaRock = null;           // will be created in constructor
        FormWaitForDynarockSearch waitForm = null;
        dr2Remote m_dr2Remote = null;
        System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;

        private static System.Timers.Timer CloseFormTimer = new System.Timers.Timer();                             // klassenglobale Variable anlegen 
        private static System.Timers.Timer SaveMeasurementTimer = new System.Timers.Timer(); 

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.panel1 = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.labelAppname = new System.Windows.Forms.Label();
            this.pictureBoxLogo = new System.Windows.Forms.PictureBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.label5 = new System.Windows.Forms.Label();
            this.listView_Dr2MeasurementParameter = new System.Windows.Forms.ListView();
            this.columnHeader1 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader2 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.buttonStartMeasurement = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.listBox_Dr2Measurements = new System.Windows.Forms.ListBox();
            this.labelSeriesListboxTitle = new System.Windows.Forms.Label();
            this.listBox_Dr2Groupnames = new System.Windows.Forms.ListBox();
            this.buttonUploadSeries = new System.Windows.Forms.Button();
            this.panel3 = new System.Windows.Forms.Panel();
            this.buttonConnectToDynarock = new System.Windows.Forms.Button();
            this.buttonRS232Settings = new System.Windows.Forms.Button();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLbl_connected = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel_MeasurementIsOn = new System.Windows.Forms.ToolStripStatusLabel();
            this.CloseTimer = new System.Windows.Forms.Timer(this.components);
            this.saveFileDialogDynarockData = new System.Windows.Forms.SaveFileDialog();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLogo)).BeginInit();
            this.panel2.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel3.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.Window;
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.labelAppname);
            this.panel1.Controls.Add(this.pictureBoxLogo);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // labelAppname
            // 
            resources.ApplyResources(this.labelAppname, "labelAppname");
            this.labelAppname.Name = "labelAppname";
            // 
            // pictureBoxLogo
            // 
            resources.ApplyResources(this.pictureBoxLogo, "pictureBoxLogo");
            this.pictureBoxLogo.Name = "pictureBoxLogo";
            this.pictureBoxLogo.TabStop = false;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.panel4);
            this.panel2.Controls.Add(this.panel3);
            this.panel2.Controls.Add(this.statusStrip1);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // panel4
            // 
            this.panel4.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel4.Controls.Add(this.label5);
            this.panel4.Controls.Add(this.listView_Dr2MeasurementParameter);
            this.panel4.Controls.Add(this.buttonStartMeasurement);
            this.panel4.Controls.Add(this.label4);
            this.panel4.Controls.Add(this.listBox_Dr2Measurements);
            this.panel4.Controls.Add(this.labelSeriesListboxTitle);
            this.panel4.Controls.Add(this.listBox_Dr2Groupnames);
            this.panel4.Controls.Add(this.buttonUploadSeries);
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.Name = "panel4";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // listView_Dr2MeasurementParameter
            // 
            this.listView_Dr2MeasurementParameter.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            resources.ApplyResources(this.listView_Dr2MeasurementParameter, "listView_Dr2MeasurementParameter");
            this.listView_Dr2MeasurementParameter.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listView_Dr2MeasurementParameter.MultiSelect = false;
            this.listView_Dr2MeasurementParameter.Name = "listView_Dr2MeasurementParameter";
            this.listView_Dr2MeasurementParameter.UseCompatibleStateImageBehavior = false;
            this.listView_Dr2MeasurementParameter.View = System.Windows.Forms.View.Details;
            // 
            // buttonStartMeasurement
            // 
            resources.ApplyResources(this.buttonStartMeasurement, "buttonStartMeasurement");
            this.buttonStartMeasurement.Name = "buttonStartMeasurement";
            this.buttonStartMeasurement.UseVisualStyleBackColor = true;
            this.buttonStartMeasurement.Click += new System.EventHandler(this.buttonStartMeasurement_Click);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // listBox_Dr2Measurements
            // 
            this.listBox_Dr2Measurements.FormattingEnabled = true;
            resources.ApplyResources(this.listBox_Dr2Measurements, "listBox_Dr2Measurements");
            this.listBox_Dr2Measurements.Name = "listBox_Dr2Measurements";
            // 
            // labelSeriesListboxTitle
            // 
            resources.ApplyResources(this.labelSeriesListboxTitle, "labelSeriesListboxTitle");
            this.labelSeriesListboxTitle.Name = "labelSeriesListboxTitle";
            // 
            // listBox_Dr2Groupnames
            // 
            this.listBox_Dr2Groupnames.FormattingEnabled = true;
            resources.ApplyResources(this.listBox_Dr2Groupnames, "listBox_Dr2Groupnames");
            this.listBox_Dr2Groupnames.MultiColumn = true;
            this.listBox_Dr2Groupnames.Name = "listBox_Dr2Groupnames";
            // 
            // buttonUploadSeries
            // 
            resources.ApplyResources(this.buttonUploadSeries, "buttonUploadSeries");
            this.buttonUploadSeries.Name = "buttonUploadSeries";
            this.buttonUploadSeries.UseVisualStyleBackColor = true;
            this.buttonUploadSeries.Click += new System.EventHandler(this.buttonUploadSeries_Click);
            // 
            // panel3
            // 
            this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel3.Controls.Add(this.buttonConnectToDynarock);
            this.panel3.Controls.Add(this.buttonRS232Settings);
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // buttonConnectToDynarock
            // 
            resources.ApplyResources(this.buttonConnectToDynarock, "buttonConnectToDynarock");
            this.buttonConnectToDynarock.Name = "buttonConnectToDynarock";
            this.buttonConnectToDynarock.UseVisualStyleBackColor = true;
            this.buttonConnectToDynarock.Click += new System.EventHandler(this.buttonConnectToDynarock_Click);
            // 
            // buttonRS232Settings
            // 
            resources.ApplyResources(this.buttonRS232Settings, "buttonRS232Settings");
            this.buttonRS232Settings.Name = "buttonRS232Settings";
            this.buttonRS232Settings.UseVisualStyleBackColor = true;
            this.buttonRS232Settings.Click += new System.EventHandler(this.buttonRS232Settings_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLbl_connected,
            this.toolStripStatusLabel_MeasurementIsOn});
            resources.ApplyResources(this.statusStrip1, "statusStrip1");
            this.statusStrip1.Name = "statusStrip1";
            // 
            // toolStripStatusLbl_connected
            // 
            this.toolStripStatusLbl_connected.Name = "toolStripStatusLbl_connected";
            resources.ApplyResources(this.toolStripStatusLbl_connected, "toolStripStatusLbl_connected");
            // 
            // toolStripStatusLabel_MeasurementIsOn
            // 
            this.toolStripStatusLabel_MeasurementIsOn.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Left;
            this.toolStripStatusLabel_MeasurementIsOn.Name = "toolStripStatusLabel_MeasurementIsOn";
            resources.ApplyResources(this.toolStripStatusLabel_MeasurementIsOn, "toolStripStatusLabel_MeasurementIsOn");
            // 
            // CloseTimer
            // 
            this.CloseTimer.Interval = 500;
            this.CloseTimer.Tick += new System.EventHandler(this.CloseTimer_Tick);
            // 
            // saveFileDialogDynarockData
            // 
            this.saveFileDialogDynarockData.CheckPathExists = false;
            this.saveFileDialogDynarockData.DefaultExt = "csv";
            // 
            // Form1
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Name = "Form1";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLogo)).EndInit();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.PictureBox pictureBoxLogo;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label labelAppname;
        private System.Windows.Forms.Button buttonUploadSeries;
        private System.Windows.Forms.Button buttonConnectToDynarock;
        private System.Windows.Forms.Button buttonRS232Settings;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLbl_connected;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Label labelSeriesListboxTitle;
        private System.Windows.Forms.ListBox listBox_Dr2Groupnames;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Timer CloseTimer;
        private System.Windows.Forms.Button buttonStartMeasurement;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ListBox listBox_Dr2Measurements;
        private System.Windows.Forms.ListView listView_Dr2MeasurementParameter;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel_MeasurementIsOn;
        private System.Windows.Forms.SaveFileDialog saveFileDialogDynarockData;
    }
}
