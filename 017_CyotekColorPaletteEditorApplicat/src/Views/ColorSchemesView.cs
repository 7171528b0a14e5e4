/*
 * Registers the color schemes view as a bottom-docked viewer, opened with Ctrl+4 or the 's'
 * accelerator, and creates its ColorSchemesViewInterface control.
 */
using System;
using System.Windows.Forms;
using Cyotek.ApplicationServices;

namespace Cyotek.ColorPaletteEditor.ApplicationServices.Views {
    #region  Classes
    [AutoLoad]
    [Localizable(true)]
    public class ColorSchemesView : ViewerBase {
        #region  Constructors
        public ColorSchemesView() : base("ColorSchemesView") {
            this.Type = ViewerType.Bottom;
            this.SmallImageName = "SchemeView.Icon";
            this.ShortcutKeys = Keys.Control | Keys.D4;
            this.OrderIndex = 20;
            this.Accelerator = 's';
        }
        #endregion
        #region  Methods
        /// <summary>
        /// Returns a new ColorSchemesViewInterface on each call.
        /// </summary>
        protected override Control CreateControl() {
            return new ColorSchemesViewInterface();
        }
        #endregion
    }
    #endregion
}
