using System;
using System.Drawing;
using System.Windows.Forms;

namespace VIMS
{
    //borderless form of one shown menu: item images on the left panel, names and shortcuts on the right one
    public class OBROTOMenuForm : Form
    {
        SplitContainer split_container;
        Timer close_timer;

        public OBROTOMenuForm()
        {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            // so the Location given before showing is used as it is
            StartPosition = FormStartPosition.Manual;
            TopMost = true;

            //each label of an item has this form as its Parent.Parent.Parent
            split_container = new SplitContainer();
            split_container.Dock = DockStyle.Fill;
            split_container.FixedPanel = FixedPanel.Panel1;
            split_container.IsSplitterFixed = true;
            split_container.SplitterWidth = 1;
            // 28 px column for the images; the form is 28 wide plus the widths of the names and
            // shortcuts
            split_container.SplitterDistance = 28;
            // entering an item's label also leaves the panel, so the item's enter has to stop the
            // timer again
            split_container.Panel1.MouseLeave += new EventHandler(Panel_Leave);
            split_container.Panel2.MouseLeave += new EventHandler(Panel_Leave);
            Controls.Add(split_container);

            //closes the menu once the mouse has left it
            close_timer = new Timer();
            // checked 300 ms after leaving; while the mouse is still over the menu or its sub menu
            // the tick returns and the timer keeps running
            close_timer.Interval = 300;
            close_timer.Tick += new EventHandler(Timer_Tick);
        }

        public Panel GetImagesPanel()
        {
            return split_container.Panel1;
        }

        public Panel GetTextPanel()
        {
            return split_container.Panel2;
        }

        public void SetBackground(Image left_img, ImageLayout left_layout, Image right_img, ImageLayout right_layout)
        {
            split_container.Panel1.BackgroundImage = left_img;
            split_container.Panel1.BackgroundImageLayout = left_layout;
            split_container.Panel2.BackgroundImage = right_img;
            split_container.Panel2.BackgroundImageLayout = right_layout;
        }

        //called when the mouse enters an item
        public void DisableTimer()
        {
            close_timer.Stop();
        }

        private void Panel_Leave(object sender, EventArgs e)
        {
            close_timer.Start();
        }

        //closes the menu and its sub menu when the mouse is over neither
        private void Timer_Tick(object sender, EventArgs e)
        {
            // Tag must hold the MenuInfo of this menu before the timer ticks
            OBROTOMenuForm sub_menu_form = (Tag as MenuInfo).GetSubMenuForm();
            Point mouse_pos = Control.MousePosition;
            if (Bounds.Contains(mouse_pos) || (sub_menu_form != null && sub_menu_form.Visible && sub_menu_form.Bounds.Contains(mouse_pos)))
                return;

            close_timer.Stop();
            if (sub_menu_form != null)
                sub_menu_form.Hide();
            Hide();
            //as an item's click does, so that the manager clears the border of the label that opened the menu
            Enabled = false;
            Enabled = true;
        }
    }
}
