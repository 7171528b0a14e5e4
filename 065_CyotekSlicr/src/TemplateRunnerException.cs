/*
 * Exception for template runs, optionally tagged with the Id of the failing template; RunTemplate
 * throws it with the host's error message when rendering returns null.
 */
using System;

namespace Cyotek.Slicr
{
  public class TemplateRunnerException : Exception
  {
    #region Fields

    private Guid _templateId;

    #endregion

    #region Constructors

    public TemplateRunnerException()
    {
    }

    public TemplateRunnerException(Guid templateId, string message)
      : base(message)
    {
      this.TemplateId = templateId;
    }

    public TemplateRunnerException(Guid templateId, string message, Exception innerException)
      : base(message, innerException)
    {
      this.TemplateId = templateId;
    }

    /// <summary>
    /// Without a template id, TemplateId keeps its default value.
    /// </summary>
    public TemplateRunnerException(string message)
      : base(message)
    {
    }

    public TemplateRunnerException(string message, Exception innerException)
      : base(message, innerException)
    {
    }

    #endregion

    #region Public Properties

    public Guid TemplateId
    {
      get { return _templateId; }
      protected set { _templateId = value; }
    }

    #endregion
  }
}
