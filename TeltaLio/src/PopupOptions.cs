/*
 * Carries the settings handed to ChartServiceHost.ResolvePage: cancel and close permissions,
 * content alignment, owner control, parent form and location. Every property is a plain get and
 * set over its field, with no checks.
 */
using System.Windows.Forms;
using System.Drawing;

/// <summary>
/// 鎖定 GUI 的參數
/// </summary>
public sealed class PopupOptions
{
    /// <summary>
    /// Defaults: both permissions on, content centred, no owner or form.
    /// </summary>
    bool _canCancel = true;
    bool _canClose = true;
    ContentAlignment _contentAlign = ContentAlignment.MiddleCenter;
    /// <summary>
    /// Owner and ParentForm are stored separately; setting one leaves the other unchanged.
    /// </summary>
    Control _owner;
    Form _formOwner;

    /// <summary>
    /// 是否可以中斷動作
    /// </summary>
    public bool CanCancel
    {
        get
        {
            return _canCancel;
        }
        set
        {
            _canCancel = value;
        }
    }

    /// <summary>
    /// 可否關閉
    /// </summary>
    public bool CanClose
    {
        get
        {
            return _canClose;
        }
        set
        {
            _canClose = value;
        }
    }

    /// <summary>
    /// 內容對齊
    /// </summary>
    public ContentAlignment Alignment
    {
        get
        {
            return _contentAlign;
        }
        set
        {
            _contentAlign = value;
        }
    }

    /// <summary>
    /// 鎖定 GUI 的擁有者
    /// </summary>
    public Control Owner
    {
        get
        {
            return _owner;
        }
        set
        {
            _owner = value;
        }
    }

    /// <summary>
    /// 視窗
    /// </summary>
    public Form ParentForm
    {
        get
        {
            return _formOwner;
        }
        set
        {
            _formOwner = value;
        }
    }

    /// <summary>
    /// Point.Empty is (0, 0), the value Location reports until set.
    /// </summary>
    Point _location = Point.Empty;

    /// <summary>
    /// 位置
    /// </summary>
    public Point Location
    {
        get
        {
            return _location;
        }
        set
        {
            _location = value;
        }
    }
}
