/*
 * Output options that add a LeadingZeroStyle, stored as an int in the same Options compound after
 * the base class has written or read its own entries.
 */
using Cyotek.Data.Nbt;

namespace Cyotek.Slicr
{
  public class ProjectOutputOptions : OutputOptions
  {
    private LeadingZeroStyle _leadingZeroStyle;

    public virtual LeadingZeroStyle LeadingZeroStyle
    {
      get
      {
        return _leadingZeroStyle;
      }
      set
      {
        this.UpdateAssignment(ref _leadingZeroStyle, value, "LeadingZeroStyle");
      }
    }

    protected override void Deserialize(string fileName, Tag parent)
    {
      base.Deserialize(fileName, parent);

      TagCompound root = ((TagCompound)parent).GetCompound("Options");
      // The field is assigned directly, bypassing UpdateAssignment, so loading raises no change
      // notification for it. When Options is absent, the previous style is kept.
      if (root != null) this._leadingZeroStyle = (LeadingZeroStyle)root.GetIntValue("LeadingZeroStyle");
    }

    protected override void Serialize(string fileName, Tag parent)
    {
      // The base call must run first, because it creates the Options compound that GetCompound
      // fetches on the next line.
      base.Serialize(fileName, parent);

      TagCompound root = ((TagCompound)parent).GetCompound("Options");
      root.Value.Add("LeadingZeroStyle", (int)_leadingZeroStyle);
    }
  }
}
