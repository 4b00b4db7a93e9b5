// Stand-in for the Nevron UI controls (Nevron.UI.WinForm.Controls) on Windows Forms: forms, buttons and edit
// controls derive from their Windows Forms counterparts; grouping boxes, labels with Nevron's simple markup,
// tabs, the range slider, list box, progress bar and pop-ups are drawn plainly here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows.Forms;
using Nevron.GraphicsCore;
using Nevron.UI;
using Nevron.UI.WinForm;
using SmoothingMode = System.Drawing.Drawing2D.SmoothingMode;
using WinBorderStyle = System.Windows.Forms.BorderStyle;
using WinPadding = System.Windows.Forms.Padding;

namespace Nevron.UI.WinForm.Controls
{
    public class NForm : Form, IPaletteOwner
    {
        private readonly PaletteHolder palette;

        public NForm()
        {
            palette = new PaletteHolder(this);
        }

        public NPalette Palette
        {
            get { return palette.Palette; }
            set { palette.Palette = value; }
        }

        public bool Sizable
        {
            get { return FormBorderStyle == FormBorderStyle.Sizable || FormBorderStyle == FormBorderStyle.SizableToolWindow; }
            set { FormBorderStyle = value ? FormBorderStyle.Sizable : FormBorderStyle.FixedSingle; }
        }

