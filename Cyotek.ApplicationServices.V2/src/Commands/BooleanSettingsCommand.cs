namespace Cyotek.ApplicationServices.Commands
{
  /// <summary>
  /// A toggle whose checked state is the boolean application setting named like the command;
  /// running it flips and saves the setting.
  /// </summary>
  public abstract class BooleanSettingsCommand : Command
  {
    #region Fields

    private readonly bool _defaultValue;

    #endregion

    #region Constructors

    protected BooleanSettingsCommand(IApplication application, string name, string text, bool defaultValue)
      : base(application, name)
    {
      _defaultValue = defaultValue;
      this.Text = text;
      this.Checked = this.Value;
    }

    #endregion

    #region Properties

    public bool Value
    {
      get { return this.Application.Settings.GetBoolean(this.Name, _defaultValue); }
      set
      {
        this.Application.Settings.SaveSetting(this.Name, value);
        this.Checked = value;
      }
    }

    #endregion

    #region Methods

    public override void Execute(CommandSource source, params object[] arguments)
    {
      base.Execute(source, arguments);

      this.Value = !this.Value;
    }

    #endregion
  }
}
