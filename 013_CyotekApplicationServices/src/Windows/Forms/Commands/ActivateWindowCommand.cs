using System;
using System.Drawing;
using System.Windows.Forms;
using Cyotek.ApplicationServices.Commands;
using Cyotek.ApplicationServices.Windows.Forms.Properties;

namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  /// <summary>
  /// Defines a Command that activates a specific window
  /// </summary>
  [Localizable(false)]
  public class ActivateWindowCommand : Command
  {
    #region  Fields

    private readonly string _typeId;

    private readonly string _windowName;

    #endregion  Fields

    #region  Constructors

    /// <summary>
    /// Initializes a new instance of the ActivateWindowCommand class
    /// </summary>
    /// <param name="application">The IApplication instance the command is being created on behalf of.</param>
    /// <param name="windowName">Name of the window.</param>
    /// <param name="typeId">The type identifier of the window.</param>
    public ActivateWindowCommand(IApplication application, string windowName, string typeId)
      : base(application, Resources.ActivateWindowCommand_Name + windowName)
    {
      _windowName = windowName;
      _typeId = typeId;

      IWindow window;

      window = application.GetWindow(windowName);

      if (window != null)
      {
        // window exists already, grab the details of the window and apply the details to our command
        this.Text = window.Caption;

        // image could be either icon or image, grab anyway
        if (window.Icon != null)
        {
          // Icons are cached under the command name, so the small bitmap is built only once per
          // name.
          this.SmallImage = ImageCache.Default.TryGetValue(this.Name, () => new Icon(window.Icon, SystemInformation.SmallIconSize).ToBitmap());
        }
      }
      else
      {
        // window does not exist, need to grab details from registry
        IWindowDefinition definition;

        // Used when no window is open yet. typeId must be a valid GUID string that exists in the
        // registry, otherwise this throws.
        definition = application.Configuration.WindowRegistry[new Guid(typeId)];

        // apply caption and icon
        this.Text = definition.Title;

        // image could be either icon or image, grab anyway
        if (definition.Icon != null)
        {
          this.SmallImage = ImageCache.Default.TryGetValue(this.Name, () => new Icon(definition.Icon, SystemInformation.SmallIconSize).ToBitmap());
        }
      }
    }

    #endregion  Constructors

    #region  Properties

    /// <summary>
    /// Gets the unique type identifier for the window that this command helps you utilzie
    /// </summary>
    /// <value>The type id.</value>
    public string TypeId
    {
      get { return _typeId; }
    }

    /// <summary>
    /// Gets the name of the window instance that this command helps you utilize
    /// </summary>
    /// <value>The name of the window.</value>
    public string WindowName
    {
      get { return _windowName; }
    }

    #endregion  Properties

    #region  Methods

    /// <summary>
    /// Executes the command.
    /// </summary>
    public override void Execute(CommandSource source, params object[] arguments)
    {
      base.Execute(source, arguments);
      // Both name and type are passed so the application can activate an existing window or create
      // one from its type.
      this.Application.ActivateWindow(_windowName, _typeId);
    }

    #endregion  Methods
  }
}
