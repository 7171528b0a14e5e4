/*
 * Fills a VaultPacket from an exception and the running process: the program name and version, the
 * OS and runtime versions, the current UTC time, and one ExceptionInfo for each exception down the
 * InnerException chain.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Cyotek.ErrorVault.Client.Serialization;

namespace Cyotek.ErrorVault.Client
{
  /// <summary>
  /// Builds a report packet from an exception, its inner exceptions and the running program.
  /// </summary>
  public class VaultPacketFactory
  {
    #region Methods

    public VaultPacket Create(Exception exception)
    {
      VaultPacket packet;
      AssemblyName application;

      // GetEntryAssembly can be null, as under an unmanaged host, and the calling assembly is then
      // used instead.
      application = (Assembly.GetEntryAssembly() ?? Assembly.GetCallingAssembly()).GetName();

      packet = new VaultPacket
      {
        Timestamp = DateTime.UtcNow,
        Application = application.Name,
        Version = application.Version.ToString(),
        OperatingSystem = Environment.OSVersion.ToString(),
        RuntimeVersion = Environment.Version.ToString(),
        Exceptions = new List<ExceptionInfo>()
      };

      // The outer exception comes first, so a wrapper around an IOException gives two entries, the
      // wrapper and then the IOException. A null exception gives an empty list.
      for (Exception ex = exception; ex != null; ex = ex.InnerException)
      {
        packet.Exceptions.Add(new ExceptionInfo
        {
          Type = ex.GetType().FullName,
          Message = ex.Message,
          Source = ex.Source,
          StackTrace = ex.StackTrace
        });
      }

      return packet;
    }

    #endregion
  }
}
