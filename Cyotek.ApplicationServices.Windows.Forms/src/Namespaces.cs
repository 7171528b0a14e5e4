// Namespaces that 013 files import and that hold nothing these files use.

namespace Cyotek.Windows.Forms.IndirectUi.Commands
{
}
