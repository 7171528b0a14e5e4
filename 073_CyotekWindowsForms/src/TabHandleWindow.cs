/*
 * Wraps a native SysTabControl32 child window for the owning TabControl, which assigns the handle
 * in WndProc. DrawTab reads HitOffset to skip or narrow tabs; it starts at 0, which disables that
 * clipping.
 */
using System.Security.Permissions;
using Cyotek.Win32;

namespace Cyotek.Windows.Forms
{
    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    internal class TabHandleWindow : System.Windows.Forms.NativeWindow
    {
        #region Private Variables

        private readonly TabControl _tabControl;

        private int _hitOffset;

        #endregion

        public int HitOffset
        {
            get { return _hitOffset; }
        }

        #region Constructor

        public TabHandleWindow(TabControl tabControl)
        {
            this._tabControl = tabControl;
        }

        #endregion
    }
}
