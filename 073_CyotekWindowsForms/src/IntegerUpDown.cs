/*
 * Integer up-down control defaulting to the range 0 to 100 and value 0, with one setter that
 * clamps its input and one that clears HasValue when the input is out of range.
 */
namespace Cyotek.Windows.Forms
{
  public class IntegerUpDown : NumericUpDown<int>
  {
    #region Constructors

    public IntegerUpDown()
    {
      this.Minimum = 0;
      this.Maximum = 100;
      this.Value = 0;
    }

    #endregion

    #region Methods

    public void SetUnsafeValue(int value) => this.SetUnsafeValue(value, false);

    public void SetUnsafeValue(int value, bool allowEdit)
    {
      // Out-of-range input leaves Value unchanged, and allowEdit also clears ReadOnly.
      if (!value.Between(this.Minimum, this.Maximum))
      {
        this.HasValue = false;

        if (allowEdit)
        {
          if (this.ReadOnly)
          {
            this.ReadOnly = false;
          }
        }
      }
      else
      {
        this.Value = value;
      }
    }

    public void SetValue(int value)
    {
      // Clamps into range: with 0 to 100, -5 becomes 0 and 150 becomes 100.
      if (value < this.Minimum)
      {
        value = this.Minimum;
      }
      else if (value > this.Maximum)
      {
        value = this.Maximum;
      }

      this.Value = value;
    }
    #endregion
  }
}
