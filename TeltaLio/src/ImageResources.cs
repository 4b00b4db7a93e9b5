// The program's image resources, whose art is missing: blank placeholder images of the size each
// use needs; the login form's art keeps its captions (buttons, text-box labels) so that they can be found.
using System.Drawing;
using System.Windows.Forms;

public static class ImageResources
{
    /// <summary>
    /// Each call makes a new width×height bitmap, so every caller gets its own image. With a null
    /// caption it stays transparent; with a caption it becomes light grey, framed and labelled.
    /// </summary>
    private static Image Blank(int width, int height, string caption)
    {
        Bitmap image = new Bitmap(width, height);
        using (Graphics g = Graphics.FromImage(image))
        {
            g.Clear(caption == null ? Color.Transparent : Color.Gainsboro);
            if (caption != null)
            {
                // width - 1 and height - 1 keep the right and bottom edges inside the bitmap; for
                // 130×38 the frame runs from 0,0 to 129,37.
                g.DrawRectangle(Pens.Gray, 0, 0, width - 1, height - 1);
                TextRenderer.DrawText(g, caption, SystemFonts.DialogFont, new Rectangle(0, 0, width, height), Color.Black);
            }
        }
        return image;
    }

    /// <summary>
    /// Every icon method below returns a new transparent 16×16 bitmap from here.
    /// </summary>
    private static Image Icon()
    {
        return Blank(16, 16, null);
    }

    // the login form's art names its two text boxes (at 478,115 and 478,165)
    public static Image LoginBackground()
    {
        // On a transparent 758×408 background only the two labels are drawn. They sit at x 400,
        // left of the boxes at x 478, and 3 pixels below each box's top (118 against 115, 168
        // against 165).
        Image image = Blank(758, 408, null);
        using (Graphics g = Graphics.FromImage(image))
        {
            g.DrawString("User name", SystemFonts.DialogFont, Brushes.Black, 400, 118);
            g.DrawString("Password", SystemFonts.DialogFont, Brushes.Black, 400, 168);
        }
        return image;
    }

    /// <summary>
    /// The four button images are 130×38 and keep their captions, so each button still reads as its
    /// name.
    /// </summary>
    public static Image LoginButton() { return Blank(130, 38, "Login"); }
    public static Image ExitButton() { return Blank(130, 38, "Exit"); }
    public static Image WebPageButton() { return Blank(130, 38, "Web Page"); }
    public static Image HomePageButton() { return Blank(130, 38, "Home Page"); }
    /// <summary>
    /// These two images are blank at their own sizes, 120×40 and 64×64, with no caption.
    /// </summary>
    public static Image GetAskImage() { return Blank(120, 40, null); }
    public static Image GetPreviewImage() { return Blank(64, 64, null); }
    public static Image HelpImage() { return Icon(); }
    public static Image HelpIcon() { return Icon(); }
    public static Image CopyIcon() { return Icon(); }
    public static Image DeleteIcon() { return Icon(); }
    public static Image AdvisorButton() { return Icon(); }
    public static Image FlagIcon() { return Icon(); }
    public static Image ViewIcon() { return Icon(); }
    public static Image ReadIcon() { return Icon(); }
    public static Image UnreadIcon() { return Icon(); }
    public static Image RefreshIcon() { return Icon(); }
    public static Image FindIcon() { return Icon(); }
    public static Image SettingsIcon() { return Icon(); }
    public static Image TwitterLogo() { return Icon(); }
    public static Image PinArrow() { return Icon(); }
    public static Image OpenIcon() { return Icon(); }
}
