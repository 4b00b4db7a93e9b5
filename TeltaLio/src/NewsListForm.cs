/*
 * Shows news items gathered from syndication feeds in a virtual list, with a details pane, a find
 * box, a view filter and per-item read, flag and delete states. Loading runs on worker threads:
 * the cached list is read from disk, each configured feed is downloaded and merged into allNews by
 * Id, old items are pruned and the list is sorted newest first. UI updates from those threads are
 * marshalled back through Instance.Invoke. ApplyView copies a filtered subset of allNews into
 * shownNews, which the list view reads by index for each row. Locks on newsListView guard allNews
 * between worker threads and UI handlers, and SaveLayout writes the splitter ratio and the cache
 * back.
 */
using System;
using System.Windows.Forms;
using System.ServiceModel.Syndication;
using System.Xml.Serialization;
using System.Net;
using System.IO;
using System.Collections.Generic;
using System.Linq;

public sealed class NewsListForm : System.Windows.Forms.UserControl
{
	/// <summary>
	/// Master collection of every known news event, replaced wholesale by LoadCache and by the sort
	/// in RetrieveAllFeeds; access from worker threads is guarded by locking newsListView.
	/// </summary>
	private List<M4.NewsEvent> allNews = new List<M4.NewsEvent>();
	/// <summary>
	/// Filtered subset produced by ApplyView; list view row indices index directly into it, so it
	/// must stay in step with VirtualListSize.
	/// </summary>
	private List<M4.NewsEvent> shownNews = new List<M4.NewsEvent>();
	private ViewMode currentView = ViewMode.Active;
	private Timer markReadTimer = new Timer();
	/// <summary>
	/// Id of the item selected when markReadTimer started; that item is marked read only if it is
	/// still selected when the timer fires.
	/// </summary>
	private string pendingReadId = string.Empty;

	private System.Resources.ResourceManager stringResources = new System.Resources.ResourceManager(StringTable.DecodeString(-1737367504), typeof(NewsListForm).Assembly);

	private ContextMenuStrip itemMenu;
	private ToolStripMenuItem copyMenuItem;
	private ToolStripSeparator itemMenuSeparator1;
	private ToolStripMenuItem flagMenuItem;
	private ToolStripMenuItem markUnreadMenuItem;
	private ToolStripMenuItem indicateMenuItem;
	private ToolStripSeparator itemMenuSeparator2;
	private ToolStripMenuItem deleteMenuItem;
	private ToolStripSeparator itemMenuSeparator3;
	private ToolStripMenuItem openMenuItem;
	private SplitContainer splitContainer;
	private M4.VirtualListViewEx newsListView;
	private ColumnHeader iconColumn;
	private ColumnHeader headlineColumn;
	private ColumnHeader dateColumn;
	private ImageList smallImageList;
	private ToolStrip toolStrip;
	private ToolStripButton settingsButton;
	private ToolStripSeparator toolStripSeparator1;
	private ToolStripLabel findLabel;
	private ToolStripTextBox findTextBox;
	private ToolStripButton findButton;
	private ToolStripSeparator toolStripSeparator2;
	private ToolStripDropDownButton viewDropDown;
	private ToolStripMenuItem matchesViewMenuItem;
	private ToolStripMenuItem allViewMenuItem;
	private ToolStripMenuItem unreadViewMenuItem;
	private ToolStripMenuItem readViewMenuItem;
	private ToolStripMenuItem flaggedViewMenuItem;
	private ToolStripMenuItem deletedViewMenuItem;
	private ToolStripSeparator toolStripSeparator3;
	private ToolStripButton refreshButton;
	private Label detailsLabel;
	private ContextMenuStrip deletedItemMenu;
	private ToolStripMenuItem restoreMenuItem;

	public System.Windows.Forms.Timer refreshTimer = new System.Windows.Forms.Timer();

	/// <summary>
	/// Rebuilt by LoadFeedSettings from the ActiveFeeds setting before each retrieval.
	/// </summary>
	private List<string> feedUrls = new List<string>();
	private int historyDays = 7;
	public NewsListForm()
	{
		InitializeComponent();
	}

	/// <summary>
	/// Worker threads use this to marshal UI calls with Invoke, and several paths skip those calls
	/// while it is null.
	/// </summary>
	public static NewsListForm Instance = null;

	private void NewsListForm_Load(object e, EventArgs x)
	{
		// Must be assigned before the thread below starts, since LoadNewsInBackground calls
		// Instance.Invoke straight away.
		Instance = this;

		ApplyLocalizedTexts();

		// Retrieve news in a new thread
		SetWaitCursor(true);
		// The worker disables controls, loads the cache and feeds, and finally clears the wait
		// cursor set just above.
		System.Threading.Thread thread = new System.Threading.Thread(LoadNewsInBackground);
		thread.Start();

		// Set splitter distance
		if (M4.Properties.Settings.Default.Splitter != 0)
			splitContainer.SplitterDistance = (int)(this.Height * M4.Properties.Settings.Default.Splitter);
		else
			splitContainer.SplitterDistance = this.Height - 75;

		// Set timer for marking news as read
		markReadTimer.Interval = 1000;
		// The read timer fires once per start in effect: MarkReadTimer_Tick stops it after every
		// tick, and ShowSelectedDetails starts it again.
		markReadTimer.Tick += MarkReadTimer_Tick;


		// Set the timer for refresh
		refreshTimer.Interval = M4.Properties.Settings.Default.Refresh * 60000;
		// The Refresh setting is in minutes; for example, 15 gives an interval of 900000 ms.
		refreshTimer.Tick += RefreshTimer_Tick;
		refreshTimer.Start();

		// Overwrites the localized title that ApplyLocalizedTexts has just set.
		this.Text = StringTable.DecodeString(-1737367483);
	}

