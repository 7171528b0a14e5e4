/*
 * Reports an exception through a new ErrorVaultClient; for a ReflectionTypeLoadException, each
 * loader exception is sent first, then the outer exception.
 */
using System;
using System.Reflection;
using Cyotek.ErrorVault.Client.Serialization;

namespace Cyotek.ErrorVault.Client
{
  public static class ErrorVaultExtensions
  {
    #region Instance Methods

    public static EventActionResult SendToErrorVault(this Exception exception)
    {
      ErrorVaultClient client;

      client = new ErrorVaultClient();

      var error = exception as ReflectionTypeLoadException;

      if (error != null)
      {
        foreach (Exception e in error.LoaderExceptions)
        {
          client.Send(e);
        }
      }

      // Only this final send's result is returned; results of the loader-exception sends are
      // discarded.
      return client.Send(exception);
    }

    #endregion
  }
}
