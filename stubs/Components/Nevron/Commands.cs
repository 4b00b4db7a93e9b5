// Stand-in for Nevron UI command bars (Nevron.UI.WinForm.Controls): NCommand trees shown as a Windows Forms
// menu bar, toolbars and context menus (MenuStrip / ToolStrip / ContextMenuStrip), kept in step with the
// commands' Text, image, Enabled, Checked and Visible, and with commands added or removed later.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Nevron.UI.WinForm.Controls
{
    /// <summary>
    /// Maps command trees onto Windows Forms tool strips and keeps the two in step. Each command
    /// remembers the tool strip items it has created, and every change to its Enabled, Checked or
    /// display properties is written back to each of those items. A command collection reports
    /// inserts, removals, replacements and clears through the callback it was given, and AddRange
    /// reports once at the end. On each report the owning bar or drop-down rebuilds its items,
    /// first unlinking the old items so that their commands stop updating them. The manager waits
    /// until its ParentControl is set and until EndInit, if BeginInit was called. It then groups
    /// bars by RowIndex: a bar alone in its row docks directly, and bars that share a row go into a
    /// panel, left to right, with none starting before the right edge of the bar before it. Each
    /// bar's strip is created the first time the manager lays it out.
    /// </summary>
    public delegate void CommandEventHandler(object sender, CommandEventArgs e);

    public class CommandEventArgs : EventArgs
    {
    }

    public class NCommandProperties
    {
        private string text;
        private string tooltipText;
        private int imageIndex = -1;
        private ImageList imageList;
        private bool visible = true;
        internal NCommand Owner;

        public string Text
        {
            get { return text; }
            set { text = value; Owner?.Sync(); }
        }

        public string TooltipText
        {
            get { return tooltipText; }
            set { tooltipText = value; Owner?.Sync(); }
        }

        public int ImageIndex
        {
            get { return imageIndex; }
            set { imageIndex = value; Owner?.Sync(); }
        }

        public ImageList ImageList
        {
            get { return imageList; }
            set { imageList = value; Owner?.Sync(); }
        }

        public bool Visible
        {
            get { return visible; }
            set { visible = value; Owner?.Sync(); }
        }

        public bool BeginGroup { get; set; }
        public ShowArrowStyle ShowArrowStyle { get; set; }
        public bool Selectable { get; set; } = true;
        public CommandStyle Style { get; set; }
        public bool TooltipHeading { get; set; }
        public bool TooltipImage { get; set; }
        public bool TooltipShortcut { get; set; }
    }

    // Commands of a bar, menu or command; changes rebuild what shows them.
    public class NCommandCollection : CollectionBase
    {
        private readonly Action changed;
        private bool adding;

        internal NCommandCollection(Action changed)
        {
            this.changed = changed;
        }

        public void Add(NCommand command)
        {
            List.Add(command);
        }

        public void AddRange(NCommand[] commands)
        {
            adding = true;
            try
            {
                foreach (NCommand command in commands)
                {
                    List.Add(command);
                }
            }
            finally
            {
                adding = false;
            }
            changed();
        }

        internal IEnumerable<NCommand> Items
        {
            get { return InnerList.Cast<NCommand>(); }
        }

        protected override void OnValidate(object value)
        {
            if (!(value is NCommand))
            {
                throw new ArgumentException("NCommand expected");
            }
        }

        protected override void OnInsertComplete(int index, object value)
        {
            if (!adding)
            {
                changed();
            }
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            changed();
        }

        protected override void OnSetComplete(int index, object oldValue, object newValue)
        {
            changed();
        }

        protected override void OnClearComplete()
        {
            changed();
        }

        // Fills items with one entry per command (a separator before each BeginGroup one).
        internal void Build(ToolStripItemCollection items, bool inMenu, ImageList images)
        {
            Detach(items);
            items.Clear();
            foreach (NCommand command in Items)
            {
                if (command.Properties.BeginGroup && items.Count > 0)
                {
                    items.Add(new ToolStripSeparator());
                }
                items.Add(command.CreateItem(inMenu, images));
            }
        }

        // Forgets the views of items about to be dropped, so their commands stop updating them.
        internal static void Detach(ToolStripItemCollection items)
        {
            foreach (ToolStripItem item in items)
            {
                NCommand command = item.Tag as NCommand;
                if (command != null)
                {
                    command.Views.Remove(item);
                }
                ToolStripDropDownItem dropDown = item as ToolStripDropDownItem;
                if (dropDown != null)
                {
                    Detach(dropDown.DropDownItems);
                }
            }
        }
    }

    // A menu item or toolbar button; sub-commands make it a drop-down.
    public class NCommand
    {
        private bool enabled = true;
        private bool isChecked;
        private ImageList inheritedImages;
        internal readonly List<ToolStripItem> Views = new List<ToolStripItem>();

        public NCommand() : this(new NCommandProperties())
        {
        }

        public NCommand(NCommandProperties properties)
        {
            Properties = properties ?? new NCommandProperties();
            Properties.Owner = this;
            Commands = new NCommandCollection(RebuildChildren);
        }

        public NCommandProperties Properties { get; }
        public NCommandCollection Commands { get; }

        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; Sync(); }
        }

        public bool Checked
        {
            get { return isChecked; }
            set { isChecked = value; Sync(); }
        }

        public event CommandEventHandler Click;

        internal void OnClick()
        {
            if (enabled)
            {
                Click?.Invoke(this, new CommandEventArgs());
            }
        }

        internal ImageList Images
        {
            get { return Properties.ImageList ?? inheritedImages; }
        }

        internal virtual ToolStripItem CreateItem(bool inMenu, ImageList images)
        {
            inheritedImages = images;
            ToolStripItem item;
            if (!Properties.Selectable)
            {
                item = new ToolStripLabel();
            }
            else if (inMenu)
            {
                item = new ToolStripMenuItem();
            }
            else if (Commands.Count > 0)
            {
                item = new ToolStripDropDownButton();
            }
            else
            {
                item = new ToolStripButton();
            }
            item.Tag = this;
            if (!(item is ToolStripDropDownButton) && !(item is ToolStripLabel))
            {
                item.Click += (sender, e) => OnClick();
            }
            ToolStripDropDownItem dropDown = item as ToolStripDropDownItem;
            if (dropDown != null)
            {
                Commands.Build(dropDown.DropDownItems, true, Images);
            }
            Views.Add(item);
            SyncItem(item);
            return item;
        }

        internal void Sync()
        {
            foreach (ToolStripItem item in Views)
            {
                SyncItem(item);
            }
        }

        protected virtual void SyncItem(ToolStripItem item)
        {
            Image image = null;
            ImageList images = Images;
            if (images != null && Properties.ImageIndex >= 0 && Properties.ImageIndex < images.Images.Count && Properties.Style != CommandStyle.TextOnly)
            {
                image = images.Images[Properties.ImageIndex];
            }
            item.Text = Properties.Text;
            item.Image = image;
            item.ToolTipText = Properties.TooltipText;
            item.DisplayStyle = image == null || item.Owner is MenuStrip ? ToolStripItemDisplayStyle.Text : ToolStripItemDisplayStyle.ImageAndText;
            item.Enabled = enabled;
            item.Available = Properties.Visible;
            ToolStripMenuItem menuItem = item as ToolStripMenuItem;
            if (menuItem != null)
            {
                menuItem.Checked = isChecked;
            }
            ToolStripButton button = item as ToolStripButton;
            if (button != null)
            {
                button.Checked = isChecked;
            }
        }

        private void RebuildChildren()
        {
            foreach (ToolStripItem item in Views.ToArray())
            {
                ToolStripDropDownItem dropDown = item as ToolStripDropDownItem;
                if (dropDown != null)
                {
                    Commands.Build(dropDown.DropDownItems, true, Images);
                }
            }
        }
    }

    // A combo box in a toolbar; Click is raised when the user picks an item.
    public class NComboBoxCommand : NCommand
    {
        private readonly NComboBox combo = new NComboBox { DropDownStyle = ComboBoxStyle.DropDownList };

        public NComboBoxCommand()
        {
            combo.SelectionChangeCommitted += (sender, e) => OnClick();
        }

        public string ControlText
        {
            get { return combo.Text; }
            set { combo.Text = value; }
        }

        public NListBoxItemCollection Items
        {
            get { return combo.Items; }
        }

        public NListProperties ListProperties
        {
            get { return combo.ListProperties; }
        }

        public int PrefferedWidth
        {
            get { return combo.Width; }
            set { combo.Width = value; }
        }

        public Control HostedControl
        {
            get { return combo; }
        }

        internal override ToolStripItem CreateItem(bool inMenu, ImageList images)
        {
            var host = new ToolStripControlHost(combo) { Tag = this, AutoSize = false, Width = combo.Width };
            Views.Add(host);
            SyncItem(host);
            return host;
        }

        protected override void SyncItem(ToolStripItem item)
        {
            item.ToolTipText = Properties.TooltipText;
            item.Enabled = Enabled;
            combo.Enabled = Enabled;
            item.Available = Properties.Visible;
        }
    }

    // A menu bar or toolbar: a row of commands at DefaultLocation on row RowIndex.
    public class NCommandBar : IPaletteOwner
    {
        private readonly PaletteHolder palette;
        private ToolStrip strip;
        internal NCommandBarsManager Manager;

        public NCommandBar()
        {
            Commands = new NCommandCollection(Rebuild);
            palette = new PaletteHolder(this);
        }

        public NCommandCollection Commands { get; }

        public NPalette Palette
        {
            get { return palette.Palette; }
        }

        public string Name { get; set; }
        public Point DefaultLocation { get; set; }
        public int PrefferedRowIndex { get; set; }
        public int RowIndex { get; set; }

        internal virtual ImageList Images
        {
            get { return Manager?.ImageList; }
        }

        internal ToolStrip Strip
        {
            get
            {
                if (strip == null)
                {
                    strip = this is NMenuBar ? new MenuStrip() : new ToolStrip { GripStyle = ToolStripGripStyle.Hidden };
                    strip.Name = Name;
                    Rebuild();
                    ((IPaletteOwner)this).ApplyPalette(Palette);
                }
                return strip;
            }
        }

        internal void Rebuild()
        {
            if (strip != null)
            {
                strip.SuspendLayout();
                Commands.Build(strip.Items, this is NMenuBar, Images);
                strip.ResumeLayout(true);
            }
        }

        void IPaletteOwner.ApplyPalette(NPalette palette)
        {
            if (strip != null && palette.IsSet)
            {
                strip.RenderMode = ToolStripRenderMode.System;
                palette.Apply(strip);
            }
        }
    }

    public class NMenuBar : NCommandBar
    {
        public bool AutoDropDownDelay { get; set; }
        public BackgroundType BackgroundType { get; set; }
        public CommandStyle DefaultCommandStyle { get; set; }
        public bool HasPendantCommand { get; set; }
        public bool ShowTooltips { get; set; }
    }

    public class NDockingToolbar : NCommandBar
    {
        private ImageList imageList;

        public ImageList ImageList
        {
            get { return imageList; }
            set { imageList = value; Rebuild(); }
        }

        internal override ImageList Images
        {
            get { return imageList ?? base.Images; }
        }
    }

    public class NToolbarCollection : CollectionBase
    {
        private readonly NCommandBarsManager manager;

        internal NToolbarCollection(NCommandBarsManager manager)
        {
            this.manager = manager;
        }

        public void Add(NCommandBar toolbar)
        {
            toolbar.Manager = manager;
            List.Add(toolbar);
            manager.Build();
        }

        internal IEnumerable<NCommandBar> Items
        {
            get { return InnerList.Cast<NCommandBar>(); }
        }
    }

    // Shows the toolbars on ParentControl: one row per RowIndex (row 0 topmost), bars of a row side by side
    // at their DefaultLocation.X; a form's menu bar becomes its MainMenuStrip.
    public class NCommandBarsManager : Component, ISupportInitialize
    {
        private readonly List<Control> rows = new List<Control>();
        private Control parentControl;
        private ImageList imageList;
        private bool initializing;

        public NCommandBarsManager(IContainer container)
        {
            Toolbars = new NToolbarCollection(this);
            container?.Add(this);
        }

        public ImageList ImageList
        {
            get { return imageList; }
            set
            {
                imageList = value;
                foreach (NCommandBar bar in Toolbars.Items)
                {
                    bar.Rebuild();
                }
            }
        }

        public Control ParentControl
        {
            get { return parentControl; }
            set { Clear(); parentControl = value; Build(); }
        }

        public NToolbarCollection Toolbars { get; }

        public void BeginInit()
        {
            initializing = true;
        }

        public void EndInit()
        {
            initializing = false;
            Build();
        }

        private void Clear()
        {
            foreach (Control row in rows)
            {
                row.Parent?.Controls.Remove(row);
            }
            rows.Clear();
        }

        internal void Build()
        {
            if (initializing || parentControl == null)
            {
                return;
            }
            Clear();
            parentControl.SuspendLayout();
            foreach (var row in Toolbars.Items.GroupBy(b => b.RowIndex).OrderBy(g => g.Key))
            {
                NCommandBar[] bars = row.OrderBy(b => b.DefaultLocation.X).ToArray();
                if (bars.Length == 1)
                {
                    bars[0].Strip.Dock = DockStyle.Top;
                    rows.Add(bars[0].Strip);
                    continue;
                }
                var panel = new Panel { Dock = DockStyle.Top, Height = bars.Max(b => b.Strip.PreferredSize.Height) };
                int x = 0;
                foreach (NCommandBar bar in bars)
                {
                    ToolStrip strip = bar.Strip;
                    strip.Dock = DockStyle.None;
                    strip.AutoSize = true;
                    x = Math.Max(x, bar.DefaultLocation.X);
                    strip.Location = new Point(x, 0);
                    panel.Controls.Add(strip);
                    x += strip.PreferredSize.Width;
                }
                rows.Add(panel);
            }
            // The last control added docks outermost, so add the bottom row first.
            for (int i = rows.Count - 1; i >= 0; i--)
            {
                parentControl.Controls.Add(rows[i]);
            }
            Form form = parentControl as Form;
            NCommandBar menu = Toolbars.Items.FirstOrDefault(b => b is NMenuBar);
            if (form != null && menu != null)
            {
                form.MainMenuStrip = (MenuStrip)menu.Strip;
            }
            parentControl.ResumeLayout(true);
        }
    }

    // A pop-up menu of Commands.
    public class NContextMenu
    {
        private readonly ContextMenuStrip menu = new ContextMenuStrip();

        public NContextMenu()
        {
            Commands = new NCommandCollection(() => { });
        }

        public NCommandCollection Commands { get; }
        public NMenuOptions MenuOptions { get; } = new NMenuOptions();

        // Opens the menu at position, in screen coordinates.
        public void Show(Control control, Point position)
        {
            Commands.Build(menu.Items, true, null);
            menu.Show(position);
        }
    }
}
