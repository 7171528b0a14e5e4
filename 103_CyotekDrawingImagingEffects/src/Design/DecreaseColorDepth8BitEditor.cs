using System.ComponentModel;

namespace Cyotek.Drawing.Imaging.Effects.Design
{
    /// <summary>
    /// Provides a visual interface to allow customization of a <see cref="DecreaseColorDepth8BitConfigToken"/>.
    /// </summary>
    [ToolboxItem(false)]
    public sealed class DecreaseColorDepth8BitEditor : DecreaseColorDepth8BitEditorBase
    {
        #region Constructors

        /// <summary>
        /// Passes the same argument as DecreaseColorDepth4BitEditor, so the base sets up both
        /// editors alike.
        /// </summary>
        public DecreaseColorDepth8BitEditor()
            : base(false)
        {
        }

        #endregion
    }
}
