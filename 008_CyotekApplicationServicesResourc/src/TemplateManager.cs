/*
 * A resource manager for Template items; the shorter constructors chain to the two-argument one,
 * which passes group and category to the base.
 */
namespace Cyotek.ApplicationServices.ResourceManager
{
  public class TemplateManager : ResourceManager<Cyotek.ApplicationServices.ResourceManager.Template>
  {
    public TemplateManager()
      : this((string) null)
    {
    }

    public TemplateManager(string category)
      : this(e.bh, category)
    {
    }

    public TemplateManager(string group, string category)
      : base(group, category)
    {
    }
  }
}
