using System;

namespace Cyotek.ApplicationServices {
    #region Abstract Classes
    /// <summary>
    /// Provides a base class for maintaining a collection of <see cref="ICommandBar"/> instances.
    /// </summary>
    /// <example>
    /// <para>It is common practice to declare a new custom collection for each implementation of an <see cref="IApplication"/>.</para>
    /// <code language="c#">
    /// public sealed class CommandBars : CommandBars
    /// {
    ///  // This class is a concrete implementation of a CommandBars collection
    /// }
    /// </code>
    /// </example>
    public abstract class CommandBars :
      ComponentCollection<string, ICommandBar>,
      ICommandBars {
        #region Abstract Methods
        /// <summary>
        /// When implemented in a derived class, creates a new <see cref="ICommandBar">command bar</see> based on the specified parameters.
        /// </summary>
        /// <param name="alignment">The <see cref="DockAlignment"/> of the bar.</param>
        /// <param name="name">The name.</param>
        /// <param name="text">The text.</param>
        /// <param name="visible">Specifies whether the bar is visible.</param>
        /// <returns>The new command bar.</returns>
        protected abstract ICommandBar CreateBar(DockAlignment alignment, string name, string text, bool visible);
        #endregion
        #region Protected Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="CommandBars"/> class.
        /// </summary>
        /// <param name="application">The <see cref="IApplication"/> the collection is associated with.</param>
        protected CommandBars(IApplication application)
          : base(StringComparer.OrdinalIgnoreCase, application) {
        }

         /// <summary>
         /// No application is passed, so bars added through this collection get an unset
         /// Application.
         /// </summary>
         protected CommandBars() : base()
    {
  }
        #endregion

        #region Protected Methods

        #region Overridden methods
        protected override string GetKeyForItem(ICommandBar item) {
            // Bars are keyed by Name; with the application constructor the key ignores case.
            return item.Name;
        }

        protected override void InsertItem(int index, ICommandBar item) {
            // Application is set before the base insert; unlike command items, a bar is given no
            // owner here.
            item.Application = Application;
            base.InsertItem(index, item);
        }
        #endregion
        #endregion

        #region Public Methods

        /// <summary>
        /// Adds a new <see cref="ICommandBar"/> to the end of the collection using the specified parameters.
        /// </summary>
        /// <param name="item">The item to add.</param>
        public void Add(ICommandBar item) {
            AddItem(item);
        }

        public virtual ICommandBar Add(DockAlignment alignment, string name, string text) {
            return this.Add(alignment, name, text, true);
        }

        public ICommandBar Add(DockAlignment alignment, string name, string text, bool visible) {
            ICommandBar commandBar;

            commandBar = this.CreateBar(alignment, name, text, visible);
            // AddItem is used, so how the base collection handles a duplicate name decides what
            // happens.
            this.AddItem(commandBar);

            return commandBar;
        }

        public ICommandBar Add(string name) {
            return this.Add(name, true);
        }

        public ICommandBar Add(string name, bool visible) {
            // The caption is translated from the name through the shared provider and not through
            // Application.GetLocalizedString as item captions are.
            return Add(name, Cyotek.TranslationProvider.Translate(name), visible);
        }

        public ICommandBar Add(string name, string text) {
            return this.Add(name, text, true);
        }

        public ICommandBar Add(string name, string text, bool visible) {
            // Bars added without an alignment dock at the top.
            return this.Add(DockAlignment.Top, name, text, visible);
        }

        public ICommandBar Add(DockAlignment alignment, string text) {
            // The text is used as both the name, which is the key, and the caption.
            return this.Add(alignment, text, text);
        }

        /// <summary>
        /// Clears this instance.
        /// </summary>
        public void Clear() {
            ClearItems();
        }

        public void Remove(int index) {
            RemoveItem(this[index]);
        }

        /// <summary>
        /// Removes the specified command bar based on its name.
        /// </summary>
        /// <param name="name">The name of the command bar.</param>
        public void Remove(string name) {
            RemoveItem(this[name]);
        }
        #endregion
    }
    #endregion
}
