/// <summary>
/// Shows a login window that fills two text boxes from saved settings and, on login, copies the
/// server address and port from AppConfig plus the typed credentials into TradingSession's static
/// fields before asking the session's presenter to connect and authenticate. The two constructors
/// differ only in the session they bind (passed in or TradingSession.Instance) and the pair of
/// focus handlers they attach, all of which select the box's text. Window closing is cancelled
/// while canClose is false, and the exit button ends the process instead. Button styling happens in
/// the constructor for loginButton and again in Load for all four buttons.
/// </summary>
public sealed class LoginForm : Nevron.UI.WinForm.Controls.NForm
{
    /// <summary>
    /// InitializeComponent enables this at 500 ms; the first tick disables it, so it fires once.
    /// </summary>
    public System.Windows.Forms.Timer startTimer;
    public System.Windows.Forms.Timer ReconnectTimer;

    /// <summary>
    /// Binds the given session; the palette is copied only when TradingSession has one, otherwise
    /// the form keeps its own.
    /// </summary>
    public LoginForm(System.Boolean openedAtStartup, TradingSession session)
    {
        InitializeComponent();
        ControlBox = false;
        StyleButton(loginButton);

        this.openedAtStartup = openedAtStartup;
        this.session = session;
        if (TradingSession.CurrentPalette != null)
        {
            Palette = TradingSession.CurrentPalette;
        }

        usernameBox.GotFocus += SelectUsername;
        passwordBox.GotFocus += SelectPassword;
    }

    /// <summary>
    /// Same setup as the other constructor, but binds the shared TradingSession.Instance.
    /// </summary>
    public LoginForm(System.Boolean openedAtStartup)
    {
        InitializeComponent();
        ControlBox = false;
        StyleButton(loginButton);

        this.openedAtStartup = openedAtStartup;
        this.session = TradingSession.Instance;
        if (TradingSession.CurrentPalette != null)
        {
            Palette = TradingSession.CurrentPalette;
        }

        usernameBox.GotFocus += SelectUsernameText;
        passwordBox.GotFocus += SelectPasswordText;
    }

    #region CONTROLS

    /// <summary>
    /// Flat, borderless and transparent even on hover and press, so only the button's background
    /// image shows.
    /// </summary>
    private void StyleButton(System.Windows.Forms.Button button)
    {
        button.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        button.ForeColor = System.Drawing.Color.Transparent;
        button.BackColor = System.Drawing.Color.Transparent;
        button.FlatAppearance.BorderSize = 0;
        button.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
        button.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
    }

    #endregion

    #region EVENT HANDLES

    /// <summary>
    /// Any FormClosing request is cancelled while canClose is false.
    /// </summary>
    private void LoginForm_FormClosing(System.Object sender, System.Windows.Forms.FormClosingEventArgs e)
    {
        if (!canClose)
        {
            e.Cancel = true;
        }
    }

    private void LoginForm_Load(System.Object sender, System.EventArgs e)
    {
        // Assign saved settings.
        this.usernameBox.Text = M4.Properties.Settings.Default.Username;
        // The password is shown masked, because InitializeComponent sets PasswordChar to '*'.
        this.passwordBox.Text = M4.Properties.Settings.Default.Password;

        // Flatten all buttons.
        this.loginButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.loginButton.FlatAppearance.BorderSize = 0;
        this.exitButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.exitButton.FlatAppearance.BorderSize = 0;
        this.webPageButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.webPageButton.FlatAppearance.BorderSize = 0;
        this.homePageButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.homePageButton.FlatAppearance.BorderSize = 0;

        // The art fills the scaled form and buttons.
        this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
        this.loginButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
        this.exitButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
        this.webPageButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
        this.homePageButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;

        this.usernameBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
        this.passwordBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
        // Load runs after InitializeComponent, so this replaces the FixedSingle border set there.
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
    }

