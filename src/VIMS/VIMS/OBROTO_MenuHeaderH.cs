using System;
using System.Windows.Forms;
using System.Drawing.Imaging;


namespace VIMS
{
    //delegate used when a menu item is clicked
    public delegate void MyDelegateFunction(String menuname,String itemname);

    /// <summary>
    /// Values follow declaration order from zero, so reordering changes any stored or compared
    /// number.
    /// </summary>
    public enum LASTACTION
    {
        NOT_ENTERED,
        ENTERED,
        LEFT,
        CLICKED,
    }
}
