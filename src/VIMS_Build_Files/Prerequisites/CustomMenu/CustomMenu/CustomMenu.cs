/*
 * Builds popup menus out of WinForms labels: each CustomMenuItem is a row of an image label, a
 * name label and a shortcut label, or a single 3D line label for a separator, and handlers on
 * those labels drive highlighting, selection, closing and callbacks. Every handler reaches its
 * menu form by going three Parent levels up from the label and reads the MenuInfo kept in that
 * form's Tag. That MenuInfo holds the item list, the open submenu, the parent menu, the last
 * selected and last visited labels and the last mouse action. Mouse-move handlers flag when the
 * pointer sits on an outer edge of the menu, and the following leave handler uses those flags to
 * hide the menu and, for some edges, its parent. OBROTOMenu holds a menu's name, image list, items
 * and side images with their layouts.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.Media;
namespace VIMS
{
    /// <summary>
    /// Per-menu state that the item handlers read from the menu form's Tag. All fields start empty
    /// and last_action starts at NOT_ENTERED; every getter and setter is a plain field access
    /// except GetSelectedMenuItemName.
    /// </summary>
    public class MenuInfo
    {
        /// <summary>
        /// The caller's list is kept by reference, so items added to it later are seen by the label
        /// searches in CustomMenuItem.
        /// </summary>
        ArrayList cmitm_list;
        /// <summary>
        /// Submenu currently open from this menu; Lbl_Enter hides it and sets it back to null when
        /// the pointer moves onto a different item.
        /// </summary>
        OBROTOMenuForm sub_menu_form;
        /// <summary>
        /// Menu this one was opened from; clicking an item, or leaving through the right, top or
        /// bottom edge, hides it as well.
        /// </summary>
        OBROTOMenuForm parent_menu_form;
        /// <summary>
        /// Trimmed text of the item the pointer last entered, held until a single read takes it.
        /// </summary>
        string selected_menuitem_name;
        /// <summary>
        /// Name label of the item last entered, set together with the name but not cleared when
        /// read.
        /// </summary>
        Label selected_menu_label;
        /// <summary>
        /// Label that opened this menu; when an edge exit hides the menu, its border is removed and
        /// this reference is cleared.
        /// </summary>
        Label inovoked_by_label;
        /// <summary>
        /// Label the pointer most recently left, compared with the next entered label to tell
        /// whether the pointer stayed within one item.
        /// </summary>
        Label last_visited_label;
        LASTACTION last_action;

        public MenuInfo( ArrayList cmlst )
        {
            cmitm_list = cmlst;
            sub_menu_form = null;
            parent_menu_form = null;
            selected_menuitem_name = null;
            selected_menu_label = null;
            last_visited_label = null;
            inovoked_by_label = null;
            last_action = LASTACTION.NOT_ENTERED;
        }

        public ArrayList GetCustomMenuItemList()
        {
            return cmitm_list;
        }

        public void SetSubMenuForm( OBROTOMenuForm mnufrm )
        {
            sub_menu_form = mnufrm;
        }

        public OBROTOMenuForm GetSubMenuForm()
        {
            return sub_menu_form;
        }

        public void SetParentMenuForm( OBROTOMenuForm mnufrm )
        {
            parent_menu_form = mnufrm;
        }

        public OBROTOMenuForm GetParentMenuForm()
        {
            return parent_menu_form;
        }

        public void SetSelectedMenuItemName( string name )
        {
            this.selected_menuitem_name = name;
        }

        /// <summary>
        /// Read-once: returns the stored name and clears it, so a second call with no Enter in
        /// between gets null.
        /// </summary>
        public string GetSelectedMenuItemName()
        {
            string menu_name = selected_menuitem_name;
            selected_menuitem_name = null;
            return menu_name; 
        }

        public void SetSelectedMenuLabel( Label label )
        {
            selected_menu_label = label;
        }

        public Label GetSelectedMenuLabel()
        {
            return selected_menu_label;
        }

        public void SetLastAction( LASTACTION lastaction )
        {
            last_action = lastaction;
        }

        public LASTACTION GetLastAction()
        {
            return last_action;
        }

        public void SetInovokedByLabel( Label label )
        {
            inovoked_by_label = label;
        }

        public Label GetInovokedByLabel()
        {
            return inovoked_by_label;
        }

        public void SetLastVisitedLabel( Label label )
        {
            last_visited_label = label;
        }

        public Label GetLastVisitedLabel()
        {
            return last_visited_label;
        }
    }

    /// <summary>
    /// One menu row, either three side-by-side labels or, from the parameterless constructor, a
    /// single separator line. The class never adds its labels to a container, and every handler
    /// assumes each label's third Parent is the OBROTOMenuForm.
    /// </summary>
    public class CustomMenuItem
    {
        Label line_label;
        Label image_label;
        Label name_label;
        Label shortcut_label;
        /// <summary>
        /// Image index shown normally; selcted_index replaces it while the pointer is over the
        /// item, and Leave restores this one.
        /// </summary>
        short base_index;
        short selcted_index;
        bool is_line;
        /// <summary>
        /// Background for all three labels while hovered; Leave sets them back to Transparent.
        /// </summary>
        Color highlight_colour;
        //the mouse is at that edge of the menu, so leaving the item there closes the menu
        bool at_left_edge;
        /// <summary>
        /// Same idea for the right, top and bottom edges; each move handler clears all four flags
        /// and then sets at most one.
        /// </summary>
        bool at_right_edge;
        bool at_top_edge;
        bool at_bottom_edge;
        /// <summary>
        /// Called from Lbl_Click with the menu name and the item name. It is null in the
        /// constructors that take no callback, so a click there only closes the menus.
        /// </summary>
        MyDelegateFunction   callback_function;
        string menu_name;

        /// <summary>
        /// Item with no shortcut text. The image list goes on shortcut_label rather than
        /// image_label, so the swapping image appears at the right end. InitializeMenuEventHandlers
        /// wires no Click, so clicking this item runs no callback and does not close the menu.
        /// </summary>
        public CustomMenuItem( ImageList img_lst, 
                               short base_indx, 
                               short sel_indx,  
                               string name )
        {
            image_label = new Label();
            name_label = new Label();
            shortcut_label = new Label();
            image_label.BackColor = System.Drawing.Color.Transparent;
            name_label.BackColor = System.Drawing.Color.Transparent;
            shortcut_label.BackColor = System.Drawing.Color.Transparent;
            base_index = base_indx;
            selcted_index = sel_indx;
            shortcut_label.ImageList = img_lst;
            // Two spaces pad the visible text away from the image column. Tag keeps the bare name,
            // which Lbl_Click passes to the callback, while the Enter handlers use the trimmed
            // Text.
            name_label.Text = "  " + name;
            name_label.Tag = name;
            shortcut_label.ImageIndex = base_index;
            // Fixed sizes give a 28 + 106 + 60 = 194 pixel row, though AutoSize below lets the
            // name label resize to fit its text.
            image_label.Size = new System.Drawing.Size( 28, 20 );
            name_label.Size = new System.Drawing.Size( 106, 20 );
            shortcut_label.Size = new System.Drawing.Size( 60, 20 );
            name_label.TextAlign = ContentAlignment.MiddleLeft;
            name_label.AutoSize = true;
            InitializeMenuEventHandlers();
            is_line = false;
            highlight_colour = System.Drawing.SystemColors.ControlLightLight;
        }

        /// <summary>
        /// Separator: only line_label exists, a 2-pixel 3D border. is_line lets the label searches
        /// skip it, because its other three labels are null.
        /// </summary>
        public CustomMenuItem()
        {
            line_label = new Label();
            line_label.BorderStyle = BorderStyle.Fixed3D;
            line_label.Height = 2;
            is_line = true;
            highlight_colour = System.Drawing.SystemColors.ControlLightLight;
        }

        /// <summary>
        /// Item with shortcut text and full click handling through InitializeEventHandlers, with
        /// the image on image_label; callback_function stays null.
        /// </summary>
        public CustomMenuItem( ImageList img_lst, 
                               short base_indx, 
                               short sel_indx,  
                               string name, 
                               string shortcut )
        {
            image_label = new Label();
            name_label = new Label();
            shortcut_label = new Label();
            image_label.BackColor = System.Drawing.Color.Transparent;
            name_label.BackColor = System.Drawing.Color.Transparent;
            shortcut_label.BackColor = System.Drawing.Color.Transparent;
            base_index = base_indx;
            selcted_index = sel_indx;
            image_label.ImageList = img_lst;
            name_label.Text = "  " + name;
            name_label.Tag = name;
            shortcut_label.Text = shortcut;
            image_label.ImageIndex = base_indx;
            image_label.Size = new System.Drawing.Size( 28, 20 );
            name_label.Size = new System.Drawing.Size( 106, 20 );
            shortcut_label.Size = new System.Drawing.Size( 60, 20 );
            name_label.TextAlign = ContentAlignment.MiddleLeft;
            shortcut_label.TextAlign = ContentAlignment.MiddleLeft;
            name_label.AutoSize = true;
            InitializeEventHandlers();
            is_line = false;
            highlight_colour = System.Drawing.SystemColors.ControlLightLight;
        }

        /// <summary>
        /// Same as the five-argument form plus the callback and the menu name passed to it, so this
        /// is the constructor whose clicks reach application code.
        /// </summary>
        public CustomMenuItem( ImageList img_lst, 
                               short base_indx, 
                               short sel_indx,  
                               string name, 
                               string shortcut,
                               MyDelegateFunction callbackfunction,
                               string menuname)
        {
            image_label = new Label();
            name_label =  new Label();
            shortcut_label = new Label();
            menu_name = menuname;
            callback_function = callbackfunction;
            image_label.BackColor = System.Drawing.Color.Transparent;
            name_label.BackColor = System.Drawing.Color.Transparent;
            shortcut_label.BackColor = System.Drawing.Color.Transparent;
            base_index = base_indx;
            selcted_index = sel_indx;
            image_label.ImageList = img_lst;
            name_label.Text = "  " + name;
            name_label.Tag = name;
            shortcut_label.Text = shortcut;
            image_label.ImageIndex = base_indx;
            image_label.Size = new System.Drawing.Size( 28, 20 );
            name_label.Size = new System.Drawing.Size( 106, 20 );
            shortcut_label.Size = new System.Drawing.Size( 60, 20 );
            name_label.TextAlign = ContentAlignment.MiddleLeft;
            shortcut_label.TextAlign = ContentAlignment.MiddleLeft;
            name_label.AutoSize = true;
            InitializeEventHandlers();
            is_line = false;
            highlight_colour = System.Drawing.SystemColors.ControlLightLight;
        }

        void InitializeCommons()
        {
            highlight_colour = System.Drawing.SystemColors.ControlLightLight;
        }

        /// <summary>
        /// Walks three Parent levels up from an item label to its menu form. It returns null if
        /// that ancestor is another type and throws if any level is missing.
        /// </summary>
        static OBROTOMenuForm GetOBROTOControlForm( Label lbl )
        {
            return lbl.Parent.Parent.Parent as OBROTOMenuForm;
        }

        /// <summary>
        /// All three labels share one Click, Enter and Leave handler so the row acts as a single
        /// target; each gets its own Move handler because each checks different edges.
        /// </summary>
        void InitializeEventHandlers()
        {
            image_label.Click += new EventHandler( Lbl_Click );
            image_label.MouseEnter += new EventHandler( Lbl_Enter );
            image_label.MouseLeave += new EventHandler( Lbl_Leave );
            image_label.MouseMove += new MouseEventHandler( LblImg_Move );

            name_label.Click += new EventHandler( Lbl_Click  );
            name_label.MouseEnter += new EventHandler( Lbl_Enter );
            name_label.MouseLeave += new EventHandler( Lbl_Leave );
            name_label.MouseMove += new MouseEventHandler( LblName_Move );

            shortcut_label.Click += new EventHandler( Lbl_Click  );
            shortcut_label.MouseEnter += new EventHandler( Lbl_Enter );
            shortcut_label.MouseLeave += new EventHandler( Lbl_Leave );
            shortcut_label.MouseMove += new MouseEventHandler( LblShrtCt_Move );
        }

        /// <summary>
        /// Records CLICKED, then hides this menu and its parent menu before calling the callback,
        /// so the menus are already hidden when application code runs.
        /// </summary>
        private void Lbl_Click( object sender,EventArgs e )
        {
            ((( sender as Label).Parent.Parent.Parent as OBROTOMenuForm).Tag as MenuInfo).SetLastAction(LASTACTION.CLICKED);
            OBROTOMenuForm  menu_form = (sender as Label).Parent.Parent.Parent as OBROTOMenuForm ;
            menu_form.Hide();
            OBROTOMenuForm parentform = ((MenuInfo)menu_form.Tag).GetParentMenuForm();      
            if( parentform != null )
                parentform.Hide();
            menu_form.Enabled = false;
            menu_form.Enabled = true;
            // Tag holds the name without the padding spaces that were added to Text.
            string name = name_label.Tag as string;
            if( callback_function != null )
                callback_function( menu_name, name);
        }

        /// <summary>
        /// Highlights all three labels and shows the selected image, then records this item as
        /// selected in MenuInfo and calls DisableTimer on the form.
        /// </summary>
        void Lbl_Enter( object sender,EventArgs e )
        {
            ((( sender as Label).Parent.Parent.Parent as OBROTOMenuForm).Tag as MenuInfo).SetLastAction(LASTACTION.ENTERED);
            image_label.BackColor = highlight_colour;
            name_label.BackColor = highlight_colour;
            shortcut_label.BackColor = highlight_colour;
            image_label.ImageIndex = selcted_index;
            OBROTOMenuForm menu_form = (sender as Label).Parent.Parent.Parent as OBROTOMenuForm ;
            Label label = GetNameMenuLabel( (sender as Label ));
            MenuInfo menu_info = menu_form.Tag as MenuInfo;
            menu_info.SetSelectedMenuItemName( label.Text.Trim() );
            menu_info.SetSelectedMenuLabel( label );
            menu_form.DisableTimer();
            // Moving between labels of the same item keeps an open submenu. Entering from another
            // item hides it and forgets it, and so does entering before any label has been left,
            // because BelongsToSameCMI returns false for null.
            Label last_Label = menu_info.GetLastVisitedLabel();
            if(!BelongsToSameCMI(sender as Label,last_Label))
            {
                OBROTOMenuForm sub_menu_frm  = menu_info.GetSubMenuForm();
                if( sub_menu_frm != null )
                {
                    sub_menu_frm.Hide();
                    menu_info.SetSubMenuForm(null);
                }
            }
        }

        /// <summary>
        /// Flags are recomputed on every move, so only the last position before leaving counts.
        /// Left edge means within 4 pixels of the image label's left side. Top edge means within 2
        /// pixels of the label's top while the label itself sits within 2 pixels of its container's
        /// top, that is, in the first row.
        /// </summary>
        private void LblImg_Move( object sender,MouseEventArgs e )
        {
            at_left_edge = false;
            at_right_edge = false;
            at_top_edge = false;
            at_bottom_edge = false;
            System.Windows.Forms.Label label = ( System.Windows.Forms.Label ) sender;
            OBROTOMenuForm menu_form = ( label.Parent.Parent.Parent as OBROTOMenuForm );
            System.Drawing.Rectangle rect = label.Bounds;
            if( e.X  < 4 )
                at_left_edge = true;
            else if( e.Y  < 2 && rect.Top < 2 )
                at_top_edge = true;
            else 
            {
                // Bottom edge: with a 20-pixel label, e.Y of 18 or 19 passes (> 17). The label's
                // Bounds, relative to its container, must also end less than 6 pixels above the
                // form's Height, that is, in the last row.
                if( e.Y > label.Height - 3 )
                {
                    if( rect.Bottom > menu_form.Height - 6 )
                        at_bottom_edge = true;
                }
            }
        }

        /// <summary>
        /// The name label is the middle column, so only the top and bottom edges are checked and no
        /// left or right flag is set.
        /// </summary>
        private void LblName_Move( object sender,MouseEventArgs e )
        {
            at_left_edge = false;
            at_right_edge = false;
            at_top_edge = false;
            at_bottom_edge = false;
            System.Windows.Forms.Label label = ( System.Windows.Forms.Label ) sender;
            OBROTOMenuForm menu_form = label.Parent.Parent.Parent as OBROTOMenuForm;
            System.Drawing.Rectangle rect = label.Bounds;
            if( e.Y  < 2 && rect.Top < 2 )
                at_top_edge = true;
            else
            {
                if( e.Y > label.Height - 3 )
                {
                    if( rect.Bottom > menu_form.Height - 6 )
                        at_bottom_edge = true;
                }
            }
        }

        private void LblShrtCt_Move( object sender,MouseEventArgs e )
        {
            at_left_edge = false;
            at_right_edge = false;
            at_top_edge = false;
            at_bottom_edge = false;
            System.Windows.Forms.Label label = ( System.Windows.Forms.Label ) sender;
            OBROTOMenuForm menu_form = label.Parent.Parent.Parent as OBROTOMenuForm;
            System.Drawing.Rectangle rect = label.Bounds;
            // Right edge is the last 8 pixels of the shortcut label; at the constructor's 60-pixel
            // width x1 is 52, so e.X from 53 to 59 counts.
            int x1 = ( label.Width - 8 );
            if( e.X > x1 )
                at_right_edge = true;
            else if( e.Y  < 2 && rect.Top < 2 )
                at_top_edge = true;
            else 
            {
                if( e.Y > label.Height - 3 )
                {
                    if( rect.Bottom > menu_form.Height - 6 )
                        at_bottom_edge = true;
                }
            }
        }

        /// <summary>
        /// Clears the highlight and restores the base image, and stores this label as last visited
        /// for the next Enter's same-item check. It then acts on the edge flags left by the last
        /// move.
        /// </summary>
        private void Lbl_Leave( object sender,EventArgs e )
        {
            ((( sender as Label).Parent.Parent.Parent as OBROTOMenuForm).Tag as MenuInfo).SetLastAction(LASTACTION.LEFT);
            ((( sender as Label ).Parent.Parent.Parent as OBROTOMenuForm).Tag as MenuInfo).SetLastVisitedLabel( sender as Label );
            image_label.BackColor = System.Drawing.Color.Transparent;
            name_label.BackColor = System.Drawing.Color.Transparent;
            shortcut_label.BackColor = System.Drawing.Color.Transparent;
            image_label.ImageIndex = base_index;
            // Leaving through any edge hides this menu. A left-edge exit leaves the parent
            // visible, while a right, top or bottom exit also hides the parent.
            if( at_left_edge || at_right_edge || at_top_edge || at_bottom_edge )
            {
                OBROTOMenuForm menu_form = (sender as Label).Parent.Parent.Parent as OBROTOMenuForm ;
                menu_form.Hide();
                MenuInfo menu_info = (MenuInfo)menu_form.Tag;
                if( at_right_edge || at_top_edge || at_bottom_edge )
                {
                    OBROTOMenuForm parent_form = menu_info.GetParentMenuForm();
                    if( parent_form != null )
                        parent_form.Hide();
                }
                // Removes the border from the label that opened this menu and drops the reference
                // to it.
                Label label = menu_info.GetInovokedByLabel();
                if( label != null )
                {
                    label.BorderStyle = BorderStyle.None;
                    menu_info.SetInovokedByLabel(null);
                }
            }
        }

        /// <summary>
        /// Handlers for items built by the four-argument constructor. There is no Click, and the
        /// shortcut label uses LblExpand_Move, which never sets the right-edge flag, so leaving to
        /// the right does not close this menu.
        /// </summary>
        void InitializeMenuEventHandlers()
        {
            image_label.MouseEnter += new EventHandler( Lbl_Menu_Enter );
            image_label.MouseLeave += new EventHandler( Lbl_Menu_Leave );
            image_label.MouseMove += new MouseEventHandler( LblImg_Move );

            name_label.MouseEnter += new EventHandler( Lbl_Menu_Enter );
            name_label.MouseLeave += new EventHandler( Lbl_Menu_Leave );
            name_label.MouseMove += new MouseEventHandler( LblName_Move );

            shortcut_label.MouseEnter += new EventHandler( Lbl_Menu_Enter );
            shortcut_label.MouseLeave += new EventHandler( Lbl_Menu_Leave );
            shortcut_label.MouseMove += new MouseEventHandler( LblExpand_Move );
        }

        /// <summary>
        /// Same highlight and selection bookkeeping as Lbl_Enter, but the swapping image is on
        /// shortcut_label. Instead of hiding a submenu, it flips the form's TabIndex when the
        /// pointer comes from another item.
        /// </summary>
        void Lbl_Menu_Enter( object sender,EventArgs e )
        {
            image_label.BackColor = highlight_colour;
            name_label.BackColor = highlight_colour;
            shortcut_label.BackColor = highlight_colour;
            this.shortcut_label.ImageIndex = this.selcted_index;

            ((( sender as Label).Parent.Parent.Parent as OBROTOMenuForm).Tag as MenuInfo).SetLastAction(LASTACTION.ENTERED);
            OBROTOMenuForm menu_form = (sender as Label).Parent.Parent.Parent as OBROTOMenuForm;
            Label label = GetNameMenuLabel( sender as Label );
            MenuInfo menu_info = menu_form.Tag as MenuInfo;
            menu_info.SetSelectedMenuItemName( label.Text.Trim() );
            menu_info.SetSelectedMenuLabel( label );
            menu_form.DisableTimer();
            Label prev_label = menu_info.GetLastVisitedLabel();
            if( !BelongsToSameCMI( sender as Label, prev_label )  )
            {
                // Alternates between 2 and 1: any value other than 2 becomes 2, and 2 becomes 1,
                // so each entry from a different item changes TabIndex.
                if( menu_form.TabIndex != 2 )
                    menu_form.TabIndex =  2;
                else
                    menu_form.TabIndex =  1;
            }
        }

        /// <summary>
        /// Checks only the top and bottom edges, with the same thresholds as the other move
        /// handlers.
        /// </summary>
        void LblExpand_Move( object sender,MouseEventArgs e )
        {
            at_left_edge = false;
            at_right_edge = false;
            at_top_edge = false;
            at_bottom_edge = false;
            System.Windows.Forms.Label label = ( System.Windows.Forms.Label ) sender;
            OBROTOMenuForm menu_form = label.Parent.Parent.Parent as OBROTOMenuForm;
            System.Drawing.Rectangle rect = label.Bounds;
            if( e.Y <  2 && rect.Top < 2 )
                at_top_edge = true;
            else
            {
                if( e.Y > label.Height - 3 )
                {
                    if( rect.Bottom > menu_form.Height - 6 )
                        at_bottom_edge = true;
                }
            }
        }

        /// <summary>
        /// Unlike Lbl_Leave, this never hides the parent menu and ignores at_right_edge. Left, top
        /// or bottom exits hide only this menu and release the invoking label.
        /// </summary>
        void Lbl_Menu_Leave( object sender,EventArgs e )
        {
            image_label.BackColor = System.Drawing.Color.Transparent;
            name_label.BackColor = System.Drawing.Color.Transparent;
            shortcut_label.BackColor = System.Drawing.Color.Transparent;
            this.shortcut_label.ImageIndex = this.base_index;

            Label label = sender as Label;
            MenuInfo menu_info = ( label.Parent.Parent.Parent as OBROTOMenuForm ).Tag as MenuInfo;
            menu_info.SetLastAction(LASTACTION.LEFT);
            menu_info.SetLastVisitedLabel(label);
            if( at_left_edge || at_top_edge || at_bottom_edge )
            {
                OBROTOMenuForm menu_form = (sender as Label).Parent.Parent.Parent as OBROTOMenuForm;
                menu_form.Hide();
                menu_info = (MenuInfo)menu_form.Tag;
                label = menu_info.GetInovokedByLabel();
                if( label != null )
                {
                    label.BorderStyle = BorderStyle.None;
                    menu_info.SetInovokedByLabel(null);
                }
            }
        }

        /// <summary>
        /// Enables or disables all three labels together, so the whole row greys out and stops
        /// receiving mouse events.
        /// </summary>
        public void EnableCustomMenuItem( bool enable )
        {
            image_label.Enabled = enable;
            name_label.Enabled = enable;
            shortcut_label.Enabled = enable;
        } 

        public Label GetImageLabel()
        {
            return image_label;
        }

        public Label GetNameLabel()
        {
            return name_label;
        }

        public Label GetShortcutLabel()
        {
            return shortcut_label;
        }

        public Label GetLineLabel()
        {
            return line_label;
        }

        public bool IsLine()
        {
            return is_line;
        }

        /// <summary>
        /// Linear search of the form's Tag list for the item that owns lbl, matched by reference.
        /// Separators are skipped because their three labels are null.
        /// </summary>
        CustomMenuItem GetCustomMenuItem( Label lbl )
        {
            CustomMenuItem itm;
            IEnumerator enumrtr = (( lbl.Parent.Parent.Parent as OBROTOMenuForm).Tag as ArrayList).GetEnumerator();
            while( enumrtr.MoveNext() )
            {
                itm = enumrtr.Current as CustomMenuItem;
                if( !itm.is_line )
                {
                    if( itm.image_label.Equals( lbl ) ||
                        itm.name_label.Equals( lbl ) ||
                        itm.shortcut_label.Equals( lbl ) )
                        return itm;
                }
            }
            return null;
        }

        /// <summary>
        /// Maps any of an item's three labels to that item's name label by scanning MenuInfo's
        /// list, or returns null if none matches. The Enter handlers use it so the selected name is
        /// the same whichever label was entered.
        /// </summary>
        Label GetNameMenuLabel( Label lbl )
        {
            CustomMenuItem itm;
            IEnumerator enumrtr = (( lbl.Parent.Parent.Parent as OBROTOMenuForm).Tag as MenuInfo).GetCustomMenuItemList().GetEnumerator();
            while( enumrtr.MoveNext() )
            {
                itm = enumrtr.Current as CustomMenuItem;
                if( !itm.is_line )
                {
                    if( itm.image_label.Equals( lbl ) ||
                        itm.name_label.Equals( lbl ) ||
                        itm.shortcut_label.Equals( lbl ) )
                        return itm.name_label;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns true only when one non-separator item owns both labels; a null lbl2 never
        /// matches, so the result is then false.
        /// </summary>
        bool BelongsToSameCMI( Label lbl1,Label lbl2 )
        {
            CustomMenuItem itm;
            IEnumerator enumrtr = (( lbl1.Parent.Parent.Parent as OBROTOMenuForm).Tag as MenuInfo).GetCustomMenuItemList().GetEnumerator();
            while( enumrtr.MoveNext() )
            {
                itm = enumrtr.Current as CustomMenuItem;
                if( !itm.is_line )
                {
                    System.Windows.Forms.Label label0,label1,label2;
                    label0 = itm.image_label;
                    label1 = itm.name_label;
                    label2 = itm.shortcut_label;
                    if( ( label0.Equals( lbl1 ) || label1.Equals( lbl1 ) || label2.Equals( lbl1 ) ) &&
                        ( label0.Equals( lbl2 ) || label1.Equals( lbl2 ) || label2.Equals( lbl2 ) ) )
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Records the action in MenuInfo and, for LEFT, also stores the label as last visited, the
        /// same two steps Lbl_Leave performs inline.
        /// </summary>
        void SetAction( object sender,LASTACTION action )
        {
            Label label = sender as Label;
            MenuInfo menu_info = ( label.Parent.Parent.Parent as OBROTOMenuForm ).Tag as MenuInfo;
            menu_info.SetLastAction(action);
            if( action == LASTACTION.LEFT )
                menu_info.SetLastVisitedLabel(label);
        }
    }

    /// <summary>
    /// Definition of a menu: its name, the image list its items share, the items in insertion
    /// order, and optional left and right images, each with a layout that defaults to Stretch.
    /// </summary>
    public class OBROTOMenu
    {
        string menu_name;
        ImageList image_list;
        ArrayList menuitem_list;
        Image left_img;
        Image right_img;
        ImageLayout left_img_stretch;
        ImageLayout right_img_stretch;

        public OBROTOMenu( string menuname, ImageList imagelist )
        {
            menu_name = menuname;
            image_list = imagelist;
            menuitem_list = new ArrayList();
            left_img = null;
            right_img = null;
            left_img_stretch = ImageLayout.Stretch;
            right_img_stretch = ImageLayout.Stretch;
        }

        public ImageList getImageList()
        {
            return image_list;
        }

        public ArrayList getMenuItemList()
        {
            return menuitem_list;
        }

        public void showMenu()
        {
        }

        public void hideMenu()
        {
        }

        /// <summary>
        /// Appends to the list returned by getMenuItemList, so item order follows the order of
        /// calls.
        /// </summary>
        public void addMenuItem( CustomMenuItem mnuitem )
        {
            this.menuitem_list.Add(mnuitem);
        }

        public void deleteMenuItem( string name )
        {
        }

        public void insertMenuItem( int indx )
        {
        }

        public void renameMenuItem()
        {
        }

        public void changeBackgroundImage()
        {
        }

        public void menuItemMoveUp()
        {
        }

        public void menuItemMoveDown()
        {
        }

        public void enableMenuItem(string name)
        {
        }

        /// <summary>
        /// Stores the image and its layout together; null is accepted and is the initial value.
        /// </summary>
        public void setMenuLeftImage( Image lft_img,ImageLayout stretch )
        {
            left_img = lft_img;
            left_img_stretch = stretch;
        }

        public Image getMenuLeftImage()
        {
            return left_img;
        }

        public ImageLayout getMenuLeftImageLayout()
        {
            return left_img_stretch;
        }

        public void setMenuRightImage( Image rgt_img, ImageLayout layout )
        {
            right_img = rgt_img;
            right_img_stretch = layout;
        }

        public Image getMenuRightImage()
        {
            return right_img;
        }

        public ImageLayout getMenuRightImageLayout()
        {
            return right_img_stretch;
        }
    }
}
