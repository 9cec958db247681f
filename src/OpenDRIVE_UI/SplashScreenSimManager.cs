/*
 * Shows a fixed-size dialog centred on its owner; the running assembly's version fills the version
 * line after layout, and Close ends the dialog with OK.
 */
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace OpenDRIVE_UI
{
    /// <summary>
    /// The About dialog: the product's name and version.
    /// </summary>
    public class SplashScreenSimManager : Form
    {
        private Label lblProduct;
        private Label lblVersion;
        private Button btnClose;

        public SplashScreenSimManager()
        {
            InitializeComponent();
            lblVersion.Text = "Version " + Assembly.GetExecutingAssembly().GetName().Version;
        }

        private void InitializeComponent()
        {
            this.lblProduct = new Label();
            this.lblVersion = new Label();
            this.btnClose = new Button();
            this.SuspendLayout();
            // 
            // lblProduct
            // 
            this.lblProduct.AutoSize = true;
            this.lblProduct.Font = new Font("Microsoft Sans Serif", 16F, FontStyle.Bold);
            this.lblProduct.Location = new Point(24, 24);
            this.lblProduct.Name = "lblProduct";
            this.lblProduct.Text = "Scenario Editor";
            // 
            // lblVersion
            // 
            this.lblVersion.AutoSize = true;
            this.lblVersion.Location = new Point(26, 64);
            this.lblVersion.Name = "lblVersion";
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = DialogResult.OK;
            this.btnClose.Location = new Point(196, 100);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new Size(75, 25);
            this.btnClose.Text = "Close";
            // 
            // SplashScreenSimManager
            // 
            this.AcceptButton = this.btnClose;
            this.ClientSize = new Size(290, 140);
            this.Controls.Add(this.lblProduct);
            this.Controls.Add(this.lblVersion);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SplashScreenSimManager";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "About Scenario Editor";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
