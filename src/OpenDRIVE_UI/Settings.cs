/*
 * Builds the settings page in code: a bold header row, then one row per line kind holding a label,
 * a colour button and a width spinner limited to 0 to 50. The public buttons and spinners hold the
 * page's values, and a button's BackColor is its colour, which only the colour dialog changes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace OpenDRIVE_UI
{
    /// <summary>
    /// The settings page: a colour and a line width for each kind of line the scene editor draws.
    /// A click on a colour opens a colour dialog; Save and Cancel raise updateSettings with true and
    /// false.
    /// </summary>
    public class Settings : MaterialWinforms.Controls.MaterialUserControl
    {
        public delegate void UpdateSettingsEvent(bool save);

        public event UpdateSettingsEvent updateSettings;

        public Button colourSelectedLane, colourNextLane, colourDrivingLane, colourLaneBorder, colourSideWalk, colourLaneEdge, colourHighlighedLane, colourSigns;
        public NumericUpDown selectedLaneSize, nextLaneSize, drivingLaneSize, laneBorderSize, sideWalkSize, laneEdgeSize, highlightedLaneSize, sizeSign;
        private TableLayoutPanel table;
        private Button btnSave, btnCancel;

        public Settings()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.table = new TableLayoutPanel();
            this.table.AutoSize = true;
            this.table.ColumnCount = 3;
            this.table.Location = new Point(20, 20);
            this.table.Name = "table";
            this.table.Controls.Add(new Label { Text = "Line", AutoSize = true, Font = new Font(Font, FontStyle.Bold) }, 0, 0);
            this.table.Controls.Add(new Label { Text = "Colour", AutoSize = true, Font = new Font(Font, FontStyle.Bold) }, 1, 0);
            this.table.Controls.Add(new Label { Text = "Width", AutoSize = true, Font = new Font(Font, FontStyle.Bold) }, 2, 0);
            AddRow("Selected lane", out colourSelectedLane, out selectedLaneSize);
            AddRow("Next lane", out colourNextLane, out nextLaneSize);
            AddRow("Driving lane", out colourDrivingLane, out drivingLaneSize);
            AddRow("Lane border", out colourLaneBorder, out laneBorderSize);
            AddRow("Sidewalk", out colourSideWalk, out sideWalkSize);
            AddRow("Lane edge", out colourLaneEdge, out laneEdgeSize);
            AddRow("Highlighted lane", out colourHighlighedLane, out highlightedLaneSize);
            AddRow("Signs", out colourSigns, out sizeSign);

            this.btnSave = new Button { Name = "btnSave", Text = "Save", Location = new Point(20, 330), Size = new Size(90, 28) };
            this.btnSave.Click += (s, e) => updateSettings?.Invoke(true);
            this.btnCancel = new Button { Name = "btnCancel", Text = "Cancel", Location = new Point(120, 330), Size = new Size(90, 28) };
            this.btnCancel.Click += (s, e) => updateSettings?.Invoke(false);

            this.Controls.Add(this.table);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnCancel);
            this.Name = "Settings";
            this.Size = new Size(838, 504);
        }

        private void AddRow(string text, out Button colour, out NumericUpDown size)
        {
            // RowCount starts at 0 and grows by one per call, and the header takes row 0, so the
            // first call puts its controls in row 1 and the second in row 2.
            int row = table.RowCount++;
            colour = new Button { Size = new Size(60, 23), FlatStyle = FlatStyle.Flat };
            colour.Click += colour_Click;
            size = new NumericUpDown { Minimum = 0, Maximum = 50, Width = 60 };
            table.Controls.Add(new Label { Text = text, AutoSize = true, Anchor = AnchorStyles.Left }, 0, row + 1);
            table.Controls.Add(colour, 1, row + 1);
            table.Controls.Add(size, 2, row + 1);
        }

        private void colour_Click(object sender, EventArgs e)
        {
            var button = (Button)sender;
            // The dialog opens on the button's current colour, and a cancelled dialog leaves that
            // colour unchanged.
            using (var dialog = new ColorDialog { Color = button.BackColor })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    button.BackColor = dialog.Color;
            }
        }
    }
}
