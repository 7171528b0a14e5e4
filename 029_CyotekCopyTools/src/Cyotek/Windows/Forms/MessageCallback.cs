/*
 * Callback type taking a window message by reference, so handlers can change it.
 */
using System.Windows.Forms;

namespace Cyotek.Windows.Forms
{
  internal delegate void MessageCallback(ref Message m);
}