	/// <summary>
	/// Replaces the designer texts with strings from stringResources. It is called once from
	/// NewsListForm_Load, and findLabel and findButton share one resource key.
	/// </summary>
	private void ApplyLocalizedTexts()
	{
		// Reads all the texts from the resource files

		// Buttons and label
		settingsButton.Text = stringResources.GetString(StringTable.DecodeString(-1737403565));
		findLabel.Text = stringResources.GetString(StringTable.DecodeString(-1737367447));
		findButton.Text = stringResources.GetString(StringTable.DecodeString(-1737367447));
		viewDropDown.Text = stringResources.GetString(StringTable.DecodeString(-1737367428));
		refreshButton.Text = stringResources.GetString(StringTable.DecodeString(-1737395712));
		restoreMenuItem.Text = stringResources.GetString(StringTable.DecodeString(-1737367153));
		// Menus
		matchesViewMenuItem.Text = stringResources.GetString(StringTable.DecodeString(-1737367168));
		allViewMenuItem.Text = stringResources.GetString(StringTable.DecodeString(-1737367124));
		unreadViewMenuItem.Text = stringResources.GetString(StringTable.DecodeString(-1737367107));
		readViewMenuItem.Text = stringResources.GetString(StringTable.DecodeString(-1737367120));
		flaggedViewMenuItem.Text = stringResources.GetString(StringTable.DecodeString(-1737367099));
		deletedViewMenuItem.Text = stringResources.GetString(StringTable.DecodeString(-1737367082));
		indicateMenuItem.Text = stringResources.GetString(StringTable.DecodeString(-1737367064));
		markUnreadMenuItem.Text = stringResources.GetString(StringTable.DecodeString(-1737367047));
		deleteMenuItem.Text = stringResources.GetString(StringTable.DecodeString(-1737367288));
		openMenuItem.Text = stringResources.GetString(StringTable.DecodeString(-1737367274));
		copyMenuItem.Text = stringResources.GetString(StringTable.DecodeString(-1737367262));
		flagMenuItem.Text = stringResources.GetString(StringTable.DecodeString(-1737367246));
		// Columns
		headlineColumn.Text = stringResources.GetString(StringTable.DecodeString(-1737367203));
		dateColumn.Text = stringResources.GetString(StringTable.DecodeString(-1737397213));

		// Form
		this.Text = stringResources.GetString(StringTable.DecodeString(-1737367215));
	}

	/// <summary>Retrieves the news events and then retrieves them again in a new thread.</summary>
	private void RefreshTimer_Tick(object e, EventArgs x)
	{
		// This first retrieval runs on the UI thread, so its Invoke calls through Instance run
		// directly. The worker started next repeats the retrieval, skipping Ids already merged,
		// and ends by re-enabling controls and clearing the wait cursor.
		RetrieveAllFeeds();
		SetWaitCursor(true);
		System.Threading.Thread thread = new System.Threading.Thread(RefreshNews);
		thread.Start();
	}

	/// <summary>
	/// Marks the selected news as read if it is still selected.
	/// </summary>
	private void MarkReadTimer_Tick(object e, EventArgs x)
	{
		// Nothing is marked if the selection was cleared, and the Id comparison skips the case
		// where another item became selected during the one-second wait.
		if ((newsListView.SelectedIndices != null) && (newsListView.SelectedIndices.Count > 0))
		{
			if ((shownNews[newsListView.SelectedIndices[0]].Id == pendingReadId))
			{
				shownNews[newsListView.SelectedIndices[0]].Read = true;
				newsListView.Invalidate();
			}
		}
		markReadTimer.Stop();
	}

	/// <summary>
	/// Initial load, run on a worker thread. Each UI step is marshalled with Instance.Invoke, which
	/// blocks until the UI thread has run it, so the steps keep their order.
	/// </summary>
	private void LoadNewsInBackground()
	{
		Instance.Invoke(new MethodInvoker(DisableControls));
		Instance.Invoke(new MethodInvoker(ShowLoadingText));

		// The cache is loaded before feeds are fetched, so cached events win the Id duplicate
		// check and keep their read, flag and deleted states. SaveLayout writes to the same path.
		LoadCache(StringTable.DecodeString(-1737367199));

		lock (newsListView)
		{
			var columnSettings = newsListView.ColumnSettings;

			// Column 1 (headline) fills the remaining width, and column 2 (date) sizes to its
			// content but not below 110 pixels. Both take effect when ApplyColumnLayout runs on
			// the UI thread.
			columnSettings.Add(1, new M4.VirtualListViewEx.ColumnManagementInfo
			{
				Fill = true
			});

			columnSettings.Add(2, new M4.VirtualListViewEx.ColumnManagementInfo
			{
				AutoResize = ColumnHeaderAutoResizeStyle.ColumnContent
				, MinWidth = 110
			});
		}

		RetrieveAllFeeds();

		// Stops before touching controls if the form was disposed during the download.
		if (this.IsDisposed)
			return;

		Instance.Invoke(new MethodInvoker(ApplyColumnLayout));
		Instance.Invoke(new MethodInvoker(EnableControls));
		Instance.Invoke(new MethodInvoker(ClearDetails));
		Instance.Invoke(new MethodInvoker(ResetCursor));
	}

	/// <summary>
	/// Removes one string from the ActiveFeeds setting, then splits it on two separators and drops
	/// empty pieces, so consecutive or trailing separators yield no empty URL. Also reloads
	/// historyDays.
	/// </summary>
	public void LoadFeedSettings()
	{
		feedUrls.Clear();
		historyDays = M4.Properties.Settings.Default.History;

		string actFeeds = M4.Properties.Settings.Default.ActiveFeeds;
		actFeeds = actFeeds.Replace(StringTable.DecodeString(-1737394451), string.Empty);
		this.feedUrls = actFeeds.Split(new[] { StringTable.DecodeString(-1737414972), StringTable.DecodeString(-1737397666) }
		, StringSplitOptions.RemoveEmptyEntries).ToList();
	}

	/// <summary>
	/// Records the mode so ReapplyView can rebuild the same view after a refresh. Context menus are
	/// cleared because the selection may no longer point to the same items, and
	/// NewsListView_ItemSelectionChanged sets them again.
	/// </summary>
	private void ApplyView(ViewMode mode)
	{
		this.currentView = mode;

		detailsLabel.ContextMenuStrip = null;
		newsListView.ContextMenuStrip = null;

		var newsEventsFiltered = new List<M4.NewsEvent>();

		lock (newsListView) {
		// Only Matches ignores Active, so it can show deleted items. Deleted shows only inactive
		// events, and every other mode shows only active ones.
		if (mode == ViewMode.Active)
			newsEventsFiltered = allNews.Where(x => x.Active).ToList();

		else if (mode == ViewMode.Deleted)
			newsEventsFiltered = allNews.Where(x => !x.Active).ToList();

		else if (mode == ViewMode.Read)
			newsEventsFiltered = allNews.Where(x => x.Read && x.Active).ToList();

		else if (mode == ViewMode.Unread)
			newsEventsFiltered = allNews.Where(x => !x.Read && x.Active).ToList();

		else if (mode == ViewMode.Flagged)
			newsEventsFiltered = allNews.Where(x => x.Flagged && x.Active).ToList();

		else if (mode == ViewMode.Matches)
			newsEventsFiltered = allNews.Where(x => x.Match).ToList();
		}


		try
		{
			// When shownNews is empty the new list is swapped in first, so a RetrieveVirtualItem
			// raised while VirtualListSize changes can read the new rows.
			if (shownNews.Count == 0)
				shownNews = newsEventsFiltered;

			this.newsListView.VirtualListSize = newsEventsFiltered.Count;
			shownNews = newsEventsFiltered;
		}
		catch
		{
			// At start-up this will alow the list to refresh correctly.
		}

		newsListView.Invalidate();
	}

