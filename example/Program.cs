/*
 * builds a window whose constructor registers three menus by name with the manager: "File",
 * "Recent" and "Edit". "File" holds two items, a separator and a parent item "Recent", and the
 * "Recent" menu is registered right after that item. Every item uses image indexes 0 and 1 of one
 * two-image list and the same callback, which prints "menu/item" to the console. A click on the
 * "File" label shows that menu under the label, and a right click on the form shows "Edit" at the
 * mouse.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using VIMS;

namespace Example
{
    //clicking the label "File" opens the menu "File", a right click on the form opens "Edit" at the mouse
    public class MainForm : Form
    {
        /// <summary>
        /// the menus below are registered on this instance and later shown through it by the same
        /// names
        /// </summary>
        OBROTOMenuManager manager = OBROTOMenuManager.getInstance();

        public MainForm()
        {
            Text = "OBROTO menu example";
            // index 0 is grey and index 1 is blue; the tests expect index 1 while the mouse is
            // over an item and 0 otherwise
            ImageList image_list = new ImageList();
            image_list.Images.Add(DrawImage(Color.Gray));
            image_list.Images.Add(DrawImage(Color.RoyalBlue));
            MyDelegateFunction print_item = new MyDelegateFunction(PrintItem);

            manager.newMenu("File", image_list);
            manager.addMenuItem("File", 0, 1, "Open", "Ctrl+O", print_item);
            manager.addMenuItem("File", 0, 1, "Save", "Ctrl+S", print_item);
            manager.addMenuItemsSeparator("File");
            // the parent item's text is the name of the menu it opens, registered on the next line
            manager.addParentMenuItem("File", 0, 1, "Recent");
            manager.newMenu("Recent", image_list);
            manager.addMenuItem("Recent", 0, 1, "notes.txt", "", print_item);
            manager.addMenuItem("Recent", 0, 1, "todo.txt", "", print_item);
            manager.newMenu("Edit", image_list);
            manager.addMenuItem("Edit", 0, 1, "Copy", "Ctrl+C", print_item);
            manager.addMenuItem("Edit", 0, 1, "Paste", "Ctrl+V", print_item);

            Label file_lbl = new Label();
            file_lbl.Text = "File";
            file_lbl.AutoSize = true;
            file_lbl.Location = new Point(8, 8);
            file_lbl.Click += delegate { manager.showMenu(file_lbl, "File"); };
            Controls.Add(file_lbl);

            MouseClick += delegate(object sender, MouseEventArgs e)
            {
                // e.Location is in form coordinates, so it is converted to screen coordinates, the
                // kind showMenu takes for a point
                if (e.Button == MouseButtons.Right)
                    manager.showMenu(PointToScreen(e.Location), "Edit");
            };
        }

        //a square of one colour, as the item's image
        static Bitmap DrawImage(Color colour)
        {
            Bitmap bmp = new Bitmap(16, 16);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                // a 10 px square 3 px in from each edge centres it in the 16 px bitmap (3 + 10 + 3
                // = 16)
                g.FillRectangle(new SolidBrush(colour), 3, 3, 10, 10);
            }
            return bmp;
        }

        static void PrintItem(String menuname, String itemname)
        {
            Console.WriteLine(menuname + "/" + itemname);
        }

        /// <summary>
        /// Windows Forms needs the UI thread in a single-threaded apartment
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.Run(new MainForm());
        }
    }
}
