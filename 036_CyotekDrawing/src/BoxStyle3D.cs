/*
 * Styles for drawing a box border, with None as the zero default.
 */
namespace Cyotek.Drawing
{
  public enum BoxStyle3D
  {
    None = 0,
    Raised = 1,
    Sunken = 2,
    RaisedSingle = 3,
    SunkenSingle = 4,
    Etched = 5
  }
}
