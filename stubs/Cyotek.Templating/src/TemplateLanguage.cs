// Stand-in for the Cyotek templating engine (Cyotek.Templating.Engine): the template languages.

namespace Cyotek.Templating.Engine
{
  public enum TemplateLanguage
  {
    Lava
  }
}
