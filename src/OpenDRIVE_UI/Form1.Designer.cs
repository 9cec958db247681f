namespace OpenDRIVE_UI
{
    partial class Form1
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Drawing.Drawing2D.GraphicsPath graphicsPath1 = new System.Drawing.Drawing2D.GraphicsPath();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.sceneEditor1 = new OpenDRIVE_Ctrl.SceneEditor();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.materialActionBar1 = new MaterialWinforms.Controls.MaterialActionBar();
            this.btnHelp = new MaterialWinforms.Controls.MaterialActionBarButton();
            this.btnSettings = new MaterialWinforms.Controls.MaterialActionBarButton();
            this.btnAbout = new MaterialWinforms.Controls.MaterialActionBarButton();
            this.materialTabControl1 = new MaterialWinforms.Controls.MaterialTabControl();
            this.tbMain = new MaterialWinforms.Controls.MaterialTabPage();
            this.tbSettings = new MaterialWinforms.Controls.MaterialTabPage();
            this.settings1 = new OpenDRIVE_UI.Settings();
            this.materialActionBar1.SuspendLayout();
            this.materialTabControl1.SuspendLayout();
            this.tbMain.SuspendLayout();
            this.tbSettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // sceneEditor1
            // 
            this.sceneEditor1.AutoSize = true;
            this.sceneEditor1.ConstantSpeed = 20D;
            this.sceneEditor1.Depth = 0;
            this.sceneEditor1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sceneEditor1.IsAccelLimited = true;
            this.sceneEditor1.Location = new System.Drawing.Point(0, 0);
            this.sceneEditor1.MaxBrakeAccel = 5D;
            this.sceneEditor1.MaxForwardAccel = 2D;
            this.sceneEditor1.MaxLatAccel = 5D;
            this.sceneEditor1.MaxSpeed = 50D;
            this.sceneEditor1.MouseState = MaterialWinforms.MouseState.HOVER;
            this.sceneEditor1.Name = "sceneEditor1";
            this.sceneEditor1.Size = new System.Drawing.Size(838, 504);
            this.sceneEditor1.TabIndex = 0;
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            this.openFileDialog1.Filter = "CSV Files|*.csv";
            // 
            // materialActionBar1
            // 
            this.materialActionBar1.ActionBarButtons.Add(this.btnHelp);
            this.materialActionBar1.ActionBarButtons.Add(this.btnSettings);
            this.materialActionBar1.ActionBarButtons.Add(this.btnAbout);
            this.materialActionBar1.ActionBarMenu = null;
            this.materialActionBar1.Controls.Add(this.btnAbout);
            this.materialActionBar1.Controls.Add(this.btnHelp);
            this.materialActionBar1.Controls.Add(this.btnSettings);
            this.materialActionBar1.Depth = 0;
            this.materialActionBar1.Dock = System.Windows.Forms.DockStyle.Top;
            this.materialActionBar1.Elevation = 10;
            this.materialActionBar1.IntegratedSearchBar = false;
            this.materialActionBar1.Location = new System.Drawing.Point(1, 24);
            this.materialActionBar1.MouseState = MaterialWinforms.MouseState.HOVER;
            this.materialActionBar1.Name = "materialActionBar1";
            this.materialActionBar1.SearchBarFilterIcon = false;
            graphicsPath1.FillMode = System.Drawing.Drawing2D.FillMode.Alternate;
            this.materialActionBar1.ShadowBorder = graphicsPath1;
            this.materialActionBar1.Size = new System.Drawing.Size(846, 42);
            this.materialActionBar1.TabIndex = 2;
            this.materialActionBar1.Text = "materialActionBar1";
            // 
            // btnHelp
            // 
            this.btnHelp.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnHelp.Depth = 0;
            this.btnHelp.Image = ((System.Drawing.Image)(resources.GetObject("btnHelp.Image")));
            this.btnHelp.Location = new System.Drawing.Point(716, 0);
            this.btnHelp.Margin = new System.Windows.Forms.Padding(4, 6, 4, 6);
            this.btnHelp.MouseState = MaterialWinforms.MouseState.HOVER;
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Size = new System.Drawing.Size(42, 42);
            this.btnHelp.TabIndex = 0;
            this.btnHelp.Text = "Help";
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // btnSettings
            // 
            this.btnSettings.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnSettings.Depth = 0;
            this.btnSettings.Image = ((System.Drawing.Image)(resources.GetObject("btnSettings.Image")));
            this.btnSettings.Location = new System.Drawing.Point(758, 0);
            this.btnSettings.Margin = new System.Windows.Forms.Padding(4, 6, 4, 6);
            this.btnSettings.MouseState = MaterialWinforms.MouseState.HOVER;
            this.btnSettings.Name = "btnSettings";
            this.btnSettings.Size = new System.Drawing.Size(42, 42);
            this.btnSettings.TabIndex = 0;
            this.btnSettings.Text = "Settings";
            this.btnSettings.Click += new System.EventHandler(this.btnSettings_Click);
            // 
            // btnAbout
            // 
            this.btnAbout.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnAbout.Depth = 0;
            this.btnAbout.Image = ((System.Drawing.Image)(resources.GetObject("btnAbout.Image")));
            this.btnAbout.Location = new System.Drawing.Point(800, 0);
            this.btnAbout.Margin = new System.Windows.Forms.Padding(4, 6, 4, 6);
            this.btnAbout.MouseState = MaterialWinforms.MouseState.HOVER;
            this.btnAbout.Name = "btnAbout";
            this.btnAbout.Size = new System.Drawing.Size(42, 42);
            this.btnAbout.TabIndex = 0;
            this.btnAbout.Text = "About";
            this.btnAbout.Click += new System.EventHandler(this.btnAbout_Click);
            // 
            // materialTabControl1
            // 
            this.materialTabControl1.Controls.Add(this.tbMain);
            this.materialTabControl1.Controls.Add(this.tbSettings);
            this.materialTabControl1.Depth = 0;
            this.materialTabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.materialTabControl1.Location = new System.Drawing.Point(1, 66);
            this.materialTabControl1.MouseState = MaterialWinforms.MouseState.HOVER;
            this.materialTabControl1.Name = "materialTabControl1";
            this.materialTabControl1.SelectedIndex = 1;
            this.materialTabControl1.Size = new System.Drawing.Size(846, 530);
            this.materialTabControl1.TabIndex = 3;
            this.materialTabControl1.TabsAreClosable = true;
            // 
            // tbMain
            // 
            this.tbMain.Closable = false;
            this.tbMain.Controls.Add(this.sceneEditor1);
            this.tbMain.Depth = 0;
            this.tbMain.Location = new System.Drawing.Point(4, 22);
            this.tbMain.MouseState = MaterialWinforms.MouseState.HOVER;
            this.tbMain.Name = "tbMain";
            this.tbMain.Size = new System.Drawing.Size(838, 504);
            this.tbMain.TabIndex = 0;
            this.tbMain.Text = "Main tab";
            // 
            // tbSettings
            // 
            this.tbSettings.Closable = false;
            this.tbSettings.Controls.Add(this.settings1);
            this.tbSettings.Depth = 0;
            this.tbSettings.Location = new System.Drawing.Point(4, 22);
            this.tbSettings.MouseState = MaterialWinforms.MouseState.HOVER;
            this.tbSettings.Name = "tbSettings";
            this.tbSettings.Size = new System.Drawing.Size(838, 504);
            this.tbSettings.TabIndex = 1;
            this.tbSettings.Text = "Settings";
            // 
            // settings1
            // 
            this.settings1.Depth = 0;
            this.settings1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.settings1.Location = new System.Drawing.Point(0, 0);
            this.settings1.MouseState = MaterialWinforms.MouseState.HOVER;
            this.settings1.Name = "settings1";
            this.settings1.Size = new System.Drawing.Size(838, 504);
            this.settings1.TabIndex = 0;
            // 
            // Form1
            // 
            this.ActionBar = this.materialActionBar1;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(848, 598);
            this.Controls.Add(this.materialTabControl1);
            this.Controls.Add(this.materialActionBar1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Form1";
            this.Padding = new System.Windows.Forms.Padding(1, 24, 1, 2);
            this.Text = "Scenario Editor";
            this.materialActionBar1.ResumeLayout(false);
            this.materialTabControl1.ResumeLayout(false);
            this.tbMain.ResumeLayout(false);
            this.tbMain.PerformLayout();
            this.tbSettings.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private OpenDRIVE_Ctrl.SceneEditor sceneEditor1;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private MaterialWinforms.Controls.MaterialActionBar materialActionBar1;
        private MaterialWinforms.Controls.MaterialActionBarButton btnAbout;
        private MaterialWinforms.Controls.MaterialActionBarButton btnHelp;
        private MaterialWinforms.Controls.MaterialActionBarButton btnSettings;
        private MaterialWinforms.Controls.MaterialTabControl materialTabControl1;
        private MaterialWinforms.Controls.MaterialTabPage tbMain;
        private MaterialWinforms.Controls.MaterialTabPage tbSettings;
        private Settings settings1;
    }
}
