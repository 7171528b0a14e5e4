// The Spriter application contract (missing from the parts): the members the main form implements and the
// add-in base (070), the UI commands and views (072) and the OptiPNG add-in (069) call.
using Cyotek.Collections;

namespace Cyotek.Spriter.ApplicationServices
{
  public interface ISpriterApplication : Cyotek.ApplicationServices.IApplication
  {
    #region Properties

    SpriterProject Project { get; }

    SpriterProjectBuilder ProjectBuilder { get; }

    ObservableCollection<Effect> SelectedEffects { get; }

    SpriteImageCollection SelectedImages { get; }

    TempFileCollection TemporaryFiles { get; }

    #endregion
  }
}