        void IPaletteOwner.ApplyPalette(NPalette p)
        {
            p.Apply(this);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                palette.Release();
            }
            base.Dispose(disposing);
        }
    }

    // A button; Border.BaseColor, when set, is drawn as a coloured frame (a status colour).
    public class NButton : Button, IPaletteOwner
    {
        private readonly PaletteHolder palette;

        public NButton()
        {
            Border = new NBorder(Invalidate);
            palette = new PaletteHolder(this);
        }

        public NPalette Palette
        {
            get { return palette.Palette; }
        }

        public NBorder Border { get; }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (!Border.BaseColor.IsEmpty)
            {
                using (var pen = new Pen(Border.BaseColor, 2))
                {
                    e.Graphics.DrawRectangle(pen, 1, 1, Width - 3, Height - 3);
                }
            }
        }

        void IPaletteOwner.ApplyPalette(NPalette p)
        {
            if (p.IsSet)
            {
                UseVisualStyleBackColor = false;
                p.Apply(this);
            }
        }
    }

    public class NEditBase : TextBox
    {
    }

    public class NTextBox : NEditBase
    {
        public NTextBox()
        {
            Border = new NBorder(() => BorderStyle = Border.Style == BorderStyle3D.Flat ? WinBorderStyle.FixedSingle : WinBorderStyle.Fixed3D);
        }

        public NPalette Palette { get; } = new NPalette();
        public NBorder Border { get; }
    }

    public class NNumericUpDown : NumericUpDown
    {
        public NPalette Palette { get; } = new NPalette();
    }

    public class NDateTimePicker : DateTimePicker
    {
        public NPalette Palette { get; } = new NPalette();
    }

    public class NRichTextBox : RichTextBox
    {
    }

    public class NCheckBox : CheckBox
    {
        public NPalette Palette { get; } = new NPalette();
        public NButtonProperties ButtonProperties { get; } = new NButtonProperties();
    }

    public class NRadioButton : RadioButton
    {
        public NButtonProperties ButtonProperties { get; } = new NButtonProperties();
    }

    // A combo box of NListBoxItem entries (plain strings are wrapped); the combo shows and searches their Text.
    public class NComboBox : ComboBox
    {
        private readonly NListBoxItemCollection items;

        public NComboBox()
        {
            items = new NListBoxItemCollection(new ListBox(), base.Items);
        }

        public NPalette Palette { get; } = new NPalette();
        public NListProperties ListProperties { get; } = new NListProperties();

        /// <summary>An index past the items (as on an empty list) is ignored.</summary>
        public override int SelectedIndex
        {
            get { return base.SelectedIndex; }
            set
            {
                if (value < base.Items.Count)
                {
                    base.SelectedIndex = value;
                }
            }
        }

        public new NListBoxItemCollection Items
        {
            get { return items; }
        }
    }

    public class NListBoxItem
    {
        public NListBoxItem()
        {
            ImageIndex = -1;
        }

        /// <summary>
        /// This stub ignores the indent and imageSize arguments and keeps only the text, image
        /// index and check state, while Nevron's list box item uses them to set the item's indent
        /// and image size.
        /// </summary>
        public NListBoxItem(string text, int imageIndex, bool isChecked, int indent, Size imageSize)
        {
            Text = text;
            ImageIndex = imageIndex;
            Checked = isChecked;
        }

        public string Text { get; set; }
        public object Tag { get; set; }
        public bool Checked { get; set; }
        public int ImageIndex { get; set; }

        public override string ToString()
        {
            return Text ?? string.Empty;
        }
    }

    // The item list of NComboBox / NListBox. Strings are wrapped into NListBoxItem; every change is repeated
    // on the list the control shows (the mirror).
    public class NListBoxItemCollection : ListBox.ObjectCollection
    {
        private readonly IList mirror;

        public NListBoxItemCollection(ListBox owner) : base(owner)
        {
        }

        internal NListBoxItemCollection(ListBox owner, IList mirror) : base(owner)
        {
            this.mirror = mirror;
        }

        public new NListBoxItem this[int index]
        {
            get { return base[index] as NListBoxItem; }
            set { base[index] = value; if (mirror != null) mirror[index] = value; }
        }

        private static NListBoxItem Wrap(object item)
        {
            return item as NListBoxItem ?? new NListBoxItem { Text = Convert.ToString(item), Tag = item is string ? null : item };
        }

        public new int Add(object item)
        {
            NListBoxItem entry = Wrap(item);
            int index = base.Add(entry);
            mirror?.Insert(index, entry);
            return index;
        }

        public new void AddRange(object[] items)
        {
            foreach (object item in items)
            {
                Add(item);
            }
        }

        public new void Insert(int index, object item)
        {
            NListBoxItem entry = Wrap(item);
            base.Insert(index, entry);
            mirror?.Insert(index, entry);
        }

        public new void Remove(object item)
        {
            int index = IndexOf(item);
            if (index >= 0)
            {
                RemoveAt(index);
            }
        }

        public new void RemoveAt(int index)
        {
            base.RemoveAt(index);
            mirror?.RemoveAt(index);
        }

        public new void Clear()
        {
            base.Clear();
            mirror?.Clear();
        }
    }

    // A list of NListBoxItem with optional check boxes or radio marks.
    public class NListBox : NControl
    {
        private const int Glyph = 16;
        private readonly ListBox list = new ListBox { Dock = DockStyle.Fill, DrawMode = DrawMode.OwnerDrawFixed, IntegralHeight = false };

        public NListBox()
        {
            Items = new NListBoxItemCollection(new ListBox(), list.Items);
            list.ItemHeight = Math.Max(Glyph + 2, Font.Height + 4);
            list.DrawItem += OnDrawItem;
            list.MouseDown += OnListMouseDown;
            list.SelectedIndexChanged += (sender, e) => SelectedIndexChanged?.Invoke(this, e);
            Controls.Add(list);
        }

        public NListBoxItemCollection Items { get; }
        public bool CheckBoxes { get; set; }
        public bool ColumnOnLeft { get; set; }
        public CheckStyle CheckStyle { get; set; }
        public bool CheckOnClick { get; set; }

        public object SelectedItem
        {
            get { return list.SelectedItem; }
            set { list.SelectedItem = value; }
        }

        public object CheckedItems
        {
            get { return Items.Cast<object>().OfType<NListBoxItem>().Where(i => i.Checked).ToArray(); }
        }

        public event EventHandler SelectedIndexChanged;

        private void OnDrawItem(object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index < 0 || e.Index >= list.Items.Count)
            {
                return;
            }
            NListBoxItem item = list.Items[e.Index] as NListBoxItem;
            Rectangle r = e.Bounds;
            if (CheckBoxes && item != null)
            {
                var box = new Rectangle(r.X + 2, r.Y + (r.Height - Glyph + 2) / 2, Glyph - 2, Glyph - 2);
                ButtonState state = item.Checked ? ButtonState.Checked : ButtonState.Normal;
                if (CheckStyle == CheckStyle.Radio)
                {
                    ControlPaint.DrawRadioButton(e.Graphics, box, state);
                }
                else
                {
                    ControlPaint.DrawCheckBox(e.Graphics, box, state);
                }
                r = new Rectangle(r.X + Glyph + 4, r.Y, r.Width - Glyph - 4, r.Height);
            }
            TextRenderer.DrawText(e.Graphics, Convert.ToString(list.Items[e.Index]), Font, r, e.ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.NoPrefix);
        }

        private void OnListMouseDown(object sender, MouseEventArgs e)
        {
            int index = list.IndexFromPoint(e.Location);
            NListBoxItem item = index >= 0 && index < list.Items.Count ? list.Items[index] as NListBoxItem : null;
            if (!CheckBoxes || item == null || (!CheckOnClick && e.X > Glyph + 4))
            {
                return;
            }
            if (CheckStyle == CheckStyle.Radio)
            {
                foreach (object other in list.Items)
                {
                    NListBoxItem o = other as NListBoxItem;
                    if (o != null)
                    {
                        o.Checked = o == item;
                    }
                }
            }
            else
            {
                item.Checked = !item.Checked;
            }
            list.Invalidate();
        }
    }

    public class NStatusBar : StatusBar
    {
    }

    public class NStatusBarPanel : StatusBarPanel
    {
        private BorderStyle3D borderStyle = BorderStyle3D.Etched;

        public new BorderStyle3D BorderStyle
        {
            get { return borderStyle; }
            set
            {
                borderStyle = value;
                // Windows Forms status bar panels have no etched border, so this stub draws
                // BorderStyle3D.Etched, and any style other than Flat or Raised, as a sunken
                // panel, where Nevron draws the etched edge.
                base.BorderStyle = value == BorderStyle3D.Flat ? StatusBarPanelBorderStyle.None : value == BorderStyle3D.Raised ? StatusBarPanelBorderStyle.Raised : StatusBarPanelBorderStyle.Sunken;
            }
        }
    }

    public class NUIPanel : Panel, IPaletteOwner
    {
        private readonly PaletteHolder palette;

        public NUIPanel()
        {
            FillInfo = new NFillInfo(this);
            palette = new PaletteHolder(this);
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
        }

        public NPalette Palette
        {
            get { return palette.Palette; }
        }

        public NFillInfo FillInfo { get; }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
            FillInfo.Fill(e.Graphics, ClientRectangle);
        }

        void IPaletteOwner.ApplyPalette(NPalette p)
        {
            p.Apply(this);
        }
    }

    public class NPaletteUIElementHost : NControl, IPaletteOwner
    {
        private readonly PaletteHolder palette;

        public NPaletteUIElementHost()
        {
            palette = new PaletteHolder(this);
        }

        public NPalette Palette
        {
            get { return palette.Palette; }
        }

        internal Color HeaderColor
        {
            get { return Palette.IsSet ? Palette.ControlBorder : SystemColors.ControlDark; }
        }

        void IPaletteOwner.ApplyPalette(NPalette p)
        {
            p.Apply(this);
            Invalidate();
        }
    }

    // A panel with a caption bar (HeaderItem) and an optional footer bar (FooterItem).
    public class NGrouper : NPaletteUIElementHost, ISupportInitialize
    {
        public NGrouper()
        {
            HeaderItem = new NImageAndTextItem { Owner = this };
            FooterItem = new NImageAndTextItem { Owner = this };
        }

        public NImageAndTextItem HeaderItem { get; }
        public NImageAndTextItem FooterItem { get; }

        private int HeaderHeight
        {
            get { return HeaderItem.Visible ? Font.Height + 8 : 0; }
        }

        private int FooterHeight
        {
            get { return FooterItem.Visible && !string.IsNullOrEmpty(FooterItem.Text) ? Font.Height + 6 : 0; }
        }

        public override Rectangle DisplayRectangle
        {
            get { return new Rectangle(1, HeaderHeight, Math.Max(0, Width - 2), Math.Max(0, Height - HeaderHeight - FooterHeight - 1)); }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            PerformLayout();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Color bar = HeaderColor;
            Color text = bar.GetBrightness() < 0.6f ? Color.White : Color.Black;
            using (var brush = new SolidBrush(bar))
            using (var pen = new Pen(bar))
            {
                e.Graphics.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
                if (HeaderHeight > 0)
                {
                    e.Graphics.FillRectangle(brush, 0, 0, Width, HeaderHeight);
                    HeaderItem.Draw(e.Graphics, new Font(Font, FontStyle.Bold), text, new Rectangle(4, 0, Width - 8, HeaderHeight), HeaderItem.Text ?? Text, false);
                }
                if (FooterHeight > 0)
                {
                    e.Graphics.FillRectangle(brush, 0, Height - FooterHeight, Width, FooterHeight);
                    FooterItem.Draw(e.Graphics, Font, text, new Rectangle(4, Height - FooterHeight, Width - 8, FooterHeight), null, false);
                }
            }
        }
    }

    // A box with a (rounded) outline and a fill; ClientPadding keeps children off the edge.
    public class NDecoratorBase : NControl, ISupportInitialize
    {
        private NPadding clientPadding = new NPadding(0);

        public NPadding ClientPadding
        {
            get { return clientPadding; }
            set { clientPadding = value ?? new NPadding(0); PerformLayout(); Invalidate(); }
        }

        public override Rectangle DisplayRectangle
        {
            get
            {
                return new Rectangle(clientPadding.Left, clientPadding.Top, Math.Max(0, Width - clientPadding.Left - clientPadding.Right),
                    Math.Max(0, Height - clientPadding.Top - clientPadding.Bottom));
            }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            PerformLayout();
            Invalidate();
        }
    }

    public class NDecorator : NDecoratorBase
    {
        public NDecorator()
        {
            StrokeInfo = new NStrokeInfo(this);
            FillInfo = new NFillInfo(this);
        }

        public NStrokeInfo StrokeInfo { get; }
        public NFillInfo FillInfo { get; }

        internal virtual Rectangle FrameBounds
        {
            get { return ClientRectangle; }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            Rectangle r = FrameBounds;
            using (var path = NStrokeInfo.RoundRect(r, StrokeInfo.Rounding))
            {
                Region clip = e.Graphics.Clip;
                e.Graphics.SetClip(path);
                FillInfo.Fill(e.Graphics, r);
                e.Graphics.Clip = clip;
            }
            StrokeInfo.Draw(e.Graphics, r, SystemColors.ControlDark);
            e.Graphics.SmoothingMode = SmoothingMode.Default;
        }
    }

    // A labelled field: Text is drawn in a LabelSize.Width column on the left of EntryControl.
    public class NEntryContainer : NDecorator
    {
        private Control entryControl;
        private Size labelSize = new Size(70, 0);

        public NEntryContainer()
        {
            Item = new NImageAndTextItem { Owner = this };
        }

        public NImageAndTextItem Item { get; }
        public bool Interactive { get; set; }

        public Control EntryControl
        {
            get { return entryControl; }
            set
            {
                entryControl = value;
                if (value != null && value.Parent != this)
                {
                    Controls.Add(value);
                }
            }
        }

        public Size LabelSize
        {
            get { return labelSize; }
            set { labelSize = value; Invalidate(); }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var r = new Rectangle(ClientPadding.Left + 4, ClientPadding.Top + 4, labelSize.Width, Height - ClientPadding.Top - ClientPadding.Bottom - 8);
            Item.Draw(e.Graphics, Font, ForeColor, r, Item.Text ?? Text, true);
        }
    }

    // A label that shows Nevron markup (<br>, <b>, <size=..>, <font size=..>); SizeToContent sizes it to the text.
    public class NRichTextLabel : NDecorator
    {
        private bool sizeToContent;

        public NRichTextLabel()
        {
            Item = new NImageAndTextItem { Owner = this };
        }

        public NImageAndTextItem Item { get; }
        public NShadowInfo ShadowInfo { get; } = new NShadowInfo();

        public bool SizeToContent
        {
            get { return sizeToContent; }
            set { sizeToContent = value; FitToContent(); }
        }

        public override string Text
        {
            get { return base.Text; }
            set { base.Text = value; FitToContent(); Invalidate(); }
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            FitToContent();
            base.OnLayout(e);
        }

        private void FitToContent()
        {
            if (!sizeToContent)
            {
                return;
            }
            using (var bitmap = new Bitmap(1, 1))
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                Size content = Item.Measure(g, Font, Text);
                int frame = 2 * Math.Max(1, StrokeInfo.PenWidth) + 2;
                Size size = new Size(content.Width + ClientPadding.Left + ClientPadding.Right + frame, content.Height + ClientPadding.Top + ClientPadding.Bottom + frame);
                if (Size != size)
                {
                    Size = size;
                }
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int frame = Math.Max(1, StrokeInfo.PenWidth) + 1;
            Rectangle r = DisplayRectangle;
            r.Inflate(-frame, -frame);
            Item.Draw(e.Graphics, Font, ForeColor, r, string.IsNullOrEmpty(Text) ? Item.Text : Text, !sizeToContent);
        }
    }

    // A group box whose caption (HeaderItem) sits in a small framed box on the top edge.
    public class NGroupBoxEx : NDecorator
    {
        public NGroupBoxEx()
        {
            HeaderItem = new NImageAndTextItem { Owner = this };
            HeaderStrokeInfo = new NStrokeInfo(this);
        }

        public NImageAndTextItem HeaderItem { get; }
        public NShadowInfo HeaderShadowInfo { get; } = new NShadowInfo();
        public NStrokeInfo HeaderStrokeInfo { get; }
        public NShadowInfo ShadowInfo { get; } = new NShadowInfo();

        private int HeaderHeight
        {
            get { return Font.Height + 6; }
        }

        internal override Rectangle FrameBounds
        {
            get { return new Rectangle(0, HeaderHeight / 2, Width, Height - HeaderHeight / 2); }
        }

        public override Rectangle DisplayRectangle
        {
            get
            {
                Rectangle r = base.DisplayRectangle;
                return new Rectangle(r.X, r.Y + HeaderHeight, r.Width, Math.Max(0, r.Height - HeaderHeight));
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            string text = HeaderItem.Text ?? Text;
            if (string.IsNullOrEmpty(text) || !HeaderItem.Visible)
            {
                return;
            }
            Size size = HeaderItem.Measure(e.Graphics, Font, text);
            var r = new Rectangle(8, 0, Math.Min(size.Width + 8, Width - 16), HeaderHeight);
            using (var brush = new SolidBrush(BackColor))
            {
                e.Graphics.FillRectangle(brush, r);
            }
            HeaderStrokeInfo.Draw(e.Graphics, r, SystemColors.ControlDark);
            HeaderItem.Draw(e.Graphics, Font, ForeColor, new Rectangle(r.X + 4, r.Y, r.Width - 4, r.Height), text, false);
        }
    }

    // A horizontal etched separator line.
    public class NLineControl : NControl
    {
        protected override void OnPaint(PaintEventArgs e)
        {
            int y = Height / 2 - 1;
            e.Graphics.DrawLine(SystemPens.ControlDark, 0, y, Width, y);
            e.Graphics.DrawLine(SystemPens.ControlLightLight, 0, y + 1, Width, y + 1);
        }
    }

    public class NTabPage : Panel
    {
        private int imageIndex = -1;

        public int ImageIndex
        {
            get { return imageIndex; }
            set { imageIndex = value; Parent?.Invalidate(); }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Parent?.Invalidate();
        }
    }

    // A tab control: each child control is a page (NTabPage captions and images), one shown at a time below a
    // tab strip drawn in the top padding. Clicking a tab selects it; a close button appears when CloseRequested is set.
    public class NTabControl : NControl, IPaletteOwner
    {
        private readonly PaletteHolder palette;
        private readonly List<Control> pages = new List<Control>();
        private int selectedIndex = -1;
        internal Action<int> CloseRequested;
        internal event EventHandler SelectedIndexChanged;

        // Hosts of docking panels and documents take only the strip colours from the palette.
        internal bool StripOnly;

        public NTabControl()
        {
            palette = new PaletteHolder(this);
            Padding = new Padding(2, StripHeight, 2, 2);
        }

        public NPalette Palette
        {
            get { return palette.Palette; }
        }

        public ImageList ImageList { get; set; }
        public bool Selectable { get; set; } = true;

        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                int index = pages.Count == 0 ? -1 : Math.Max(0, Math.Min(pages.Count - 1, value));
                if (index == selectedIndex)
                {
                    return;
                }
                selectedIndex = index;
                ShowSelected();
                SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        internal IList<Control> Pages
        {
            get { return pages; }
        }

        private int StripHeight
        {
            get { return Font.Height + 10; }
        }

        private Rectangle PageBounds
        {
            get
            {
                int top = Math.Max(Padding.Top, StripHeight);
                return new Rectangle(Padding.Left, top, Math.Max(0, Width - Padding.Left - Padding.Right), Math.Max(0, Height - top - Padding.Bottom));
            }
        }

        private void ShowSelected()
        {
            for (int i = 0; i < pages.Count; i++)
            {
                pages[i].Visible = i == selectedIndex;
            }
            PerformLayout();
            Invalidate();
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            pages.Add(e.Control);
            e.Control.Visible = false;
            if (selectedIndex < 0)
            {
                SelectedIndex = 0;
            }
            else
            {
                ShowSelected();
            }
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            base.OnControlRemoved(e);
            int index = pages.IndexOf(e.Control);
            if (index < 0)
            {
                return;
            }
            pages.RemoveAt(index);
            if (index < selectedIndex)
            {
                selectedIndex--;
            }
            else if (index == selectedIndex)
            {
                // The shown page went away: show its neighbour.
                selectedIndex = -1;
                SelectedIndex = Math.Min(index, pages.Count - 1);
            }
            Invalidate();
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            Rectangle r = PageBounds;
            foreach (Control page in pages)
            {
                page.Bounds = r;
            }
        }

        private Rectangle CloseBounds
        {
            get { return new Rectangle(Width - StripHeight, 2, StripHeight - 6, StripHeight - 6); }
        }

        private List<Rectangle> TabBounds(Graphics g)
        {
            var bounds = new List<Rectangle>();
            int x = 2;
            foreach (Control page in pages)
            {
                int w = TextRenderer.MeasureText(g, page.Text, Font).Width + 16 + (PageImage(page) != null ? 20 : 0);
                bounds.Add(new Rectangle(x, 2, w, StripHeight - 4));
                x += w + 1;
            }
            return bounds;
        }

        private Image PageImage(Control page)
        {
            NTabPage tabPage = page as NTabPage;
            return ImageList != null && tabPage != null && tabPage.ImageIndex >= 0 && tabPage.ImageIndex < ImageList.Images.Count ? ImageList.Images[tabPage.ImageIndex] : null;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Color border = Palette.IsSet ? Palette.ControlBorder : SystemColors.ControlDark;
            Color face = Palette.IsSet ? Palette.Control : SystemColors.Control;
            List<Rectangle> tabs = TabBounds(e.Graphics);
            using (var pen = new Pen(border))
            using (var brush = new SolidBrush(face))
            {
                Rectangle page = PageBounds;
                e.Graphics.DrawRectangle(pen, page.X - 1, page.Y - 1, page.Width + 1, page.Height + 1);
                for (int i = 0; i < tabs.Count; i++)
                {
                    Rectangle r = tabs[i];
                    if (i == selectedIndex)
                    {
                        r = new Rectangle(r.X, r.Y - 1, r.Width, page.Y - r.Y + 1);
                        e.Graphics.FillRectangle(SystemBrushes.Window, r);
                    }
                    else
                    {
                        e.Graphics.FillRectangle(brush, r);
                    }
                    e.Graphics.DrawLines(pen, new[] { new Point(r.X, r.Bottom), new Point(r.X, r.Y), new Point(r.Right, r.Y), new Point(r.Right, r.Bottom) });
                    Image image = PageImage(pages[i]);
                    int tx = r.X + 8;
                    if (image != null)
                    {
                        e.Graphics.DrawImage(image, new Rectangle(tx, r.Y + (r.Height - 16) / 2, 16, 16));
                        tx += 20;
                    }
                    TextRenderer.DrawText(e.Graphics, pages[i].Text, i == selectedIndex ? new Font(Font, FontStyle.Bold) : Font, new Rectangle(tx, r.Y, r.Right - tx, r.Height),
                        i == selectedIndex ? SystemColors.WindowText : (Palette.Dark ? Color.White : SystemColors.ControlText), TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.NoPrefix | TextFormatFlags.EndEllipsis);
                }
                if (CloseRequested != null && pages.Count > 0)
                {
                    Rectangle c = CloseBounds;
                    e.Graphics.DrawLine(pen, c.X + 3, c.Y + 3, c.Right - 3, c.Bottom - 3);
                    e.Graphics.DrawLine(pen, c.Right - 3, c.Y + 3, c.X + 3, c.Bottom - 3);
                }
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (CloseRequested != null && e.Button == MouseButtons.Left && CloseBounds.Contains(e.Location) && selectedIndex >= 0)
            {
                CloseRequested(selectedIndex);
                return;
            }
            List<Rectangle> tabs;
            using (Graphics g = CreateGraphics())
            {
                tabs = TabBounds(g);
            }
            int index = tabs.FindIndex(r => r.Contains(e.Location));
            if (index < 0)
            {
                return;
            }
            if (e.Button == MouseButtons.Middle && CloseRequested != null)
            {
                CloseRequested(index);
            }
            else if (Selectable && e.Button == MouseButtons.Left)
            {
                SelectedIndex = index;
            }
        }

        void IPaletteOwner.ApplyPalette(NPalette p)
        {
            if (!StripOnly)
            {
                p.Apply(this);
            }
            Invalidate();
        }
    }

    public delegate void RangeSliderEventHandler(object sender, RangeSliderEventArgs e);

    public class RangeSliderEventArgs : EventArgs
    {
    }

    // A horizontal slider selecting the range Range (Begin..End) within Minimum..Maximum. Dragging a thumb raises
    // RangeChanged; dragging the range between them (or paging by clicking the track) moves it and raises ValueChanged.
    public class NRangeSlider : NControl, IPaletteOwner
    {
        private const int Thumb = 8;
        private readonly PaletteHolder palette;
        private double minimum;
        private double maximum = 100;
        private NRange1DD range = new NRange1DD(0, 100);
        private int drag;
        private int dragX;
        private NRange1DD dragRange;

        public NRangeSlider()
        {
            palette = new PaletteHolder(this);
        }

        public NPalette Palette
        {
            get { return palette.Palette; }
        }

        public double Minimum
        {
            get { return minimum; }
            set { minimum = value; Invalidate(); }
        }

        public double Maximum
        {
            get { return maximum; }
            set { maximum = value; Invalidate(); }
        }

        public double LargeChange { get; set; } = 10;
        public double SmallChange { get; set; } = 1;
        public double Value { get; set; }

        public NRange1DD Range
        {
            get { return range; }
            set { range = value ?? new NRange1DD(minimum, maximum); Invalidate(); }
        }

        public event RangeSliderEventHandler RangeChanged;
        public event RangeSliderEventHandler ValueChanged;

        private Rectangle Track
        {
            get { return new Rectangle(Thumb, 2, Math.Max(1, Width - 2 * Thumb), Math.Max(1, Height - 5)); }
        }

        private int ToX(double v)
        {
            double span = maximum - minimum;
            return Track.X + (span <= 0 ? 0 : (int)Math.Round((v - minimum) / span * Track.Width));
        }

        private double ToValue(int dx)
        {
            return Track.Width <= 0 ? 0 : dx * (maximum - minimum) / Track.Width;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle track = Track;
            Color face = Palette.IsSet ? Palette.Control : SystemColors.Control;
            Color border = Palette.IsSet ? Palette.ControlBorder : SystemColors.ControlDark;
            using (var pen = new Pen(border))
            using (var brush = new SolidBrush(face))
            {
                e.Graphics.FillRectangle(SystemBrushes.Window, track);
                e.Graphics.DrawRectangle(pen, track);
                int x1 = ToX(range.Begin), x2 = ToX(range.End);
                e.Graphics.FillRectangle(brush, x1, track.Y + 1, Math.Max(1, x2 - x1), track.Height - 1);
                e.Graphics.DrawRectangle(pen, x1, track.Y, Math.Max(1, x2 - x1), track.Height);
                foreach (int x in new[] { x1, x2 })
                {
                    var thumb = new Rectangle(x - Thumb / 2, 0, Thumb, Height - 1);
                    e.Graphics.FillRectangle(SystemBrushes.ControlDark, thumb);
                    e.Graphics.DrawRectangle(pen, thumb);
                }
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            int x1 = ToX(range.Begin), x2 = ToX(range.End);
            dragX = e.X;
            dragRange = new NRange1DD(range.Begin, range.End);
            if (Math.Abs(e.X - x1) <= Thumb / 2 + 1)
            {
                drag = 1;
            }
            else if (Math.Abs(e.X - x2) <= Thumb / 2 + 1)
            {
                drag = 2;
            }
            else if (e.X > x1 && e.X < x2)
            {
                drag = 3;
            }
            else
            {
                double step = Math.Min(LargeChange, range.End - range.Begin);
                MoveTo(range, e.X < x1 ? -step : step);
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (drag == 0)
            {
                return;
            }
            double delta = ToValue(e.X - dragX);
            if (drag == 3)
            {
                MoveTo(dragRange, delta);
                return;
            }
            double begin = dragRange.Begin, end = dragRange.End;
            if (drag == 1)
            {
                begin = Math.Max(minimum, Math.Min(end - SmallChange, begin + delta));
            }
            else
            {
                end = Math.Min(maximum, Math.Max(begin + SmallChange, end + delta));
            }
            if (begin != range.Begin || end != range.End)
            {
                range = new NRange1DD(begin, end);
                Invalidate();
                RangeChanged?.Invoke(this, new RangeSliderEventArgs());
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            drag = 0;
        }

        // Puts the range at from moved by delta, kept within Minimum..Maximum.
        private void MoveTo(NRange1DD from, double delta)
        {
            double length = from.End - from.Begin;
            double begin = Math.Max(minimum, Math.Min(maximum - length, from.Begin + delta));
            if (begin == range.Begin && begin + length == range.End)
            {
                return;
            }
            range = new NRange1DD(begin, begin + length);
            Value = begin;
            Invalidate();
            ValueChanged?.Invoke(this, new RangeSliderEventArgs());
        }

        void IPaletteOwner.ApplyPalette(NPalette p)
        {
            Invalidate();
        }
    }

    public class NHRangeSlider : NRangeSlider
    {
    }

    public class NProgressBarProperties
    {
        private readonly Control owner;
        private int maximum = 100;
        private int value;

        internal NProgressBarProperties(Control owner)
        {
            this.owner = owner;
        }

        public int Maximum
        {
            get { return maximum; }
            set { maximum = value; owner.Invalidate(); }
        }

        public int Value
        {
            get { return value; }
            set { this.value = value; owner.Invalidate(); }
        }
    }

    public class NProgressBar : NControl
    {
        public NProgressBar()
        {
            Properties = new NProgressBarProperties(this);
        }

        public NProgressBarProperties Properties { get; }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int max = Math.Max(1, Properties.Maximum);
            int w = (int)((long)(Width - 2) * Math.Max(0, Math.Min(max, Properties.Value)) / max);
            e.Graphics.FillRectangle(SystemBrushes.Highlight, 1, 1, w, Height - 2);
            e.Graphics.DrawRectangle(SystemPens.ControlDark, 0, 0, Width - 1, Height - 1);
        }
    }

    /// <summary>
    /// This stub draws no keys and no display and does no arithmetic, so ShowDisplay is only
    /// stored, and BeginInit and EndInit do nothing; Nevron's calculator is a working keypad with a
    /// result display.
    /// </summary>
    public class NCalculator : Control, ISupportInitialize
    {
        public NCalculator()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }

        public bool ShowDisplay { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class NLabelStyle
    {
        /// <summary>
        /// This stub stores FontInfo and TextRenderMode but never reads them, because the drop-down
        /// label is drawn with the control's own Font; in Nevron these settings choose the label's
        /// font and how its text is rendered.
        /// </summary>
        public NThemeFontInfo FontInfo { get; set; }
        public TextRenderMode TextRenderMode { get; set; }
    }

    public class NLabelItem : NImageAndTextItem
    {
        public NLabelStyle Style { get; } = new NLabelStyle();
    }

    // A label that drops down its Popup (the calculator) when clicked.
    public class NCalculatorDropDown : NControl
    {
        public NCalculatorDropDown()
        {
            Label = new NLabelItem { Owner = this };
            Popup = new NPopup { PlacementTarget = this, HostedControl = Calculator };
        }

        public NCalculator Calculator { get; } = new NCalculator();
        public NLabelItem Label { get; }
        public NPopup Popup { get; }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Label.Draw(e.Graphics, Font, ForeColor, ClientRectangle, null, false);
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            Popup.Display();
        }
    }

    // A pop-up window showing HostedControl below PlacementTarget (or, for a target with no parent, at its
    // Left/Top in screen coordinates, or else at Location); it closes when the user clicks elsewhere.
    public class NPopup
    {
        private ToolStripDropDown dropDown;
        private ToolStripControlHost host;

        public NSize Size { get; set; }
        public NControl PlacementTarget { get; set; }
        public Control HostedControl { get; set; }
        public PopupBorderStyle BorderStyle { get; set; }
        public bool ActivateOnDisplay { get; set; }
        public Point Location { get; set; }
        public NPadding Padding { get; set; } = new NPadding(0);
        public PopupSizeStyle SizeStyle { get; set; }

        public void Display()
        {
            if (HostedControl == null)
            {
                return;
            }
            if (dropDown == null)
            {
                dropDown = new ToolStripDropDown { AutoSize = false, DropShadowEnabled = false };
            }
            dropDown.Close();
            if (host == null || host.Control != HostedControl)
            {
                // Keep the font it was sized with, rather than taking the drop-down's.
                HostedControl.Font = HostedControl.Font;
                dropDown.Items.Clear();
                host = new ToolStripControlHost(HostedControl) { AutoSize = false, Margin = WinPadding.Empty, Padding = WinPadding.Empty };
                dropDown.Items.Add(host);
            }
            HostedControl.Visible = true;
            int border = BorderStyle == PopupBorderStyle.None ? 0 : 1;
            Size content = Size != null && Size.Width > 0
                ? new Size(Size.Width - Padding.Left - Padding.Right - 2 * border, Size.Height - Padding.Top - Padding.Bottom - 2 * border)
                : HostedControl.Size;
            host.Size = content;
            dropDown.Padding = new WinPadding(Padding.Left + border, Padding.Top + border, Padding.Right + border, Padding.Bottom + border);
            dropDown.Size = new Size(content.Width + Padding.Left + Padding.Right + 2 * border, content.Height + Padding.Top + Padding.Bottom + 2 * border);
            Point at = Location;
            if (PlacementTarget != null)
            {
                at = PlacementTarget.Parent != null ? PlacementTarget.PointToScreen(new Point(0, PlacementTarget.Height)) : new Point(PlacementTarget.Left, PlacementTarget.Top);
            }
            Size size = dropDown.Size;
            dropDown.Show(at);
            dropDown.Size = size;
            host.Size = content;
        }
    }

    public class NPopupCaption
    {
        public NSize ButtonSize { get; set; } = new NSize(16, 16);
        public NPadding ButtonsMargins { get; set; } = new NPadding(2);
    }

    public class NUIItemImageSet
    {
        public Image NormalImage { get; set; }
        public Image HotImage { get; set; }
        public Image PressedImage { get; set; }
    }

    // A notification window in the bottom-right corner of the screen: Shape drawn as its face (with
    // ShapeTransparentColor keyed out), a close button in the caption, markup Content in ContentBounds.
    // It slides in, and closes after VisibleSpan ms when AutoHide is set (not while the mouse is over it).
    public class NPopupNotify : IPaletteOwner
    {
        private readonly PaletteHolder palette;

        public NPopupNotify()
        {
            palette = new PaletteHolder(this);
        }

        public NPalette Palette
        {
            get { return palette.Palette; }
        }

        public Bitmap Shape { get; set; }
        public Color ShapeTransparentColor { get; set; } = Color.Magenta;
        public PredefinedPopupStyle PredefinedStyle { get; set; }
        public NPopupCaption Caption { get; } = new NPopupCaption();
        public Rectangle CaptionBounds { get; set; } = new Rectangle(0, 0, 250, 20);
        public Rectangle MoveableBounds { get; set; } = new Rectangle(0, 0, 250, 20);
        public Rectangle ContentBounds { get; set; } = new Rectangle(5, 24, 245, 100);
        public NImageAndTextItem Content { get; } = new NImageAndTextItem { ContentAlign = ContentAlignment.TopLeft };
        public NUIItemImageSet CloseButtonImageSet { get; } = new NUIItemImageSet();
        public bool AutoHide { get; set; } = true;
        public int VisibleSpan { get; set; } = 5000;
        /// <summary>
        /// This stub stores Opacity, FullOpacityOnMouseOver, PredefinedStyle and AnimationDirection
        /// but never reads them. The window is always fully opaque and, when Slide is set, always
        /// rises from the bottom of the screen, whereas Nevron uses these settings for the window's
        /// translucency, its style and the direction of the animation.
        /// </summary>
        public int Opacity { get; set; } = 255;
        public PopupAnimation Animation { get; set; }
        public PopupAnimationDirection AnimationDirection { get; set; }
        public bool VisibleOnMouseOver { get; set; } = true;
        public bool FullOpacityOnMouseOver { get; set; } = true;
        public int AnimationInterval { get; set; } = 10;
        public int AnimationSteps { get; set; } = 20;

        public void Show()
        {
            new NotifyWindow(this).Show();
        }

        /// <summary>
        /// This body is empty in this stub, so a palette change does not restyle the notification.
        /// Only the window's back colour takes Palette.Control, and only once, when Show builds the
        /// window.
        /// </summary>
        void IPaletteOwner.ApplyPalette(NPalette p)
        {
        }

        private sealed class NotifyWindow : Form
        {
            private readonly NPopupNotify popup;
            private readonly Timer timer = new Timer();
            private readonly Rectangle closeBounds;
            private int step;
            private int shownTicks;
            private bool hot;
            private bool pressed;
            private Point moveFrom;
            private Point finalLocation;

            public NotifyWindow(NPopupNotify popup)
            {
                this.popup = popup;
                FormBorderStyle = FormBorderStyle.None;
                ShowInTaskbar = false;
                TopMost = true;
                StartPosition = FormStartPosition.Manual;
                DoubleBuffered = true;
                BackColor = popup.Palette.IsSet ? popup.Palette.Control : SystemColors.Info;
                Size = popup.Shape != null ? popup.Shape.Size : new Size(popup.ContentBounds.Right + 5, popup.ContentBounds.Bottom + 5);
                NSize button = popup.Caption.ButtonSize;
                closeBounds = new Rectangle(popup.CaptionBounds.X + popup.Caption.ButtonsMargins.Left, popup.CaptionBounds.Y + popup.Caption.ButtonsMargins.Top, button.Width, button.Height);
                if (closeBounds.Right > Width)
                {
                    closeBounds.X = Width - button.Width - 2;
                }
                Rectangle area = Screen.PrimaryScreen.WorkingArea;
                finalLocation = new Point(area.Right - Width - 4, area.Bottom - Height - 4);
                bool slide = (popup.Animation & PopupAnimation.Slide) != 0 && popup.AnimationSteps > 0;
                Location = slide ? new Point(finalLocation.X, area.Bottom) : finalLocation;
                timer.Interval = Math.Max(10, popup.AnimationInterval);
                timer.Tick += OnTick;
                step = slide ? 0 : popup.AnimationSteps;
            }

            protected override bool ShowWithoutActivation
            {
                get { return true; }
            }

            protected override void OnShown(EventArgs e)
            {
                base.OnShown(e);
                timer.Start();
            }

            private void OnTick(object sender, EventArgs e)
            {
                if (step < popup.AnimationSteps)
                {
                    step++;
                    int bottom = Screen.PrimaryScreen.WorkingArea.Bottom;
                    Location = new Point(finalLocation.X, bottom - (bottom - finalLocation.Y) * step / popup.AnimationSteps);
                    return;
                }
                shownTicks += timer.Interval;
                bool over = popup.VisibleOnMouseOver && Bounds.Contains(Cursor.Position);
                if (popup.AutoHide && !over && shownTicks >= popup.VisibleSpan)
                {
                    Close();
                }
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                base.OnPaint(e);
                if (popup.Shape != null)
                {
                    using (var attributes = new ImageAttributes())
                    {
                        attributes.SetColorKey(popup.ShapeTransparentColor, popup.ShapeTransparentColor);
                        e.Graphics.DrawImage(popup.Shape, new Rectangle(Point.Empty, popup.Shape.Size), 0, 0, popup.Shape.Width, popup.Shape.Height, GraphicsUnit.Pixel, attributes);
                    }
                }
                else
                {
                    e.Graphics.DrawRectangle(SystemPens.ControlDark, 0, 0, Width - 1, Height - 1);
                }
                Image image = pressed ? popup.CloseButtonImageSet.PressedImage : hot ? popup.CloseButtonImageSet.HotImage : popup.CloseButtonImageSet.NormalImage;
                image = image ?? popup.CloseButtonImageSet.NormalImage;
                if (image != null)
                {
                    e.Graphics.DrawImage(image, closeBounds);
                }
                else
                {
                    e.Graphics.DrawLine(SystemPens.ControlText, closeBounds.X + 4, closeBounds.Y + 4, closeBounds.Right - 4, closeBounds.Bottom - 4);
                    e.Graphics.DrawLine(SystemPens.ControlText, closeBounds.Right - 4, closeBounds.Y + 4, closeBounds.X + 4, closeBounds.Bottom - 4);
                }
                popup.Content.Draw(e.Graphics, Font, SystemColors.ControlText, popup.ContentBounds, null, true);
            }

            protected override void OnMouseDown(MouseEventArgs e)
            {
                base.OnMouseDown(e);
                pressed = closeBounds.Contains(e.Location);
                moveFrom = popup.MoveableBounds.Contains(e.Location) && !pressed ? e.Location : Point.Empty;
                Invalidate(closeBounds);
            }

            protected override void OnMouseMove(MouseEventArgs e)
            {
                base.OnMouseMove(e);
                if (hot != closeBounds.Contains(e.Location))
                {
                    hot = !hot;
                    Invalidate(closeBounds);
                }
                if (moveFrom != Point.Empty && e.Button == MouseButtons.Left)
                {
                    Location = new Point(Left + e.X - moveFrom.X, Top + e.Y - moveFrom.Y);
                }
            }

            protected override void OnMouseUp(MouseEventArgs e)
            {
                base.OnMouseUp(e);
                if (pressed && closeBounds.Contains(e.Location))
                {
                    Close();
                }
                pressed = false;
                moveFrom = Point.Empty;
            }

            protected override void OnFormClosed(FormClosedEventArgs e)
            {
                timer.Dispose();
                base.OnFormClosed(e);
            }
        }
    }

    // A document of NDocumentManager: a control shown in its own tab, captioned Text.
    public class NUIDocument
    {
        private string text;

        public NUIDocument(string text, int imageIndex, Control client)
        {
            this.text = text;
            Client = client;
            Page = new NTabPage { Text = text, ImageIndex = imageIndex };
            if (client != null)
            {
                client.Dock = DockStyle.Fill;
                Page.Size = client.Size;
                Page.Controls.Add(client);
            }
        }

        public Control Client { get; }

        public string Text
        {
            get { return text; }
            set { text = value; Page.Text = value; }
        }

        internal NTabPage Page { get; }
    }
}
