/*
 * Computes the popup's screen position. An explicit location takes priority; otherwise the popup
 * is aligned inside the owner's screen bounds or the primary screen's working area.
 */
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Nevron.UI.WinForm.Controls;
using Nevron.UI;

public sealed partial class PopupPositioner : NForm, PopupContent
{
    private Point GetPopupLocation()
    {
        Point point = Point.Empty;
        // A location of (0,0) counts as empty, so it falls through to alignment instead of being
        // used.
        if (!options.Location.IsEmpty) {
            point = options.Location;

            if (options.Owner != null) {
                // With an owner, the location is read as owner client coordinates and converted to
                // screen coordinates. Without one, it is used as a screen point.
                point = options.Owner.PointToScreen(point);
            }
        } else {
            Rectangle rectangle;
            if (options.Owner != null) {
                rectangle = new Rectangle(0, 0, options.Owner.Width, options.Owner.Height);
                rectangle = options.Owner.RectangleToScreen(rectangle);
            } else {
                rectangle = Screen.PrimaryScreen.WorkingArea;
            }

            // Each case places the popup's own Width and Height inside the rectangle. For a 1920
            // by 1040 working area and a 300 by 200 popup, BottomRight gives (1620, 840).
            switch (options.Alignment) {
                case ContentAlignment.BottomCenter:
                    point = new Point(rectangle.Left + rectangle.Width / 2 - Width / 2, rectangle.Bottom - Height);
                    break;

                case ContentAlignment.BottomLeft:
                    point = new Point(rectangle.Left, rectangle.Bottom - Height);
                    break;

                case ContentAlignment.BottomRight:
                    point = new Point(rectangle.Right - Width, rectangle.Bottom - Height);
                    break;

                case ContentAlignment.MiddleCenter:
                    point = new Point(rectangle.Left + rectangle.Width / 2 - Width / 2, rectangle.Top + rectangle.Height / 2 - Height / 2);
                    break;

                case ContentAlignment.MiddleLeft:
                    point = new Point(rectangle.Left, rectangle.Top + rectangle.Height / 2 - Height / 2);
                    break;

                case ContentAlignment.MiddleRight:
                    point = new Point(rectangle.Right - Width, rectangle.Top + rectangle.Height / 2 - Height / 2);
                    break;

                case ContentAlignment.TopCenter:
                    point = new Point(rectangle.Left + rectangle.Width / 2 - Width / 2, rectangle.Top);
                    break;

                case ContentAlignment.TopLeft:
                    point = new Point(rectangle.Left, rectangle.Top);
                    break;

                case ContentAlignment.TopRight:
                    point = new Point(rectangle.Right - Width, rectangle.Top);
                    break;
            }
        }

        // An alignment not listed above leaves the point empty, and the assert flags that in debug
        // builds.
        Debug.Assert(!point.IsEmpty, StringTable.DecodeString(-1737365289));
        return point;
    }
}
