/*
 * Builds the main window, Form1, and checks that it opens on the main tab with the stored settings
 * applied to the editor and the settings page. Saving settings must store and redraw, and
 * cancelling must keep the stored ones. The About button and the splash screen must show the
 * product caption and version. Settings are reset after each test so stored values do not carry
 * into later runs.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MaterialWinforms.Controls;
using OpenDRIVE_Ctrl;
using OpenDRIVE_UI;
using Xunit;
using static ScenarioEditor.Tests.EditorFixture;
using StoredSettings = OpenDRIVE_UI.Properties.Settings;

namespace ScenarioEditor.Tests
{
    public class ProgramTests
    {
        /// <summary>
        /// Searches all nested controls. Single throws when a name is missing or occurs more than
        /// once.
        /// </summary>
        static T Find<T>(Control form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        [Fact]
        public void TheWindowOpensOnTheMainTabDrawnInTheStoredColours()
        {
            // Reset clears any value left by an earlier run before the colour is saved for the
            // constructor to read.
            StoredSettings.Default.Reset();
            StoredSettings.Default.DrivingLane = Color.Teal;
            StoredSettings.Default.Save();

            using (var form = new Form1())
            {
                var tabs = Find<MaterialTabControl>(form, "materialTabControl1");
                Assert.Same(Find<MaterialTabPage>(form, "tbMain"), tabs.SelectedTab);
                var editor = Find<SceneEditor>(form, "sceneEditor1");
                Assert.Equal(Color.Teal, editor.DrivingLane);
                Assert.Equal(StoredSettings.Default.SignsSize, editor.SignSize);
                Assert.Equal(Color.Teal, Find<OpenDRIVE_UI.Settings>(form, "settings1").colourDrivingLane.BackColor);
            }
            StoredSettings.Default.Reset();
        }

        [Fact]
        public void SavedSettingsRedrawTheRoadAndCancelKeepsTheStoredOnes()
        {
            StoredSettings.Default.Reset();
            using (var form = new Form1())
            {
                form.Show();
                var editor = Find<SceneEditor>(form, "sceneEditor1");
                editor.OpenRoad(RoadFile);
                var page = Find<OpenDRIVE_UI.Settings>(form, "settings1");
                var tabs = Find<MaterialTabControl>(form, "materialTabControl1");
                // The settings button must switch the tab control to the settings page.
                form.Controls.Find("btnSettings", true).OfType<Button>().Single().PerformClick();
                Assert.Same(Find<MaterialTabPage>(form, "tbSettings"), tabs.SelectedTab);

                page.colourDrivingLane.BackColor = Color.Purple;
                page.drivingLaneSize.Value = 7;
                ((Button)page.Controls["btnSave"]).PerformClick();

                Assert.Same(Find<MaterialTabPage>(form, "tbMain"), tabs.SelectedTab);
                Assert.Equal(Color.Purple, StoredSettings.Default.DrivingLane);
                Assert.Equal(7, StoredSettings.Default.DrivingLaneSize);
                var lane = Lane(editor, 2, 0, -1).CenterSeries.scatterGraph;
                Assert.Equal(Color.Purple, lane.color);
                Assert.Equal(7, lane.lineWidth);

                page.colourDrivingLane.BackColor = Color.Yellow;
                ((Button)page.Controls["btnCancel"]).PerformClick();
                // Cancel leaves both the stored setting and the drawn lane at the saved purple.
                Assert.Equal(Color.Purple, StoredSettings.Default.DrivingLane);
                Assert.Equal(Color.Purple, lane.color);
            }
            StoredSettings.Default.Reset();
        }

        [Fact]
        public void AboutShowsTheProductAndItsVersion()
        {
            using (var form = new Form1())
            {
                form.Show();
                // The About box is modal, so it is closed from a timer so that PerformClick can
                // return.
                string caption = CloseMessageBox(() => form.Controls.Find("btnAbout", true).OfType<Button>().Single().PerformClick());
                Assert.Equal("About Scenario Editor", caption);
            }
            using (var about = new SplashScreenSimManager())
                Assert.Contains(about.Controls.Cast<Control>(), x => x.Text == "Version 1.0.0.0");
        }
    }
}
