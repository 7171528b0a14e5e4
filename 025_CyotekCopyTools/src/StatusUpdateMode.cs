/*
 * Enum of status update modes; None, zero, is the default value.
 */
namespace Cyotek.CopyTools
{
  public enum StatusUpdateMode
  {
    None,
    StartAnalyze,
    EndAnalyze,
    StartCopy,
    EndCopy,
    ProcessAction,
    Cleanup,
    Copy,
    FileCopy,
    Status,
    Category
  }
}
