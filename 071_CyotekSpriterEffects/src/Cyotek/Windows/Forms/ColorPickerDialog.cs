// The colour dialog ModalColorEditor keeps a field of; nothing opens it.
using System.Windows.Forms;

namespace Cyotek.Windows.Forms
{
  internal class ColorPickerDialog : Form
  {
  }
}
