/*
 * Edits a URI in a borderless inner TextBox that is shown only while the control has the input
 * focus. When it does not, the control paints the resolved address itself, with the scheme,
 * authority, path, query and fragment drawn as separate coloured runs. Whenever Text or BaseUri
 * changes, ApplyValue turns the text into ResolvedUri, checking first for trimming, patterns, the
 * base address and a missing scheme. The inner box's text changes and key events are pushed back
 * into this control, so Text, ResolvedUri and the key events stay in step with what is typed.
 * Leaving the control rewrites the text into its normalised form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using Cyotek.Drawing;
using Cyotek.Web.Crawler.Ui.Design;
using Cyotek.Win32;

namespace Cyotek.Web.Crawler.Ui
{
    /// <summary>
    /// Owns one child TextBox, created in InitializeEditor before any other member touches it;
    /// painting, layout and focus handling all work with that box.
    /// </summary>
    [Designer(typeof(BaselineSnapControlDesigner))]
    [DefaultProperty(nameof(Text))]
    [DefaultEvent(nameof(TextChanged))]
    internal class UriTextBox : Control
    {
        #region Constants

        /// <summary>
        /// Width in pixels kept for the border on each side; added to _textPadding and Padding both
        /// in layout and in painting.
        /// </summary>
        private const int _borderPadding = 2;

        /// <summary>
        /// Shared by every draw and measure call, so the measured width of each run matches what
        /// was drawn.
        /// </summary>
        private const DrawTextFlags _textFlags = DrawTextFlags.EndEllipsis | DrawTextFlags.NoPrefix | DrawTextFlags.ExpandTabs | DrawTextFlags.SingleLine | DrawTextFlags.VerticalCenter;

        /// <summary>
        /// Extra pixels between the border and the text on each side.
        /// </summary>
        private const int _textPadding = 2;

        #endregion

        #region Static Fields

        /// <summary>
        /// Keys for this control's Events list; each add, remove and raise of one event uses the
        /// same static object.
        /// </summary>
        private static readonly object _propertyChangedMultiline;

        private static readonly object _propertyChangedAcceptsTab;

        private static readonly object _propertyChangedBase;

        /// <summary>
        /// Characters whose presence alone makes IsRegularExpression treat the text as a pattern.
        /// </summary>
        private static readonly char[] _regexCharacters;

        #endregion

        #region Fields

        private bool _multiline;

        private bool _acceptsTab;

        private bool _uriHighlighting;

        private bool _allowPatterns;

        /// <summary>
        /// Set by ApplyValue when AllowPatterns is on and the text looks like a pattern; painting
        /// then draws the raw text with no URI colouring.
        /// </summary>
        private bool _isPattern;

        private AutoCompleteMode _autoCompleteMode;

        private AutoCompleteSource _autoCompleteSource;

        /// <summary>
        /// Optional address that relative text is combined with; when the text is empty it also
        /// serves as the resolved URI.
        /// </summary>
        private Uri _baseUri;

        /// <summary>
        /// True when there is nothing to compare, or when both URIs are absolute and have the same
        /// authority; when false, the authority is painted in OrangeRed.
        /// </summary>
        private bool _isSameAuthority;

        private bool _needsNormalizing;

        /// <summary>
        /// Set once in the constructor; chooses between themed and classic drawing of the border.
        /// </summary>
        private bool _useVisualStyles;

        private bool _fixedHeight;

        /// <summary>
        /// State used for the themed border: Selected while the editor has focus, Disabled when the
        /// control is disabled, and otherwise Normal or Readonly.
        /// </summary>
        private TextBoxState _textBoxState;

        private TextBox _textBox;

        /// <summary>
        /// Result of the last ApplyValue; null when the text could not be turned into a URI or
        /// resolving it threw.
        /// </summary>
        private Uri _resolvedUri;

        #endregion

        #region  Constructors 

        /// <summary>
        /// Creates the event keys and the pattern characters once for all instances.
        /// </summary>
        static UriTextBox()
        {
            _propertyChangedMultiline = new object();
            _propertyChangedAcceptsTab = new object();
            _propertyChangedBase = new object();
            _regexCharacters = new char[] { '*', '{' };
        }

        /// <summary>
        /// Order matters: the editor must exist before ForeColor, Size and the height update run,
        /// because their handlers read _textBox.
        /// </summary>
        public UriTextBox()
        {
            // Double buffering hides flicker between painting the background and painting the
            // coloured text runs.
            this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.StandardDoubleClick, false);

            this._textBoxState = TextBoxState.Normal;
            this._autoCompleteMode = AutoCompleteMode.Suggest;
            this._autoCompleteSource = AutoCompleteSource.AllUrl;
            this._uriHighlighting = true;

            this.InitializeEditor();

            base.BackColor = SystemColors.Window;
            base.ForeColor = SystemColors.WindowText;

            // Checks once whether themed text box drawing is available.
            this.CheckForTextBoxStyleChanges();

            // Sets the default width; UpdateTextBoundsHeight then replaces the height with one
            // sized to the editor's font.
            this.Size = new Size(100, 24);

            this.UpdateTextBoundsHeight();
        }

        #endregion

        #region  Events 

        /// <summary>
        /// Raised only when Multiline actually changes value.
        /// </summary>
        [Category("Property Changed")]
        public event EventHandler MultilineChanged
        {
            add
            {
                this.Events.AddHandler(_propertyChangedMultiline, value);
            }
            remove
            {
                this.Events.RemoveHandler(_propertyChangedMultiline, value);
            }
        }

        [Category("Property Changed")]
        public event EventHandler AcceptsTabChanged
        {
            add
            {
                this.Events.AddHandler(_propertyChangedAcceptsTab, value);
            }
            remove
            {
                this.Events.RemoveHandler(_propertyChangedAcceptsTab, value);
            }
        }

        /// <summary>
        /// Exposes the base background-image change event under a name hidden from the designer and
        /// from IntelliSense.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public event EventHandler ImageChangedNotice
        {
            add
            {
                base.BackgroundImageChanged += value;
            }
            remove
			{
				base.BackgroundImageChanged -= value;
			}
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public event EventHandler ImageLayoutChangedNotice
        {
            add
            {
                base.BackgroundImageLayoutChanged += value;
            }
            remove
			{
				base.BackgroundImageLayoutChanged -= value;
			}
        }

        /// <summary>
        /// Raised only when BaseUri changes; edits to Text do not raise it.
        /// </summary>
        [Category("Property Changed")]
        public event EventHandler UriChanged
        {
            add
            {
                this.Events.AddHandler(_propertyChangedBase, value);
            }
            remove
            {
                this.Events.RemoveHandler(_propertyChangedBase, value);
            }
        }

        /// <summary>
        /// Passes the base MouseDoubleClick event through under a hidden name.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public event MouseEventHandler MouseDoubleClickNotice
        {
            add
            {
                base.MouseDoubleClick += value;
            }
            remove
            {
                base.MouseDoubleClick -= value;
            }
        }

        #endregion

        #region  Properties 

        [Category("Behavior")]
        [DefaultValue(false)]
        public bool Multiline
        {
            get
            {
                return this._multiline;
            }
            set
            {
                if (this._multiline != value)
                {
                    this._multiline = value;
                    // Only the editor's AcceptsReturn setting follows this property.
                    this._textBox.AcceptsReturn = value;

                    this.OnMultilineChanged(EventArgs.Empty);
                }
            }
        }

        [Category("Behavior")]
        [DefaultValue(false)]
        public bool AcceptsTab
        {
            get
            {
                return this._acceptsTab;
            }
            set
            {
                if (this._acceptsTab != value)
                {
                    this._acceptsTab = value;
                    this._textBox.AcceptsTab = value;

                    this.OnAcceptsTabChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Read only while painting: when Text is empty but ResolvedUri came from BaseUri, this
        /// decides whether the base address is drawn coloured or nothing is drawn.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(true)]
        public bool UriHighlighting
        {
            get
            {
                return this._uriHighlighting;
            }
            set
            {
                this._uriHighlighting = value;
            }
        }

        /// <summary>
        /// Only read by ApplyValue, so a change takes effect the next time Text or BaseUri changes.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(false)]
        public bool AllowPatterns
        {
            get
            {
                return this._allowPatterns;
            }
            set
            {
                this._allowPatterns = value;
            }
        }

        /// <summary>
        /// Kept in the field and also passed on to the editor, which does the actual suggesting.
        /// </summary>
        [Category("Data")]
        [DefaultValue(typeof(AutoCompleteMode), nameof(AutoCompleteMode.Suggest))]
        public virtual AutoCompleteMode AutoCompleteBehavior
        {
            get
            {
                return this._autoCompleteMode;
            }
            set
            {
                this._autoCompleteMode = value;
                this._textBox.AutoCompleteMode = value;
            }
        }

        [Category("Data")]
        [DefaultValue(typeof(AutoCompleteSource), nameof(AutoCompleteSource.AllUrl))]
        public virtual AutoCompleteSource AutoCompleteItems
        {
            get
            {
                return this._autoCompleteSource;
            }
            set
            {
                this._autoCompleteSource = value;
                this._textBox.AutoCompleteSource = value;
            }
        }

        [DefaultValue(typeof(Color), nameof(SystemColors.Window))]
        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                base.BackColor = value;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Image BackgroundImage
        {
            get
            {
                return base.BackgroundImage;
            }
            set
            {
                base.BackgroundImage = value;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override ImageLayout BackgroundImageLayout
        {
            get
            {
                return base.BackgroundImageLayout;
            }
            set
            {
                base.BackgroundImageLayout = value;
            }
        }

        /// <summary>
        /// Uses Uri's equality operator, so assigning an equal URI neither resolves again nor
        /// raises UriChanged.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(typeof(Uri), null)]
        public virtual Uri BaseUri
        {
            get
            {
                return this._baseUri;
            }
            set
            {
                bool raiseEvent;

                raiseEvent = this._baseUri != value;

                if (raiseEvent)
                {
                    this._baseUri = value;

                    this.ApplyValue();
                    this.OnUriChanged(EventArgs.Empty);
                }
            }
        }

        [DefaultValue(typeof(Color), nameof(SystemColors.WindowText))]
        public override Color ForeColor
        {
            get
            {
                return base.ForeColor;
            }
            set
            {
                base.ForeColor = value;
            }
        }

        /// <summary>
        /// The editor holds the flag; UpdateReadOnlyState then picks the themed border state to
        /// match.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(false)]
        public virtual bool IsReadOnly
        {
            get
            {
                return this._textBox.ReadOnly;
            }
            set
            {
                this._textBox.ReadOnly = value;
                this.UpdateReadOnlyState();
            }
        }

        /// <summary>
        /// When false, OnTextChanged strips a leading BaseUri string from Text.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(false)]
        public bool FixedHeight
        {
            get
            {
                return this._fixedHeight;
            }
            set
            {
                this._fixedHeight = value;
            }
        }

        /// <summary>
        /// The getter returns the last computed result. The setter only writes OriginalString into
        /// Text, so the value read back is resolved again and may differ; assigning null clears
        /// Text, after which ResolvedUri equals BaseUri.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Uri ResolvedUri
        {
            get
            {
                return this._resolvedUri;
            }
            set
            {
                this.Text = value != null ? value.OriginalString : null;
            }
        }

        #endregion

        #region  Protected members 

        /// <summary>
        /// I-beam over the painted area, because a click there starts editing.
        /// </summary>
        protected override Cursor DefaultCursor
        {
            get
            {
                return Cursors.IBeam;
            }
        }

        protected TextBox InnerTextBox
        {
            get
            {
                return this._textBox;
            }
        }

        #endregion

        #region  Methods 

        /// <summary>
        /// Detaches and disposes the editor; afterwards _textBox is null, so any member that reads
        /// it must not run.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.Controls.Remove(this._textBox);
                this._textBox.TextChanged -= this.TextBox_TextChanged;
                this._textBox.GotFocus -= this.TextBox_GotFocus;
                this._textBox.LostFocus -= this.TextBox_LostFocus;
                this._textBox.KeyDown -= this.TextBox_KeyDown;
                this._textBox.KeyPress -= this.TextBox_KeyPress;
                this._textBox.KeyUp -= this.TextBox_KeyUp;
                this._textBox.PreviewKeyDown -= this.TextBox_PreviewKeyDown;
                this._textBox.Dispose();

                this._textBox = null;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Reads the delegate from the Events list by key; a null entry means nobody has
        /// subscribed.
        /// </summary>
        protected virtual void OnMultilineChanged(EventArgs e)
        {
            EventHandler handler;

            handler = (EventHandler)this.Events[_propertyChangedMultiline];

            handler?.Invoke(this, e);
        }

        protected virtual void OnAcceptsTabChanged(EventArgs e)
        {
            EventHandler handler;

            handler = (EventHandler)this.Events[_propertyChangedAcceptsTab];

            handler?.Invoke(this, e);
        }

        protected virtual void OnUriChanged(EventArgs e)
        {
            EventHandler handler;

            handler = (EventHandler)this.Events[_propertyChangedBase];

            handler?.Invoke(this, e);
        }

        /// <summary>
        /// Keeps the editor's cursor the same as this control's, since the editor covers most of
        /// the surface while it is visible.
        /// </summary>
        protected override void OnCursorChanged(EventArgs e)
        {
            base.OnCursorChanged(e);

            this._textBox.Cursor = this.Cursor;
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);

            this.UpdateReadOnlyState();
        }

        /// <summary>
        /// Shows and focuses the editor, then repaints so the themed state updates.
        /// </summary>
        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);

            this._textBox.Visible = true;

            this._textBox.Focus();

            this.Invalidate();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);

            this.UpdateTextBoundsHeight();
        }

        protected override void OnForeColorChanged(EventArgs e)
        {
            base.OnForeColorChanged(e);

            this._textBox.ForeColor = this.ForeColor;
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);

            this._textBox.Focus();
        }

        /// <summary>
        /// Places the editor inside the border and padding. Its height is left to the editor, and
        /// UpdateTextBoundsHeight sizes this control around it.
        /// </summary>
        protected override void OnLayout(LayoutEventArgs e)
        {
            Padding padding;

            base.OnLayout(e);

            padding = this.Padding;

            // Example: Padding 0 and a 100-pixel client width put the editor at (4, 4) with width
            // 100 - (0 + 8) = 92.
            this._textBox.SetBounds(_borderPadding + _textPadding + padding.Left, _borderPadding + _textPadding + padding.Top, this.ClientSize.Width - (padding.Horizontal + ((_borderPadding + _textPadding) * 2)), 0, BoundsSpecified.X | BoundsSpecified.Y | BoundsSpecified.Width);

            this.Invalidate();
        }

        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);

            this._textBox.Visible = false;

            this.NormalizeText();

            this.Invalidate();
        }

        /// <summary>
        /// Focuses the control on a click when WndProc has not already done so.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            if (!this.Focused)
            {
                if (this.CanFocus)
                {
                    this.Focus();
                }
            }
        }

        /// <summary>
        /// Always paints the background; RenderText adds the URI text only while the control itself
        /// is not focused.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            Rectangle r;
            Graphics g;

            base.OnPaint(e);

            g = e.Graphics;
            r = this.ClientRectangle;

            this.RenderBackground(g, r);
            this.RenderText(g, r);
        }

        /// <summary>
        /// Runs both for assignments to Text and for typing, because TextBox_TextChanged assigns
        /// Text. The editor is updated first so the two texts match before ApplyValue resolves the
        /// value.
        /// </summary>
        protected override void OnTextChanged(EventArgs e)
        {
            TextBox tx;
            string text;

            tx = this._textBox;
            text = this.Text;

            tx.Text = text;

            this.ApplyValue();

            // When FixedHeight is false and the text begins with the base address, that prefix is
            // removed so only the relative part is stored. Assigning Text re-enters this method,
            // which resolves the shorter text again. Example: a 20-character base string and 25
            // characters of text leave the last 5.
            if (!this._fixedHeight)
            {
                string baseText;

                baseText = this._baseUri?.OriginalString;

                if (!string.IsNullOrEmpty(baseText))
                {
                    if (this.Text.StartsWith(this._baseUri.OriginalString))
                    {
                        this.Text = this.Text.Substring(this._baseUri.OriginalString.Length);
                    }
                }
            }

            // Raised last, after any nested change made by the prefix strip.
            base.OnTextChanged(e);
        }

        /// <summary>
        /// A left or right click on an unfocused control first moves focus, then resends the same
        /// message to the editor so the editor handles the click. Returning skips base handling for
        /// that click.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            switch ((NativeConstants.WM)m.Msg)
            {
                case NativeConstants.WM.LBUTTONDOWN:
                case NativeConstants.WM.RBUTTONDOWN:
                    if (!this.Focused)
                    {
                        if (this.CanFocus)
                        {
                            this.Focus();
                            NativeMethods.SendMessage(this._textBox.Handle, m.Msg, m.WParam, m.LParam);
                            return;
                        }
                    }
                    break;
            }

            base.WndProc(ref m);
        }

        private void ApplyValue()
        {
            try
            {
                string text;

                text = base.Text;

                if (!string.IsNullOrEmpty(text))
                {
                    // Only the first and last characters are checked; whitespace inside the text
                    // is left as it is.
                    this._needsNormalizing = char.IsWhiteSpace(text[0]) || char.IsWhiteSpace(text[text.Length - 1]);

                    if (this._needsNormalizing)
                    {
                        text = text.Trim();
                    }

                    if (this._allowPatterns)
                    {
                        this._isPattern = this.IsRegularExpression(text);

                        if (this._isPattern)
                        {
                            // Regex.Unescape throws on an invalid escape; the catch below then
                            // sets the result to null.
                            text = Regex.Unescape(text);
                        }
                    }
                    else
                    {
                        this._isPattern = false;
                    }

                    if (this._baseUri != null)
                    {
                        this._resolvedUri = UriHelpers.CombineUri(this._baseUri, text);
                    }
                    else if (!Uri.TryCreate(text, UriKind.Absolute, out this._resolvedUri))
                    {
                        this._needsNormalizing |= Uri.TryCreate("http://" + text, UriKind.Absolute, out this._resolvedUri);
                    }
                }
                else
                {
                    this._needsNormalizing = false;
                    this._isPattern = false;
                    this._resolvedUri = this._baseUri;
                }
            }
            catch
            {
                // Any failure, including from CombineUri, leaves no resolved URI, so the raw text
                // is painted instead.
                this._resolvedUri = null;
            }

            // Authority is compared ordinally and is case-sensitive. A missing base or a missing
            // result counts as the same authority, so nothing is painted in OrangeRed.
            this._isSameAuthority = this._baseUri == null || this._resolvedUri == null || (this._baseUri.IsAbsoluteUri && this._resolvedUri.IsAbsoluteUri && string.Equals(this._baseUri.Authority, this._resolvedUri.Authority));

            this.Invalidate();
        }

        private void CheckForTextBoxStyleChanges()
        {
            this._useVisualStyles = TextBoxRenderer.IsSupported;
        }

        /// <summary>
        /// Normal or Readonly from the editor's ReadOnly flag; callers handle Disabled and
        /// Selected.
        /// </summary>
        private TextBoxState GetUnderlyingControlState()
        {
            return !this.IsReadOnly ? TextBoxState.Normal : TextBoxState.Readonly;
        }

        /// <summary>
        /// Checks only a few markers of a pattern. Example: "^/docs/.*$" matches on its first
        /// character, while a plain path with none of these characters does not.
        /// </summary>
        private bool IsRegularExpression(string text)
        {
            bool result;

            result = false;

            if (!string.IsNullOrEmpty(text))
            {
                result = text[0] == '^'
                         || text[text.Length - 1] == '$'
                         || text.IndexOfAny(_regexCharacters) != -1
                         || text.Contains("\\?")
                         || text.Contains("\\/");
            }

            return result;
        }

        /// <summary>
        /// With themes, the renderer draws both fill and border in the current state; otherwise the
        /// control is cleared to BackColor and given a sunken 3D border.
        /// </summary>
        private void RenderBackground(Graphics graphics, Rectangle clipRectangle)
        {
            if (this._useVisualStyles)
            {
                TextBoxRenderer.DrawTextBox(graphics, clipRectangle, this._textBoxState);
            }
            else
            {
                graphics.Clear(this.BackColor);

                ControlPaint.DrawBorder3D(graphics, clipRectangle, Border3DStyle.Sunken);
            }
        }

        /// <summary>
        /// Draws inside the border and padding, in the same rectangle the editor takes while it is
        /// visible. Example: a 100×24 client with no padding gives bounds (4, 4, 92, 16).
        /// </summary>
        private void RenderText(Graphics graphics, Rectangle clipRectangle)
        {
            if (!this.Focused)
            {
                int left, cx, top, cy;
                Padding padding;
                Font font;
                Color foreColor;
                Rectangle bounds;

                foreColor = this.ForeColor;
                font = this.Font;
                padding = this.Padding;
                left = _borderPadding + _textPadding + padding.Left;
                top = _borderPadding + _textPadding + padding.Top;
                cx = clipRectangle.Width - (left + _borderPadding + _textPadding + padding.Right);
                cy = clipRectangle.Height - (top + _borderPadding + _textPadding + padding.Bottom);
                bounds = new Rectangle(left, top, cx, cy);

                using (GdiContext context = new GdiContext(graphics))
                {
                    // Coloured runs are used only for a non-pattern resolved URI, and for empty
                    // text only when UriHighlighting is on; otherwise the text is drawn as typed.
                    if (this._resolvedUri != null && !this._isPattern && (!string.IsNullOrEmpty(this.Text) || this._uriHighlighting))
                    {
                        string scheme;

                        scheme = this._resolvedUri.Scheme;

                        // HTTPS schemes are drawn in SeaGreen and every other scheme in grey.
                        this.RenderSt(context, font, scheme, bounds, string.Equals(scheme, Uri.UriSchemeHttps) ? Color.SeaGreen : SystemColors.GrayText, ref left);
                        this.RenderSt(context, font, "://", bounds, SystemColors.GrayText, ref left);
                        // The authority turns OrangeRed when it differs from the base URI's
                        // authority.
                        this.RenderSt(context, font, this._resolvedUri.Authority, bounds, this._isSameAuthority ? foreColor : Color.OrangeRed, ref left);
                        this.RenderSt(context, font, this._resolvedUri.AbsolutePath, bounds, foreColor, ref left);
                        this.RenderSt(context, font, this._resolvedUri.Query, bounds, SystemColors.GrayText, ref left);
                        this.RenderSt(context, font, this._resolvedUri.Fragment, bounds, SystemColors.GrayText, ref left);
                    }
                    else
                    {
                        context.DrawString(this.Text, font, bounds, foreColor, this.BackColor, _textFlags);
                    }
                }
            }
        }

        /// <summary>
        /// Draws one run at x, clipped to what remains of the bounds, then moves x right by the
        /// run's measured width so the next run follows on directly. Example: x = 4 and a 30-pixel
        /// run leave x = 34 for the next.
        /// </summary>
        private void RenderSt(GdiContext graphics, Font font, string text, Rectangle clipRectangle, Color color, ref int x)
        {
            int xDelta;

            xDelta = x - clipRectangle.X;

            graphics.DrawString(text, font, new Rectangle(x, clipRectangle.Top, clipRectangle.Width - xDelta, clipRectangle.Height), color, this.BackColor, _textFlags);

            x += graphics.MeasureText(text, font, clipRectangle.Size, _textFlags).Width;
        }

        /// <summary>
        /// Disabled overrides the read-only state. The themed border is repainted to match.
        /// </summary>
        private void UpdateReadOnlyState()
        {
            this._textBoxState = this.Enabled ? this.GetUnderlyingControlState() : TextBoxState.Disabled;

            this.Invalidate();
        }

        /// <summary>
        /// Focus in the editor shows the selected border; losing it restores the state from the
        /// read-only flag.
        /// </summary>
        private void TextBox_GotFocus(object sender, EventArgs e)
        {
            this._textBoxState = TextBoxState.Selected;
            this.Invalidate();
        }

        /// <summary>
        /// The key handlers below forward the editor's key events, so subscribers to this control
        /// receive keys typed into the editor.
        /// </summary>
        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            this.OnKeyDown(e);
        }

        private void TextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            this.OnKeyPress(e);
        }

        private void TextBox_KeyUp(object sender, KeyEventArgs e)
        {
            this.OnKeyUp(e);
        }

        private void TextBox_LostFocus(object sender, EventArgs e)
        {
            this._textBoxState = this.GetUnderlyingControlState();
            this.Invalidate();
        }

        private void TextBox_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            this.OnPreviewKeyDown(e);
        }

        /// <summary>
        /// Copies each edit into Text, which resolves it again through OnTextChanged.
        /// </summary>
        private void TextBox_TextChanged(object sender, EventArgs e)
        {
            this.Text = this._textBox.Text;
        }

        /// <summary>
        /// Makes the control tall enough for the editor plus border, text padding and vertical
        /// padding. Example: a 20-pixel editor with no padding gives 20 + 8 = 28.
        /// </summary>
        private void UpdateTextBoundsHeight()
        {
            int height;

            height = this._textBox.Height + ((_borderPadding + _textPadding) * 2) + this.Padding.Vertical;

            this.Height = height;
        }

        /// <summary>
        /// Runs only when ApplyValue flagged the text and resolving succeeded. The flag is cleared
        /// before Text is set; setting Text runs ApplyValue, which computes it again.
        /// </summary>
        private void NormalizeText()
        {
            if (this._needsNormalizing && this._resolvedUri != null)
            {
                this._needsNormalizing = false;

                this.Text = this._resolvedUri.OriginalString;
            }
        }

        private void InitializeEditor()
        {
            // Starts hidden and borderless, since this control paints the border and shows the
            // editor only on focus. The auto-complete values match the field defaults set in the
            // constructor.
            this._textBox = new TextBox
            {
                Anchor = AnchorStyles.Left | AnchorStyles.Right,
                BorderStyle = BorderStyle.None,
                Visible = false,
                AutoCompleteMode = AutoCompleteMode.Suggest,
                AutoCompleteSource = AutoCompleteSource.AllUrl
            };
            // Each handler attached here is detached in Dispose.
            this._textBox.TextChanged += this.TextBox_TextChanged;
            this._textBox.GotFocus += this.TextBox_GotFocus;
            this._textBox.LostFocus += this.TextBox_LostFocus;
            this._textBox.KeyDown += this.TextBox_KeyDown;
            this._textBox.KeyPress += this.TextBox_KeyPress;
            this._textBox.KeyUp += this.TextBox_KeyUp;
            this._textBox.PreviewKeyDown += this.TextBox_PreviewKeyDown;

            this.Controls.Add(this._textBox);
        }

        #endregion
    }
}
