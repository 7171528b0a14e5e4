/*
 * Options page that edits the FTP add-in's server settings in five plain text boxes. ReadSettings
 * copies the application settings into the boxes, using the same defaults FtpAddin uses when
 * uploading. ValidateSettings accepts the page only when the port is a digit string that fits an
 * int. WriteSettings saves all five values back under FtpAddin's setting names.
 */
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.Windows.Forms;
using TextBox = System.Windows.Forms.TextBox;

namespace Cyotek.SitemapCreator.Addins.Ftp
{
  /// <summary>
  /// Settings page of the FTP add-in: the server the sitemaps are uploaded to, kept in the
  /// application settings.
  /// </summary>
  [ToolboxItem(false)]
  public class FtpSettingsEditor : OptionPanel
  {
    #region Fields

    private readonly TextBox _folderTextBox;

    private readonly TextBox _hostTextBox;

    private readonly TextBox _passwordTextBox;

    private readonly TextBox _portTextBox;

    private readonly TextBox _userNameTextBox;

    #endregion

    #region Constructors

    public FtpSettingsEditor()
    {
      _hostTextBox = this.AddField("&Server:", 0);
      _portTextBox = this.AddField("P&ort:", 1);
      _userNameTextBox = this.AddField("&User name:", 2);
      _passwordTextBox = this.AddField("&Password:", 3);
      _passwordTextBox.UseSystemPasswordChar = true;
      _folderTextBox = this.AddField("&Folder:", 4);
      this.Size = new Size(320, 200);
    }

    #endregion

    #region Methods

    public override void ReadSettings()
    {
      AppSettings settings;

      this.IsUpdating = true;

      settings = ServiceManager.Current.Settings;
      _hostTextBox.Text = settings.GetString(FtpAddin.HostSettingName);
      // For a non-negative port, invariant formatting gives the digits-only form that
      // ValidateSettings accepts, such as "21".
      _portTextBox.Text = settings.GetInt(FtpAddin.PortSettingName, 21).ToString(CultureInfo.InvariantCulture);
      _userNameTextBox.Text = settings.GetString(FtpAddin.UserNameSettingName, "anonymous");
      _passwordTextBox.Text = settings.GetString(FtpAddin.PasswordSettingName);
      _folderTextBox.Text = settings.GetString(FtpAddin.FolderSettingName);

      base.ReadSettings();
    }

    public override bool ValidateSettings()
    {
      // NumberStyles.None allows digits only: "21" passes, while "", " 21", "+21", "-1" and values
      // above int.MaxValue fail.
      return int.TryParse(_portTextBox.Text, NumberStyles.None, CultureInfo.InvariantCulture, out int _);
    }

    public override void WriteSettings()
    {
      AppSettings settings;

      settings = ServiceManager.Current.Settings;
      settings.SaveSetting(FtpAddin.HostSettingName, _hostTextBox.Text);
      // int.Parse with its default integer style parses every string that passed ValidateSettings,
      // but throws on empty or non-numeric text.
      settings.SaveSetting(FtpAddin.PortSettingName, int.Parse(_portTextBox.Text, CultureInfo.InvariantCulture));
      settings.SaveSetting(FtpAddin.UserNameSettingName, _userNameTextBox.Text);
      settings.SaveSetting(FtpAddin.PasswordSettingName, _passwordTextBox.Text);
      settings.SaveSetting(FtpAddin.FolderSettingName, _folderTextBox.Text);

      base.WriteSettings();
    }

    private TextBox AddField(string text, int row)
    {
      TextBox textBox;

      // Boxes are 26 pixels apart, with each label 3 pixels lower: row 4 puts the box at y 107 and
      // its label at y 110.
      textBox = new TextBox { Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right, Location = new Point(90, 3 + row * 26), Size = new Size(225, 20) };

      this.Controls.Add(new Label { AutoSize = true, Location = new Point(0, 6 + row * 26), Text = text });
      this.Controls.Add(textBox);

      return textBox;
    }

    #endregion
  }
}
