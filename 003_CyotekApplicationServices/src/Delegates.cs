/*
 * Declares the callback signature that runs a command for a given source.
 */
namespace Cyotek.ApplicationServices
{
  public delegate ExecuteAsyncResult ExecuteCallback(CommandSource commandSource, params object[] arguments);
}