    private void loginButton_Click(System.Object sender, System.EventArgs e)
    {
        try
        {
            // Both boxes must be non-empty; otherwise an error box is shown and nothing is sent.
            if (usernameBox.Text != System.String.Empty && passwordBox.Text != System.String.Empty)
            {
                ServerAddress = AppConfig.ServerAddress;
                ServerPort = AppConfig.ServerPort;

                // If either config value is empty, the click does nothing and shows no message.
                if (ServerAddress != System.String.Empty && ServerPort != System.String.Empty)
                {
                    TradingSession.serverAddress = System.Net.IPAddress.Parse(ServerAddress);
                    TradingSession.serverPort = System.Convert.ToInt32(ServerPort);
                    TradingSession.traderId = usernameBox.Text;
                    TradingSession.traderPassword = passwordBox.Text;

                    // The static fields are assigned first. Credentials are written to
                    // Settings.Default only if this call returns without throwing.
                    session.Presenter.ConnectAndAuthenticate();

                    // Save settings.
                    M4.Properties.Settings.Default.Username = usernameBox.Text;
                    M4.Properties.Settings.Default.Password = passwordBox.Text;
                }
            }
            else 
            {
                System.Windows.Forms.MessageBox.Show(StringTable.DecodeString(-1737414840), StringTable.DecodeString(-1737396207), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
            }
        }
        catch (System.Exception ex) 
        { 
            System.Windows.Forms.MessageBox.Show(ex.Message, StringTable.DecodeString(-1737396207), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
        }
    }

    private void exitButton_Click(System.Object sender, System.EventArgs e)
    {
        try
        {
            // Ends the current process; any exception raised here is swallowed.
            System.Diagnostics.Process.GetCurrentProcess().Kill();

            Helpers.KillOwnProcess();

            System.Environment.Exit(0);
        }
        catch (System.Exception) 
        { 
        }
    }

    private void startTimer_Tick(System.Object sender, System.EventArgs e)
    {
        startTimer.Enabled = false;
    }

    private void webPageButton_Click(System.Object sender, System.EventArgs e)
    {
        // The appSettings value is concatenated with a suffix, and Process.Start hands the result
        // to the shell. A missing key makes the indexer return null, so ToString throws.
        System.String str = System.Configuration.ConfigurationManager.AppSettings[StringTable.DecodeString(-1737414803)].ToString() + StringTable.DecodeString(-1737414789);
        System.Diagnostics.Process.Start(str);
    }

    private void homePageButton_Click(System.Object sender, System.EventArgs e)
    {
        System.Diagnostics.Process.Start(StringTable.DecodeString(-1737415538));
    }

    private void LoginForm_KeyDown(System.Object sender, System.Windows.Forms.KeyEventArgs e)
    {
        // KeyPreview is not set here, so this runs only for keys the form itself receives, not its
        // text boxes.
        System.Windows.Forms.MessageBox.Show(e.KeyCode.ToString());
    }

    #endregion

    protected override System.Windows.Forms.CreateParams CreateParams
    {
        get
        {
            System.Windows.Forms.CreateParams cp = base.CreateParams;
            // OR keeps the base class style bits and adds only this flag.
            cp.ClassStyle = cp.ClassStyle | 0x0200; // CS_NOCLOSE
            return cp;
        }
    }

    protected override void Dispose(System.Boolean disposing)
    {
        // components owns startTimer, so the timer is disposed with the form.
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region WINDOW DESIGN

    /// <summary>
    /// Buttons form a two-by-two grid 130 pixels wide: x 433 and 569 leave a 6-pixel gap (433 + 130
    /// = 563), rows at y 217 and 314.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoginForm));

        this.startTimer = new System.Windows.Forms.Timer(this.components);
        this.loginButton = new System.Windows.Forms.Button();
        this.exitButton = new System.Windows.Forms.Button();
        this.webPageButton = new System.Windows.Forms.Button();
        this.homePageButton = new System.Windows.Forms.Button();
        this.usernameBox = new System.Windows.Forms.TextBox();
        this.passwordBox = new System.Windows.Forms.TextBox();
        this.SuspendLayout();
        // this.startTimer
        this.startTimer.Enabled = true;
        this.startTimer.Interval = 500;
        this.startTimer.Tick += new System.EventHandler(this.startTimer_Tick);
        // this.loginButton
        this.loginButton.BackgroundImage = ImageResources.LoginButton();
        this.loginButton.Location = new System.Drawing.Point(433, 217);
        this.loginButton.Name = StringTable.DecodeString(-1737398741);
        this.loginButton.Size = new System.Drawing.Size(130, 38);
        this.loginButton.TabIndex = 34;
        this.loginButton.UseVisualStyleBackColor = true;
        this.loginButton.Click += new System.EventHandler(this.loginButton_Click);
        // this.exitButton
        this.exitButton.BackgroundImage = ImageResources.ExitButton();
        this.exitButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.exitButton.FlatAppearance.BorderColor = System.Drawing.Color.White;
        this.exitButton.Location = new System.Drawing.Point(569, 217);
        this.exitButton.Name = StringTable.DecodeString(-1737415512);
        this.exitButton.Size = new System.Drawing.Size(130, 38);
        this.exitButton.TabIndex = 35;
        this.exitButton.UseVisualStyleBackColor = true;
        this.exitButton.Click += new System.EventHandler(this.exitButton_Click);
        // this.webPageButton
        this.webPageButton.BackgroundImage = ImageResources.WebPageButton();
        this.webPageButton.Location = new System.Drawing.Point(433, 314);
        this.webPageButton.Name = StringTable.DecodeString(-1737415496);
        this.webPageButton.Size = new System.Drawing.Size(130, 38);
        this.webPageButton.TabIndex = 36;
        this.webPageButton.UseVisualStyleBackColor = true;
        this.webPageButton.Click += new System.EventHandler(this.webPageButton_Click);
        // this.homePageButton
        this.homePageButton.BackgroundImage = ImageResources.HomePageButton();
        this.homePageButton.Location = new System.Drawing.Point(569, 314);
        this.homePageButton.Name = StringTable.DecodeString(-1737415477);
        this.homePageButton.Size = new System.Drawing.Size(130, 38);
        this.homePageButton.TabIndex = 37;
        this.homePageButton.UseVisualStyleBackColor = true;
        this.homePageButton.Click += new System.EventHandler(this.homePageButton_Click);
        // this.usernameBox
        this.usernameBox.Location = new System.Drawing.Point(478, 115);
        this.usernameBox.Name = StringTable.DecodeString(-1737415462);
        this.usernameBox.Size = new System.Drawing.Size(209, 21);
        this.usernameBox.TabIndex = 38;
        // this.passwordBox
        this.passwordBox.Location = new System.Drawing.Point(478, 165);
        this.passwordBox.Name = StringTable.DecodeString(-1737415448);
        this.passwordBox.PasswordChar = '*';
        this.passwordBox.Size = new System.Drawing.Size(209, 21);
        this.passwordBox.TabIndex = 39;
        // this
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.BackgroundImage = ImageResources.LoginBackground();
        this.ClientSize = new System.Drawing.Size(758, 408);
        this.ControlBox = false;
        this.Controls.Add(this.passwordBox);
        this.Controls.Add(this.usernameBox);
        this.Controls.Add(this.homePageButton);
        this.Controls.Add(this.webPageButton);
        this.Controls.Add(this.exitButton);
        this.Controls.Add(this.loginButton);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
        this.Icon = ((System.Drawing.Icon)(resources.GetObject(StringTable.DecodeString(-1737398732))));
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = StringTable.DecodeString(-1737415434);
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.LoginForm_FormClosing);
        this.Load += new System.EventHandler(this.LoginForm_Load);
        this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.LoginForm_KeyDown);
        this.ResumeLayout(false);
        this.PerformLayout();

    }
    #endregion

