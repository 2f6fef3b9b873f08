/*
 * drives the shared menu manager through its public calls and checks the shown forms: their item
 * labels, sizes, placement, highlighting, click callbacks, sub menus and closing by timer. Helpers
 * build a three-item menu, show it under a label on a host form, and find the shown form and its
 * labels. Mouse input is faked by calling the protected On* event methods through reflection. Each
 * step is followed by pumping the message loop, so handlers and timers run before the asserts.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using VIMS;
using Xunit;

//runs the menu as a caller does, on real forms; each test uses menu names of its own
public class OBROTOMenuTests
{
    OBROTOMenuManager manager = OBROTOMenuManager.getInstance();
    ImageList images = new ImageList();
    string last_call;

    public OBROTOMenuTests()
    {
        // two blank images, so indexes 0 and 1 given to every item exist
        images.Images.Add(new Bitmap(16, 16));
        images.Images.Add(new Bitmap(16, 16));
    }

    //a menu with two items, a separator and a third item
    void NewMenu(string menu_name)
    {
        // each call overwrites last_call, so an assert sees only the latest click
        MyDelegateFunction record_call = (menu, item) => last_call = menu + "/" + item;
        manager.newMenu(menu_name, images);
        manager.addMenuItem(menu_name, 0, 1, "Open", "Ctrl+O", record_call);
        manager.addMenuItem(menu_name, 0, 1, "Save", "Ctrl+S", record_call);
        manager.addMenuItemsSeparator(menu_name);
        manager.addMenuItem(menu_name, 0, 1, "Quit", "", record_call);
    }

    //shows the menu under a label of its name on a form of the caller's
    Label ShowOnLabel(string menu_name)
    {
        // manual placement gives the label a known screen position; pumping before and after
        // showMenu lets the host and then the menu actually appear
        Form host = new Form();
        host.StartPosition = FormStartPosition.Manual;
        host.Location = new Point(100, 100);
        Label lbl = new Label();
        lbl.Text = menu_name;
        lbl.Location = new Point(10, 10);
        host.Controls.Add(lbl);
        host.Show();
        Pump(50);
        manager.showMenu(lbl, menu_name);
        Pump(50);
        return lbl;
    }

    static void Pump(int ms)
    {
        // a do-while runs DoEvents at least once, even for 0 ms; a WinForms timer such as the
        // menu's 300 ms close timer fires only while this loop runs
        DateTime until = DateTime.Now.AddMilliseconds(ms);
        do
        {
            Application.DoEvents();
            Thread.Sleep(5);
        } while (DateTime.Now < until);
    }

    //acts as the mouse: Click, MouseEnter or MouseLeave
    static void Raise(Control cntrl, string event_name)
    {
        // OnClick, OnMouseEnter and OnMouseLeave are protected and take EventArgs, so invoking one
        // runs the menu's handlers as real input would
        typeof(Control).GetMethod("On" + event_name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(cntrl, new object[] { EventArgs.Empty });
        Pump(50);
    }

    //the menu form shown last
    static OBROTOMenuForm Shown()
    {
        // the last visible menu form in OpenForms; Last throws if none is visible
        return Application.OpenForms.OfType<OBROTOMenuForm>().Last(f => f.Visible);
    }

    static Label Item(OBROTOMenuForm frm, string text)
    {
        // item names are shown padded with spaces ("  Open"), so they are trimmed; First throws if
        // no label matches
        return frm.GetTextPanel().Controls.OfType<Label>().First(l => l.Text.Trim() == text);
    }

    static Label ImageOf(OBROTOMenuForm frm, Label name_lbl)
    {
        // an item's image label sits on the same row as its name label, so equal Top finds it
        return frm.GetImagesPanel().Controls.OfType<Label>().First(l => l.Top == name_lbl.Top);
    }

    [Fact]
    public void NewMenuRefusesATakenName()
    {
        Assert.True(manager.newMenu("New", images));
        Assert.False(manager.newMenu("New", images));
    }

    [Fact]
    public void ShowMenuUnderLabelAndHideItForTheNext()
    {
        NewMenu("Show");
        Label lbl = ShowOnLabel("Show");
        OBROTOMenuForm frm = Shown();

        // rows in order, name before shortcut: three items give six texts, Quit's empty shortcut
        // included, and the separator row gives one ""
        string[] texts = frm.GetTextPanel().Controls.Cast<Control>().OrderBy(c => c.Top).ThenBy(c => c.Left).Select(c => c.Text.Trim()).ToArray();
        Assert.Equal(new[] { "Open", "Ctrl+O", "Save", "Ctrl+S", "", "Quit", "" }, texts);
        // the separator is the only control 2 px high
        Assert.Single(frm.GetTextPanel().Controls.Cast<Control>(), c => c.Height == 2);
        // 28 px image panel plus 100 px names plus 60 px shortcuts is 188 wide; three 22 px rows
        // plus 4 for the separator is 70 high
        Assert.Equal(new Size(28 + 100 + 60, 3 * 22 + 4), frm.Size);
        Point lbl_pos = lbl.PointToScreen(Point.Empty);
        Assert.Equal(new Point(lbl_pos.X, lbl_pos.Y + lbl.Height), frm.Location);
        // the label that opened a menu keeps a 3D border until that menu is hidden by another menu
        // being shown
        Assert.Equal(BorderStyle.Fixed3D, lbl.BorderStyle);

        NewMenu("Show2");
        ShowOnLabel("Show2");
        Assert.False(frm.Visible);
        Assert.Equal(BorderStyle.None, lbl.BorderStyle);
        Assert.NotSame(frm, Shown());
    }

    [Fact]
    public void ShowMenuAtPointOpensBelowIt()
    {
        NewMenu("Point");
        manager.showMenu(new Point(400, 300), "Point");
        Pump(50);
        OBROTOMenuForm frm = Shown();
        //Mono puts a label with no parent 1 px in
        Assert.InRange(frm.Left, 400, 401);
        // a menu shown at a point opens one default label height below it
        Assert.InRange(frm.Top - new Label().Height, 300, 301);
        Assert.Equal("  Open", Item(frm, "Open").Text);

        //a later call, also after a label has shown the menu, reuses the form with its items
        ShowOnLabel("Point");
        manager.showMenu(new Point(200, 100), "Point");
        Pump(50);
        Assert.Same(frm, Shown());
        Assert.InRange(frm.Left, 200, 201);
        Assert.Equal("  Open", Item(frm, "Open").Text);
    }

    [Fact]
    public void ClickHidesMenuAndCallsBack()
    {
        NewMenu("Click");
        Label lbl = ShowOnLabel("Click");
        OBROTOMenuForm frm = Shown();
        // a click hides the menu, passes menu and item names to the callback and clears the
        // label's border
        Raise(Item(frm, "Save"), "Click");
        Assert.False(frm.Visible);
        Assert.Equal("Click/Save", last_call);
        Assert.Equal(BorderStyle.None, lbl.BorderStyle);

        //an item with no callback only hides the menu
        manager.addMenuItem("Click", 0, 1, "Close", "", null);
        manager.showMenu(new Point(300, 300), "Click");
        Pump(50);
        frm = Shown();
        Raise(Item(frm, "Close"), "Click");
        Assert.False(frm.Visible);
    }

    [Fact]
    public void CascadeItemOpensItsSubMenu()
    {
        NewMenu("Cascade");
        manager.addParentMenuItem("Cascade", 0, 1, "CascadeRecent");
        NewMenu("CascadeRecent");
        ShowOnLabel("Cascade");
        OBROTOMenuForm frm = Shown();
        Label parent_lbl = Item(frm, "CascadeRecent");

        Raise(parent_lbl, "MouseEnter");
        OBROTOMenuForm sub_frm = Shown();
        Assert.NotSame(frm, sub_frm);
        // a sub menu opens 3 px in from its parent menu's right edge, level with the parent item
        Assert.Equal(new Point(frm.Right - 3, parent_lbl.PointToScreen(Point.Empty).Y), sub_frm.Location);

        Raise(Item(sub_frm, "Quit"), "Click");
        Assert.Equal("CascadeRecent/Quit", last_call);
        // a click in the sub menu hides its parent menu too
        Assert.False(sub_frm.Visible);
        Assert.False(frm.Visible);

        //shown at a point too, the sub menu still has its items when the cascade opens it again
        manager.showMenu(new Point(300, 300), "CascadeRecent");
        Pump(50);
        ShowOnLabel("Cascade");
        Raise(parent_lbl, "MouseEnter");
        Assert.True(sub_frm.Visible);
        Assert.Equal("  Quit", Item(sub_frm, "Quit").Text);
    }

    [Fact]
    public void EnteringAnItemHighlightsItUntilLeft()
    {
        NewMenu("Highlight");
        ShowOnLabel("Highlight");
        OBROTOMenuForm frm = Shown();
        Label name_lbl = Item(frm, "Save");
        Label img_lbl = ImageOf(frm, name_lbl);

        Raise(name_lbl, "MouseEnter");
        // while the mouse is over an item, its name turns ControlLightLight and its image switches
        // to index 1
        Assert.Equal(SystemColors.ControlLightLight, name_lbl.BackColor);
        Assert.Equal(1, img_lbl.ImageIndex);

        // only the item's MouseLeave is raised, not the panel's, so the close timer never starts
        // and the menu stays open
        Raise(name_lbl, "MouseLeave");
        Assert.Equal(Color.Transparent, name_lbl.BackColor);
        Assert.Equal(0, img_lbl.ImageIndex);
        Assert.True(frm.Visible);
    }

    [Fact]
    public void RenameEnableAndColourChangeShownItems()
    {
        NewMenu("Change");
        ShowOnLabel("Change");
        OBROTOMenuForm frm = Shown();

        manager.renameMenuItem("Change", "Open", "Load");
        Label load_lbl = Item(frm, "Load");

        // disabling one item disables its image, name and shortcut labels, but no other item's
        manager.enableMenuItem("Change", "Load", false);
        Assert.False(load_lbl.Enabled);
        Assert.False(ImageOf(frm, load_lbl).Enabled);
        Assert.False(Item(frm, "Ctrl+O").Enabled);
        Assert.True(Item(frm, "Save").Enabled);

        manager.enableAllMenuItems("Change", false);
        Assert.False(Item(frm, "Save").Enabled);
        manager.enableAllMenuItems("Change", true);
        Assert.True(load_lbl.Enabled);

        // the colour goes to the name and the shortcut of that item only
        manager.setMenuItemTextColour("Change", "Save", Color.Red);
        Assert.Equal(Color.Red, Item(frm, "Save").ForeColor);
        Assert.Equal(Color.Red, Item(frm, "Ctrl+S").ForeColor);
        Assert.NotEqual(Color.Red, load_lbl.ForeColor);
    }

    [Fact]
    public void MenuBackgroundIsPaintedOnBothPanels()
    {
        NewMenu("Back");
        Bitmap left_img = new Bitmap(8, 8);
        Bitmap right_img = new Bitmap(8, 8);
        manager.setMenuBackground("Back", left_img, ImageLayout.Tile, right_img, ImageLayout.Center);
        ShowOnLabel("Back");
        OBROTOMenuForm frm = Shown();
        Assert.Same(left_img, frm.GetImagesPanel().BackgroundImage);
        Assert.Equal(ImageLayout.Tile, frm.GetImagesPanel().BackgroundImageLayout);
        Assert.Same(right_img, frm.GetTextPanel().BackgroundImage);
        Assert.Equal(ImageLayout.Center, frm.GetTextPanel().BackgroundImageLayout);
    }

    [Fact]
    public void MenuFormIsPlacedWhereItFitsOnScreen()
    {
        NewMenu("Place");
        Label lbl = new Label();
        lbl.Text = "Place";
        // the form is built but not shown, so Prepare2ShowMenu's placement can be checked on its
        // own
        OBROTOMenuForm frm = manager.CreateMenuForm(lbl, false);
        Size lbl_size = new Size(40, 20);
        Rectangle screen = Screen.PrimaryScreen.Bounds;

        manager.Prepare2ShowMenu(frm, new Point(50, 60), lbl_size);
        // if it fits, the menu goes under the label: 60 + 20 = 80
        Assert.Equal(new Point(50, 80), frm.Location);

        manager.Prepare2ShowMenu(frm, new Point(screen.Width - 10, 60), lbl_size);
        // near the right edge, the menu's right side lines up with the label's right side,
        // screen.Width - 10 + 40; a 188 px menu on a 1920 px screen lands at x 1762
        Assert.Equal(new Point(screen.Width + 30 - frm.Width, 80), frm.Location);

        manager.Prepare2ShowMenu(frm, new Point(50, screen.Height - 10), lbl_size);
        // near the bottom, the menu is placed above the label's top instead of below it
        Assert.Equal(new Point(50, screen.Height - 10 - frm.Height), frm.Location);

        manager.Prepare2ShowMenu(frm, new Point(screen.Width - 10, screen.Height - 10), lbl_size);
        Assert.Equal(new Point(screen.Width + 30 - frm.Width, screen.Height - 10 - frm.Height), frm.Location);
    }

    [Fact]
    public void TimerClosesMenuOnceTheMouseHasLeftIt()
    {
        // the cursor is moved off the menu, because each tick leaves the menu open while the mouse
        // is over it
        Cursor.Position = Point.Empty;
        NewMenu("Timer");
        Label lbl = ShowOnLabel("Timer");
        OBROTOMenuForm frm = Shown();

        // leaving a panel starts the close timer, and entering an item stops it, so 700 ms later
        // the menu is still open
        Raise(frm.GetTextPanel(), "MouseLeave");
        Raise(Item(frm, "Open"), "MouseEnter");
        Pump(700);
        Assert.True(frm.Visible);

        Raise(Item(frm, "Open"), "MouseLeave");
        // this time the timer keeps running; its tick finds the cursor outside, hides the menu and
        // clears the label's border
        Raise(frm.GetTextPanel(), "MouseLeave");
        Pump(700);
        Assert.False(frm.Visible);
        Assert.Equal(BorderStyle.None, lbl.BorderStyle);
    }

    [Fact]
    public void NamesOfAMenuAreMadeEqual()
    {
        manager.newMenu("Equal", images);
        manager.addMenuItem("Equal", 0, 1, "Open", "Ctrl+O", null);
        // a long name makes the name column wider than the 100 px seen for short names
        manager.addMenuItem("Equal", 0, 1, "Save everything now please", "Ctrl+S", null);
        manager.addMenuItemsSeparator("Equal");
        manager.addParentMenuItem("Equal", 0, 1, "EqualRecent");
        ShowOnLabel("Equal");
        OBROTOMenuForm frm = Shown();

        Label[] labels = frm.GetTextPanel().Controls.OfType<Label>().ToArray();
        int name_width = Item(frm, "Save everything now please").Width;
        Assert.True(name_width > 100);
        // every label at Left 0 takes the widest name's width, the parent item's too; every label
        // right of that starts where the names end
        Assert.All(labels.Where(l => l.Left == 0), l => Assert.Equal(name_width, l.Width));
        Assert.All(labels.Where(l => l.Left > 4), l => Assert.Equal(name_width, l.Left));
        // the separator spans the names plus the 60 px shortcut column
        Assert.Equal(name_width + 60, labels.Single(l => l.Height == 2).Width);
    }
}
