/*
 * Base for ranged settings of type T. Minimum and Maximum are stored through UpdateAssignment, and
 * Value uses the shared base value slot. Value is stored as given: this class never compares it
 * with either bound.
 */
namespace Cyotek.Windows.Forms.IndirectUi
{
  public abstract class RangedUiSetting<T> : UiSetting
  {
    private T maximum;
    private T minimum;

    #region Public Properties

    public T Maximum
    {
      get { return this.maximum; }
      set { this.UpdateAssignment(ref this.maximum, value, nameof(Maximum)); }
    }

    public T Minimum
    {
      get { return this.minimum; }
      set { this.UpdateAssignment(ref this.minimum, value, nameof(Minimum)); }
    }

    public T Value
    {
      get { return this.GetValue<T>(); }
      set { this.SetValue(value); }
    }

    #endregion
  }
}
