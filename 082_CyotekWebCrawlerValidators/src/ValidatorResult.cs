/*
 * Holds one validator's outcome: whether it passed, messages for the user, an optional help link,
 * and which kind of repair is available.
 */
using System;
using Cyotek;

namespace Cyotek.Web.Crawler.Validators
{
  public class ValidatorResult
  {
    #region Fields

    /// <summary>
    /// This single shared instance is returned by validators whose checks pass.
    /// </summary>
    internal static readonly ValidatorResult SuccessResult = new ValidatorResult
    {
      Success = true
    };

    #endregion Fields

    #region Instance Members

    /// <summary>
    /// Builds a failure carrying only the exception message, with RepairMode left at its default.
    /// </summary>
    public static ValidatorResult FromException(Exception exception)
    {
      ValidatorResult result = new ValidatorResult
      {
        Success = false,
        ErrorText = exception.Message
      };

      return result;
    }

    #endregion Instance Members

    #region Properties

    public string ErrorInstructionText { get; set; }

    public string ErrorText { get; set; }

    public string HelpLink { get; set; }

    public RepairMode RepairMode { get; set; }

    public int State { get; set; }

    public bool Success { get; set; }

    #endregion Properties
  }
}
