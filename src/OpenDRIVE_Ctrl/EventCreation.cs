/*
 * A dialog that collects the inputs for one condition and one action and appends them as an
 * eventDefinition to the SceneEditor given to saveSceneEditor. setCondition and setAction fill the
 * labels and hide each input whose label is null. When a condition label is "Distance", a check
 * box lets the user swap that input for picking a point. Select Point sets the editor's
 * selectingEventPoint flag and registers this form as its eventCreate, and pointSelected stores
 * the point and clears the flag. saveSceneEditor must run before Create or Select Point, since
 * both dereference main.
 */
using MaterialWinforms.Controls;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace OpenDRIVE_Ctrl
{
    public class EventCreation : MaterialForm
    {
        SceneEditor main;
        /// <summary>
        /// Stays null unless pointSelected is called. It is passed to eventDefinition whether or
        /// not the check box is ticked.
        /// </summary>
        DataPoint savedPt = null;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label ConditionName;
        private System.Windows.Forms.Label ActionName;
        private System.Windows.Forms.Label ConditionOne;
        private System.Windows.Forms.Label ConditionTwo;
        private System.Windows.Forms.Label ActionOne;
        private System.Windows.Forms.Label ActionTwo;
        private System.Windows.Forms.Label ActionThree;
        private System.Windows.Forms.Label ActionFour;
        private System.Windows.Forms.TextBox Action4Input;
        private System.Windows.Forms.TextBox Action3Input;
        private System.Windows.Forms.TextBox Action2Input;
        private System.Windows.Forms.TextBox Action1Input;
        private System.Windows.Forms.TextBox Condition2Input;
        private System.Windows.Forms.TextBox Condition1Input;
        private System.Windows.Forms.Button CreateEventButton;
        private System.Windows.Forms.Button CloseButton;
        private System.Windows.Forms.CheckBox checkBox1;
        private System.Windows.Forms.Button button1;
        private Label label1;

        public EventCreation()
        {
            InitializeComponent();
        }

        public void saveSceneEditor(SceneEditor temp)
        {
            main = temp;
        }

        public void setCondition(String cName, String cOne, String cTwo)
        {
            // The point-selection controls start hidden on each call; only
            // checkBox1_CheckedChanged shows them again.
            label1.Visible = false;
            button1.Visible = false;
            bool distanceCheck = false;

            ConditionName.Text = cName;
            ConditionOne.Text = cOne;
            ConditionTwo.Text = cTwo;

            if (cOne == "Distance")
            {
                distanceCheck = true;
            }
            else if (cOne == null)
            {
                // setCondition only ever hides inputs and never makes them visible again.
                Condition1Input.Visible = false;
            }
            if (cTwo == "Distance") {
                distanceCheck = true;
            }
            else if (cTwo == null)
            {
                Condition2Input.Visible = false;
            }

            // The check box appears if either label is exactly "Distance". A null label hides its
            // input but does not affect the check box.
            if (distanceCheck)
            {
                checkBox1.Visible = true;
            }
            else
            {
                checkBox1.Visible= false;
            }
        }

        public void setAction(String aName, String aOne, String aTwo, String aThree, String aFour)
        {
            ActionName.Text = aName;
            ActionOne.Text = aOne;
            ActionTwo.Text = aTwo;
            ActionThree.Text = aThree;
            ActionFour.Text = aFour;
            if (aOne == null)
                Action1Input.Visible = false;
            if (aTwo == null)
                Action2Input.Visible = false;
            if (aThree == null)
                Action3Input.Visible = false;
            if (aFour == null)
                Action4Input.Visible = false;
        }

        private void CreateEventButton_Click(object sender, EventArgs e)
        {
            // Texts are read even from hidden inputs, so a hidden box contributes whatever it
            // currently holds. The form closes as soon as the event is added.
            main.eventList.Add(new eventDefinition(ConditionName.Text,Condition1Input.Text, Condition2Input.Text, "", ActionName.Text, Action1Input.Text, Action2Input.Text, Action3Input.Text, Action4Input.Text, checkBox1.Checked, savedPt));
            this.Close();
            
        }
        private void CloseButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            // ConditionOne is tested first, so when both labels are "Distance" only the first
            // condition is swapped for point selection.
            if (checkBox1.Checked == true)
            {
                if (ConditionOne.Text == "Distance")
                {
                    ConditionOne.Visible = false;
                    Condition1Input.Visible = false;
                    label1.Visible = true;
                    button1.Visible = true;
                }

                else if (ConditionTwo.Text == "Distance")
                {
                    ConditionTwo.Visible = false;
                    Condition2Input.Visible = false;
                    label1.Visible = true;
                    button1.Visible = true;
                }
            }
            else
            {
                // Unticking restores the typed distance input and hides the point controls. A
                // point already chosen stays in savedPt.
                if (ConditionOne.Text == "Distance")
                {
                    ConditionOne.Visible = true;
                    Condition1Input.Visible = true;
                    label1.Visible = false;
                    button1.Visible = false;
                }

                else if (ConditionTwo.Text == "Distance")
                {
                    ConditionTwo.Visible = true;
                    Condition2Input.Visible = true;
                    label1.Visible = false;
                    button1.Visible = false;
                }
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // This only sets state on the editor. The form stays open until pointSelected is
            // called with a point.
            main.selectingEventPoint = true;
            main.eventCreate = this;

        }

        public void pointSelected(DataPoint pt)
        {
            // Clearing selectingEventPoint ends selection mode. label1 then reports the choice,
            // but it stays hidden if the check box is unticked.
            savedPt = pt;

            main.selectingEventPoint = false;
            label1.Text = "Point has been selected";
        }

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
            this.ConditionName = new System.Windows.Forms.Label();
            this.ActionName = new System.Windows.Forms.Label();
            this.ConditionOne = new System.Windows.Forms.Label();
            this.ConditionTwo = new System.Windows.Forms.Label();
            this.ActionOne = new System.Windows.Forms.Label();
            this.ActionTwo = new System.Windows.Forms.Label();
            this.ActionThree = new System.Windows.Forms.Label();
            this.ActionFour = new System.Windows.Forms.Label();
            this.Action4Input = new System.Windows.Forms.TextBox();
            this.Action3Input = new System.Windows.Forms.TextBox();
            this.Action2Input = new System.Windows.Forms.TextBox();
            this.Action1Input = new System.Windows.Forms.TextBox();
            this.Condition2Input = new System.Windows.Forms.TextBox();
            this.Condition1Input = new System.Windows.Forms.TextBox();
            this.CreateEventButton = new System.Windows.Forms.Button();
            this.CloseButton = new System.Windows.Forms.Button();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.button1 = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // ConditionName
            // 
            this.ConditionName.AutoSize = true;
            this.ConditionName.Location = new System.Drawing.Point(253, 50);
            this.ConditionName.Name = "ConditionName";
            this.ConditionName.Size = new System.Drawing.Size(51, 13);
            this.ConditionName.TabIndex = 0;
            this.ConditionName.Text = "Condition";
            // 
            // ActionName
            // 
            this.ActionName.AutoSize = true;
            this.ActionName.Location = new System.Drawing.Point(350, 261);
            this.ActionName.Name = "ActionName";
            this.ActionName.Size = new System.Drawing.Size(37, 13);
            this.ActionName.TabIndex = 1;
            this.ActionName.Text = "Action";
            // 
            // ConditionOne
            // 
            this.ConditionOne.AutoSize = true;
            this.ConditionOne.Location = new System.Drawing.Point(292, 87);
            this.ConditionOne.Name = "ConditionOne";
            this.ConditionOne.Size = new System.Drawing.Size(37, 13);
            this.ConditionOne.TabIndex = 2;
            this.ConditionOne.Text = "Input1";
            // 
            // ConditionTwo
            // 
            this.ConditionTwo.AutoSize = true;
            this.ConditionTwo.Location = new System.Drawing.Point(424, 87);
            this.ConditionTwo.Name = "ConditionTwo";
            this.ConditionTwo.Size = new System.Drawing.Size(37, 13);
            this.ConditionTwo.TabIndex = 3;
            this.ConditionTwo.Text = "Input2";
            // 
            // ActionOne
            // 
            this.ActionOne.AutoSize = true;
            this.ActionOne.Location = new System.Drawing.Point(163, 311);
            this.ActionOne.Name = "ActionOne";
            this.ActionOne.Size = new System.Drawing.Size(37, 13);
            this.ActionOne.TabIndex = 4;
            this.ActionOne.Text = "Input1";
            // 
            // ActionTwo
            // 
            this.ActionTwo.AutoSize = true;
            this.ActionTwo.Location = new System.Drawing.Point(292, 311);
            this.ActionTwo.Name = "ActionTwo";
            this.ActionTwo.Size = new System.Drawing.Size(37, 13);
            this.ActionTwo.TabIndex = 5;
            this.ActionTwo.Text = "Input2";
            // 
            // ActionThree
            // 
            this.ActionThree.AutoSize = true;
            this.ActionThree.Location = new System.Drawing.Point(424, 311);
            this.ActionThree.Name = "ActionThree";
            this.ActionThree.Size = new System.Drawing.Size(37, 13);
            this.ActionThree.TabIndex = 6;
            this.ActionThree.Text = "Input3";
            // 
            // ActionFour
            // 
            this.ActionFour.AutoSize = true;
            this.ActionFour.Location = new System.Drawing.Point(543, 311);
            this.ActionFour.Name = "ActionFour";
            this.ActionFour.Size = new System.Drawing.Size(37, 13);
            this.ActionFour.TabIndex = 7;
            this.ActionFour.Text = "Input4";
            // 
            // Action4Input
            // 
            this.Action4Input.Location = new System.Drawing.Point(512, 356);
            this.Action4Input.Name = "Action4Input";
            this.Action4Input.Size = new System.Drawing.Size(100, 20);
            this.Action4Input.TabIndex = 8;
            // 
            // Action3Input
            // 
            this.Action3Input.Location = new System.Drawing.Point(390, 356);
            this.Action3Input.Name = "Action3Input";
            this.Action3Input.Size = new System.Drawing.Size(100, 20);
            this.Action3Input.TabIndex = 9;
            // 
            // Action2Input
            // 
            this.Action2Input.Location = new System.Drawing.Point(256, 356);
            this.Action2Input.Name = "Action2Input";
            this.Action2Input.Size = new System.Drawing.Size(100, 20);
            this.Action2Input.TabIndex = 10;
            // 
            // Action1Input
            // 
            this.Action1Input.Location = new System.Drawing.Point(129, 356);
            this.Action1Input.Name = "Action1Input";
            this.Action1Input.Size = new System.Drawing.Size(100, 20);
            this.Action1Input.TabIndex = 11;
            // 
            // Condition2Input
            // 
            this.Condition2Input.Location = new System.Drawing.Point(390, 123);
            this.Condition2Input.Name = "Condition2Input";
            this.Condition2Input.Size = new System.Drawing.Size(100, 20);
            this.Condition2Input.TabIndex = 12;
            // 
            // Condition1Input
            // 
            this.Condition1Input.Location = new System.Drawing.Point(256, 123);
            this.Condition1Input.Name = "Condition1Input";
            this.Condition1Input.Size = new System.Drawing.Size(100, 20);
            this.Condition1Input.TabIndex = 13;
            // 
            // CreateEventButton
            // 
            this.CreateEventButton.Location = new System.Drawing.Point(256, 201);
            this.CreateEventButton.Name = "CreateEventButton";
            this.CreateEventButton.Size = new System.Drawing.Size(100, 23);
            this.CreateEventButton.TabIndex = 14;
            this.CreateEventButton.Text = "Create";
            this.CreateEventButton.UseVisualStyleBackColor = true;
            this.CreateEventButton.Click += new System.EventHandler(this.CreateEventButton_Click);
            // 
            // CloseButton
            // 
            this.CloseButton.Location = new System.Drawing.Point(390, 201);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new System.Drawing.Size(100, 23);
            this.CloseButton.TabIndex = 15;
            this.CloseButton.Text = "Close";
            this.CloseButton.UseVisualStyleBackColor = true;
            this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
            // 
            // checkBox1
            // 
            this.checkBox1.AutoSize = true;
            this.checkBox1.Location = new System.Drawing.Point(537, 46);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(144, 17);
            this.checkBox1.TabIndex = 16;
            this.checkBox1.Text = "Change distance to point";
            this.checkBox1.UseVisualStyleBackColor = true;
            this.checkBox1.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(537, 123);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 17;
            this.button1.Text = "Select Point";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(546, 87);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(84, 13);
            this.label1.TabIndex = 18;
            this.label1.Text = "Not currently set";
            // 
            // EventCreation
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 450);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.checkBox1);
            this.Controls.Add(this.CloseButton);
            this.Controls.Add(this.CreateEventButton);
            this.Controls.Add(this.Condition1Input);
            this.Controls.Add(this.Condition2Input);
            this.Controls.Add(this.Action1Input);
            this.Controls.Add(this.Action2Input);
            this.Controls.Add(this.Action3Input);
            this.Controls.Add(this.Action4Input);
            this.Controls.Add(this.ActionFour);
            this.Controls.Add(this.ActionThree);
            this.Controls.Add(this.ActionTwo);
            this.Controls.Add(this.ActionOne);
            this.Controls.Add(this.ConditionTwo);
            this.Controls.Add(this.ConditionOne);
            this.Controls.Add(this.ActionName);
            this.Controls.Add(this.ConditionName);
            this.Name = "EventCreation";
            this.Text = "EventCreation";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
