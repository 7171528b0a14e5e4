/*
 * The collection of command bars. It adds overloads that build a bar from a name, caption text,
 * dock alignment and initial visibility, and supports removal by position or by name.
 */
namespace Cyotek.ApplicationServices
{
  public interface ICommandBars : IComponentCollection<ICommandBar>
  {
    #region  Methods

    void Add(ICommandBar item);

    ICommandBar Add(string name);

    ICommandBar Add(string name, bool visible);

    ICommandBar Add(string name, string text);

    ICommandBar Add(string name, string text, bool visible);

    /// <summary>
    /// Given an alignment and only text, this overload passes no name, unlike the three-argument
    /// alignment overload below it.
    /// </summary>
    ICommandBar Add(DockAlignment alignment, string text);

    ICommandBar Add(DockAlignment alignment, string name, string text);

    ICommandBar Add(DockAlignment alignment, string name, string text, bool visible);

    void Clear();

    void Remove(int index);

    void Remove(string name);
    #endregion
  }
}
