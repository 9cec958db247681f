using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using OpenDRIVE_Ctrl;
using ScottPlot;

// Mono's Windows Forms and libgdiplus are not safe to use from test classes run side by side.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace ScenarioEditor.Tests
{
    /// <summary>
    /// A scene editor with the test road open, and ways to click on it.
    /// </summary>
    static class EditorFixture
    {
        public static readonly string RoadFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "junction.xodr");

        public static SceneEditor Open()
        {
            var editor = new SceneEditor();
            editor.CreateControl();
            editor.OpenRoad(RoadFile);
            return editor;
        }

        public static RoadLaneVM Lane(SceneEditor editor, int road, int section, int lane)
        {
            return editor.laneVMs.Single(x => x.Lane.Parent.Parent.Id == road && x.Lane.Parent.Parent.LaneSections.IndexOf(x.Lane.Parent) == section && x.Lane.Id == lane);
        }

        public static void Click(SceneEditor editor, RoadLaneVM vm, int pointIndex)
        {
            editor.PointClicked(vm.CenterSeries, vm.CenterSeries.Points[pointIndex]);
        }

        public static FormsPlot Plot(SceneEditor editor)
        {
            return editor.Controls.OfType<FormsPlot>().Single();
        }

        public static void SetBox(SceneEditor editor, string name, string text)
        {
            editor.Controls.OfType<ToolStrip>().Single().Items[name].Text = text;
        }

        public static void SetMode(SceneEditor editor, string mode)
        {
            var box = (ToolStripComboBox)editor.Controls.OfType<ToolStrip>().Single().Items["cbMode"];
            box.SelectedItem = mode;
        }

        /// <summary>
        /// Runs the message loop until the condition holds, for work handed back to the UI thread.
        /// </summary>
        public static void PumpUntil(Func<bool> condition)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.ElapsedMilliseconds > 20000)
                    throw new TimeoutException();
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Runs an action that shows a message box, closing the box once it is open; returns its
        /// caption.
        /// </summary>
        public static string CloseMessageBox(Action action)
        {
            string text = null;
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.Modal);
                if (box == null)
                    return;
                text = box.Text;
                timer.Stop();
                box.Close();
            };
            timer.Start();
            action();
            timer.Stop();
            return text;
        }
    }
}
