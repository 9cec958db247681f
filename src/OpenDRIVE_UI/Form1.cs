/*
 * Hosts the scenario editor on one tab and a settings panel on another, with lane and sign colours
 * and sizes kept in the application settings. The constructor upgrades the settings if needed,
 * pushes them into the editor, copies them into the panel's controls, and only then subscribes to
 * the panel's updateSettings event. When that event fires, saving copies the panel values into the
 * settings, reapplies them to the editor and writes them to disk. Cancelling only reapplies the
 * stored values to the editor. In both cases the main tab is shown again.
 */
using System;
using System.Windows.Forms;

namespace OpenDRIVE_UI
{
    public partial class Form1 : MaterialWinforms.Controls.MaterialForm
    {
        public Form1()
        {
            InitializeComponent();
            DPIAwareness.SetProcessDpiAwareness(DPIAwareness._Process_DPI_Awareness.Process_DPI_Unaware);
            SkinManager.AddFormToManage((MaterialWinforms.Controls.MaterialForm)this);
            // The designer leaves SelectedIndex at 1, the Settings tab, so the form has to switch
            // to the main tab here or it would open on Settings.
            materialTabControl1.SelectedTab = tbMain;
            // Must run before the other settings are read, so values saved under a previous
            // application version are the ones applied and shown. Settings saved by this version
            // hold UpgradeRequired false, so their values are not overwritten again.
            if (Properties.Settings.Default.UpgradeRequired)
            {
                Properties.Settings.Default.Upgrade();
                Properties.Settings.Default.UpgradeRequired = false;
            }
            // Reads the settings rather than the panel, so it has to run after the upgrade above
            // for the editor to get the carried-over values.
            applyColoursFromSettings();

            // Mirrors the stored values into the panel so it opens showing the editor's current
            // look; the sizes below are cast to decimal because the controls' Value is decimal.
            settings1.colourSelectedLane.BackColor = Properties.Settings.Default.SelectedLane;
            settings1.colourNextLane.BackColor = Properties.Settings.Default.NextLane;
            settings1.colourDrivingLane.BackColor = Properties.Settings.Default.DrivingLane;
            settings1.colourLaneBorder.BackColor = Properties.Settings.Default.LaneBorder;
            settings1.colourSideWalk.BackColor = Properties.Settings.Default.SideWalk;
            settings1.colourLaneEdge.BackColor = Properties.Settings.Default.LaneEdge;
            settings1.colourHighlighedLane.BackColor = Properties.Settings.Default.HighlightedLane;
            settings1.colourSigns.BackColor = Properties.Settings.Default.Signs;

            settings1.selectedLaneSize.Value = (decimal)Properties.Settings.Default.SelectedLaneSize;
            settings1.nextLaneSize.Value = (decimal)Properties.Settings.Default.NextLaneSize;
            settings1.drivingLaneSize.Value = (decimal)Properties.Settings.Default.DrivingLaneSize;
            settings1.laneBorderSize.Value = (decimal)Properties.Settings.Default.LaneBorderSize;
            settings1.sideWalkSize.Value = (decimal)Properties.Settings.Default.SideWalkSize;
            settings1.laneEdgeSize.Value = (decimal)Properties.Settings.Default.LaneEdgeSize;
            settings1.highlightedLaneSize.Value = (decimal)Properties.Settings.Default.HighlightedLaneSize;
            settings1.sizeSign.Value = (decimal)Properties.Settings.Default.SignsSize;

            // Hooked only after the panel holds the stored values, so the handler never sees a
            // half-filled panel.
            settings1.updateSettings += settings1_Update;

        }

