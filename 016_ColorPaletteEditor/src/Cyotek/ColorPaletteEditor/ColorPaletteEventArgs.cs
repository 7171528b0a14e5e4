using System;

namespace Cyotek.ColorPaletteEditor
{
    /// <summary>
    /// Provides event arguments for when a palette operation occurs
    /// </summary>
    /// <seealso cref="System.EventArgs" />
    public class ColorPaletteEventArgs : EventArgs
    {
        #region Constructors

        /// <summary>
        /// Stores the position of the affected item; the protected parameterless constructor lets
        /// derived types set Index themselves.
        /// </summary>
        public ColorPaletteEventArgs(int index): this()
        {
            this.Index = index;
        }

        protected ColorPaletteEventArgs()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the index of the item the event relates to.
        /// </summary>
        /// <value>
        /// The index of the affected item.
        /// </value>
        public int Index { get; protected set; }

        #endregion
    }
}
