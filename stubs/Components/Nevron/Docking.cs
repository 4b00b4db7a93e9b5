// Stand-in for Nevron UI docking (Nevron.UI.WinForm.Docking) on Windows Forms: the dock manager fills its
// form with a tree of zones (split side by side or one above the other, with splitters); panel hosts show
// their docking panels as tabs, and the document manager shows documents as closable tabs. The layout
// (sizes, orientations, selected panels, active document, styles) is saved to and loaded from an XML file.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Nevron.Serialization;
using Nevron.UI;
using Nevron.UI.WinForm.Controls;

namespace Nevron.UI.WinForm.Docking
{
    /// <summary>
    /// Builds the docking layout from plain Windows Forms panels, splitters and tab controls.
    /// NDockManager puts the root zone on its form; each zone re-docks its ordered children
    /// whenever its orientation, a child's index or its child list changes, and panel hosts resize
    /// to their panels' preferred sizes. NDocumentManager keeps its own document list beside its
    /// host's pages and turns tab selection and close requests into its events.
    /// NDockingFrameworkState matches saved nodes to live children by position and re-activates
    /// only documents already added, so the tree and documents must exist before Load. Permission
    /// flags, tolerance and z-index are only stored.
    /// </summary>
    public enum TabAlign { Top, Bottom }

    [Flags]
    public enum DocumentStripButtons { None = 0, VisibleDocuments = 1, Scroll = 2 }

    public class NDocumentStyle
    {
        public TabAlign TabAlign { get; set; }
        public DocumentStripButtons StripButtons { get; set; }
    }

    public interface INDockZoneChild
    {
    }

    // A split of its children: Horizontal puts them side by side, Vertical one above the other. The child
    // holding the documents (else the last one) takes the space left; the others keep their size and get a splitter.
    public class NDockZone : Panel, INDockZoneChild
    {
        private readonly List<Control> children = new List<Control>();
        private Orientation orientation = Orientation.Horizontal;
        private int index;

        public Orientation Orientation
        {
            get { return orientation; }
            set { orientation = value; Relayout(); }
        }

        public int Index
        {
            get { return index; }
            set { index = value; (Parent as NDockZone)?.Relayout(); }
        }

        public void AddChild(INDockZoneChild child)
        {
            Control control = (Control)child;
            if (!children.Contains(control))
            {
                children.Add(control);
            }
            Relayout();
        }

        internal IList<Control> Children
        {
            get { return children.OrderBy(IndexOf).ToList(); }
        }

        internal static int IndexOf(Control c)
        {
            NDockZone zone = c as NDockZone;
            if (zone != null)
            {
                return zone.Index;
            }
            NDockingPanelHost host = c as NDockingPanelHost;
            return host != null ? host.Index : 0;
        }

        private static bool HoldsDocuments(Control c)
        {
            return c is NDocumentViewHost || (c is NDockZone && ((NDockZone)c).children.Any(HoldsDocuments));
        }

        internal void Relayout()
        {
            IList<Control> ordered = Children;
            SuspendLayout();
            Controls.Clear();
            if (ordered.Count > 0)
            {
                bool horizontal = orientation == Orientation.Horizontal;
                int fill = ordered.ToList().FindIndex(HoldsDocuments);
                fill = fill < 0 ? ordered.Count - 1 : fill;
                var add = new List<Control>();
                ordered[fill].Dock = DockStyle.Fill;
                add.Add(ordered[fill]);
                // The last control added docks outermost: inner neighbours of the filling child come first.
                for (int i = fill - 1; i >= 0; i--)
                {
                    AddSide(add, ordered[i], horizontal ? DockStyle.Left : DockStyle.Top);
                }
                for (int i = fill + 1; i < ordered.Count; i++)
                {
                    AddSide(add, ordered[i], horizontal ? DockStyle.Right : DockStyle.Bottom);
                }
                Controls.AddRange(add.ToArray());
            }
            ResumeLayout(true);
        }

        private static void AddSide(List<Control> add, Control child, DockStyle dock)
        {
            add.Add(new Splitter { Dock = dock, MinSize = 40 });
            child.Dock = dock;
            add.Add(child);
        }
    }

    // Docking panels shown as tabs, sized to the largest preferred size of its panels.
    public class NDockingPanelHost : NTabControl, INDockZoneChild
    {
        private int index;

        public NDockingPanelHost()
        {
            StripOnly = true;
        }

        public Orientation Orientation { get; set; }

        public int Index
        {
            get { return index; }
            set { index = value; (Parent as NDockZone)?.Relayout(); }
        }

        public void AddChild(NDockingPanel panel)
        {
            Controls.Add(panel);
            FitPanels();
        }

