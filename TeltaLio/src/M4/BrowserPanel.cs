/*
 * Hosts a web browser control that loads the given URL as soon as the panel is built and reports
 * progress through the session's status text. Each navigation start shows a message containing the
 * panel's reference id, and each completed document clears that message.
 */
using System;
using System.Windows.Forms;

namespace M4
{
	public sealed class BrowserPanel : UserControl
	{
		internal WebBrowser Browser;
	    private readonly TradingSession _session;
		private System.ComponentModel.IContainer components = null;
		#region Constructor

		public string reference;
		public string address;

		public BrowserPanel(string url, string id, TradingSession session)
		{
			InitializeComponent();
			_session = session;
			// Browser is created inside InitializeComponent, so navigation has to come after that
			// call.
			this.Browser.Navigate(url);

			address = url;
			reference = id;
		}
		#endregion

		
		private void webBrowser1_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
		{
			
            _session.SetStatusText(string.Empty);
		}

		private void webBrowser1_Navigating(object sender, WebBrowserNavigatingEventArgs e)
		{
		    _session.SetStatusText("URL = " + reference + "의 데이터 읽어오는 중....");
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.Browser = new System.Windows.Forms.WebBrowser();
			this.SuspendLayout();
			// 
			// Browser
			// 
			this.Browser.Dock = System.Windows.Forms.DockStyle.Fill;
			this.Browser.IsWebBrowserContextMenuEnabled = false;
			this.Browser.Location = new System.Drawing.Point(0, 0);
			this.Browser.MinimumSize = new System.Drawing.Size(20, 20);
			this.Browser.Name = "Browser";
			this.Browser.ScriptErrorsSuppressed = true;
			this.Browser.Size = new System.Drawing.Size(636, 443);
			this.Browser.TabIndex = 138;
			this.Browser.Url = new System.Uri("about:blank", System.UriKind.Absolute);
			this.Browser.WebBrowserShortcutsEnabled = false;
			this.Browser.Navigating += new System.Windows.Forms.WebBrowserNavigatingEventHandler(this.webBrowser1_Navigating);
			this.Browser.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this.webBrowser1_DocumentCompleted);
			// 
			// BrowserPanel
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.Browser);
			this.Name = "BrowserPanel";
			this.Size = new System.Drawing.Size(636, 443);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
