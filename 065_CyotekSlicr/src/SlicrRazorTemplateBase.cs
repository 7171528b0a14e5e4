/*
 * A Razor template base that exposes the SlicrProject passed as the template's context through
 * Project, so templates can read project data.
 */
using Cyotek.RazorHosting.TemplateBase;

namespace Cyotek.Slicr
{
  public class SlicrRazorTemplateBase : RazorTemplateBase
  {
    #region Fields

    private SlicrProject _project;

    #endregion

    #region Public Methods

    public override void InitializeTemplate(object context, object configurationData)
    {
      base.InitializeTemplate(context, configurationData);

      // Any context that is not a SlicrProject leaves Project unchanged, which means null unless
      // it was assigned beforehand.
      if (context is SlicrProject)
      {
        this.Project = context as SlicrProject;
      }
    }

    #endregion

    #region Properties

    public SlicrProject Project
    {
      get
      {
        return _project;
      }
      set
      {
        _project = value;
      }
    }
    #endregion
  }
}
