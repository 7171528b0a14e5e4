/*
 * Command that holds an external tools collection, given at construction and replaceable only by
 * subclasses.
 */
namespace Cyotek.ApplicationServices.Commands
{
  public class ExternalToolCommand : CommandBase
  {
    private ExternalToolsCollection _tools;

    public ExternalToolCommand(string name, ExternalToolsCollection tools)
       : base(name)
    {
      this.Tools = tools;
    }

    public ExternalToolsCollection Tools
    {
      get { return _tools; }
      protected set { _tools = value; }
    }
  }
}
