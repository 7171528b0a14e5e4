/*
 * Describes one error report as a data contract that JsonHelper turns into JSON. The Order values
 * fix the member order as timestamp, application, version, os, runtime, tags, user, comment,
 * exceptions. ToString gives the compact text and ToString(true) the indented text.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Cyotek.ErrorVault.Client.Serialization
{
  /// <summary>
  /// One error report: the exception chain, the program and system it came from, and the user's
  /// details and comment.
  /// </summary>
  [DataContract(Name = "packet", Namespace = "")]
  public class VaultPacket
  {
    #region Constructors

    /// <summary>
    /// Tags and User start non-null so callers can add to them straight away. Exceptions is not set
    /// here and stays null until a caller assigns it, as VaultPacketFactory does. Deserialization
    /// does not run this constructor, so a packet read from JSON holds only what the text gave it.
    /// </summary>
    public VaultPacket()
    {
      this.Tags = new List<string>();
      this.User = new VaultUser();
    }

    #endregion

    #region Properties

    [DataMember(Name = "application", Order = 1)]
    public string Application { get; set; }

    [DataMember(Name = "comment", Order = 8)]
    public string Comment { get; set; }

    [DataMember(Name = "exceptions", Order = 9)]
    public List<ExceptionInfo> Exceptions { get; set; }

    [DataMember(Name = "os", Order = 3)]
    public string OperatingSystem { get; set; }

    [DataMember(Name = "runtime", Order = 4)]
    public string RuntimeVersion { get; set; }

    [DataMember(Name = "tags", Order = 6)]
    public IList<string> Tags { get; set; }

    /// <summary>
    /// Written by JsonHelper in the round-trip "o" form, and VaultPacketFactory fills it with UTC
    /// time.
    /// </summary>
    [DataMember(Name = "timestamp", Order = 0)]
    public DateTime Timestamp { get; set; }

    [DataMember(Name = "user", Order = 7)]
    public VaultUser User { get; set; }

    [DataMember(Name = "version", Order = 2)]
    public string Version { get; set; }

    #endregion

    #region Methods

    public override string ToString()
    {
      return this.ToString(false);
    }

    /// <summary>
    /// The packet as JSON, indented over several lines when <paramref name="formatted"/> is set.
    /// </summary>
    public string ToString(bool formatted)
    {
      return JsonHelper.Write(this, formatted);
    }

    #endregion
  }

  [DataContract(Name = "user", Namespace = "")]
  public class VaultUser
  {
    #region Properties

    [DataMember(Name = "email", Order = 1)]
    public string Email { get; set; }

    [DataMember(Name = "name", Order = 0)]
    public string Name { get; set; }

    #endregion
  }

  /// <summary>
  /// There is one entry for each exception in a chain, and each entry is written with its type
  /// first.
  /// </summary>
  [DataContract(Name = "exception", Namespace = "")]
  public class ExceptionInfo
  {
    #region Properties

    [DataMember(Name = "message", Order = 1)]
    public string Message { get; set; }

    [DataMember(Name = "source", Order = 2)]
    public string Source { get; set; }

    [DataMember(Name = "stackTrace", Order = 3)]
    public string StackTrace { get; set; }

    [DataMember(Name = "type", Order = 0)]
    public string Type { get; set; }

    #endregion
  }
}
