namespace OpenDRIVE_Ctrl
{
    partial class SceneEditor
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.btnOpenRoad = new System.Windows.Forms.ToolStripButton();
            this.btnLoadRoute = new System.Windows.Forms.ToolStripButton();
            this.btnSaveRoute = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.cbMode = new System.Windows.Forms.ToolStripComboBox();
            this.btnClearRoute = new System.Windows.Forms.ToolStripButton();
            this.lblLength = new System.Windows.Forms.ToolStripLabel();
            this.txtLength = new System.Windows.Forms.ToolStripTextBox();
            this.lblTime = new System.Windows.Forms.ToolStripLabel();
            this.txtTime = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.cbCondition = new System.Windows.Forms.ToolStripComboBox();
            this.cbAction = new System.Windows.Forms.ToolStripComboBox();
            this.btnAddEvent = new System.Windows.Forms.ToolStripButton();
            this.formsPlot1 = new ScottPlot.FormsPlot();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.openRouteDialog = new System.Windows.Forms.OpenFileDialog();
            this.saveRouteDialog = new System.Windows.Forms.SaveFileDialog();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnOpenRoad,
            this.btnLoadRoute,
            this.btnSaveRoute,
            this.toolStripSeparator1,
            this.cbMode,
            this.btnClearRoute,
            this.lblLength,
            this.txtLength,
            this.lblTime,
            this.txtTime,
            this.toolStripSeparator2,
            this.cbCondition,
            this.cbAction,
            this.btnAddEvent});
            this.toolStrip1.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(838, 50);
            this.toolStrip1.TabIndex = 0;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // btnOpenRoad
            // 
            this.btnOpenRoad.Name = "btnOpenRoad";
            this.btnOpenRoad.Text = "Open road…";
            this.btnOpenRoad.Click += new System.EventHandler(this.btnOpenRoad_Click);
            // 
            // btnLoadRoute
            // 
            this.btnLoadRoute.Name = "btnLoadRoute";
            this.btnLoadRoute.Text = "Load route…";
            this.btnLoadRoute.Click += new System.EventHandler(this.btnLoadRoute_Click);
            // 
            // btnSaveRoute
            // 
            this.btnSaveRoute.Name = "btnSaveRoute";
            this.btnSaveRoute.Text = "Save route…";
            this.btnSaveRoute.Click += new System.EventHandler(this.btnSaveRoute_Click);
            // 
            // cbMode
            // 
            this.cbMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbMode.Items.AddRange(new object[] {
            "Route",
            "Lane change",
            "Stop",
            "Signal wait"});
            this.cbMode.Name = "cbMode";
            this.cbMode.Size = new System.Drawing.Size(100, 25);
            this.cbMode.ToolTipText = "What a click on the road does";
            // 
            // btnClearRoute
            // 
            this.btnClearRoute.Name = "btnClearRoute";
            this.btnClearRoute.Text = "Clear route";
            this.btnClearRoute.Click += new System.EventHandler(this.btnClearRoute_Click);
            // 
            // lblLength
            // 
            this.lblLength.Name = "lblLength";
            this.lblLength.Text = "Lane change length";
            // 
            // txtLength
            // 
            this.txtLength.Name = "txtLength";
            this.txtLength.Size = new System.Drawing.Size(40, 25);
            this.txtLength.Text = "20";
            // 
            // lblTime
            // 
            this.lblTime.Name = "lblTime";
            this.lblTime.Text = "Time (s)";
            // 
            // txtTime
            // 
            this.txtTime.Name = "txtTime";
            this.txtTime.Size = new System.Drawing.Size(40, 25);
            this.txtTime.Text = "5";
            // 
            // cbCondition
            // 
            this.cbCondition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCondition.DropDownWidth = 300;
            this.cbCondition.Name = "cbCondition";
            this.cbCondition.Size = new System.Drawing.Size(180, 25);
            this.cbCondition.ToolTipText = "Condition of the event";
            // 
            // cbAction
            // 
            this.cbAction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbAction.DropDownWidth = 300;
            this.cbAction.Name = "cbAction";
            this.cbAction.Size = new System.Drawing.Size(180, 25);
            this.cbAction.ToolTipText = "Action of the event";
            // 
            // btnAddEvent
            // 
            this.btnAddEvent.Name = "btnAddEvent";
            this.btnAddEvent.Text = "Add event…";
            this.btnAddEvent.Click += new System.EventHandler(this.btnAddEvent_Click);
            // 
            // formsPlot1
            // 
            this.formsPlot1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.formsPlot1.Location = new System.Drawing.Point(0, 50);
            this.formsPlot1.Name = "formsPlot1";
            this.formsPlot1.Size = new System.Drawing.Size(838, 454);
            this.formsPlot1.TabIndex = 1;
            this.formsPlot1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.formsPlot1_MouseClick);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.Filter = "OpenDRIVE files|*.xodr";
            // 
            // openRouteDialog
            // 
            this.openRouteDialog.Filter = "Route files|*.json";
            // 
            // saveRouteDialog
            // 
            this.saveRouteDialog.DefaultExt = "json";
            this.saveRouteDialog.Filter = "Route files|*.json";
            // 
            // SceneEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.formsPlot1);
            this.Controls.Add(this.toolStrip1);
            this.Name = "SceneEditor";
            this.Size = new System.Drawing.Size(838, 504);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton btnOpenRoad;
        private System.Windows.Forms.ToolStripButton btnLoadRoute;
        private System.Windows.Forms.ToolStripButton btnSaveRoute;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripComboBox cbMode;
        private System.Windows.Forms.ToolStripButton btnClearRoute;
        private System.Windows.Forms.ToolStripLabel lblLength;
        private System.Windows.Forms.ToolStripTextBox txtLength;
        private System.Windows.Forms.ToolStripLabel lblTime;
        private System.Windows.Forms.ToolStripTextBox txtTime;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripComboBox cbCondition;
        private System.Windows.Forms.ToolStripComboBox cbAction;
        private System.Windows.Forms.ToolStripButton btnAddEvent;
        private ScottPlot.FormsPlot formsPlot1;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.OpenFileDialog openRouteDialog;
        private System.Windows.Forms.SaveFileDialog saveRouteDialog;
    }
}
