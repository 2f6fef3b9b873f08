/*
 * Builds pop-up menus from labelled items and shows each one as a separate form beside the label
 * or screen point that triggers it. Menus are registered by name with their items, parent items
 * and separators, and a single manager keeps them in a table keyed by name. Showing a menu first
 * hides every form the manager has open. It then builds a form for the triggering control or
 * reuses the cached one, lays the shared item labels into the form's two panels, sizes it and
 * positions it against the primary screen. Each form carries a MenuInfo in its Tag: the form's
 * EnabledChanged event clears the trigger's border, and its TabIndexChanged event opens a submenu
 * beside the form.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using System.Drawing.Imaging;

namespace VIMS
{
    /// <summary>
    /// Singleton that owns every registered menu and every menu form it creates; obtain it through
    /// getInstance, because the constructor is private.
    /// </summary>
    public class OBROTOMenuManager
    {
        private static OBROTOMenuManager instance;

        //hashtable for storing the menu forms created for each triggering control
        private Hashtable menuform_store;

        //labels made for the menus shown at a screen point, one for each menu
        Hashtable pointlabel_store;

        /// <summary>
        /// Registered menus keyed by the name given to newMenu; the same name is matched against a
        /// trigger control's trimmed text when a form is built.
        /// </summary>
        Hashtable menu_store;

        CustomMenuItem menu_item;

        //List of forms currently openned by using OBROTOMenuForm
        ArrayList open_obroto_menu_forms;

        private OBROTOMenuManager() {
            menu_store = new Hashtable();
            menuform_store = new Hashtable();
            pointlabel_store = new Hashtable();
            open_obroto_menu_forms = new ArrayList();
        }

        /// <summary>
        /// Creates the manager on the first call and returns that same object afterwards, so every
        /// caller shares all menus and cached forms.
        /// </summary>
        public static OBROTOMenuManager getInstance()
        {
            if (instance == null)
            {
                instance = new OBROTOMenuManager();
            }
            return instance;
        }

        //any menu names are acceptable to vims be creatively
        public bool newMenu(String name,ImageList imglst)
        {
            bool result = false;
            OBROTOMenu menu;
            menu = new OBROTOMenu(name,imglst);
            // On a duplicate name the first menu stays registered, the menu just built is
            // discarded and the result is false.
            if (!menu_store.ContainsKey(name))
            {
                menu_store.Add(name, menu);
                result = true;
            }
            return result;
        }

        private OBROTOMenu getOBROTOMenu(String name) {
            return menu_store[name] as OBROTOMenu;
        }

        //imglst is the list having images for menu items
        //init image stands for non-selected image
        //sel image stands for when menu item has been selected
        public void addMenuItem(String menuname, int init, int sel, String name, String shrtkt, MyDelegateFunction mdf)
        {
            OBROTOMenu menu;
            CustomMenuItem menuitem;
            // Items for an unregistered menu name are dropped without error.
            if ((menu = menu_store[menuname] as OBROTOMenu) != null)
            {
                // The item uses the menu's own image list and records the menu name; init and sel
                // are narrowed to short.
                menuitem = new CustomMenuItem(menu.getImageList(), (short)init, (short)sel, name, shrtkt, mdf, menuname);  
                menu.addMenuItem(menuitem);
            }
                    
        }

        //to add normal items that constitutes a menu cascade menu
        public void addParentMenuItem(String menuname, int init, int sel, String name)
        {
            OBROTOMenu menu;
            CustomMenuItem menuitem;
            if ((menu = menu_store[menuname] as OBROTOMenu) != null)
            {
                // Built with no shortcut or delegate. A submenu is found by the trimmed text of
                // the label the form reports as selected, so a cascading item's name needs a menu
                // registered under that same name.
                menuitem = new CustomMenuItem(menu.getImageList(), (short)init, (short)sel, name);
                menu.addMenuItem(menuitem);
            }

        }

        //adds a line to separate one menu section from the next section of items
        public void addMenuItemsSeparator(String menuname)
        {
            OBROTOMenu menu;
            if ((menu = menu_store[menuname] as OBROTOMenu) != null)
            {
                CustomMenuItem linelbl = new CustomMenuItem();
                menu.addMenuItem(linelbl);
            }
        }

        private bool removeMenuItem(String menuname,String itmname)
        {
            OBROTOMenu menu;
            menu = menu_store[menuname] as OBROTOMenu;
            return true;
        }


        //renames the given menu item
        public void renameMenuItem(String menu_name, String item_name, String newname)
        {
            // Each item's trimmed name is compared exactly with item_name, so every match is
            // renamed and separators are skipped; an unregistered menu_name makes the cast yield
            // null and throws NullReferenceException.
            foreach (CustomMenuItem item in (menu_store[menu_name] as OBROTOMenu).getMenuItemList())
            {
                if (!item.IsLine() && (item.GetNameLabel().Text.Trim().Equals(item_name)))
                    item.GetNameLabel().Text = newname;
            }
        }


        //reposition the menu item 
        private bool repositionMenuItem(String menuname, int new_pos)
        {
            OBROTOMenu menu;
            menu = menu_store[menuname] as OBROTOMenu;
            return true;
        }

        //turns ON or OFF the given menu item
        public void enableMenuItem(String menu_name, String item_name, bool enable)
        {
            // Sets all three labels of each matching item, so the image, name and shortcut change
            // state together.
            foreach (CustomMenuItem item in (menu_store[menu_name] as OBROTOMenu).getMenuItemList())
            {
                if (!item.IsLine() && (item.GetNameLabel().Text.Trim().Equals(item_name)))
                {
                    item.GetImageLabel().Enabled = enable;
                    item.GetNameLabel().Enabled = enable;
                    item.GetShortcutLabel().Enabled = enable;
                }
            }
        }


        //turns ON or OFF the given menu items
        public void enableAllMenuItems(String menu_name, bool enable)
        {
            // Like enableMenuItem, but applied to every item that is not a separator.
            foreach (CustomMenuItem item in (menu_store[menu_name] as OBROTOMenu).getMenuItemList())
            {
                if (!item.IsLine())
                {
                    item.GetImageLabel().Enabled = enable;
                    item.GetNameLabel().Enabled = enable;
                    item.GetShortcutLabel().Enabled = enable;
                }
            }
        }

        public void setMenuItemTextColour(String menu_name, String item_name, Color textcolor)
        {
            // Only the name and shortcut labels are recoloured; the image label keeps its colour.
            foreach (CustomMenuItem item in (menu_store[menu_name] as OBROTOMenu).getMenuItemList())
            {
                if (!item.IsLine() && (item.GetNameLabel().Text.Trim().Equals(item_name)))
                {
                    item.GetNameLabel().ForeColor = textcolor;
                    item.GetShortcutLabel().ForeColor = textcolor;
                }
            }
        }


        //***** Main Menu should be a Label or Button embeded in your form that should trigger the appearance of the menu
        public void showMenu(Label cntrl, String menuname)
        {
            // Hides every form opened before, submenus included, so only one menu chain is visible
            // at a time.
            if (open_obroto_menu_forms.Count > 0)
            {
                RemoveOpenOBROTOMenuForms();
            }

            // The sunken border marks the trigger while its menu is open;
            // RemoveOpenOBROTOMenuForms and MenuEventHandler set it back to None.
            cntrl.BorderStyle = BorderStyle.Fixed3D;

            OBROTOMenuForm frm;
            OBROTOMenu menu;

            // Forms are cached per trigger control, so each control builds its form once and later
            // calls reuse it.
            if (!menuform_store.Contains(cntrl))
            {
                // The items come from the menu named by the control's trimmed text; menuname is
                // used only below, for the background images.
                frm = CreateMenu(cntrl, false);

                // The form signals through these two events: becoming disabled runs
                // MenuEventHandler, and a TabIndex change runs SubMenuEventHandler.
                frm.EnabledChanged += new EventHandler(MenuEventHandler);
                frm.TabIndexChanged += new EventHandler(SubMenuEventHandler);

                menuform_store.Add(cntrl, frm);
            }
            else
            {
                // Item labels are shared by every form of the same menu, and a WinForms control
                // has only one parent, so another form may have taken them; they are re-added
                // before repositioning, and the size computed when the form was built is kept.
                frm = menuform_store[cntrl] as OBROTOMenuForm;
                //takes back the items that a later form of the same menu has taken
                AddMenuItems2Panel(frm.GetImagesPanel(), frm.GetTextPanel(), GetMenuItems(cntrl.Text.Trim()));
                Prepare2ShowMenu(frm, cntrl);
            }

            (frm.Tag as MenuInfo).SetInovokedByLabel(cntrl);

            // Registering the form here lets the next showMenu call hide it.
            open_obroto_menu_forms.Add(frm);

            // An unregistered menuname yields null here and throws NullReferenceException at
            // SetBackground.
            menu = menu_store[menuname] as OBROTOMenu;

            frm.SetBackground(menu.getMenuLeftImage(), menu.getMenuLeftImageLayout(), menu.getMenuRightImage(), menu.getMenuRightImageLayout());

            frm.Show();
        }

        public void showMenu(Point location, String menuname)
        {
            // A Label created once per menu name serves as the trigger. Its text is the menu name,
            // which CreateMenu uses to find the items, and it is the key of the cached form in
            // menuform_store.
            Label cntrl = pointlabel_store[menuname] as Label;
            if (cntrl == null)
            {
                cntrl = new Label();
                cntrl.Text = menuname;
                pointlabel_store.Add(menuname, cntrl);
            }
            // Only the location changes between calls, so every point reuses the same label and
            // form.
            cntrl.Location = location;

            showMenu(cntrl, menuname);
        }

        public Boolean setMenuBackground(String menuname,Image img_lft, ImageLayout stretch1, Image img_rgt, ImageLayout stretch2)
        {
            // A missing menu is skipped, and the result is true either way.
            OBROTOMenu m = menu_store[menuname] as OBROTOMenu;
            if (m != null)
            {
                m.setMenuLeftImage(img_lft, stretch1);
                m.setMenuRightImage(img_rgt, stretch2);
            }
            return true;
        }

        void AddOpenOBROTOMenuForm(OBROTOMenuForm frm)
        {
            open_obroto_menu_forms.Add(frm);
        }

        bool IsAnyMenuFormOpen()
        {
            return (open_obroto_menu_forms.Count > 0);
        }

        /// <summary>
        /// Hides rather than closes each form, because forms stay cached in menuform_store and are
        /// shown again; each trigger's border is reset and its link cleared before the list is
        /// emptied.
        /// </summary>
        private void RemoveOpenOBROTOMenuForms() {
            Label invoked_by_lbl;
            foreach (OBROTOMenuForm frm in open_obroto_menu_forms)
            {
                MenuInfo t;
                t = frm.Tag as MenuInfo;
                invoked_by_lbl = t.GetInovokedByLabel();
                if (invoked_by_lbl != null) {
                    invoked_by_lbl.SuspendLayout();
                    invoked_by_lbl.BorderStyle = BorderStyle.None;
                    invoked_by_lbl.ResumeLayout();
                    t.SetInovokedByLabel(null);
                }
                frm.Hide();
            }
            open_obroto_menu_forms.Clear();
        }

        //gets custom menu items
        private ArrayList GetMenuItems(String menu_name)
        {
            return (menu_store[menu_name] as OBROTOMenu).getMenuItemList();
        }

        //resizes the panel according to the number of menu items in it
        private void ResizePanel(OBROTOMenuForm mncntrl, Panel panel, String menu_name)
        {
            ArrayList list_of_items;
            Int16 height = 0;
            CustomMenuItem item;
            Int16 maxw = 0;

            // Height adds each row's label height plus 2. This matches the 22-pixel rows and
            // height-plus-2 separators that AddMenuItems2Panel lays out once names are 20 high.
            // Example: item, 2-high separator, item gives 22 + 4 + 22 = 48. The width is
            // overwritten on each item, so it comes from the image, name and shortcut widths of
            // the last non-separator item.
            if ((list_of_items = (menu_store[menu_name] as OBROTOMenu).getMenuItemList()) != null)
            {

                foreach (Object o in list_of_items)
                {
                    item = o as CustomMenuItem;
                    if (!item.IsLine())
                    {
                        height = (Int16)(item.GetNameLabel().Height + height);
                        int cw = item.GetNameLabel().Width + item.GetImageLabel().Width;
                        maxw = (Int16)(item.GetShortcutLabel().Width + cw);

                    }
                    else
                    {
                        height = (Int16)(item.GetLineLabel().Height + height);
                    }

                    height = (Int16)(height + 2);
                }

                mncntrl.Height = height;
                mncntrl.Width = maxw;

            }
        }


        //MAKES NAMES OF EACH MENU ITEM ON PANEL EQUAL
        private void MakeNamesEqualSized(ArrayList list)
        {
            Label name_lbl;
            // Starts at 100, so names are never narrower than 100 pixels, and is capped at 300.
            // Example: widths 80, 150 and 350 give 100, then 150, then 300.
            Int16 max_width = 100;
            CustomMenuItem item;

            foreach (Object o in list)
            {
                item = o as CustomMenuItem;

                if (!item.IsLine())
                {
                    name_lbl = item.GetNameLabel();
                    if (name_lbl.Width > max_width)
                    {
                        if (name_lbl.Width > 300)
                        {
                            max_width = 300;
                        }
                        else
                        {
                            max_width = (Int16)name_lbl.Width;
                        }
                    }
                }
            }

            //sizes every name and separator to the widest name of the menu
            foreach (Object o in list)
            {
                item = o as CustomMenuItem;

                if (!item.IsLine())
                {
                    name_lbl = item.GetNameLabel();
                    // AutoSize is turned off so the fixed 20-pixel height and shared width stay;
                    // later calls read these fixed widths back.
                    name_lbl.AutoSize = false;
                    Size newsize = new Size(max_width, 20);
                    name_lbl.Size = newsize;
                }
                else
                {
                    // Separators span the name width plus 60 and are 2 pixels high.
                    Size newsize = new Size(max_width + 60, 2);
                    item.GetLineLabel().Size = newsize;
                }

            }


        }

        //REMOVES PREVIOUS MENU ITEMS
        private void RemovePreviousMenuItems(Panel img_panel, Panel name_panel)
        {
            // Clears the image panel and every child of the name panel except the image panel
            // itself, which may sit inside the name panel.
            foreach (Control l in img_panel.Controls)
            {
                img_panel.Controls.Remove(l);
            }

            foreach (Control l in name_panel.Controls)
            {
                if (!l.Equals(img_panel))
                {
                    name_panel.Controls.Remove(l);
                }
            }
        }


        private void AddMenuItems2Panel(Panel imge_pane, Panel name_pane, ArrayList list)
        {
            // Old labels are removed first, so a reused form does not keep controls from an
            // earlier layout.
            RemovePreviousMenuItems(imge_pane, name_pane);


            // Widths must be equal before placement, because each shortcut is placed at the right
            // edge of its name label.
            MakeNamesEqualSized(list);

            Int16 loc_y = 0;
            foreach (Object o1 in list)
            {
                CustomMenuItem item = o1 as CustomMenuItem;

                Label line;
                if (!item.IsLine())
                {
                    Label img_lbl, name_lbl, shortcut_lbl;
                    img_lbl = item.GetImageLabel();
                    name_lbl = item.GetNameLabel();
                    shortcut_lbl = item.GetShortcutLabel();

                    // Image and name both start at x 0 in their own panels; the shortcut follows
                    // on the same row at the name's width.
                    Point img_loc = new Point(0, loc_y);
                    img_lbl.Location = img_loc;
                    Point name_loc = new Point(0, loc_y);
                    name_lbl.Location = name_loc;
                    Point shortcut_loc = new Point(name_lbl.Width, loc_y);
                    shortcut_lbl.Location = shortcut_loc;

                    imge_pane.Controls.Add(img_lbl);
                    name_pane.Controls.Add(name_lbl);
                    name_pane.Controls.Add(shortcut_lbl);

                    // Rows advance 22 pixels: the 20-pixel name height set by MakeNamesEqualSized
                    // plus a 2-pixel gap.
                    loc_y = (Int16)(loc_y + 22);

                }
                else
                {
                    line = item.GetLineLabel();

                    // Separators are indented 4 pixels and advance by their own height plus 2.
                    Point loc = new Point(4, loc_y);

                    line.Location = loc;

                    name_pane.Controls.Add(line);
                    loc_y = (Int16)(loc_y + line.Height + 2);
                }
            }
        }

        // *****AUTO POSITION MENU BY USING THE EXISTING MENU FORM
        public void Prepare2ShowMenu(OBROTOMenuForm menu_form, Control lbl)
        {
            Int16 menu_height, mnu_top_y, mnu_bottom_y;
            Int32 menu_right_x;
            //screen_w,screen_h legth and heigth of your screen
            Int16 screen_h, screen_w, mnu_top_x;
            Int16 mnu_width, lbl_right_x;
            Point p_org = new Point(0, 0);
            // Anchors the form at the trigger's top-left corner in screen coordinates; the values
            // are then narrowed to Int16.
            Point p_dest = lbl.PointToScreen(p_org);

            menu_form.Left = p_dest.X;
            menu_form.Top = p_dest.Y;

            mnu_top_x = (Int16)menu_form.Left;
            mnu_top_y = (Int16)menu_form.Top;
            mnu_bottom_y = (Int16)(lbl.Height + mnu_top_y);  //mnu_top_y + lbl.Height(lbl height is height of the main menu button)
            lbl_right_x = (Int16)(lbl.Width + mnu_top_x);
            menu_height = (Int16)menu_form.Height;
            mnu_width = (Int16)menu_form.Width;

            screen_h = (Int16)Screen.PrimaryScreen.Bounds.Height;
            screen_w = (Int16)Screen.PrimaryScreen.Bounds.Width;//length

            // The branches choose, in order: below and left-aligned if it fits; below and aligned
            // to the trigger's right edge when the right side overflows; above when the bottom
            // overflows; above and right-aligned when both do. Only the primary screen's bounds
            // are checked. Example: screen 1920x1080, trigger at (1800, 1000) sized 80x24, form
            // 200x150: right edge 2000 and bottom 1174 both overflow, so Left = 1880 - 200 = 1680
            // and Top = 1000 - 150 = 850.
            menu_right_x = mnu_top_x + mnu_width;
            // the four below are ordered with priority
            if ((menu_right_x < screen_w) && ((menu_height + mnu_bottom_y) < screen_h))
            {
                menu_form.Left = mnu_top_x;
                menu_form.Top = mnu_bottom_y;

            }
            else if ((menu_right_x >= screen_w) && ((menu_height + mnu_bottom_y) < screen_h))
            {
                menu_form.Left = lbl_right_x - mnu_width;
                menu_form.Top = mnu_bottom_y;

            }
            else if ((menu_right_x < screen_w) && ((menu_height + mnu_bottom_y) > screen_h))
            {

                menu_form.Left = mnu_top_x;
                menu_form.Top = mnu_top_y - menu_height;

            }
            else if ((menu_right_x >= screen_w) && ((menu_height + mnu_bottom_y) >= screen_h))
            {
                menu_form.Left = lbl_right_x - mnu_width;
                menu_form.Top = mnu_top_y - menu_height;
            }

        }

        // *****AUTO POSITION MENU BY USING THE EXISTING MENU FORMwith option for overriding thr top X AND Y
        public void Prepare2ShowMenu(OBROTOMenuForm menu_form, Point lbl_top_left, Size lbl_sz)
        {
            Int16 menu_height, mnu_top_y, mnu_bottom_y;
            Int32 menu_right_x;
            //screen_w,screen_h legth and heigth of your screen
            Int16 screen_h, screen_w, mnu_top_x;
            Int16 mnu_width, lbl_right_x;

            //override the positions

            menu_form.Left = lbl_top_left.X;
            // Same placement rules as the Control overload, but the trigger's position and size
            // come from the arguments and no screen conversion is done, so the point must already
            // be in screen coordinates.
            menu_form.Top = lbl_top_left.Y;

            mnu_top_x = (Int16)menu_form.Left;
            mnu_top_y = (Int16)menu_form.Top;
            mnu_bottom_y = (Int16)(lbl_sz.Height + mnu_top_y);  //mnu_top_y + lbl.Height(lbl height is height of the main menu button)
            lbl_right_x = (Int16)(lbl_sz.Width + mnu_top_x);
            menu_height = (Int16)menu_form.Height;
            mnu_width = (Int16)menu_form.Width;

            screen_h = (Int16)Screen.PrimaryScreen.Bounds.Height;
            screen_w = (Int16)Screen.PrimaryScreen.Bounds.Width;

            menu_right_x = mnu_top_x + mnu_width;
            // the four below are ordered with priority
            if ((menu_right_x < screen_w) && ((menu_height + mnu_bottom_y) < screen_h))
            {
                menu_form.Left = mnu_top_x;
                menu_form.Top = mnu_bottom_y;

            }
            else if ((menu_right_x >= screen_w) && ((menu_height + mnu_bottom_y) < screen_h))
            {
                menu_form.Left = lbl_right_x - mnu_width;
                menu_form.Top = mnu_bottom_y;
            }
            else if ((menu_right_x < screen_w) && ((menu_height + mnu_bottom_y) > screen_h))
            {
                menu_form.Left = mnu_top_x;
                menu_form.Top = mnu_top_y - menu_height;

            }
            else if ((menu_right_x >= screen_w) && ((menu_height + mnu_bottom_y) >= screen_h))
            {
                menu_form.Left = lbl_right_x - mnu_width;
                menu_form.Top = mnu_top_y - menu_height;
            }


        }

        //unlike main menu,submenu may not have a label created as external label to trigger the show method for the submenu
        public void Prepare2ShowSubMenu(OBROTOMenuForm menu_form, Control lbl)
        {
            Control parent;
            Int32 parent_left_x;
            Point p_org = new Point(0, 0);
            Point p_dest = lbl.PointToScreen(p_org);

            // The submenu opens at the right edge of the form that holds the label, overlapping it
            // by 3 pixels, level with the label's screen top. Example: parent Left 500 and Width
            // 200 give Left 697.
            parent = lbl.TopLevelControl;
            parent_left_x = parent.Left - 3;
            menu_form.Left = parent.Width + parent_left_x;
            menu_form.Top = p_dest.Y;
        }

        //main menu
        private OBROTOMenuForm CreateMenu(Control cntrl, bool submenu)
        {

            OBROTOMenuForm mncntrl = new OBROTOMenuForm();
            ArrayList list;
            MenuInfo minfo;

            String menu_name;

            // The menu is chosen by the control's trimmed text, so the trigger's text must equal a
            // registered menu name.
            menu_name = cntrl.Text.Trim();

            list = (menu_store[menu_name] as OBROTOMenu).getMenuItemList();

            minfo = new MenuInfo(list);

            // The MenuInfo in Tag is how showMenu and the event handlers reach the trigger label,
            // the selected item and the submenu links.
            mncntrl.Tag = minfo;

            AddMenuItems2Panel(mncntrl.GetImagesPanel(), mncntrl.GetTextPanel(), list);

            // Sizing runs after layout because it reads the label sizes that MakeNamesEqualSized
            // fixed during layout.
            ResizePanel(mncntrl, mncntrl.GetTextPanel(), cntrl.Text.Trim());

            if (submenu)
                Prepare2ShowSubMenu(mncntrl, cntrl);
            else
                Prepare2ShowMenu(mncntrl, cntrl);

            return mncntrl;
        }

        //sub menu
        private OBROTOMenuForm CreateMenu(Control cntrl, String menuname, bool submenu)
        {

            OBROTOMenuForm mncntrl = new OBROTOMenuForm();
            ArrayList list;
            MenuInfo minfo;


            // Same as the other overload, but the menu is named explicitly instead of taken from
            // the control's text.
            list = (menu_store[menuname] as OBROTOMenu).getMenuItemList();

            minfo = new MenuInfo(list);

            mncntrl.Tag = minfo;

            AddMenuItems2Panel(mncntrl.GetImagesPanel(), mncntrl.GetTextPanel(), list);

            ResizePanel(mncntrl, mncntrl.GetTextPanel(), menuname);

            if (submenu)
                Prepare2ShowSubMenu(mncntrl, cntrl);
            else
                Prepare2ShowMenu(mncntrl, cntrl);

            return mncntrl;
        }

        private void ShowMenuForm(OBROTOMenuForm menuform)
        {
            menuform.Show();
        }

        //menu_type is false if its a menu, true if its a sub menu
        public OBROTOMenuForm CreateMenuForm(Label lbl, bool menu_type)
        {
            // Wires the same two handlers as showMenu but does not cache the form;
            // SubMenuEventHandler stores the result itself.
            OBROTOMenuForm frm = CreateMenu(lbl, menu_type);

            frm.EnabledChanged += new EventHandler(MenuEventHandler);
            frm.TabIndexChanged += new EventHandler(SubMenuEventHandler);

            return frm;
        }



        private void MenuEventHandler(object sender, EventArgs e)
        {
            MenuInfo ob;
            Label t;
            OBROTOMenuForm frm = sender as OBROTOMenuForm;
            // Only the change to disabled is handled; becoming enabled again does nothing here.
            if (!frm.Enabled)
            {
                //remove the border around the label that triggered the menu
                ob = frm.Tag as MenuInfo;
                if (ob != null)
                {
                    t = ob.GetInovokedByLabel();
                    if (t != null)
                    {
                        t.BorderStyle = BorderStyle.None;
                        ob.SetInovokedByLabel(null);
                    }
                    // Also clears the remembered selected item name.
                    if (ob.GetSelectedMenuItemName() != null) ob.SetSelectedMenuItemName(null);
                }

            }
        }

        //represents the behaviour when the cursor has moved onto a menu item that has ability to  show a sub menu
        private void SubMenuEventHandler(object sender, EventArgs e)
        {
            OBROTOMenuForm frm;
            Label lbl;
            OBROTOMenuForm frm2;
            MenuInfo ob;
            String lbl_name;
            frm = sender as OBROTOMenuForm;

            ob = frm.Tag as MenuInfo;

            if (ob != null)
            {
                //this label here can be others than name_lb,option is set to enable open sub menu from both label and image label
                lbl = ob.GetSelectedMenuLabel();
                // The selected label's trimmed text names the submenu to open.
                lbl_name = lbl.Text.Trim();

                // Submenu forms are cached per label, as top-level forms are per trigger; a cached
                // one gets its shared item labels back and is placed beside its parent's current
                // position.
                if (!menuform_store.Contains(lbl))
                {
                    frm2 = CreateMenuForm(lbl, true);
                    menuform_store.Add(lbl, frm2);

                }
                else
                {
                    frm2 = menuform_store[lbl] as OBROTOMenuForm;
                    AddMenuItems2Panel(frm2.GetImagesPanel(), frm2.GetTextPanel(), GetMenuItems(lbl_name));
                    Prepare2ShowSubMenu(frm2, lbl);
                }

                // Links the two forms both ways through their MenuInfo objects.
                ob.SetSubMenuForm(frm2);
                (frm2.Tag as MenuInfo).SetParentMenuForm(frm);

                // Added to the open list so the next showMenu hides submenus along with their
                // parent.
                open_obroto_menu_forms.Add(frm2);

                frm2.Show();
            }
        }

    }
}
