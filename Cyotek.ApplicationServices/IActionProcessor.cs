// Generation A action contract (the 003 copy is the generation B shape, built in AS-B); its users implement
// Execute explicitly (013 CommandComboBox, 017, 072, 077) and commands call it.
namespace Cyotek.ApplicationServices
{
  public interface IActionProcessor
  {
    #region Methods

    bool Execute(ApplicationAction action);

    #endregion
  }
}
