/*
 * Wizard page carrying an item of type T, fixed once through the constructor and readable by
 * derived pages through Current. The parameterless constructor leaves it null.
 */
namespace Cyotek.ApplicationServices.ImportExport
{
  public class WizardPage<T> : WizardPage
    where T : class
  {
    #region Instance Fields

    private readonly T currentValue;

    #endregion Instance Fields

    #region Constructors

    public WizardPage()
    {
    }

    public WizardPage(T current)
      : this()
    {
      currentValue = current;
    }

    #endregion Constructors

    #region Instance Properties

    protected T Current
    {
      get { return currentValue; }
    }

    #endregion Instance Properties
  }
}