    #region SELECT TEXT IN TEXT BOX
    /// <summary>
    /// Both handler pairs select all text; which pair is attached depends on the constructor used.
    /// </summary>
    private void SelectUsername(System.Object sender, System.EventArgs e)
    {
        usernameBox.SelectAll();
    }

    private void SelectPassword(System.Object sender, System.EventArgs e)
    {
        passwordBox.SelectAll();
    }

    private void SelectUsernameText(System.Object sender, System.EventArgs e)
    {
        usernameBox.SelectAll();
    }

    private void SelectPasswordText(System.Object sender, System.EventArgs e)
    {
        passwordBox.SelectAll();
    }
    #endregion

    #region VARIABLES
    /// <summary>
    /// Overwritten from AppConfig on each login click that passes the empty-box check.
    /// </summary>
    public System.String ServerAddress;
    public System.String ServerPort;

    private readonly System.Boolean openedAtStartup;
    /// <summary>
    /// Checked by LoginForm_FormClosing; it starts false.
    /// </summary>
    private System.Boolean canClose;
    /// <summary>
    /// Its Presenter performs the connect-and-authenticate call.
    /// </summary>
    private TradingSession session;

    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.Button loginButton;
    private System.Windows.Forms.Button exitButton;
    private System.Windows.Forms.Button webPageButton;
    private System.Windows.Forms.Button homePageButton;
    private System.Windows.Forms.TextBox usernameBox;
    private System.Windows.Forms.TextBox passwordBox;
    #endregion
}