        /// <summary>
        /// Copies every colour and size from the settings into the editor, then calls
        /// updateLaneColours once, after all of them are set.
        /// </summary>
        private void applyColoursFromSettings()
        {
            this.sceneEditor1.SelectedLane = Properties.Settings.Default.SelectedLane;
            this.sceneEditor1.NextLane = Properties.Settings.Default.NextLane;
            this.sceneEditor1.DrivingLane = Properties.Settings.Default.DrivingLane;
            this.sceneEditor1.LaneBorder = Properties.Settings.Default.LaneBorder;
            this.sceneEditor1.SideWalk = Properties.Settings.Default.SideWalk;
            this.sceneEditor1.LaneEdge = Properties.Settings.Default.LaneEdge;
            this.sceneEditor1.HighlightedLane = Properties.Settings.Default.HighlightedLane;
            this.sceneEditor1.Signs = Properties.Settings.Default.Signs;

            this.sceneEditor1.SelectedLaneSize = Properties.Settings.Default.SelectedLaneSize;
            this.sceneEditor1.NextLaneSize = Properties.Settings.Default.NextLaneSize;
            this.sceneEditor1.DrivingLaneSize = Properties.Settings.Default.DrivingLaneSize;
            this.sceneEditor1.LaneBorderSize = Properties.Settings.Default.LaneBorderSize;
            this.sceneEditor1.SideWalkSize = Properties.Settings.Default.SideWalkSize;
            this.sceneEditor1.LaneEdgeSize = Properties.Settings.Default.LaneEdgeSize;
            this.sceneEditor1.HighlightedLaneSize = Properties.Settings.Default.HighlightedLaneSize;
            this.sceneEditor1.SignSize = Properties.Settings.Default.SignsSize;

            this.sceneEditor1.updateLaneColours();
        }

        private void btnSettings_Click(object sender, EventArgs e)
        {
            materialTabControl1.SelectedTab = tbSettings;
        }

        /// <summary>
        /// A save of true means the panel values replace the stored ones. A save of false leaves
        /// the settings alone, and the panel keeps whatever edits were made.
        /// </summary>
        private void settings1_Update(bool save)
        {
            if (save)
            {
                Properties.Settings.Default.SelectedLane = settings1.colourSelectedLane.BackColor;
                Properties.Settings.Default.NextLane = settings1.colourNextLane.BackColor;
                Properties.Settings.Default.DrivingLane = settings1.colourDrivingLane.BackColor;
                Properties.Settings.Default.LaneBorder = settings1.colourLaneBorder.BackColor;
                Properties.Settings.Default.SideWalk = settings1.colourSideWalk.BackColor;
                Properties.Settings.Default.LaneEdge = settings1.colourLaneEdge.BackColor;
                Properties.Settings.Default.HighlightedLane = settings1.colourHighlighedLane.BackColor;
                Properties.Settings.Default.Signs = settings1.colourSigns.BackColor;

                // The (int) cast truncates toward zero, so a panel value of 2.7 would be stored as
                // 2.
                Properties.Settings.Default.SelectedLaneSize = (int)settings1.selectedLaneSize.Value;
                Properties.Settings.Default.NextLaneSize = (int)settings1.nextLaneSize.Value;
                Properties.Settings.Default.DrivingLaneSize = (int)settings1.drivingLaneSize.Value;
                Properties.Settings.Default.LaneBorderSize = (int)settings1.laneBorderSize.Value;
                Properties.Settings.Default.SideWalkSize = (int)settings1.sideWalkSize.Value;
                Properties.Settings.Default.LaneEdgeSize = (int)settings1.laneEdgeSize.Value;
                Properties.Settings.Default.HighlightedLaneSize = (int)settings1.highlightedLaneSize.Value;
                Properties.Settings.Default.SignsSize = (int)settings1.sizeSign.Value;

                // Applied from the settings just written, then persisted with Save so the values
                // survive a restart.
                applyColoursFromSettings();
                Properties.Settings.Default.Save();
            }
            else
            {
                // Restores the editor from the stored settings; the panel's controls are not
                // reset.
                applyColoursFromSettings();
            }

            materialTabControl1.SelectedTab = tbMain;

        }

        private void btnAbout_Click(object sender, EventArgs e)
        {
            // Shown modally; the using block disposes the dialog once it closes.
            using (SplashScreenSimManager test = new SplashScreenSimManager())
            {
                test.ShowDialog();
            }
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            // Combine with a single argument returns it unchanged, so this is just the directory
            // of the running assembly.
            string pathToEXE = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location));

            string pathToChmFile = System.IO.Path.Combine(pathToEXE, "Help.chm");

            // The help file is expected to sit beside the executable and is opened through a file
            // URL.
            Help.ShowHelp(this, @"File://" + pathToChmFile);
        }
    }

}
