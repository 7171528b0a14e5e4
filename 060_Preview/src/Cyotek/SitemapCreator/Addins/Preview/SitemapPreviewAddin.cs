/*
 * An addin that supplies its descriptive metadata. On initialization it registers the assembly of
 * this instance's runtime type with the view manager.
 */
using System.ComponentModel.Design;
using Cyotek.ApplicationServices;

namespace Cyotek.SitemapCreator.Addins.Preview
{
  public class SitemapPreviewAddin : SitemapAddin
  {
    #region Properties

    public override string Author => "Cyotek Ltd";

    public override string AuthorUri => "https://www.cyotek.example/";

    public override string Description => "Provides preview capabilities for any installed providers addins.";

    public override string Title => "Preview";

    #endregion Properties

    #region Methods

    public override void Initialize(ServiceContainer serviceContainer, StartupMode startupMode)
    {
      // The base initialization runs first, so the registration below follows whatever setup the
      // base class performs.
      base.Initialize(serviceContainer, startupMode);
      base.ViewManager.RegisterAssembly(base.GetType().Assembly);
    }

    #endregion Methods
  }
}