	/// <summary>
	/// A failure of the request or the parse is caught: a line naming the URL is appended to the
	/// ErrorLog setting, the setting is saved, and the events collected so far are returned, often
	/// none.
	/// </summary>
	private List<M4.NewsEvent> FetchFeed(string url)
	{
		// Downloads a syndication feed and converts its items into news events

		var newsEvents = new List<M4.NewsEvent>();

		try
		{
			var req = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(url);
			// The request gives up after 2000 ms.
			req.Timeout = 2000;
			req.UserAgent = StringTable.DecodeString(-1737367182);

			using (var resp = (System.Net.HttpWebResponse)req.GetResponse()) {
			using (var stream = resp.GetResponseStream()) {
			// The three using blocks dispose the reader, the stream and the response in reverse
			// order of creation.
			using (var reader = new LenientXmlReader(stream)) {
				var syndicationFeed = System.ServiceModel.Syndication.SyndicationFeed.Load(reader);

				foreach (var syndicationItem in syndicationFeed.Items) {
					// A failure on one item, such as a missing title or summary, skips only that
					// item.
					try {
						var newsEvent = new M4.NewsEvent();
						newsEvent.Title = StripMarkup(syndicationItem.Title.Text);
						newsEvent.Summary = StripMarkup(syndicationItem.Summary.Text);
						newsEvent.Link = syndicationItem.Links.Count>0 ? syndicationItem.Links[0].Uri.ToString() : string.Empty;
						// LastUpdatedTime is its default when the feed gives none, which converts
						// to DateTime.MinValue, so PublishDate is used instead.
						newsEvent.Date = syndicationItem.LastUpdatedTime.DateTime;

						if (newsEvent.Date == DateTime.MinValue)
							newsEvent.Date = syndicationItem.PublishDate.DateTime;

						// RetrieveAllFeeds uses this Id to skip events already stored.
						newsEvent.Id = newsEvent.MakeId();

						// Only items with a proper title, summary and a date within the last year are kept

						if (newsEvent.Title.Length > 5
							&& newsEvent.Summary.Length > 10
							&& newsEvent.Date > DateTime.Now.AddYears(-1))
							newsEvents.Add(newsEvent);
					}
					catch
					{
					}
				}
			} } }
		}
		catch
		{
			M4.Properties.Settings.Default.ErrorLog += stringResources.GetString(StringTable.DecodeString(-1737363768)) + StringTable.DecodeString(-1737394451) + url + StringTable.DecodeString(-1737397666);
			M4.Properties.Settings.Default.Save();
		}

		return newsEvents;
	}


	/// <summary>
	/// Merges all feeds into allNews. It is called from worker threads and, through
	/// RefreshTimer_Tick, from the UI thread. The lock on newsListView is held through every
	/// download, so handlers taking the same lock, such as ApplyView and FindStored, wait until it
	/// ends.
	/// </summary>
	private void RetrieveAllFeeds()
	{
		if (this.Disposing)
			return;

		if (Instance != null)
			Instance.Invoke(new MethodInvoker(ShowRetrievingText));

		lock (newsListView) {
		// Settings are re-read on every retrieval, so changes to ActiveFeeds or History apply at
		// the next refresh.
		LoadFeedSettings();

		foreach (var currentFeed in feedUrls) {
			var newsEvents = new List<M4.NewsEvent>();
			try
			{
				newsEvents = FetchFeed(currentFeed);
			}
			catch
			{
				continue;
			}

			if (newsEvents.Count == 0)
				continue;

			foreach (var newsEvent in newsEvents)
			{
				// An event whose Id is already stored is skipped, so the stored copy keeps its
				// Read, Flagged and Active values.
				if (allNews.Find(x => x.Id == newsEvent.Id) != null)
					continue;

				allNews.Add(newsEvent);
			}

			if (this.IsDisposed)
				return;
		}

		// For example, with historyDays 7 the cutoff is seven days before now, and older events,
		// cached ones included, are removed.
		RemoveOlderThan(DateTime.Now.AddDays(-1 * this.historyDays));

		// Newest first; shownNews keeps this order because ApplyView filters without reordering.
		allNews = allNews.OrderByDescending(x => x.Date).ToList();
		}

		if (this.IsDisposed)
			return;

		if (Instance != null)
			Instance.Invoke(new MethodInvoker(ReapplyView));

		if (Instance != null)
			Instance.Invoke(new MethodInvoker(ClearDetailsText));
	}

	/// <summary>
	/// Serializes allNews as XML to the path; any error, such as an unwritable path, is swallowed.
	/// </summary>
	private void SaveCache(string path)
	{
		try {
			var writer = new XmlSerializer(typeof(List<M4.NewsEvent>));
			TextWriter file = new StreamWriter(path);

			lock (newsListView)
				writer.Serialize(file, this.allNews);
			file.Close();
		} catch {
		}
	}

	/// <summary>
	/// Replaces allNews with the deserialized list. If the file is missing or unreadable, the
	/// exception is swallowed and allNews stays as it was.
	/// </summary>
	private void LoadCache(string path)
	{
		lock (newsListView) {
			try
			{
				var reader = new XmlSerializer(typeof(List<M4.NewsEvent>));
				var file = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
				this.allNews = (List<M4.NewsEvent>)reader.Deserialize(file);
				file.Close();
			}
			catch
			{
			}
		}
	}

	private void NewsListView_Click(object e, EventArgs x)
	{
		ShowSelectedDetails();
	}

	/// <summary>
	/// Shared by click and key-up, so arrow-key moves also update the details. Shows the first
	/// selected item's summary and restarts the one-second read timer for it. Stopping and starting
	/// refreshTimer restarts its full interval, which delays the next automatic refresh after each
	/// selection.
	/// </summary>
	private void ShowSelectedDetails()
	{
		markReadTimer.Stop();
		if (newsListView.SelectedIndices.Count > 0)
		{
			this.detailsLabel.Text = shownNews[newsListView.SelectedIndices[0]].Summary;
			this.pendingReadId = shownNews[newsListView.SelectedIndices[0]].Id;
			markReadTimer.Start();

			refreshTimer.Stop();
			refreshTimer.Start();
		}
	}

	private void NewsListView_KeyUp(object e, KeyEventArgs x)
	{
		ShowSelectedDetails();
	}

