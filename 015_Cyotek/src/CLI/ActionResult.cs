/*
 * Three enums for action results and confirm modes and answers, numbered from zero.
 */
namespace Cyotek.CLI
{
  public enum ActionResult
  {
    Success,

    Skipped,

    Failed,

    Error
  }

  public enum ConfirmMode
  {
    YesNo,

    YesNoAll
  }

  public enum ConfirmResult
  {
    Yes,

    No,

    All
  }
}
