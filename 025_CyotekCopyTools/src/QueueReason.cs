/*
 * Enum of queue reasons, numbered from zero, with None as the default.
 */
namespace Cyotek.CopyTools
{
  public enum QueueReason
  {
    None,
    Scheduled,
    Manual,
    StartUp,
    ShutDown,
    DriveDetection,
    CopyProfile,
    ManualScheduling
  }
}