	private void NewsListView_KeyDown(object e, KeyEventArgs x)
	{
		// Delete only clears Active and is ignored in the Deleted view, where items can only be
		// restored. Return opens every selected link, and Ctrl+A selects every row.
		if (x.KeyCode==Keys.Delete && currentView!=ViewMode.Deleted)
		{
			DeleteSelected();
			x.Handled = true;
		}
		else if (x.KeyCode==Keys.Return)
		{
			for (int Count = 0; Count < newsListView.SelectedIndices.Count; Count++) {
				OpenLink(shownNews[newsListView.SelectedIndices[Count]].Link);
			}
			x.Handled = true;
		}
		else if (x.KeyCode==Keys.A && x.Control)
		{
			for (int Count = 0; Count < newsListView.Items.Count; Count++) {
				newsListView.Items[Count].Selected = true;
			}
		}
	}

	/// <summary>
	/// The list and the details label get a context menu only while something is selected: the
	/// restore menu in the Deleted view and the item menu elsewhere.
	/// </summary>
	private void NewsListView_ItemSelectionChanged(object e, ListViewItemSelectionChangedEventArgs x)
	{
		newsListView.ContextMenuStrip = null;
		detailsLabel.ContextMenuStrip = null;

		if (newsListView.SelectedIndices.Count > 0)
		{
			if (this.currentView == ViewMode.Deleted)
			{
				newsListView.ContextMenuStrip = deletedItemMenu;
				detailsLabel.ContextMenuStrip = deletedItemMenu;
			}
			else
			{
				newsListView.ContextMenuStrip = itemMenu;
				detailsLabel.ContextMenuStrip = itemMenu;
			}
		}
	}

	/// <summary>
	/// Called by the virtual list view for each row it needs. An index past the end of shownNews,
	/// possible while VirtualListSize lags behind a new filter, shrinks the list size and returns a
	/// blank row.
	/// </summary>
	private void NewsListView_RetrieveVirtualItem(object e, RetrieveVirtualItemEventArgs x)
	{
		if (shownNews.Count <= x.ItemIndex)
		{
			newsListView.VirtualListSize = shownNews.Count;
			x.Item = new ListViewItem(string.Empty);
			return;
		}

		var news = shownNews[x.ItemIndex];
		x.Item = new ListViewItem(string.Empty);

		// If News is not read then set it to bold so the user knows to go and read it.
		if (news.Read)
			x.Item.Font = new System.Drawing.Font(StringTable.DecodeString(-1737401228), 9.75f, System.Drawing.FontStyle.Regular);
		else
			x.Item.Font = new System.Drawing.Font(StringTable.DecodeString(-1737401228), 9.75f, System.Drawing.FontStyle.Bold);

		// Icon precedence is deleted (3), then flagged (2), then read (0), then unread (1), so a
		// read, flagged item shows the flag icon.
		if (news.Active == false)
			x.Item.ImageIndex = 3;
		else if (news.Flagged)
			x.Item.ImageIndex = 2;
		else if (news.Read)
			x.Item.ImageIndex = 0;
		else
			x.Item.ImageIndex = 1;

		// The item text stays empty for the icon column, and these sub-items fill the headline and
		// date columns.
		x.Item.SubItems.Add(news.Title);
		x.Item.SubItems.Add(news.Date.Value.ToString(StringTable.DecodeString(-1737363755)));

		// Rows hit by the last find get a tinted background.
		if (news.Match)
			x.Item.BackColor = System.Drawing.Color.MistyRose;
	}

	private void NewsListView_DoubleClick(object e, EventArgs x)
	{
		if (this.newsListView.SelectedIndices.Count > 0)
			OpenLink(this.shownNews[newsListView.SelectedIndices[0]].Link);
	}

