using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Cyotek.ErrorVault.Client.Serialization
{
  /// <summary>
  /// The server's answer to a report: links to the event and this occurrence, whether the event is
  /// new or already resolved, and the actions offered to the user.
  /// </summary>
  [DataContract(Name = "result", Namespace = "")]
  public class EventActionResult
  {
    #region Properties

    [DataMember(Name = "actions")]
    public List<EventAction> Actions { get; set; }

    [DataMember(Name = "dateResolved")]
    public DateTime DateResolved { get; set; }

    [DataMember(Name = "eventUri")]
    public string EventUri { get; set; }

    [DataMember(Name = "newEvent")]
    public bool NewEvent { get; set; }

    [DataMember(Name = "occurrenceUri")]
    public string OccurrenceUri { get; set; }

    [DataMember(Name = "resolved")]
    public bool Resolved { get; set; }

    #endregion
  }

  /// <summary>
  /// An action offered by the server, such as "visit" (open <see cref="Command"/> as a link) or
  /// "RunCommand" (a command for the user to run).
  /// </summary>
  [DataContract(Name = "action", Namespace = "")]
  public class EventAction
  {
    #region Properties

    [DataMember(Name = "command")]
    public string Command { get; set; }

    [DataMember(Name = "description")]
    public string Description { get; set; }

    [DataMember(Name = "type")]
    public string Type { get; set; }

    #endregion
  }
}
