/*
 * Flag set describing how an application starts; single-bit members combine with bitwise OR, and
 * the final members name common combinations.
 */
using System;

namespace Cyotek.ApplicationServices {
  [Flags]
  public enum StartupMode {
    Unknown = 0,
    Normal = 0x1,
    Console = 0x2,
    AfterLoad = 0x4,
    Debug = 0x8,
    // Members the two framework generations and their callers use.
    AutoShow = 0x10,
    NoGui = 0x20,
    NoExceptionHandler = 0x40,
    MultiInstance = 0x80,
    UserInterface = 0x100,
    MenusAndStatusStrip = 0x200,
    Windowed = 0x400,
    Extension = 0x800,
    Initialize = 0x1000,
    ApplicationSettings = 0x2000,
    Form = 0x4000,
    FirstLaunch = 0x8000,
    Command = 0x10000,
    Splash = 0x20000,
    Design = 0x40000,
    Quick = 0x80000,
    VirtualizedHost = 0x100000,
    Settings = 0x200000,
    StandardGui = AutoShow | UserInterface,
    /// <summary>
    /// Standard includes StandardGui, so it also sets AutoShow and UserInterface:
    /// 0x1|0x10|0x100|0x200|0x400|0x800|0x1000|0x2000 = 0x3F11.
    /// </summary>
    Standard = Normal | StandardGui | MenusAndStatusStrip | Windowed | Extension | Initialize | ApplicationSettings,
    Silent = Console | NoGui,
    /// <summary>
    /// Unattended equals Silent (0x22), so the two cannot be told apart at runtime.
    /// </summary>
    Unattended = Console | NoGui,
  }
}
