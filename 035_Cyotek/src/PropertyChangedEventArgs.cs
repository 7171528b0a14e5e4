/*
 * Property-change arguments that carry a typed value alongside the property name.
 */
namespace Cyotek {
    public class PropertyChangedEventArgs<TValue> : System.ComponentModel.PropertyChangedEventArgs {
        #region Fields

        private TValue item;

        #endregion

        #region Constructors

        public PropertyChangedEventArgs(string propertyName, TValue item)
            : base(propertyName) {
            // Item is set once here; afterwards only derived classes can change it.
            this.Item = item;
        }

        #endregion

        #region Properties

        public TValue Item {
            get {
                return this.item;
            }
            protected set {
                this.item = value;
            }
        }

        #endregion
    }
}
