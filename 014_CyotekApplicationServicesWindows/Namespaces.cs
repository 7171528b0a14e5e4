// Namespaces that 014 files import and that hold nothing these files use (image box types are in 073's
// Cyotek.Windows.Forms, CommandSource in Cyotek.ApplicationServices).

namespace Cyotek.UI
{
}
