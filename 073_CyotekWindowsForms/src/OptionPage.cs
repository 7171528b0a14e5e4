using System;

namespace Cyotek.Windows.Forms
{
  /// <summary>
  /// Describes one page of an OptionsDialog: the editor control type created for it and where it
  /// sits in the page tree.
  /// </summary>
  public class OptionPage
  {
    #region Properties

    public Type EditorType { get; set; }

    public string HelpTopic { get; set; }

    public string Name { get; set; }

    public OptionPage Parent { get; set; }

    public object Tag { get; set; }

    #endregion Properties
  }
}
