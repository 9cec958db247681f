/*
 * Drives the editor's event toolbar and EventCreation forms the way a user would. It then checks
 * the codes and values each event stores. A second test builds a route with a stop, a signal wait,
 * a lane change, an event and speed limits, saves it, and loads it into a fresh editor. A file
 * that is not a route must leave the loaded state untouched.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using OpenDRIVE_Ctrl;
using Xunit;
using static ScenarioEditor.Tests.EditorFixture;

namespace ScenarioEditor.Tests
{
    public class EventAndSaveTests
    {
        /// <summary>
        /// Picks the condition and action in the toolbar boxes before clicking Add, so the form
        /// opens already set up for that pair. Last takes the newest form when earlier ones are
        /// still listed in OpenForms.
        /// </summary>
        static EventCreation AddEvent(SceneEditor editor, string condition, string action)
        {
            var items = editor.Controls.OfType<ToolStrip>().Single().Items;
            ((ToolStripComboBox)items["cbCondition"]).SelectedItem = condition;
            ((ToolStripComboBox)items["cbAction"]).SelectedItem = action;
            items["btnAddEvent"].PerformClick();
            return Application.OpenForms.OfType<EventCreation>().Last();
        }

        /// <summary>
        /// Takes control names and texts in pairs, so an odd number of arguments throws at i + 1.
        /// </summary>
        static void Fill(Form form, params string[] nameAndText)
        {
            for (int i = 0; i < nameAndText.Length; i += 2)
                form.Controls[nameAndText[i]].Text = nameAndText[i + 1];
        }

        static void Create(Form form)
        {
            ((Button)form.Controls["CreateEventButton"]).PerformClick();
        }

        [Fact]
        public void EventsWithATypedDistanceAndWithAPickedPoint()
        {
            var editor = Open();

            // A distance condition labels its first input "Distance" and hides the second
            // condition input and the second action input.
            var typed = AddEvent(editor, "Total Distance Covered Since Start", "Velocity Target");
            Assert.Equal("Distance", typed.Controls["ConditionOne"].Text);
            Assert.False(typed.Controls["Condition2Input"].Visible);
            Assert.False(typed.Controls["Action2Input"].Visible);
            Fill(typed, "Condition1Input", "150", "Action1Input", "30");
            Create(typed);

            var picked = AddEvent(editor, "Lap Number of Laps and Distance Since Start", "Limit Brake");
            Assert.Equal("Laps", picked.Controls["ConditionOne"].Text);
            ((CheckBox)picked.Controls["checkBox1"]).Checked = true;
            ((Button)picked.Controls["button1"]).PerformClick();
            // Ticking checkBox1 and pressing button1 puts the editor into point picking. The next
            // lane click is taken as the event point instead of a route step.
            Assert.True(editor.selectingEventPoint);
            var lane = Lane(editor, 2, 0, -1);
            Click(editor, lane, 7);
            Assert.False(editor.selectingEventPoint);
            // The pick ended the selecting mode and added nothing to the route.
            Assert.Empty(editor.route);
            Fill(picked, "Condition1Input", "2", "Action1Input", "1", "Action2Input", "2", "Action3Input", "3", "Action4Input", "4");
            Create(picked);

            var sinceLastStep = AddEvent(editor, "Total Distance Since Last Step", "Finish Test");
            Assert.Equal("Distance", sinceLastStep.Controls["ConditionOne"].Text);
            Fill(sinceLastStep, "Condition1Input", "40");
            Create(sinceLastStep);

            // Each expected array lists stored codes and inputs in field order. For example, the
            // first event stores 150 as its distance and 30 as its one action value.
            Assert.Equal(3, editor.eventList.Count);
            var first = editor.eventList[0];
            Assert.Equal(new double[] { 1, 150, 0, 1, 30 }, new[] { first.conditionName, first.conditionOne, first.conditionTwo, first.actionName, first.actionOne });
            Assert.False(first.ptNotDistance);
            var second = editor.eventList[1];
            Assert.Equal(new double[] { 3, 2, 0, 2, 10, 1, 2, 3, 4 }, new[] { second.conditionName, second.conditionOne, second.conditionTwo, second.ptIndex, second.actionName, second.actionOne, second.actionTwo, second.actionThree, second.actionFour });
            Assert.True(second.ptNotDistance);
            // The picked point is kept as the very same object as the lane's point 7, not as a
            // copy.
            Assert.Same(lane.CenterSeries.Points[7], second.distancePoint);
            var third = editor.eventList[2];
            Assert.Equal(new double[] { 2, 40, 1, 13 }, new[] { third.conditionName, third.conditionOne, third.ptIndex, third.actionName });
        }

        [Fact]
        public void ASavedRouteLoadsIntoAFreshEditor()
        {
            // Two route clicks run along road 1's lane -1 through both sections. The stop, signal
            // wait and lane change then use other toolbar modes and, as the count below shows, add
            // no route steps.
            var editor = Open();
            Click(editor, Lane(editor, 1, 0, -1), 3);
            Click(editor, Lane(editor, 1, 1, -1), 3);
            SetBox(editor, "txtTime", "4");
            SetMode(editor, "Stop");
            Click(editor, Lane(editor, 1, 1, -1), 6);
            SetMode(editor, "Signal wait");
            editor.PointClicked(editor.signalSeries[0], editor.signalSeries[0].Points[0]);
            SetMode(editor, "Lane change");
            SetBox(editor, "txtLength", "8");
            Click(editor, Lane(editor, 1, 0, -1), 2);
            Click(editor, Lane(editor, 1, 0, -2), 9);
            // The lane change is finished through work handed back to the UI thread, so the
            // message loop is pumped until it appears.
            PumpUntil(() => editor.laneChanges.Count == 1);
            editor.eventList.Add(new eventDefinition("Time", ">", "12", "", "Finish Test", "", "", "", "", false, null));
            editor.IsAccelLimited = false;
            editor.ConstantSpeed = 11;
            editor.MaxSpeed = 22;
            editor.MaxLatAccel = 3;
            editor.MaxForwardAccel = 1.5;
            editor.MaxBrakeAccel = 6;
            string file = Path.GetTempFileName();
            editor.SaveRoute(file);

            var loaded = new SceneEditor();
            loaded.CreateControl();
            // A fresh editor that has never opened a road gets its road network from the route
            // file itself.
            Assert.True(loaded.LoadRoute(file));

            Assert.Equal(editor.route.Select(x => x.Lane.uniqueID), loaded.route.Select(x => x.Lane.uniqueID));
            // After the route's last lane, road 1 section 1, the next lanes are the two junction
            // roads, 10 and 11.
            Assert.Equal(new[] { Lane(loaded, 10, 0, -1), Lane(loaded, 11, 0, -1) }, loaded.nextLanes);
            var stop = loaded.stopEvents["Stop 1"];
            Assert.Equal(editor.stopEvents["Stop 1"].eventPosition.X, stop.eventPosition.X);
            Assert.Equal(4, stop.stopTime);
            Assert.Equal("5", loaded.signalSettings.Single().id);
            Assert.Equal(9, loaded.eventList.Single().conditionName);
            Assert.Equal(13, loaded.eventList.Single().actionName);
            var save = loaded.laneChanges.Single().lcSave;
            var original = editor.laneChanges.Single().lcSave;
            // Lanes in the loaded lane change resolve to the loaded editor's own view models, not
            // to the saving editor's.
            Assert.Same(Lane(loaded, 1, 0, -1), save.firstLane);
            Assert.Same(Lane(loaded, 1, 0, -2), save.finalLane);
            Assert.Equal(8, save.laneChangeSize);
            Assert.Equal(original.secondPoint.Y, save.secondPoint.Y);
            Assert.Equal(original.exportPoints.Select(p => p.Point.y), save.exportPoints.Select(p => p.Point.y));
            Assert.Equal(new[] { 11, 22, 3, 1.5, 6 }, new[] { loaded.ConstantSpeed, loaded.MaxSpeed, loaded.MaxLatAccel, loaded.MaxForwardAccel, loaded.MaxBrakeAccel });
            Assert.False(loaded.IsAccelLimited);

            // A file that is not a route changes nothing.
            File.WriteAllText(file, "{ \"lanes\": [1, 2] }");
            // A JSON file without the route fields makes LoadRoute return false and show a "Load
            // route" box. The two route lanes loaded earlier stay.
            Assert.Equal("Load route", CloseMessageBox(() => Assert.False(loaded.LoadRoute(file))));
            Assert.Equal(2, loaded.route.Count);
            File.Delete(file);
        }
    }
}
