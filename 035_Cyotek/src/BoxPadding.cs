/*
 * Holds four integer padding sizes (left, top, right, bottom) and a flag that records whether they
 * were set as one shared value, which decides how All and ToString report them. Values come from
 * the constructors, from arithmetic operators that rebuild through the four-value constructor, or
 * from TryParse, which reads either one integer or four comma-separated ones. Side setters clear
 * the shared flag when they change a side, and the All setter restores it. Equality and hashing
 * compare only the four sizes and ignore the flag, so two equal values can print differently.
 */
namespace Cyotek {
    /// <summary>
    /// ExpandableObjectConverter lets a property grid show the four sides as child rows under a
    /// BoxPadding property.
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public struct BoxPadding : System.IEquatable<BoxPadding> {
        /// <summary>
        /// Built with the single-value constructor, so it is uniform. A default(BoxPadding) also
        /// has four zero sides but its flag is false, so it equals Empty while its IsEmpty is
        /// false.
        /// </summary>
        public static readonly BoxPadding Empty;

        private static readonly char[] separators;

        /// <summary>
        /// True only when the value was built as, or last assigned, one shared size. A default
        /// instance leaves it false.
        /// </summary>
        private bool uniform;

        private int bottom;

        private int left;

        private int right;

        private int top;

        static BoxPadding() {
            separators = new char[]{','};
            Empty = new BoxPadding(0);
        }

        /// <summary>
        /// Initializes a new instance of <see cref="BoxPadding"/> with each property set to the same value
        /// </summary>
        /// <param name="all">Value that is assigned to each property</param>
        public BoxPadding(int all) {
            this.uniform = true;
            this.top = this.left = this.right = this.bottom = all;
        }

        /// <summary>
        /// Initializes a new instance of <see cref="BoxPadding"/>.
        /// </summary>
        /// <param name="left">The left padding size, in pixels.</param>
        /// <param name="top">The top padding size, in pixels.</param>
        /// <param name="right">The right padding size, in pixels.</param>
        /// <param name="bottom">The bottom padding size, in pixels.</param>
        public BoxPadding(int left, int top, int right, int bottom) {
            this.top = top;
            this.left = left;
            this.right = right;
            this.bottom = bottom;

            // Recomputed here so four equal sizes count as uniform, e.g. (2,2,2,2) prints as a
            // single 2 and All returns 2.
            this.uniform = this.top == this.left && this.top == this.right && this.top == this.bottom;
        }

        #region Static Methods

        public static BoxPadding operator +(BoxPadding p1, BoxPadding p2) {
            // Goes through the four-value constructor, so uniformity is recomputed: (1,2,3,4) +
            // (3,2,1,0) gives (4,4,4,4), which is uniform.
            return new BoxPadding(p1.Left + p2.Left, p1.Top + p2.Top, p1.Right + p2.Right, p1.Bottom + p2.Bottom);
        }

        public static bool operator ==(BoxPadding p1, BoxPadding p2) {
            // Compares the four sizes only and ignores the uniform flag.
            return p1.Left == p2.Left && p1.Top == p2.Top && p1.Right == p2.Right && p1.Bottom == p2.Bottom;
        }

        public static bool operator !=(BoxPadding p1, BoxPadding p2) {
            return !(p1 == p2);
        }

        public static BoxPadding operator -(BoxPadding p1, BoxPadding p2) {
            return new BoxPadding(p1.Left - p2.Left, p1.Top - p2.Top, p1.Right - p2.Right, p1.Bottom - p2.Bottom);
        }

        /// <summary>
        /// Adds two <see cref="BoxPadding"/> values.
        /// </summary>
        /// <param name="p1">First value.</param>
        /// <param name="p2">Second value.</param>
        /// <returns>A <see cref="BoxPadding"/> structure that is the result of adding the values of <paramref name="p1"/> and <paramref name="p2"/>.</returns>
        public static BoxPadding Add(BoxPadding p1, BoxPadding p2) {
            return p1 + p2;
        }

        /// <summary>
        /// Parses the specified string representation into a <see cref="BoxPadding"/>
        /// </summary>
        /// <param name="s">The string.</param>
        /// <returns>A new <see cref="BoxPadding" /> instance with either one or four values, depending on the string representation specified.</returns>
        public static BoxPadding Parse(string s) {
            BoxPadding result;

            if (!BoxPadding.TryParse(s, out result)) {
                // A failed TryParse becomes an ArgumentException whose message and parameter name
                // come from StringLookup.
                throw new System.ArgumentException(StringLookup.GetString(16818), StringLookup.GetString(18023));
            }

            return result;
        }

        /// <summary>
        /// Subtracts one <see cref="BoxPadding"/> value from another.
        /// </summary>
        /// <param name="p1">First value.</param>
        /// <param name="p2">Second value.</param>
        /// <returns>A <see cref="BoxPadding"/> structure that is the result of subtracting the values of <paramref name="p1"/> and <paramref name="p2"/>.</returns>
        public static BoxPadding Subtract(BoxPadding p1, BoxPadding p2) {
            return p1 - p2;
        }

        /// <summary>
        /// Only reports whether s would parse and discards the parsed value.
        /// </summary>
        public static bool TryParse(string s) {
            BoxPadding padding;

            return BoxPadding.TryParse(s, out padding);
        }

        /// <summary>
        /// Converts the specified string representation into a <see cref="BoxPadding"/>
        /// </summary>
        /// <param name="s">The string.</param>
        /// <param name="boxPadding">The resulting padding.</param>
        /// <returns>A new <see cref="BoxPadding" /> instance with either one or four values, depending on the string representation specified.</returns>
        public static bool TryParse(string s, out BoxPadding boxPadding) {
            bool result;

            result = false;
            // This default is what the out parameter holds on failure: all sides zero and the
            // uniform flag false.
            boxPadding = new BoxPadding();

            // s must not be null, because IndexOf is called on it directly. Any comma selects the
            // four-value form.
            if (s.IndexOf(',') != -1) {
                string[] bits;

                bits = s.Split(separators);

                // Exactly four parts are required. "1,2,3" and "1,2,3,4,5" fail, and so does
                // "1,,3,4", because an empty part does not parse as an integer.
                if (bits.Length == 4) {
                    int l;
                    int t;
                    int r;
                    int b;
                    // Parts are read in left, top, right, bottom order. int.TryParse accepts
                    // surrounding whitespace, so "1, 2, 3, 4" parses.
                    if (int.TryParse(bits[0], out l)) {
                        if (int.TryParse(bits[1], out t)) {
                            if (int.TryParse(bits[2], out r)) {
                                if (int.TryParse(bits[3], out b)) {
                                    result = true;
                                    boxPadding = new BoxPadding(l, t, r, b);
                                }
                            }
                        }
                    }
                }
            } else {
                int padding;

                // Without a comma the whole string is one size applied to every side, e.g. "5"
                // gives a uniform 5.
                if (int.TryParse(s, out padding)) {
                    result = true;
                    boxPadding = new BoxPadding(padding);
                }
            }

            return result;
        }

        private static BoxPadding ParseJson(string literal) {
            BoxPadding result;

            if (!BoxPadding.TryParse(literal, out result)) {
                // Follows the same rules as TryParse, but a failure surfaces as
                // InvalidDataException instead of ArgumentException.
                throw new System.IO.InvalidDataException(StringLookup.GetString(18041));
            }

            return result;
        }

        #endregion

        #region Properties

        /// <summary>
        /// RefreshProperties.All makes a property grid re-read every property after a change,
        /// because setting All alters the sides and setting a side alters All.
        /// </summary>
        [System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
        public int All {
            get {
                // A result of -1 signals mixed sides. Once a side setter clears the flag it stays
                // clear even if the sides become equal again: new BoxPadding(5), then Top = 3,
                // then Top = 5 still gives -1.
                return uniform ? this.top : -1;
            }
            set {
                // Assigning the current value to an already uniform padding does nothing.
                // Otherwise every side takes the value and the flag is set.
                if (!this.uniform || this.top != value) {
                    this.uniform = true;
                    this.top = this.left = this.right = this.bottom = value;
                }
            }
        }

        [System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
        public int Bottom {
            get {
                return this.bottom;
            }
            set {
                // Writes the value and clears the uniform flag only when the value differs.
                // Assigning the current value leaves the flag as it is.
                if (this.uniform && this.bottom != value || this.bottom != value) {
                    this.uniform = false;
                    this.bottom = value;
                }
            }
        }

        /// <summary>
        /// Browsable(false) hides this derived total from the property grid.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public int Horizontal {
            get {
                return this.Left + this.Right;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public bool IsEmpty {
            get {
                // Relies on All, so only a uniform padding of 0 counts as empty. (0,0,0,0) from
                // the four-value constructor is uniform and counts, but a default instance does
                // not.
                return this.All == 0;
            }
        }

        [System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
        public int Left {
            get {
                return this.left;
            }
            set {
                // Same rule as Bottom: only a different value clears the flag.
                if (this.uniform && this.left != value || this.left != value) {
                    this.uniform = false;
                    this.left = value;
                }
            }
        }

        [System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
        public int Right {
            get {
                return this.right;
            }
            set {
                // Same rule as Bottom: only a different value clears the flag.
                if (this.uniform && this.right != value || this.right != value) {
                    this.uniform = false;
                    this.right = value;
                }
            }
        }

        [System.ComponentModel.Browsable(false)]
        public System.Drawing.Size Size {
            get {
                // Width is Left + Right and height is Top + Bottom, e.g. (1,2,3,4) gives 4 by 6.
                return new System.Drawing.Size(this.Horizontal, this.Vertical);
            }
        }

        [System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
        public int Top {
            get {
                return this.top;
            }
            set {
                // Same rule as Bottom: only a different value clears the flag.
                if (this.uniform && this.top != value || this.top != value) {
                    this.uniform = false;
                    this.top = value;
                }
            }
        }

        [System.ComponentModel.Browsable(false)]
        public int Vertical {
            get {
                return this.Top + this.Bottom;
            }
        }

        #endregion

        #region Public Methods

        public override bool Equals(object other) {
            // Only a boxed BoxPadding can match; null or any other type gives false.
            return other is BoxPadding && (BoxPadding)other == this;
        }

        public override int GetHashCode() {
            unchecked {
                int l;
                int t;
                int r;
                int b;

                l = this.left.GetHashCode();
                t = this.top.GetHashCode();
                r = this.right.GetHashCode();
                b = this.bottom.GetHashCode();

                // Combines the four hashes with seed 17 and multiplier 23. The unchecked block
                // lets the products wrap instead of throwing.
                return ((((17 * 23) + l) * 23 + t) * 23 + r) * 23 + b;
            }
        }

        public override string ToString() {
            string result;

            // A uniform value prints as one number, which the single-value branch of TryParse
            // reads back.
            if (this.uniform) {
                result = this.top.ToString(System.Globalization.CultureInfo.InvariantCulture);
            } else {
                // Mixed sides print in left, top, right, bottom order, the order TryParse expects,
                // joined by a separator taken from StringLookup. Invariant culture keeps the
                // digits independent of the current locale.
                result = this.left.ToString(System.Globalization.CultureInfo.InvariantCulture) + StringLookup.GetString(17985) + this.top.ToString(System.Globalization.CultureInfo.InvariantCulture) + StringLookup.GetString(17985) + this.right.ToString(System.Globalization.CultureInfo.InvariantCulture) + StringLookup.GetString(17985) + this.bottom.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
            return result;
        }

        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        internal bool IsUniform() {
            return this.uniform;
        }

        private string FormatJson() {
            // Produces the same text as ToString, as the counterpart of ParseJson.
            return this.ToString();
        }

        #endregion

        #region IEquatable<BoxPadding> Members

        public bool Equals(BoxPadding other) {
            // Reads other's sides through its properties and this value's sides through fields.
            // Either way only the sizes are compared.
            return other.Left == this.left && other.Top == this.top && other.Right == this.right && other.Bottom == this.bottom;
        }

        #endregion
    }
}
