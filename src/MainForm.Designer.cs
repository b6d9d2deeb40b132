namespace parsemania
{
    partial class MainForm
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.LogFile = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.LogFileBrowse = new System.Windows.Forms.Button();
            this.OpenLogFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.StartTime = new System.Windows.Forms.DateTimePicker();
            this.EndTime = new System.Windows.Forms.DateTimePicker();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.DoParse = new System.Windows.Forms.Button();
            this.Progress = new System.Windows.Forms.ProgressBar();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.FightGrid = new System.Windows.Forms.DataGridView();
            this.TabSet = new System.Windows.Forms.TabControl();
            this.SummaryTab = new System.Windows.Forms.TabPage();
            this.ParseGrid = new System.Windows.Forms.DataGridView();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.showDetailsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.plotoverTimeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.plotHistogramToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewLogToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.MainMenu = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openLogToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.columnsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.realtimeMonitorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.optionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.MonitorTimer = new System.Windows.Forms.Timer(this.components);
            this.ExportFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.Status = new System.Windows.Forms.Label();
            this.parsingStatsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.FightGrid)).BeginInit();
            this.TabSet.SuspendLayout();
            this.SummaryTab.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ParseGrid)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            this.MainMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // LogFile
            // 
            this.LogFile.FormattingEnabled = true;
            resources.ApplyResources(this.LogFile, "LogFile");
            this.LogFile.Name = "LogFile";
            this.LogFile.TextChanged += new System.EventHandler(this.LogFile_TextChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // LogFileBrowse
            // 
            resources.ApplyResources(this.LogFileBrowse, "LogFileBrowse");
            this.LogFileBrowse.Name = "LogFileBrowse";
            this.LogFileBrowse.Click += new System.EventHandler(this.LogFileBrowse_Click);
            // 
            // OpenLogFileDialog
            // 
            resources.ApplyResources(this.OpenLogFileDialog, "OpenLogFileDialog");
            // 
            // StartTime
            // 
            resources.ApplyResources(this.StartTime, "StartTime");
            this.StartTime.Name = "StartTime";
            // 
            // EndTime
            // 
            resources.ApplyResources(this.EndTime, "EndTime");
            this.EndTime.Name = "EndTime";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // DoParse
            // 
            resources.ApplyResources(this.DoParse, "DoParse");
            this.DoParse.Name = "DoParse";
            this.DoParse.Click += new System.EventHandler(this.DoParse_Click);
            // 
            // Progress
            // 
            resources.ApplyResources(this.Progress, "Progress");
            this.Progress.Name = "Progress";
            this.Progress.Step = 1;
            this.Progress.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.FightGrid);
            this.splitContainer1.Panel2.Controls.Add(this.TabSet);
            // 
            // FightGrid
            // 
            this.FightGrid.AllowUserToAddRows = false;
            this.FightGrid.AllowUserToDeleteRows = false;
            resources.ApplyResources(this.FightGrid, "FightGrid");
            this.FightGrid.MultiSelect = false;
            this.FightGrid.Name = "FightGrid";
            this.FightGrid.ReadOnly = true;
            this.FightGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.FightGrid.SelectionChanged += new System.EventHandler(this.FightGrid_SelectionChanged);
            // 
            // TabSet
            // 
            resources.ApplyResources(this.TabSet, "TabSet");
            this.TabSet.Controls.Add(this.SummaryTab);
            this.TabSet.Name = "TabSet";
            this.TabSet.SelectedIndex = 0;
            // 
            // SummaryTab
            // 
            this.SummaryTab.Controls.Add(this.ParseGrid);
            resources.ApplyResources(this.SummaryTab, "SummaryTab");
            this.SummaryTab.Name = "SummaryTab";
            // 
            // ParseGrid
            // 
            this.ParseGrid.AllowUserToAddRows = false;
            this.ParseGrid.AllowUserToDeleteRows = false;
            this.ParseGrid.AllowUserToOrderColumns = true;
            resources.ApplyResources(this.ParseGrid, "ParseGrid");
            this.ParseGrid.MultiSelect = false;
            this.ParseGrid.Name = "ParseGrid";
            this.ParseGrid.ReadOnly = true;
            this.ParseGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.ParseGrid.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.ParseGrid_DataBindingComplete);
            this.ParseGrid.CellContextMenuStripNeeded += new System.Windows.Forms.DataGridViewCellContextMenuStripNeededEventHandler(this.ParseGrid_CellContextMenuStripNeeded);
            this.ParseGrid.DoubleClick += new System.EventHandler(this.ParseGrid_DoubleClick);
            this.ParseGrid.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ParseGrid_MouseDown);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.AllowDrop = true;
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.showDetailsToolStripMenuItem,
            this.plotoverTimeToolStripMenuItem,
            this.plotHistogramToolStripMenuItem,
            this.viewLogToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.ShowImageMargin = false;
            resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
            // 
            // showDetailsToolStripMenuItem
            // 
            resources.ApplyResources(this.showDetailsToolStripMenuItem, "showDetailsToolStripMenuItem");
            this.showDetailsToolStripMenuItem.Name = "showDetailsToolStripMenuItem";
            this.showDetailsToolStripMenuItem.Click += new System.EventHandler(this.showDetailsToolStripMenuItem_Click);
            // 
            // plotoverTimeToolStripMenuItem
            // 
            this.plotoverTimeToolStripMenuItem.Name = "plotoverTimeToolStripMenuItem";
            resources.ApplyResources(this.plotoverTimeToolStripMenuItem, "plotoverTimeToolStripMenuItem");
            this.plotoverTimeToolStripMenuItem.Click += new System.EventHandler(this.plotoverTimeToolStripMenuItem_Click);
            // 
            // plotHistogramToolStripMenuItem
            // 
            this.plotHistogramToolStripMenuItem.Name = "plotHistogramToolStripMenuItem";
            resources.ApplyResources(this.plotHistogramToolStripMenuItem, "plotHistogramToolStripMenuItem");
            this.plotHistogramToolStripMenuItem.Click += new System.EventHandler(this.plotHistogramToolStripMenuItem_Click);
            // 
            // viewLogToolStripMenuItem
            // 
            this.viewLogToolStripMenuItem.Name = "viewLogToolStripMenuItem";
            resources.ApplyResources(this.viewLogToolStripMenuItem, "viewLogToolStripMenuItem");
            this.viewLogToolStripMenuItem.Click += new System.EventHandler(this.viewLogToolStripMenuItem_Click);
            // 
            // MainMenu
            // 
            this.MainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.viewToolStripMenuItem,
            this.toolsToolStripMenuItem,
            this.helpToolStripMenuItem});
            resources.ApplyResources(this.MainMenu, "MainMenu");
            this.MainMenu.Name = "MainMenu";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openLogToolStripMenuItem,
            this.exportToolStripMenuItem,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            resources.ApplyResources(this.fileToolStripMenuItem, "fileToolStripMenuItem");
            // 
            // openLogToolStripMenuItem
            // 
            this.openLogToolStripMenuItem.Name = "openLogToolStripMenuItem";
            resources.ApplyResources(this.openLogToolStripMenuItem, "openLogToolStripMenuItem");
            this.openLogToolStripMenuItem.Click += new System.EventHandler(this.LogFileBrowse_Click);
            // 
            // exportToolStripMenuItem
            // 
            this.exportToolStripMenuItem.Name = "exportToolStripMenuItem";
            resources.ApplyResources(this.exportToolStripMenuItem, "exportToolStripMenuItem");
            this.exportToolStripMenuItem.DropDownOpened += new System.EventHandler(this.exportToolStripMenuItem_DropDownOpened);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            resources.ApplyResources(this.exitToolStripMenuItem, "exitToolStripMenuItem");
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // viewToolStripMenuItem
            // 
            this.viewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.columnsToolStripMenuItem,
            this.parsingStatsToolStripMenuItem});
            this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
            resources.ApplyResources(this.viewToolStripMenuItem, "viewToolStripMenuItem");
            // 
            // columnsToolStripMenuItem
            // 
            this.columnsToolStripMenuItem.Name = "columnsToolStripMenuItem";
            resources.ApplyResources(this.columnsToolStripMenuItem, "columnsToolStripMenuItem");
            this.columnsToolStripMenuItem.Click += new System.EventHandler(this.columnsToolStripMenuItem_Click);
            // 
            // toolsToolStripMenuItem
            // 
            this.toolsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.realtimeMonitorToolStripMenuItem,
            this.optionsToolStripMenuItem});
            this.toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
            resources.ApplyResources(this.toolsToolStripMenuItem, "toolsToolStripMenuItem");
            // 
            // realtimeMonitorToolStripMenuItem
            // 
            this.realtimeMonitorToolStripMenuItem.CheckOnClick = true;
            this.realtimeMonitorToolStripMenuItem.Name = "realtimeMonitorToolStripMenuItem";
            resources.ApplyResources(this.realtimeMonitorToolStripMenuItem, "realtimeMonitorToolStripMenuItem");
            // 
            // optionsToolStripMenuItem
            // 
            this.optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
            resources.ApplyResources(this.optionsToolStripMenuItem, "optionsToolStripMenuItem");
            this.optionsToolStripMenuItem.Click += new System.EventHandler(this.Options_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aboutToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            resources.ApplyResources(this.helpToolStripMenuItem, "helpToolStripMenuItem");
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            resources.ApplyResources(this.aboutToolStripMenuItem, "aboutToolStripMenuItem");
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // MonitorTimer
            // 
            this.MonitorTimer.Interval = 5000;
            this.MonitorTimer.Tick += new System.EventHandler(this.MonitorTimer_Tick);
            // 
            // Status
            // 
            resources.ApplyResources(this.Status, "Status");
            this.Status.Name = "Status";
            // 
            // parsingStatsToolStripMenuItem
            // 
            this.parsingStatsToolStripMenuItem.Name = "parsingStatsToolStripMenuItem";
            resources.ApplyResources(this.parsingStatsToolStripMenuItem, "parsingStatsToolStripMenuItem");
            this.parsingStatsToolStripMenuItem.Click += new System.EventHandler(this.parsingStatsToolStripMenuItem_Click);
            // 
            // MainForm
            // 
            this.AcceptButton = this.DoParse;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.Status);
            this.Controls.Add(this.MainMenu);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.Progress);
            this.Controls.Add(this.DoParse);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.EndTime);
            this.Controls.Add(this.StartTime);
            this.Controls.Add(this.LogFileBrowse);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.LogFile);
            this.MainMenuStrip = this.MainMenu;
            this.Name = "MainForm";
            this.Activated += new System.EventHandler(this.MainForm_Activated);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.FightGrid)).EndInit();
            this.TabSet.ResumeLayout(false);
            this.SummaryTab.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ParseGrid)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.MainMenu.ResumeLayout(false);
            this.MainMenu.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ComboBox LogFile;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button LogFileBrowse;
        private System.Windows.Forms.OpenFileDialog OpenLogFileDialog;
        private System.Windows.Forms.DateTimePicker StartTime;
        private System.Windows.Forms.DateTimePicker EndTime;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button DoParse;
        private System.Windows.Forms.ProgressBar Progress;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.TabPage SummaryTab;
        private System.Windows.Forms.DataGridView FightGrid;
        private System.Windows.Forms.Timer MonitorTimer;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem showDetailsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem plotoverTimeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem plotHistogramToolStripMenuItem;
        private System.Windows.Forms.MenuStrip MainMenu;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openLogToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exportToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem viewToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem columnsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem realtimeMonitorToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem optionsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.SaveFileDialog ExportFileDialog;
        public System.Windows.Forms.DataGridView ParseGrid;
        public System.Windows.Forms.TabControl TabSet;
        private System.Windows.Forms.ToolStripMenuItem viewLogToolStripMenuItem;
        private System.Windows.Forms.Label Status;
        private System.Windows.Forms.ToolStripMenuItem parsingStatsToolStripMenuItem;
    }
}
