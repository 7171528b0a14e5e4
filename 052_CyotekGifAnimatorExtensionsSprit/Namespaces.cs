// Namespace that SpriteSheetExtension imports and that holds nothing it uses (Extension and the command bar
// types are in Cyotek.ApplicationServices).

namespace Cyotek.ApplicationServices.Presentation
{
}