        internal void FitPanels()
        {
            Size[] sizes = Pages.OfType<NDockingPanel>().Select(p => p.SizeInfo.PrefferedSize).Where(s => !s.IsEmpty).ToArray();
            if (sizes.Length > 0)
            {
                Size = new Size(sizes.Max(s => s.Width) + Padding.Horizontal, sizes.Max(s => s.Height) + Padding.Vertical);
            }
        }
    }

    public class NDocumentViewHost : NTabControl, INDockZoneChild
    {
        public NDocumentViewHost()
        {
            StripOnly = true;
        }
    }

    public class NDockingRootContainer
    {
        public NDockZone RootZone { get; } = new NDockZone { Dock = DockStyle.Fill };
    }

    public class NDockingPanelPermissions
    {
        public bool AllowAutoHide { get; set; } = true;
        public bool AllowHide { get; set; } = true;
        public bool AllowFloat { get; set; } = true;
        public bool Editable { get; set; } = true;
    }

    public class NDockingPanelSizeInfo
    {
        private readonly NDockingPanel panel;
        private Size prefferedSize;

        internal NDockingPanelSizeInfo(NDockingPanel panel)
        {
            this.panel = panel;
        }

        public Size PrefferedSize
        {
            get { return prefferedSize; }
            set { prefferedSize = value; (panel.Parent as NDockingPanelHost)?.FitPanels(); }
        }
    }

    // A tool window: its child controls, captioned Text in its host's tab strip.
    public class NDockingPanel : Panel
    {
        public NDockingPanel()
        {
            SizeInfo = new NDockingPanelSizeInfo(this);
        }

