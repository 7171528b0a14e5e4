/*
 * Callback that receives the stored data when a record is replayed.
 */
namespace Cyotek.ApplicationServices.UndoRedo
{
  public delegate void UndoOperation<in T>(T data);
}
