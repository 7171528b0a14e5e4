/*
 * Event arguments that carry one plugin instance of type T to event handlers.
 */
namespace Cyotek {
    public class PluginEventArgs<T> : System.EventArgs {
        #region Fields

        private T instance;
        #endregion

        #region Constructors

        public PluginEventArgs(T instance) : this() {
            this.Instance = instance;
        }

        /// <summary>
        /// Lets derived classes start empty and fill Instance later through its protected setter.
        /// </summary>
        protected PluginEventArgs() {
        }

        #endregion

        #region Public Properties
        public T Instance {
            get {
                return this.instance;
            }
            protected set {
                this.instance = value;
            }
        }
        #endregion
    }
}