        public string Key { get; set; }
        public NDockingPanelPermissions Permissions { get; } = new NDockingPanelPermissions();
        public NDockingPanelSizeInfo SizeInfo { get; }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Parent?.Invalidate();
        }
    }

    public delegate void DocumentEventHandler(object sender, DocumentEventArgs e);

    public delegate void DocumentCancelEventHandler(object sender, DocumentCancelEventArgs e);

    public class DocumentEventArgs : EventArgs
    {
        internal DocumentEventArgs(NUIDocument document)
        {
            Document = document;
        }

        public NUIDocument Document { get; }
    }

    public class DocumentCancelEventArgs : CancelEventArgs
    {
        internal DocumentCancelEventArgs(NUIDocument document)
        {
            Document = document;
        }

        public NUIDocument Document { get; }
    }

    // The documents, shown as tabs in DocumentViewHost. Adding one raises DocumentInserted and activates it;
    // activating one (by code or by clicking its tab) raises ActiveDocumentChanged then DocumentActivated;
    // closing one from its tab raises DocumentClosing, and a cancelled close keeps the tab.
    public class NDocumentManager
    {
        private readonly List<NUIDocument> documents = new List<NUIDocument>();
        private NUIDocument active;

        internal NDocumentManager()
        {
            DocumentViewHost = new NDocumentViewHost { Dock = DockStyle.Fill };
            DocumentViewHost.CloseRequested = i => Close(DocumentAt(i));
            DocumentViewHost.SelectedIndexChanged += (sender, e) => Activated(DocumentAt(DocumentViewHost.SelectedIndex));
        }

        public NUIDocument[] Documents
        {
            get { return documents.ToArray(); }
        }

        public NUIDocument ActiveDocument
        {
            get { return active; }
            set
            {
                int i = value == null ? -1 : DocumentViewHost.Pages.IndexOf(value.Page);
                if (i >= 0)
                {
                    DocumentViewHost.SelectedIndex = i;
                }
            }
        }

        public NDocumentViewHost DocumentViewHost { get; }

        public event DocumentEventHandler ActiveDocumentChanged;
        public event DocumentEventHandler DocumentActivated;
        public event DocumentCancelEventHandler DocumentClosing;
        public event DocumentEventHandler DocumentInserted;

        private NUIDocument DocumentAt(int i)
        {
            return i < 0 || i >= DocumentViewHost.Pages.Count ? null : documents.FirstOrDefault(d => d.Page == DocumentViewHost.Pages[i]);
        }

        private void Activated(NUIDocument document)
        {
            if (document == active)
            {
                return;
            }
            active = document;
            if (document != null)
            {
                ActiveDocumentChanged?.Invoke(this, new DocumentEventArgs(document));
                DocumentActivated?.Invoke(this, new DocumentEventArgs(document));
            }
        }

        public void AddDocument(NUIDocument document)
        {
            if (documents.Contains(document))
            {
                ActiveDocument = document;
                return;
            }
            documents.Add(document);
            DocumentInserted?.Invoke(this, new DocumentEventArgs(document));
            DocumentViewHost.Controls.Add(document.Page);
            ActiveDocument = document;
        }

        public void RemoveDocument(NUIDocument document)
        {
            if (documents.Remove(document))
            {
                DocumentViewHost.Controls.Remove(document.Page);
            }
        }

        public NUIDocument GetDocumentByText(string text)
        {
            return documents.FirstOrDefault(d => d.Text == text);
        }

        private void Close(NUIDocument document)
        {
            if (document == null)
            {
                return;
            }
            var e = new DocumentCancelEventArgs(document);
            DocumentClosing?.Invoke(this, e);
            if (!e.Cancel)
            {
                RemoveDocument(document);
                document.Page.Dispose();
            }
        }
    }

    // Puts the docking tree (RootContainer.RootZone) on Form, filling what menus, toolbars and status bar leave.
    public class NDockManager : Component, ISupportInitialize, IPaletteOwner
    {
        private readonly PaletteHolder palette;
        private Form form;

        public NDockManager(IContainer container)
        {
            container?.Add(this);
            palette = new PaletteHolder(this);
        }

        public Form Form
        {
            get { return form; }
            set
            {
                form?.Controls.Remove(RootContainer.RootZone);
                form = value;
                if (form != null)
                {
                    form.Controls.Add(RootContainer.RootZone);
                    RootContainer.RootZone.BringToFront();
                }
            }
        }

        public NDocumentManager DocumentManager { get; } = new NDocumentManager();
        public NDocumentStyle DocumentStyle { get; } = new NDocumentStyle();
        public NDockingRootContainer RootContainer { get; } = new NDockingRootContainer();
        public BorderStyle3D GroupBorderStyle { get; set; }

        public NPalette Palette
        {
            get { return palette.Palette; }
        }

        public int RootContainerZIndex { get; set; }
        public int UndockToleranceSize { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            // Fill last: the root zone must be first in the form's z-order.
            RootContainer.RootZone.BringToFront();
        }

        void IPaletteOwner.ApplyPalette(NPalette p)
        {
            if (!p.IsSet)
            {
                return;
            }
            var tabs = new List<NTabControl> { DocumentManager.DocumentViewHost };
            Collect(RootContainer.RootZone, tabs);
            foreach (NTabControl tab in tabs.Distinct())
            {
                tab.Palette.Copy(p);
            }
        }

        private static void Collect(Control c, List<NTabControl> tabs)
        {
            NDockZone zone = c as NDockZone;
            if (zone != null)
            {
                foreach (Control child in zone.Children)
                {
                    Collect(child, tabs);
                }
            }
            else if (c is NTabControl)
            {
                tabs.Add((NTabControl)c);
            }
        }
    }

    // Saves the layout of a dock manager to an XML file and applies such a file back: zone orientations and
    // the sizes of the children, the selected panel of each host, with PersistDocuments the document tabs
    // (the active one is re-activated), with PersistStyles the palette scheme and document style.
    public class NDockingFrameworkState
    {
        private readonly NDockManager manager;

        public NDockingFrameworkState(NDockManager manager)
        {
            this.manager = manager;
        }

        public bool PersistDocuments { get; set; }
        public bool PersistStyles { get; set; }
        public PersistencyFormat Format { get; set; }

        public void Save(string file)
        {
            var doc = new XmlDocument();
            XmlElement root = doc.CreateElement("DockingFramework");
            doc.AppendChild(root);
            root.AppendChild(SaveNode(doc, manager.RootContainer.RootZone));
            if (PersistDocuments)
            {
                XmlElement documents = doc.CreateElement("Documents");
                foreach (NUIDocument document in manager.DocumentManager.Documents)
                {
                    XmlElement e = doc.CreateElement("Document");
                    e.SetAttribute("text", document.Text ?? string.Empty);
                    e.SetAttribute("client", document.Client?.Name ?? string.Empty);
                    e.SetAttribute("active", (document == manager.DocumentManager.ActiveDocument).ToString());
                    documents.AppendChild(e);
                }
                root.AppendChild(documents);
            }
            if (PersistStyles)
            {
                XmlElement style = doc.CreateElement("Style");
                style.SetAttribute("scheme", manager.Palette.Scheme.ToString());
                style.SetAttribute("paletteSet", manager.Palette.IsSet.ToString());
                style.SetAttribute("tabAlign", manager.DocumentStyle.TabAlign.ToString());
                style.SetAttribute("stripButtons", manager.DocumentStyle.StripButtons.ToString());
                root.AppendChild(style);
            }
            doc.Save(file);
        }

        private static XmlElement SaveNode(XmlDocument doc, Control c)
        {
            XmlElement e = doc.CreateElement(c is NDockZone ? "Zone" : c is NDocumentViewHost ? "DocumentView" : c is NDockingPanelHost ? "PanelHost" : "Control");
            e.SetAttribute("name", c.Name ?? string.Empty);
            e.SetAttribute("width", c.Width.ToString(CultureInfo.InvariantCulture));
            e.SetAttribute("height", c.Height.ToString(CultureInfo.InvariantCulture));
            NDockZone zone = c as NDockZone;
            if (zone != null)
            {
                e.SetAttribute("orientation", zone.Orientation.ToString());
                e.SetAttribute("index", zone.Index.ToString(CultureInfo.InvariantCulture));
                foreach (Control child in zone.Children)
                {
                    e.AppendChild(SaveNode(doc, child));
                }
            }
            NDockingPanelHost host = c as NDockingPanelHost;
            if (host != null)
            {
                e.SetAttribute("orientation", host.Orientation.ToString());
                e.SetAttribute("index", host.Index.ToString(CultureInfo.InvariantCulture));
                e.SetAttribute("selected", host.SelectedIndex.ToString(CultureInfo.InvariantCulture));
                foreach (NDockingPanel panel in host.Pages.OfType<NDockingPanel>())
                {
                    XmlElement p = doc.CreateElement("Panel");
                    p.SetAttribute("key", panel.Key ?? string.Empty);
                    p.SetAttribute("text", panel.Text ?? string.Empty);
                    e.AppendChild(p);
                }
            }
            return e;
        }

        public void Load(string file)
        {
            var doc = new XmlDocument();
            doc.Load(file);
            XmlElement root = doc.DocumentElement;
            if (root == null || root.Name != "DockingFramework")
            {
                throw new XmlException("Not a docking layout: " + file);
            }
            XmlElement zone = root["Zone"];
            if (zone != null)
            {
                LoadNode(zone, manager.RootContainer.RootZone);
            }
            XmlElement style = root["Style"];
            if (PersistStyles && style != null)
            {
                if (bool.Parse(style.GetAttribute("paletteSet")))
                {
                    manager.Palette.Scheme = (ColorScheme)Enum.Parse(typeof(ColorScheme), style.GetAttribute("scheme"));
                }
                manager.DocumentStyle.TabAlign = (TabAlign)Enum.Parse(typeof(TabAlign), style.GetAttribute("tabAlign"));
                manager.DocumentStyle.StripButtons = (DocumentStripButtons)Enum.Parse(typeof(DocumentStripButtons), style.GetAttribute("stripButtons"));
            }
            XmlElement documents = root["Documents"];
            if (PersistDocuments && documents != null)
            {
                foreach (XmlElement e in documents.GetElementsByTagName("Document"))
                {
                    if (bool.Parse(e.GetAttribute("active")))
                    {
                        NUIDocument active = manager.DocumentManager.Documents.FirstOrDefault(d => d.Text == e.GetAttribute("text") && (d.Client?.Name ?? string.Empty) == e.GetAttribute("client"));
                        if (active != null)
                        {
                            manager.DocumentManager.ActiveDocument = active;
                        }
                    }
                }
            }
        }

        // Applies a saved node to the live control in the same place of the tree, when they match.
        private static void LoadNode(XmlElement e, Control c)
        {
            int width = int.Parse(e.GetAttribute("width"), CultureInfo.InvariantCulture);
            int height = int.Parse(e.GetAttribute("height"), CultureInfo.InvariantCulture);
            if (c.Dock == DockStyle.Left || c.Dock == DockStyle.Right)
            {
                c.Width = width;
            }
            else if (c.Dock == DockStyle.Top || c.Dock == DockStyle.Bottom)
            {
                c.Height = height;
            }
            NDockZone zone = c as NDockZone;
            if (zone != null && e.Name == "Zone")
            {
                zone.Orientation = (Orientation)Enum.Parse(typeof(Orientation), e.GetAttribute("orientation"));
                IList<Control> children = zone.Children;
                XmlElement[] saved = e.ChildNodes.OfType<XmlElement>().ToArray();
                for (int i = 0; i < Math.Min(children.Count, saved.Length); i++)
                {
                    LoadNode(saved[i], children[i]);
                }
            }
            NDockingPanelHost host = c as NDockingPanelHost;
            if (host != null && e.Name == "PanelHost")
            {
                host.SelectedIndex = int.Parse(e.GetAttribute("selected"), CultureInfo.InvariantCulture);
            }
        }
    }
}
