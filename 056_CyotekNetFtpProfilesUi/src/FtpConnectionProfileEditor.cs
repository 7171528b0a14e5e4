/*
 * Edits an FtpConnectionProfile through two tab pages of controls that are bound by hand.
 * InitializeComponent creates each field through AddField, which hooks that field's change event
 * to field_Changed. LoadProfile fills the controls with _skipUpdates set, so those events write
 * nothing back. After that, every edit makes field_Changed copy all eight fields into the profile.
 * The Test button raises the cancelable TestConnection event before it tests the assigned profile.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cyotek.Windows.Forms;
using ComboBox = System.Windows.Forms.ComboBox;
using TextBox = System.Windows.Forms.TextBox;

namespace Cyotek.Net.Ftp.Profiles.Ui
{
  /// <summary>
  /// Edits the connection settings of an FtpConnectionProfile; edits are written straight into the
  /// assigned profile as the user types, as BookmarkEditor does.
  /// </summary>
  [ToolboxItem(false)]
  public class FtpConnectionProfileEditor : UserControl
  {
    #region  Constants

    /// <summary>
    /// Key of the TestConnection handlers in the Events list; it is static, so all instances share
    /// it.
    /// </summary>
    private static readonly object _eventTestConnection = new object();

    #endregion

    #region  Fields

    private ComboBox logonTypeComboBox;

    private TextBox hostTextBox;

    private TextBox passwordTextBox;

    private NumericUpDown portNumericUpDown;

    private TextBox remoteDirectoryTextBox;

    private Cyotek.Windows.Forms.TabControl tabControl;

    private Button testButton;

    private NumericUpDown timeoutNumericUpDown;

    private ComboBox transferModeComboBox;

    private TextBox userNameTextBox;

    /// <summary>
    /// Edited in place: field_Changed writes into this same instance, so the caller's object
    /// changes as the user types.
    /// </summary>
    private FtpConnectionProfile _profile;

    /// <summary>
    /// Set only while LoadProfile fills the controls, so the change events that filling raises
    /// write nothing back.
    /// </summary>
    private bool _skipUpdates;

    #endregion

    #region  Constructors

    public FtpConnectionProfileEditor()
    {
      this.InitializeComponent();
      this.LoadProfile();
    }

    #endregion

    #region  Events

    /// <summary>
    /// Raised by the Test button before the editor tests its own profile; cancel it to test
    /// something else through PerformConnectionTest.
    /// </summary>
    [Category("Action")]
    public event CancelEventHandler TestConnection
    {
      add { this.Events.AddHandler(_eventTestConnection, value); }
      remove { this.Events.RemoveHandler(_eventTestConnection, value); }
    }

    #endregion

    #region  Properties

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public FtpConnectionProfile Profile
    {
      get { return _profile; }
      set
      {
        // Reloads only for a different instance; reassigning the same object does not refresh the
        // controls after it was changed elsewhere.
        if (_profile != value)
        {
          _profile = value;
          this.LoadProfile();
        }
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Cyotek.Windows.Forms.TabControl TabControl
    {
      get { return this.tabControl; }
    }

    #endregion

    #region  Methods

    /// <summary>
    /// Connects and logs on with the profile's settings, then tells the user whether it worked.
    /// </summary>
    public void PerformConnectionTest(FtpConnectionProfile profile)
    {
      try
      {
        Cursor.Current = Cursors.WaitCursor;

        // Connecting is the whole test. An exception from creating, connecting, disconnecting or
        // disposing the client shows the failure message instead.
        using (IFtpClient client = profile.CreateClient())
        {
          client.Connect();
          client.Disconnect();
        }

        MessageWindow.Show("Connection succeeded.", "Test Connection", MessageBoxIcon.Information);
      }
      catch (Exception ex)
      {
        MessageWindow.Show(ex, "Connection failed. {0}");
      }
      finally
      {
        Cursor.Current = Cursors.Default;
      }
    }

    /// <summary>
    /// Only the host is required. Shows a message and returns false when it is empty.
    /// </summary>
    public bool ValidateFields()
    {
      bool result;

      result = !String.IsNullOrEmpty(this.hostTextBox.Text);

      if (!result)
      {
        MessageWindow.Show("Please enter the host name.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
      }

      return result;
    }

    protected virtual void OnTestConnection(CancelEventArgs e)
    {
      ((CancelEventHandler)this.Events[_eventTestConnection])?.Invoke(this, e);
    }

    private Control AddField(TabPage page, int row, string text, Control control)
    {
      // Rows are 26 pixels apart, and each label sits 3 pixels below its control: row 2 puts the
      // control at y 58 and its label at y 61.
      page.Controls.Add(new Label { AutoSize = true, Location = new Point(3, 9 + row * 26), Text = text });
      control.Location = new Point(101, 6 + row * 26);
      control.Width = page.Width - 107;
      control.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      page.Controls.Add(control);

      // Each control type is hooked to the event that reports its edits. Combo boxes become
      // drop-down lists, so only the listed items can be picked.
      if (control is ComboBox comboBox)
      {
        comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
        comboBox.SelectedIndexChanged += this.field_Changed;
      }
      else if (control is NumericUpDown numericUpDown)
      {
        numericUpDown.ValueChanged += this.field_Changed;
      }
      else
      {
        control.TextChanged += this.field_Changed;
      }

      return control;
    }

    /// <summary>
    /// Writes every field back into the profile; nothing is written while LoadProfile fills them
    /// or when no profile is assigned.
    /// </summary>
    private void field_Changed(object sender, EventArgs e)
    {
      // Copies every field, not only the sender, and turns seconds into milliseconds: 90 shown
      // becomes a Timeout of 90000.
      if (!_skipUpdates && _profile != null)
      {
        _profile.Host = this.hostTextBox.Text;
        _profile.Port = (int)this.portNumericUpDown.Value;
        // Combo box indexes are cast straight to the enums, so the item order must follow the
        // enums' numeric values.
        _profile.LogonType = (LogonType)this.logonTypeComboBox.SelectedIndex;
        _profile.UserName = this.userNameTextBox.Text;
        _profile.Password = this.passwordTextBox.Text;
        _profile.RemoteDirectory = this.remoteDirectoryTextBox.Text;
        _profile.TransferMode = (TransferMode)this.transferModeComboBox.SelectedIndex;
        _profile.Timeout = (int)this.timeoutNumericUpDown.Value * 1000;
      }

      this.UpdateLogonFields();
    }

    /// <summary>
    /// The Connection fields fill rows 0 to 5. The Test button at y 162 takes row 6, since 6 + 6 *
    /// 26 = 162.
    /// </summary>
    private void InitializeComponent()
    {
      TabPage connectionTabPage;
      TabPage transferTabPage;

      this.tabControl = new Cyotek.Windows.Forms.TabControl { Dock = DockStyle.Fill };
      connectionTabPage = new TabPage { Text = "Connection", Padding = new Padding(3), Size = new Size(357, 226), UseVisualStyleBackColor = true };
      transferTabPage = new TabPage { Text = "Transfer Settings", Padding = new Padding(3), Size = new Size(357, 226), UseVisualStyleBackColor = true };
      this.hostTextBox = (TextBox)this.AddField(connectionTabPage, 0, "&Host:", new TextBox());
      this.portNumericUpDown = (NumericUpDown)this.AddField(connectionTabPage, 1, "&Port:", new NumericUpDown { Maximum = 65535 });
      this.logonTypeComboBox = (ComboBox)this.AddField(connectionTabPage, 2, "&Logon Type:", new ComboBox { Items = { "Anonymous", "Normal", "Ask for password" } });
      this.userNameTextBox = (TextBox)this.AddField(connectionTabPage, 3, "&User:", new TextBox());
      this.passwordTextBox = (TextBox)this.AddField(connectionTabPage, 4, "Pass&word:", new TextBox { UseSystemPasswordChar = true });
      this.remoteDirectoryTextBox = (TextBox)this.AddField(connectionTabPage, 5, "R&emote Directory:", new TextBox());
      this.transferModeComboBox = (ComboBox)this.AddField(transferTabPage, 0, "Transfer &Mode:", new ComboBox { Items = { "Default", "Active", "Passive" } });
      this.timeoutNumericUpDown = (NumericUpDown)this.AddField(transferTabPage, 1, "&Timeout (seconds):", new NumericUpDown { Maximum = 3600 });
      this.testButton = new Button { Text = "Test &Connection", Location = new Point(101, 162), Size = new Size(110, 23) };
      this.testButton.Click += this.testButton_Click;
      connectionTabPage.Controls.Add(this.testButton);
      this.tabControl.TabPages.Add(connectionTabPage);
      this.tabControl.TabPages.Add(transferTabPage);
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.Controls.Add(this.tabControl);
      this.Size = new Size(365, 252);
    }

    /// <summary>
    /// With no profile, a new profile's defaults are shown and edits go nowhere.
    /// </summary>
    private void LoadProfile()
    {
      FtpConnectionProfile profile;

      profile = _profile ?? new FtpConnectionProfile();

      _skipUpdates = true;

      try
      {
        this.hostTextBox.Text = profile.Host;
        // NumericUpDown rejects values outside its range, so the port is clamped to 0..65535
        // first.
        this.portNumericUpDown.Value = Math.Max(0, Math.Min(65535, profile.Port));
        this.logonTypeComboBox.SelectedIndex = (int)profile.LogonType;
        this.userNameTextBox.Text = profile.UserName;
        this.passwordTextBox.Text = profile.Password;
        this.remoteDirectoryTextBox.Text = profile.RemoteDirectory;
        this.transferModeComboBox.SelectedIndex = (int)profile.TransferMode;
        // Integer division drops partial seconds and the result is clamped to 0..3600: 90500 ms
        // shows 90, and 7200000 ms shows 3600.
        this.timeoutNumericUpDown.Value = Math.Max(0, Math.Min(3600, profile.Timeout / 1000));
      }
      finally
      {
        _skipUpdates = false;
      }

      this.UpdateLogonFields();
    }

    private void testButton_Click(object sender, EventArgs e)
    {
      CancelEventArgs args;

      args = new CancelEventArgs();

      this.OnTestConnection(args);

      // With no profile assigned, nothing is tested even when no handler cancels.
      if (!args.Cancel && _profile != null)
      {
        this.PerformConnectionTest(_profile);
      }
    }

    private void UpdateLogonFields()
    {
      // User name is enabled for every logon type except Annonymous, and password only for Normal,
      // so "Ask for password" takes a user name but no password.
      this.userNameTextBox.Enabled = this.logonTypeComboBox.SelectedIndex != (int)LogonType.Annonymous;
      this.passwordTextBox.Enabled = this.logonTypeComboBox.SelectedIndex == (int)LogonType.Normal;
    }

    #endregion
  }
}
