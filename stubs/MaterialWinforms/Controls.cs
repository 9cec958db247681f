// Stand-in for the MaterialWinforms control library: thin subclasses of the Windows Forms
// controls, with only the members the project uses; they keep what is set on them and apply
// the skin manager's colours.
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace MaterialWinforms
{
    public enum MouseState
    {
        HOVER
    }
}

namespace MaterialWinforms.Controls
{
    /// <summary>
    /// Applies the skin's colours to each form handed to it.
    /// </summary>
    public class MaterialSkinManager
    {
        public static readonly MaterialSkinManager Instance = new MaterialSkinManager();

        private readonly Color BackgroundColor = Color.White;
        private readonly Color PrimaryColor = Color.FromArgb(63, 81, 181);

        public void AddFormToManage(MaterialForm form)
        {
            form.BackColor = BackgroundColor;
            if (form.ActionBar != null)
            {
                form.ActionBar.BackColor = PrimaryColor;
                form.ActionBar.ForeColor = Color.White;
            }
        }
    }

    public class MaterialForm : Form
    {
        public MaterialSkinManager SkinManager => MaterialSkinManager.Instance;

        public MaterialActionBar ActionBar { get; set; }
    }

    public class MaterialUserControl : UserControl
    {
        public int Depth { get; set; }
        public MouseState MouseState { get; set; }
    }

    /// <summary>
    /// A bar along the top of a form that lays its buttons out from the right edge.
    /// </summary>
    public class MaterialActionBar : Panel
    {
        public readonly List<MaterialActionBarButton> ActionBarButtons = new List<MaterialActionBarButton>();
        public ContextMenuStrip ActionBarMenu { get; set; }
        public int Depth { get; set; }
        public int Elevation { get; set; }
        public bool IntegratedSearchBar { get; set; }
        public MouseState MouseState { get; set; }
        public bool SearchBarFilterIcon { get; set; }
        public GraphicsPath ShadowBorder { get; set; }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            int right = ClientSize.Width;
            for (int i = ActionBarButtons.Count - 1; i >= 0; i--)
            {
                var button = ActionBarButtons[i];
                right -= button.Width;
                button.Location = new Point(right, (ClientSize.Height - button.Height) / 2);
            }
        }
    }

    public class MaterialActionBarButton : Button
    {
        public int Depth { get; set; }
        public MouseState MouseState { get; set; }

        public MaterialActionBarButton()
        {
            FlatStyle = FlatStyle.Flat;
            FlatAppearance.BorderSize = 0;
            TextImageRelation = TextImageRelation.ImageAboveText;
        }
    }

    public class MaterialTabControl : TabControl
    {
        public int Depth { get; set; }
        public MouseState MouseState { get; set; }
        public bool TabsAreClosable { get; set; }
    }

    public class MaterialTabPage : TabPage
    {
        public bool Closable { get; set; }
        public int Depth { get; set; }
        public MouseState MouseState { get; set; }
    }
}