	/// <summary>
	/// Only absolute http or https links are passed to Help.ShowHelp; anything else, including an
	/// empty link, is ignored.
	/// </summary>
	private void OpenLink(string link)
	{
		Uri uri;
		if (Uri.TryCreate(link, UriKind.Absolute, out uri)
			&& (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
			Help.ShowHelp(this, uri.AbsoluteUri);
	}

	/// <summary>
	/// Worker-thread body for timer and button refreshes. Once feeds are merged, it marshals
	/// re-enabling the controls and clearing the wait cursor.
	/// </summary>
	private void RefreshNews()
	{
		System.Windows.Forms.Application.DoEvents();

		RetrieveAllFeeds();

		if (this.IsDisposed)
			return;

		if (Instance != null)
		{
			Instance.Invoke(new MethodInvoker(EnableControlsAfterRefresh));
			Instance.Invoke(new MethodInvoker(ResetCursorAfterRefresh));
		}
	}

	/// <summary>
	/// Only direct children are touched. The split container is the only one, and disabling it
	/// disables the list, toolbar and details label inside it.
	/// </summary>
	public void SetChildrenEnabled(bool enabled)
	{
		foreach (Control x in this.Controls)
			x.Enabled = enabled;
	}

	/// <summary>
	/// UseWaitCursor is application-wide, so every open form shows the wait cursor.
	/// </summary>
	public void SetWaitCursor(bool wait)
	{
		Application.UseWaitCursor = wait;
	}

	/// <summary>
	/// Removes several fixed substrings and trims, then drops every character from a '&lt;' through
	/// the next '&gt;'. For example, "a &lt;b&gt;bold&lt;/b&gt; c" becomes "a bold c", and an
	/// unclosed '&lt;' drops the rest of the text. The output is never longer than the input, so an
	/// array sized to text.Length is enough.
	/// </summary>
	public static string StripMarkup(string text)
	{
		text = text.Replace(StringTable.DecodeString(-1737397666), string.Empty).Replace(StringTable.DecodeString(-1737414972), string.Empty);
		text = text.Replace(StringTable.DecodeString(-1737363742), string.Empty);
		text = text.Replace(StringTable.DecodeString(-1737363718), StringTable.DecodeString(-1737394451));
		text = text.Replace(StringTable.DecodeString(-1737363955), StringTable.DecodeString(-1737417074));
		text = text.Replace(StringTable.DecodeString(-1737363967), StringTable.DecodeString(-1737363948));

		text = text.Trim();

		char[] array = new char[text.Length];

		int arrayIdx = 0;
		bool take = false;

		for (int i = 0; i < text.Length; i++) {
			char c = text[i];

			if (c == '<')
				take = true;
			else if (c == '>')
				take = false;
			else if (!take) {
				array[arrayIdx] = c;
				arrayIdx++;
			}
		}
		return new string(array, 0, arrayIdx);
	}

	/// <summary>
	/// Decrementing x after RemoveAt rechecks the index that now holds the next element, so
	/// adjacent old events are all removed. Events with no Date compare false and are kept.
	/// </summary>
	private void RemoveOlderThan(DateTime cutoff)
	{
		for (int x = 0; x < allNews.Count; x++) {
			if (allNews[x].Date < cutoff) {
				allNews.RemoveAt(x);
				x--;
			}
		}
	}

	/// <summary>
	/// Returns the stored object itself for a shown event. shownNews holds the same objects as
	/// allNews, so edits are seen through both. First throws if the object is no longer in allNews.
	/// </summary>
	private M4.NewsEvent FindStored(M4.NewsEvent news)
	{
		M4.NewsEvent y;
		lock (newsListView)
			y = allNews.First(x => x == news);

		return y;
	}

	/// <summary>
	/// Marks every shown news event whose title contains the specified string.
	/// </summary>
	/// <param name="key">The string to find in the news event titles.</param>
	/// <returns>The number of occurrences found.</returns>
	private int MarkMatches(String key)
	{
		// Only shown events are reset and tested, so events outside the current view keep their
		// earlier Match value. The search is case-sensitive, and an empty key matches every title.
		foreach (M4.NewsEvent news in shownNews)
			news.Match = false;

		var filtered = shownNews.Where(x => x.Title.IndexOf(key) >= 0);
		foreach (M4.NewsEvent news in filtered)
			news.Match = true;

		newsListView.Invalidate();
		// Counting re-runs the query; the titles are unchanged, so the count equals the events
		// marked above.
		return filtered.ToList().Count;
	}

	/// <summary>
	/// Clears Active on each selected event, clears the selection, then switches to the Active view
	/// whatever view was showing.
	/// </summary>
	private void DeleteSelected()
	{
		for (int Count = 0; Count < newsListView.SelectedIndices.Count; Count++)
		{
			M4.NewsEvent news = FindStored(shownNews[newsListView.SelectedIndices[Count]]);

			news.Active = false;
		}
		if ((newsListView.SelectedIndices != null) && (newsListView.SelectedIndices.Count > 0))
			this.newsListView.SelectedIndices.Clear();

		ApplyView(ViewMode.Active);
	}

	/// <summary>
	/// Saves the splitter position and the news
	/// </summary>
	public void SaveLayout()
	{
		// Stores the splitter as a fraction of the height so NewsListForm_Load can scale it back.
		// For example, 233 of 302 pixels saves about 0.772, which restores 308 on a 400-pixel
		// control. A stored 0 makes Load fall back to the height minus 75.
		M4.Properties.Settings.Default.Splitter = (double)splitContainer.SplitterDistance / (double)this.Height;
		M4.Properties.Settings.Default.Save();
		// This is the same path LoadNewsInBackground reads the cache from.
		SaveCache(StringTable.DecodeString(-1737367199));
	}

	private void FlagMenuItem_Click(object e, EventArgs x)
	{
		for (int Count = 0; Count < newsListView.SelectedIndices.Count; Count++)
		{
			M4.NewsEvent news = FindStored(shownNews[newsListView.SelectedIndices[Count]]);
			// Each selected event is toggled on its own, so in a mixed selection each event swaps
			// its state rather than all becoming flagged.
			news.Flagged = !news.Flagged;
		}
		newsListView.Invalidate();
	}

	private void MarkUnreadMenuItem_Click(object e, EventArgs x)
	{
		// Stopping the read timer keeps a pending tick from marking the item read again right
		// after.
		markReadTimer.Stop();
		for (int Count = 0; Count < newsListView.SelectedIndices.Count; Count++)
		{
			M4.NewsEvent news = FindStored(shownNews[newsListView.SelectedIndices[Count]]);

			news.Read = false;
		}

		newsListView.Invalidate();
	}

	private void IndicateMenuItem_Click(object e, EventArgs x)
	{
	}

	private void OpenMenuItem_Click(object e, EventArgs x)
	{
		for (int Count = 0; Count < newsListView.SelectedIndices.Count; Count++)
		{
			OpenLink(this.shownNews[newsListView.SelectedIndices[Count]].Link);
		}
	}

	private void FindButton_Click(object e, EventArgs x)
	{
		int matches = MarkMatches(this.findTextBox.Text);
		// Shows the count followed by a localized suffix.
		detailsLabel.Text = matches + StringTable.DecodeString(-1737394451) + stringResources.GetString(StringTable.DecodeString(-1737363926));
	}

	private void SettingsButton_Click(object e, EventArgs x)
	{
		// Modal; feed changes are picked up by the next retrieval, which re-reads the settings.
		SettingsDialog Settings = new SettingsDialog();
		Settings.ShowDialog(this);
	}

	private void RefreshButton_MouseUp(object e, MouseEventArgs x)
	{
		SetWaitCursor(true);
		// Controls stay disabled until RefreshNews marshals EnableControlsAfterRefresh back.
		SetChildrenEnabled(false);
		refreshButton.BackColor = System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.Control);
		refreshButton.Enabled=false;
		refreshButton.Enabled=true;

		// Retrieve news in a new thread
		System.Threading.Thread thread = new System.Threading.Thread(RefreshNews);
		thread.Start();
	}

	/// <summary>
	/// Builds one text block with the date, title and link of each selected event, plus an extra
	/// separator after each entry when more than one is selected. After every five seconds of
	/// building it asks whether to continue, and answering No leaves the clipboard unchanged.
	/// </summary>
	private void CopyMenuItem_Click(object e, EventArgs x)
	{
		DateTime StartTime = DateTime.Now;
		string concatenatedLine = string.Empty;
		for (int Count = 0; Count < newsListView.SelectedIndices.Count; Count++)
		{
			if ((DateTime.Now - StartTime).TotalSeconds >= 5)
			{
				var result = MessageBox.Show(stringResources.GetString(StringTable.DecodeString(-1737363919)), StringTable.DecodeString(-1737363873), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
				Application.DoEvents();
				if (result == DialogResult.No)
					return;

				StartTime = DateTime.Now;
			}

			M4.NewsEvent news = FindStored(shownNews[newsListView.SelectedIndices[Count]]);
			concatenatedLine = concatenatedLine + news.Date + StringTable.DecodeString(-1737407581) + news.Title + StringTable.DecodeString(-1737397666) + news.Link + StringTable.DecodeString(-1737397666);
			if (newsListView.SelectedIndices.Count > 1)
				concatenatedLine += StringTable.DecodeString(-1737363887);
		}
		Clipboard.Clear();
		Clipboard.SetText(concatenatedLine);
	}

	private void DeletedView_Click(object e, EventArgs x)
	{
		ApplyView(ViewMode.Deleted);
	}

	private void AllView_Click(object e, EventArgs x)
	{
		ApplyView(ViewMode.Active);
	}

	private void UnreadView_Click(object e, EventArgs x)
	{
		ApplyView(ViewMode.Unread);
	}

	private void ReadView_Click(object e, EventArgs x)
	{
		ApplyView(ViewMode.Read);
	}

	private void FlaggedView_Click(object e, EventArgs x)
	{
		ApplyView(ViewMode.Flagged);
	}

	private void RestoreMenuItem_Click(object e, EventArgs x)
	{
		for (int Count = 0; Count < newsListView.SelectedIndices.Count; Count++)
		{
			M4.NewsEvent news = FindStored(shownNews[newsListView.SelectedIndices[Count]]);

			news.Active = true;
		}
		// Stays in the Deleted view, so restored events drop out of the list.
		ApplyView(ViewMode.Deleted);
	}

	private void MatchesView_Click(object e, EventArgs x)
	{
		ApplyView(ViewMode.Matches);
	}

	private void DeleteMenuItem_Click(object e, EventArgs x)
	{
		DeleteSelected();
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
			components.Dispose();
		base.Dispose(disposing);
	}

	private System.ComponentModel.IContainer components = null;

	/// <summary>
	/// The top panel of a horizontal split holds the toolbar and the virtual-mode list view, and
	/// the bottom panel holds the details label. Two context menus serve normal and deleted items,
	/// and every event handler is wired here.
	/// </summary>
	private void InitializeComponent()
	{
		components = new System.ComponentModel.Container();
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewsListForm));
		itemMenu = new ContextMenuStrip(components);
		copyMenuItem = new ToolStripMenuItem();
		itemMenuSeparator1 = new ToolStripSeparator();
		flagMenuItem = new ToolStripMenuItem();
		markUnreadMenuItem = new ToolStripMenuItem();
		indicateMenuItem = new ToolStripMenuItem();
		itemMenuSeparator2 = new ToolStripSeparator();
		deleteMenuItem = new ToolStripMenuItem();
		itemMenuSeparator3 = new ToolStripSeparator();
		openMenuItem = new ToolStripMenuItem();
		splitContainer = new SplitContainer();
		newsListView = new M4.VirtualListViewEx();
		iconColumn = new ColumnHeader();
		headlineColumn = new ColumnHeader();
		dateColumn = new ColumnHeader();
		smallImageList = new ImageList(components);
		toolStrip = new ToolStrip();
		settingsButton = new ToolStripButton();
		toolStripSeparator1 = new ToolStripSeparator();
		findLabel = new ToolStripLabel();
		findTextBox = new ToolStripTextBox();
		findButton = new ToolStripButton();
		toolStripSeparator2 = new ToolStripSeparator();
		viewDropDown = new ToolStripDropDownButton();
		matchesViewMenuItem = new ToolStripMenuItem();
		allViewMenuItem = new ToolStripMenuItem();
		unreadViewMenuItem = new ToolStripMenuItem();
		readViewMenuItem = new ToolStripMenuItem();
		flaggedViewMenuItem = new ToolStripMenuItem();
		deletedViewMenuItem = new ToolStripMenuItem();
		toolStripSeparator3 = new ToolStripSeparator();
		refreshButton = new ToolStripButton();
		detailsLabel = new Label();
		deletedItemMenu = new ContextMenuStrip(components);
		restoreMenuItem = new ToolStripMenuItem();
		itemMenu.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(splitContainer)).BeginInit();
		splitContainer.Panel1.SuspendLayout();
		splitContainer.Panel2.SuspendLayout();
		splitContainer.SuspendLayout();
		toolStrip.SuspendLayout();
		deletedItemMenu.SuspendLayout();
		this.SuspendLayout();
		//
		// itemMenu
		//
		itemMenu.Items.AddRange(new ToolStripItem[] {copyMenuItem, itemMenuSeparator1, flagMenuItem, markUnreadMenuItem, indicateMenuItem, itemMenuSeparator2, deleteMenuItem, itemMenuSeparator3, openMenuItem});
		itemMenu.Name = StringTable.DecodeString(-1737363867);
		itemMenu.Size = new System.Drawing.Size(157, 176);
		//
		// copyMenuItem
		//
		copyMenuItem.Image = ImageResources.CopyIcon();
		copyMenuItem.Name = StringTable.DecodeString(-1737363571);
		copyMenuItem.Size = new System.Drawing.Size(156, 22);
		copyMenuItem.Text = StringTable.DecodeString(-1737363558);
		copyMenuItem.Click += CopyMenuItem_Click;
		//
		// itemMenuSeparator1
		//
		itemMenuSeparator1.Name = StringTable.DecodeString(-1737363543);
		itemMenuSeparator1.Size = new System.Drawing.Size(153, 6);
		//
		// flagMenuItem
		//
		flagMenuItem.Image = ImageResources.FlagIcon();
		flagMenuItem.Name = StringTable.DecodeString(-1737363536);
		flagMenuItem.Size = new System.Drawing.Size(156, 22);
		flagMenuItem.Text = StringTable.DecodeString(-1737363496);
		flagMenuItem.Click += FlagMenuItem_Click;
		//
		// markUnreadMenuItem
		//
		markUnreadMenuItem.Image = ImageResources.UnreadIcon();
		markUnreadMenuItem.Name = StringTable.DecodeString(-1737363486);
		markUnreadMenuItem.Size = new System.Drawing.Size(156, 22);
		markUnreadMenuItem.Text = StringTable.DecodeString(-1737363698);
		markUnreadMenuItem.Click += MarkUnreadMenuItem_Click;
		//
		// indicateMenuItem
		//
		indicateMenuItem.Image = ImageResources.ReadIcon();
		indicateMenuItem.Name = StringTable.DecodeString(-1737363687);
		indicateMenuItem.Size = new System.Drawing.Size(156, 22);
		indicateMenuItem.Text = StringTable.DecodeString(-1737363673);
		indicateMenuItem.Click += IndicateMenuItem_Click;
		//
		// itemMenuSeparator2
		//
		itemMenuSeparator2.Name = StringTable.DecodeString(-1737363660);
		itemMenuSeparator2.Size = new System.Drawing.Size(153, 6);
		//
		// deleteMenuItem
		//
		deleteMenuItem.Image = ImageResources.DeleteIcon();
		deleteMenuItem.Name = StringTable.DecodeString(-1737363621);
		deleteMenuItem.Size = new System.Drawing.Size(156, 22);
		deleteMenuItem.Text = StringTable.DecodeString(-1737363610);
		deleteMenuItem.Click += DeleteMenuItem_Click;
		//
		// itemMenuSeparator3
		//
		itemMenuSeparator3.Name = StringTable.DecodeString(-1737363597);
		itemMenuSeparator3.Size = new System.Drawing.Size(153, 6);
		//
		// openMenuItem
		//
		openMenuItem.Image = ImageResources.OpenIcon();
		openMenuItem.Name = StringTable.DecodeString(-1737364326);
		openMenuItem.Size = new System.Drawing.Size(156, 22);
		openMenuItem.Text = StringTable.DecodeString(-1737364317);
		openMenuItem.Click += OpenMenuItem_Click;
		//
		// splitContainer
		//
		splitContainer.Dock = DockStyle.Fill;
		splitContainer.Location = new System.Drawing.Point(0, 0);
		splitContainer.Name = StringTable.DecodeString(-1737364275);
		splitContainer.Orientation = Orientation.Horizontal;
		//
		// splitContainer.Panel1
		//
		splitContainer.Panel1.Controls.Add(newsListView);
		splitContainer.Panel1.Controls.Add(toolStrip);
		splitContainer.Panel1MinSize = 100;
		//
		// splitContainer.Panel2
		//
		splitContainer.Panel2.Controls.Add(detailsLabel);
		splitContainer.Panel2MinSize = 50;
		splitContainer.Size = new System.Drawing.Size(531, 302);
		splitContainer.SplitterDistance = 233;
		splitContainer.TabIndex = 3;
		//
		// newsListView
		//
		newsListView.BorderStyle = BorderStyle.FixedSingle;
		newsListView.Columns.AddRange(new ColumnHeader[] {iconColumn, headlineColumn, dateColumn});
		newsListView.Dock = DockStyle.Fill;
		newsListView.Font = new System.Drawing.Font(StringTable.DecodeString(-1737401228), 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
		newsListView.ForeColor = System.Drawing.Color.MidnightBlue;
		newsListView.FullRowSelect = true;
		newsListView.HeaderStyle = ColumnHeaderStyle.Nonclickable;
		newsListView.Location = new System.Drawing.Point(0, 25);
		newsListView.Name = StringTable.DecodeString(-1737364265);
		newsListView.ShowGroups = false;
		newsListView.Size = new System.Drawing.Size(531, 208);
		newsListView.SmallImageList = smallImageList;
		newsListView.TabIndex = 22;
		newsListView.UseCompatibleStateImageBehavior = false;
		newsListView.View = View.Details;
		newsListView.VirtualMode = true;
		newsListView.ItemSelectionChanged += NewsListView_ItemSelectionChanged;
		newsListView.RetrieveVirtualItem += NewsListView_RetrieveVirtualItem;
		newsListView.Click += NewsListView_Click;
		newsListView.DoubleClick += NewsListView_DoubleClick;
		newsListView.KeyDown += NewsListView_KeyDown;
		newsListView.KeyUp += NewsListView_KeyUp;
		//
		// iconColumn
		//
		iconColumn.Text = string.Empty;
		iconColumn.Width = 20;
		//
		// headlineColumn
		//
		headlineColumn.Text = StringTable.DecodeString(-1737367203);
		headlineColumn.Width = 391;
		//
		// dateColumn
		//
		dateColumn.Text = StringTable.DecodeString(-1737397213);
		dateColumn.Width = 100;
		//
		// smallImageList
		//
		smallImageList.ImageStream = (ImageListStreamer)(resources.GetObject(StringTable.DecodeString(-1737364249)));
		smallImageList.TransparentColor = System.Drawing.Color.Transparent;
		smallImageList.Images.SetKeyName(0, StringTable.DecodeString(-1737364469));
		smallImageList.Images.SetKeyName(1, StringTable.DecodeString(-1737364452));
		smallImageList.Images.SetKeyName(2, StringTable.DecodeString(-1737364436));
		smallImageList.Images.SetKeyName(3, StringTable.DecodeString(-1737364423));
		//
		// toolStrip
		//
		toolStrip.Items.AddRange(new ToolStripItem[] {settingsButton, toolStripSeparator1, findLabel, findTextBox, findButton, toolStripSeparator2, viewDropDown, toolStripSeparator3, refreshButton});
		toolStrip.Location = new System.Drawing.Point(0, 0);
		toolStrip.Name = StringTable.DecodeString(-1737364408);
		toolStrip.Size = new System.Drawing.Size(531, 25);
		toolStrip.TabIndex = 2;
		toolStrip.Text = StringTable.DecodeString(-1737364408);
		//
		// settingsButton
		//
		settingsButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
		settingsButton.Image = ImageResources.SettingsIcon();
		settingsButton.ImageTransparentColor = System.Drawing.Color.Magenta;
		settingsButton.Name = StringTable.DecodeString(-1737364393);
		settingsButton.Size = new System.Drawing.Size(23, 22);
		settingsButton.Text = StringTable.DecodeString(-1737367447);
		settingsButton.Click += SettingsButton_Click;
		//
		// toolStripSeparator1
		//
		toolStripSeparator1.Name = StringTable.DecodeString(-1737364379);
		toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
		//
		// findLabel
		//
		findLabel.Name = StringTable.DecodeString(-1737364085);
		findLabel.Size = new System.Drawing.Size(42, 22);
		findLabel.Text = StringTable.DecodeString(-1737367447);
		//
		// findTextBox
		//
		findTextBox.Name = StringTable.DecodeString(-1737413753);
		findTextBox.Size = new System.Drawing.Size(200, 25);
		//
		// findButton
		//
		findButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
		findButton.Image = ImageResources.FindIcon();
		findButton.ImageTransparentColor = System.Drawing.Color.Magenta;
		findButton.Name = StringTable.DecodeString(-1737364069);
		findButton.Size = new System.Drawing.Size(23, 22);
		findButton.Text = StringTable.DecodeString(-1737367447);
		findButton.Click += FindButton_Click;
		//
		// toolStripSeparator2
		//
		toolStripSeparator2.Name = StringTable.DecodeString(-1737364053);
		toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
		//
		// viewDropDown
		//
		viewDropDown.DisplayStyle = ToolStripItemDisplayStyle.Image;
		viewDropDown.DropDownItems.AddRange(new ToolStripItem[] {matchesViewMenuItem, allViewMenuItem, unreadViewMenuItem, readViewMenuItem, flaggedViewMenuItem, deletedViewMenuItem});
		viewDropDown.Image = ImageResources.ViewIcon();
		viewDropDown.ImageTransparentColor = System.Drawing.Color.Magenta;
		viewDropDown.Name = StringTable.DecodeString(-1737364047);
		viewDropDown.Size = new System.Drawing.Size(29, 22);
		viewDropDown.Text = StringTable.DecodeString(-1737367428);
		//
		// matchesViewMenuItem
		//
		matchesViewMenuItem.Name = StringTable.DecodeString(-1737364031);
		matchesViewMenuItem.Size = new System.Drawing.Size(152, 22);
		matchesViewMenuItem.Text = StringTable.DecodeString(-1737363996);
		matchesViewMenuItem.Click += MatchesView_Click;
		//
		// allViewMenuItem
		//
		allViewMenuItem.Name = StringTable.DecodeString(-1737364209);
		allViewMenuItem.Size = new System.Drawing.Size(152, 22);
		allViewMenuItem.Text = StringTable.DecodeString(-1737364201);
		allViewMenuItem.Click += AllView_Click;
		//
		// unreadViewMenuItem
		//
		unreadViewMenuItem.Image = ImageResources.UnreadIcon();
		unreadViewMenuItem.Name = StringTable.DecodeString(-1737364185);
		unreadViewMenuItem.Size = new System.Drawing.Size(152, 22);
		unreadViewMenuItem.Text = StringTable.DecodeString(-1737367107);
		unreadViewMenuItem.Click += UnreadView_Click;
		//
		// readViewMenuItem
		//
		readViewMenuItem.Image = ImageResources.ReadIcon();
		readViewMenuItem.Name = StringTable.DecodeString(-1737364175);
		readViewMenuItem.Size = new System.Drawing.Size(152, 22);
		readViewMenuItem.Text = StringTable.DecodeString(-1737367120);
		readViewMenuItem.Click += ReadView_Click;
		//
		// flaggedViewMenuItem
		//
		flaggedViewMenuItem.Image = ImageResources.FlagIcon();
		flaggedViewMenuItem.Name = StringTable.DecodeString(-1737364131);
		flaggedViewMenuItem.Size = new System.Drawing.Size(152, 22);
		flaggedViewMenuItem.Text = StringTable.DecodeString(-1737367099);
		flaggedViewMenuItem.Click += FlaggedView_Click;
		//
		// deletedViewMenuItem
		//
		deletedViewMenuItem.Image = ImageResources.DeleteIcon();
		deletedViewMenuItem.Name = StringTable.DecodeString(-1737364123);
		deletedViewMenuItem.Size = new System.Drawing.Size(152, 22);
		deletedViewMenuItem.Text = StringTable.DecodeString(-1737367082);
		deletedViewMenuItem.Click += DeletedView_Click;
		//
		// toolStripSeparator3
		//
		toolStripSeparator3.Name = StringTable.DecodeString(-1737364850);
		toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
		//
		// refreshButton
		//
		refreshButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
		refreshButton.Image = ImageResources.RefreshIcon();
		refreshButton.ImageTransparentColor = System.Drawing.Color.Magenta;
		refreshButton.Name = StringTable.DecodeString(-1737395416);
		refreshButton.Size = new System.Drawing.Size(23, 22);
		refreshButton.Text = StringTable.DecodeString(-1737395712);
		refreshButton.MouseUp += RefreshButton_MouseUp;
		//
		// detailsLabel
		//
		detailsLabel.BackColor = System.Drawing.Color.White;
		detailsLabel.Dock = DockStyle.Fill;
		detailsLabel.Font = new System.Drawing.Font(StringTable.DecodeString(-1737396810), 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		detailsLabel.ForeColor = System.Drawing.Color.Black;
		detailsLabel.Location = new System.Drawing.Point(0, 0);
		detailsLabel.Margin = new Padding(0);
		detailsLabel.Name = StringTable.DecodeString(-1737364844);
		detailsLabel.Padding = new Padding(12);
		detailsLabel.Size = new System.Drawing.Size(531, 65);
		detailsLabel.TabIndex = 0;
		//
		// deletedItemMenu
		//
		deletedItemMenu.Items.AddRange(new ToolStripItem[] {restoreMenuItem});
		deletedItemMenu.Name = StringTable.DecodeString(-1737364827);
		deletedItemMenu.Size = new System.Drawing.Size(127, 26);
		//
		// restoreMenuItem
		//
		restoreMenuItem.Name = StringTable.DecodeString(-1737364787);
		restoreMenuItem.Size = new System.Drawing.Size(126, 22);
		restoreMenuItem.Text = StringTable.DecodeString(-1737364773);
		restoreMenuItem.Click += RestoreMenuItem_Click;
		//
		// NewsListForm
		//
		this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
		this.AutoScaleMode = AutoScaleMode.Font;
		this.Controls.Add(splitContainer);
		this.Name = StringTable.DecodeString(-1737422536);
		this.Size = new System.Drawing.Size(531, 302);
		Load += NewsListForm_Load;
		itemMenu.ResumeLayout(false);
		splitContainer.Panel1.ResumeLayout(false);
		splitContainer.Panel1.PerformLayout();
		splitContainer.Panel2.ResumeLayout(false);
		((System.ComponentModel.ISupportInitialize)(splitContainer)).EndInit();
		splitContainer.ResumeLayout(false);
		toolStrip.ResumeLayout(false);
		toolStrip.PerformLayout();
		deletedItemMenu.ResumeLayout(false);
		this.ResumeLayout(false);
	}

	#region Custom Extensions

	/// <summary>
	/// This and the following small methods are MethodInvoker targets, so worker threads can run UI
	/// updates through Instance.Invoke.
	/// </summary>
	private void DisableControls()
	{
		SetChildrenEnabled(false);
	}

	private void ShowLoadingText()
	{
		detailsLabel.Text = stringResources.GetString(StringTable.DecodeString(-1737364757));
	}

	private void ApplyColumnLayout()
	{
		newsListView.ApplyColumnSettings();
	}

	private void EnableControls()
	{
		SetChildrenEnabled(true);
	}

	private void ClearDetails()
	{
		detailsLabel.Text = string.Empty;
	}

	private void ResetCursor()
	{
		SetWaitCursor(false);
	}
	#endregion


	/// <summary>
	/// Uses the same resource key as ShowLoadingText.
	/// </summary>
	private void ShowRetrievingText()
	{
		detailsLabel.Text = stringResources.GetString(StringTable.DecodeString(-1737364757));
	}

	/// <summary>
	/// Rebuilds shownNews for the mode last chosen, after allNews has been refreshed.
	/// </summary>
	private void ReapplyView()
	{
		ApplyView(currentView);
	}

	private void ClearDetailsText()
	{
		detailsLabel.Text = string.Empty;
	}

	private void EnableControlsAfterRefresh()
	{
		SetChildrenEnabled(true);
	}

	private void ResetCursorAfterRefresh()
	{
		SetWaitCursor(false);
	}

	/// <summary>
	/// The all-items menu entry selects Active, so deleted events appear only under Deleted and,
	/// when matched, under Matches.
	/// </summary>
	private enum ViewMode
	{
		Read = 0,
		Unread = 1,
		Flagged = 2,
		Active = 3,
		Deleted = 4,
		Matches = 5
	}
}
