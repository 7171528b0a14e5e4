// Namespaces that 109 files import and that hold nothing these files use.

namespace Cyotek.Core
{
}

namespace Cyotek.Data.Serialization
{
}

namespace Cyotek.Spriter.Windows.Forms
{
}
