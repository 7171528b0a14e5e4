using System.ComponentModel;

namespace Cyotek.Drawing.Imaging.Effects.Design
{
    /// <summary>
    /// Provides a visual interface to allow customization of a <see cref="DecreaseColorDepth4BitConfigToken"/>.
    /// </summary>
    [ToolboxItem(false)]
    public sealed class DecreaseColorDepth4BitEditor : DecreaseColorDepth8BitEditorBase
    {
        #region Constructors

        /// <summary>
        /// All behaviour comes from DecreaseColorDepth8BitEditorBase; this type only fixes its
        /// constructor argument.
        /// </summary>
        public DecreaseColorDepth4BitEditor()
            : base(false)
        {
        }

        #endregion
    }
}
