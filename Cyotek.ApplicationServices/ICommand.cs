// Generation A command contract (the 003 copy of ICommand is the generation B shape); members from its users:
// CommandBase, CommandManager and the 013 Gen A command strips.
using System;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Cyotek.ApplicationServices
{
  public interface ICommand : IAction
  {
    #region Properties

    bool AsynchronousExecution { get; set; }

    #endregion

    #region Methods

    void Attach();

    void Bind(ToolStripItem item);

    void Execute(CommandSource commandSource, params object[] arguments);

    Task ExecuteAsync(CommandSource commandSource, params object[] arguments);

    void Popup(object sender, EventArgs e);

    bool Validate();

    #endregion
  }
}
