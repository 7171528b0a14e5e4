/*
 * Holds one nullable filter expression string. The setter passes the new value and the property
 * name to the base class's UpdateAssignment.
 */
#nullable enable

using System.ComponentModel;

namespace Cyotek.Web.Crawler.Ui;

public class Filter : PropertyNotificationObject
{
  #region Fields

  private string? _expression;

  #endregion Fields

  #region Constructors

  public Filter()
  {
  }

  public Filter(string? expression)
    : this()
  {
    _expression = expression;
  }

  #endregion Constructors

  #region Properties

  [Category("Data")]
  [DefaultValue("")]
  public string? Expression
  {
    get => _expression;
    set => this.UpdateAssignment(ref _expression, value, nameof(this.Expression));
  }

  #endregion Properties
}
