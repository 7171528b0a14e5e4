/*
 * Byte-backed GIF block markers, so values compare directly with bytes read from a stream.
 */
namespace Cyotek.Drawing
{
  public enum GifControlCode : byte
  {
    ApplicationExtension = 255,
    CommentExtension = 254,
    GraphicControlExtension = 249,
    ImageDescriptor = 44,
    PlainTextExtension = 1,
    ExtensionIntroducer = 33,
    BlockTerminator = 0,
    Trailer = 59
  }
}
