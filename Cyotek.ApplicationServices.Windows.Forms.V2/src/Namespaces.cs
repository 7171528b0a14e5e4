// Namespaces that 013 files import and that hold nothing these files use.

namespace Cyotek.ApplicationServices.Design
{
}

namespace Cyotek.ApplicationServices.Events
{
}

namespace Cyotek.ApplicationServices.Hosting
{
}


namespace Cyotek.ApplicationServices.Windows.Forms.Hosting
{
}

namespace Cyotek.Data.XmlSerialization
{
}

namespace Cyotek.DataServices
{
}

namespace Cyotek.DataServices.PackageServices
{
}
