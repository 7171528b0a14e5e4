/*
 * Exposes three exception message texts as static properties, each read from the assembly's
 * resources on every access rather than cached here.
 */
namespace Cyotek.Windows.Forms
{
  /// <summary>
  /// Exception messages of the enum editors.
  /// </summary>
  internal static class MachineTranslation
  {
    #region Properties

    public static string _exception_type_expected_t => Properties.Resources.Exception_TypeExpected;

    public static string _exception_type_ienumerable_t => Properties.Resources.Exception_TypeNotEnum;

    public static string _exception_value_not_supported_t => Properties.Resources.Exception_ValueNotSupported;

    #endregion Properties
  }
}
