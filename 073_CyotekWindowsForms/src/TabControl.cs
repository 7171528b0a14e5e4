/*
 * Extends the standard tab control with three features: it tracks the page being left, it can
 * hide, show and insert pages at a position, and it can paint its own themed tabs. Custom painting
 * is used only for bottom-aligned, normal-appearance tabs when visual styles are available.
 * ApplyTabRendering decides this on handle creation and theme change, and switches the user-paint
 * styles and the font handle to match. OnPaint then calls PaintTabs, which draws the page area and
 * each tab through DrawTab. DrawTab renders each tab off-screen and flips it for bottom alignment.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using Cyotek.Win32;

namespace Cyotek.Windows.Forms
{
    public class TabControl : System.Windows.Forms.TabControl
    {
        #region Constants

        private const int WM_CREATE = 0x1;

        private const int WM_SETFONT = 0x30;

        private const int WM_PARENTNOTIFY = 0x210;

        private const int WM_THEMECHANGED = 0x31A;

        private const int TCM_HITTEST = 0x130D;

        #endregion Constants

        #region Private Fields

        /// <summary>
        /// Takes over a child window of class SysTabControl32 when one is created, in WndProc;
        /// DrawTab reads its HitOffset to clip or skip tabs.
        /// </summary>
        private readonly TabHandleWindow _handler;

        /// <summary>
        /// Pages removed by HideTabPage, which ShowTabPage can add back; created lazily on the
        /// first hide.
        /// </summary>
        private HashSet<TabPage> _hiddenPages;

        /// <summary>
        /// Names of the pages present at the first HideTabPage call; ShowTabPage acts only once
        /// this is non-null.
        /// </summary>
        private string[] _pageNames;

        /// <summary>
        /// GDI font handle created from Font and owned by this control; ReleaseFont deletes it and
        /// zeroes the field.
        /// </summary>
        private IntPtr _previousFont;

        /// <summary>
        /// True while ApplyTabRendering has enabled custom painting; OnFontChanged only rebuilds
        /// the font handle in that mode.
        /// </summary>
        private bool _supportsRightClickSelect;

        private TabPage _previousTabPage;

        private int _previousTabPageIndex;

        /// <summary>
        /// Extra pixels per row when measuring bottom tabs: 1 when the OS major version is 6 or
        /// later, otherwise 0.
        /// </summary>
        private static readonly int _tabPadding = Environment.OSVersion.Version.Major >= 6 ? 1 : 0;

        /// <summary>
        /// Index of the tab under the mouse, refreshed on each paint; -1 means none.
        /// </summary>
        private int _hotTrack = -1;

        #endregion Private Fields

        #region Public Constructors

        public TabControl()
        {
            // Hot tracking starts on, which matches the DefaultValue(true) on the HotTrack
            // property below.
            base.HotTrack = true;

            this._handler = new TabHandleWindow(this);
        }

        #endregion Public Constructors

        #region Public Properties

        [Browsable(true)]
        [DefaultValue(true)]
        public new bool HotTrack
        {
            get { return base.HotTrack; }
            set
            {
                base.HotTrack = value;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TabPage PreviousTabPage
        {
            get { return this._previousTabPage; }
            set { this._previousTabPage = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int PreviousTabPageIndex
        {
            get { return this._previousTabPageIndex; }
            set { this._previousTabPageIndex = value; }
        }

        /// <summary>
        /// The value HotTrackTab returned during the last PaintTabs run.
        /// </summary>
        internal int HotTabIndex
        {
            get { return this._hotTrack; }
        }

        #endregion Public Properties

        #region Public Methods

        public void HideTabPage(TabPage page)
        {
            TabPageCollection pages;

            // Hidden pages are kept in a set and taken out of the collection, so they are not
            // disposed and can be shown again.
            pages = this.TabPages;

            if (this._hiddenPages == null)
            {
                this._hiddenPages = new HashSet<TabPage>();
            }

            // The names are captured only once, from the pages present at the first hide.
            if (this._pageNames == null)
            {
                this._pageNames = new string[pages.Count];

                for (int i = 0; i < this._pageNames.Length; i++)
                {
                    this._pageNames[i] = pages[i].Name;
                }
            }

            this._hiddenPages.Add(page);
            pages.Remove(page);
        }

        public void InsertTabPage(int index, TabPage page)
        {
            TabPageCollection pages;

            pages = this.TabPages;

            // Valid indexes run from 0 to Count inclusive, and an index equal to Count appends the
            // page.
            if (index < 0)
            {
                throw new ArgumentException("Index not valid", "index");
            }
            else if (index <= pages.Count)
            {
                TabPage current;

                current = this.SelectedTab;

                // The page is appended and then swapped one place left at a time. For example,
                // inserting D at 1 into A,B,C gives A,B,C,D, then A,B,D,C, then A,D,B,C, where the
                // loop stops.
                pages.Add(page);

                while (index < pages.Count - 1)
                {
                    this.SwapTabPages(page, pages[pages.IndexOf(page) - 1]);

                    // early exit
                    if (pages.IndexOf(page) == index)
                    {
                        break;
                    }
                }

                // The removals and inserts in SwapTabPages can change the selection, so the tab
                // that was selected before is restored.
                this.SelectedTab = current;
            }
            else
            {
                throw new ArgumentException("Index not valid", "index");
            }
        }

        public void ShowTabPage(TabPage page)
        {
            // Nothing happens unless HideTabPage has run before and the page is among the hidden
            // ones. A shown page is appended at the end rather than returned to its old position.
            if (this._pageNames != null)
            {
                if (this._hiddenPages != null && this._hiddenPages.Contains(page))
                {
                    this.TabPages.Add(page);
                    this._hiddenPages.Remove(page);
                }
            }
        }

        #endregion Public Methods

        #region Overridden Methods

        protected override void Dispose(bool disposing)
        {
            // The font handle and the native window are released whether or not disposing is true.
            this.ReleaseFont();

            this._handler.ReleaseHandle();

            base.Dispose(disposing);
        }

        protected override void OnDeselecting(TabControlCancelEventArgs e)
        {
            // These are recorded before base raises Deselecting, so handlers already see the
            // outgoing page, and the values stay set even if a handler cancels.
            this.PreviousTabPage = e.TabPage;
            this.PreviousTabPageIndex = e.TabPageIndex;

            base.OnDeselecting(e);
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);

            // Only custom mode owns a cached handle, so only then is it deleted and rebuilt from
            // the new Font.
            if (this._supportsRightClickSelect)
            {
                this.ReleaseFont();
                this.ApplyFont();
            }
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);

            this.ApplyTabRendering();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            this.PaintTabs(e.Graphics, e.ClipRectangle);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            // The page rectangle in PaintTabs depends on the client size, so the whole control is
            // repainted.
            this.Invalidate();
        }

        [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case WM_PARENTNOTIFY:
                    // The low word of wParam names the child event; for WM_CREATE, lParam is the
                    // new child window handle.
                    if ((m.WParam.ToInt32() & 0xffff) == WM_CREATE)
                    {
                        StringBuilder sb = new StringBuilder(16);

                        // The class name is read into a 16-character buffer and compared exactly.
                        // Any window taken over earlier is released before the new one is
                        // assigned.
                        if (NativeMethods.RealGetWindowClass(m.LParam, sb, 16) > 0 && sb.ToString() == "SysTabControl32")
                        {
                            this._handler.ReleaseHandle();

                            this._handler.AssignHandle(m.LParam);
                        }
                    }
                    break;
                case WM_THEMECHANGED:
                    this.ApplyTabRendering();
                    break;
            }

            // Every message still reaches the base handler, including the two handled above.
            base.WndProc(ref m);
        }

        #endregion Overridden Methods

        #region Private Members

        internal void DrawTab(Graphics graphics, int page, Rectangle bounds, VisualStyleRenderer renderer)
        {
            BackBuffer offScreen;
            Rectangle tabRect;
            Rectangle focusRect;
            TabPage tabPage;
            Image img;
            bool isSelected;
            int mask;

            // A tab that starts at or past a positive HitOffset is not drawn at all.
            if (this._handler.HitOffset > 0 && bounds.X >= this._handler.HitOffset)
            {
                return;
            }

            isSelected = renderer.State == (int)TabItemState.Selected;

            // The tab is drawn into an off-screen buffer at local coordinates, so the buffer can
            // be flipped before text and image go on.
            offScreen = new BackBuffer(graphics, bounds.Width, bounds.Height);
            tabRect = new Rectangle(0, 0, bounds.Width, bounds.Height);

            using (Graphics g = offScreen.GetGraphics())
            {
                renderer.DrawBackground(g, tabRect);

                // For a selected tab at the far left, the bottom-left pixel is overwritten with
                // the one directly above it.
                if (isSelected && bounds.X == 0)
                {
                    int idx;

                    idx = offScreen.Height - 1;

                    offScreen.WritePixel(0, idx, offScreen.ReadPixel(0, idx - 1));
                }

                if (this.Alignment == TabAlignment.Bottom)
                {
                    // The flip happens before the image and text are drawn, so only the themed
                    // background is mirrored and the label stays upright.
                    offScreen.FlipVertically();
                }

                // This is taken from the full tab before the image narrows tabRect, so the focus
                // outline spans the whole tab, inset by 3 pixels.
                focusRect = Rectangle.Inflate(tabRect, -3, -3);

                tabPage = this.TabPages[page];
                img = this.GetTabImage(tabPage.ImageIndex, tabPage.ImageKey);
                if (img != null)
                {
                    Point pt;

                    // The image sits 8 pixels in on a selected tab and 6 on others, 2 pixels from
                    // the top, or 2 pixels above the bottom for bottom alignment.
                    pt = isSelected
                             ? new Point(8, 2)
                             : new Point(6, 2);

                    if (this.Alignment == TabAlignment.Bottom)
                    {
                        pt.Y = tabRect.Bottom - 2 - img.Height;
                    }

                    g.DrawImageUnscaled(img, pt);

                    // The text area starts after the image. For example, a 16-pixel image on an
                    // unselected tab moves X by 22 and shrinks the width by 22.
                    tabRect.X += pt.X + img.Width;
                    tabRect.Width -= pt.X + img.Width;
                }

                TextRenderer.DrawText(g, tabPage.Text, this.Font, tabRect, renderer.GetColor(ColorProperty.TextColor),
                                      TextFormatFlags.HorizontalCenter | TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter);
                if (this.Focused && isSelected)
                {
                    ControlPaint.DrawFocusRectangle(g, focusRect);
                }
            }

            // A selected tab arrives inflated by 2 pixels in PaintTabs, so the HitOffset
            // comparison is widened by the same amount.
            mask = isSelected
                       ? 2
                       : 0;
            if (this._handler.HitOffset > 0)
            {
                if (this._handler.HitOffset >= bounds.X - mask)
                {
                    if (this._handler.HitOffset < bounds.Right + mask)
                    {
                        // This trims the width to end at HitOffset less the mask. For example, a
                        // selected tab with X 100 and Right 160, and HitOffset 140, loses 22 and
                        // becomes 38 wide.
                        bounds.Width -= bounds.Right - this._handler.HitOffset + mask;
                    }
                }
            }

            offScreen.DrawTo(graphics, bounds);
        }

        private void ReleaseFont()
        {
            // Zeroing the handle after deletion makes repeated calls harmless, which matters
            // because Dispose and ApplyTabRendering both call this.
            if (this._previousFont != IntPtr.Zero)
            {
                NativeMethods.DeleteObject(this._previousFont);
                this._previousFont = IntPtr.Zero;
            }
        }

        private void PaintTabs(Graphics graphics, Rectangle clipRect)
        {
            Rectangle displayRect;
            VisualStyleRenderer tabRenderer;
            TabAlignment alignment;
            int pageCount;
            Rectangle r;
            Rectangle tabRect;
            int selectedIndex;

            if (!this.Visible)
            {
                return;
            }

            selectedIndex = this.SelectedIndex;

            // With no selection the tab rectangle is empty, so its height is 0 and the page area
            // takes the whole client rectangle.
            tabRect = selectedIndex == -1
                          ? Rectangle.Empty
                          : this.GetTabRect(selectedIndex);

            displayRect = this.ClientRectangle;
            alignment = this.Alignment;

            if (alignment == TabAlignment.Top)
            {
                int pageHeight;

                // For top tabs the page area starts below every tab row plus 2 pixels. For
                // example, 20-pixel tabs in one row move Y down by 22.
                pageHeight = tabRect.Height*this.RowCount + 2;
                displayRect.Y += pageHeight;
                displayRect.Height -= pageHeight;
            }
            else if (alignment == TabAlignment.Bottom)
            {
                // For bottom tabs only the height shrinks, by the row height plus _tabPadding for
                // each row.
                displayRect.Height -= (tabRect.Height + _tabPadding)*this.RowCount;
            }

            if (displayRect.IntersectsWith(clipRect))
            {
                TabRenderer.DrawTabPage(graphics, displayRect);
            }

            pageCount = this.TabCount;
            if (pageCount == 0)
            {
                return;
            }

            this._hotTrack = this.HotTrackTab();

            tabRenderer = new VisualStyleRenderer(VisualStyleElement.Tab.TabItem.Normal);

            // Unselected tabs are drawn first, each as Hot or Normal, and only when they meet the
            // clip rectangle. Tabs whose right edge is under 3 pixels are skipped.
            for (int j = 0; j < pageCount; j++)
            {
                if (j == selectedIndex)
                {
                    continue;
                }
                r = this.GetTabRect(j);
                if (r.Right < 0x3)
                {
                    continue;
                }
                if (!r.IntersectsWith(clipRect))
                    continue;

                TabItemState state;

                state = j == this._hotTrack
                            ? TabItemState.Hot
                            : TabItemState.Normal;
                tabRenderer.SetParameters(tabRenderer.Class, tabRenderer.Part, (int)state);

                this.DrawTab(graphics, j, r, tabRenderer);
            }

            // The selected tab is drawn last and grown by 2 pixels on each side, so it overlaps
            // its neighbours.
            r = tabRect;
            r.Inflate(2, 2);
            if (selectedIndex != -1)
            {
                if (r.IntersectsWith(clipRect))
                {
                    tabRenderer.SetParameters(tabRenderer.Class, tabRenderer.Part, (int)TabItemState.Selected);

                    this.DrawTab(graphics, selectedIndex, r, tabRenderer);
                }
            }
        }

        /// <summary>
        /// Retrieves image to be displayed next to the tab's text.
        /// </summary>
        /// <param name="imageIndex">The image in the parent's image list to be displayed.</param>
        /// <param name="imageKey">The key of the image, if using indexing rather than ImageIndex.</param>
        /// <returns>The image to display, or null if there is no image available for the tab.</returns>
        private Image GetTabImage(int imageIndex, string imageKey)
        {
            // A non-negative index takes precedence over the key, and a key is used only when it
            // is non-empty.
            if(this.ImageList != null)
            return imageIndex > -1 ? this.ImageList.Images[imageIndex] : imageKey.Length > 0 ? this.ImageList.Images[imageKey] : null;
            else return null;
        }

        private int HotTrackTab()
        {
            Point p;
            IntPtr htiPtr;
            NativeStructs.TCHITTESTINFO hit;

            // The mouse position is converted to client coordinates and copied into unmanaged
            // memory for TCM_HITTEST. That message returns the tab index under the point, or -1
            // when there is none.
            p = this.PointToClient(MousePosition);
            hit = new NativeStructs.TCHITTESTINFO { pt = { x = p.X, y = p.Y } };
            htiPtr = Marshal.AllocCoTaskMem(Marshal.SizeOf<NativeStructs.TCHITTESTINFO>(hit));
            Marshal.StructureToPtr(hit, htiPtr, false);

            int tab;

            tab = (int)NativeMethods.SendMessage(this.Handle, new IntPtr(TCM_HITTEST), IntPtr.Zero, htiPtr);

            // The unmanaged copy is destroyed and freed after the message returns, so each paint
            // allocates and releases its own buffer.
            Marshal.DestroyStructure(htiPtr, typeof(NativeStructs.TCHITTESTINFO));
            Marshal.FreeCoTaskMem(htiPtr);

            return tab;
        }

        private void ApplyTabRendering()
        {
            // Custom painting needs all four conditions; otherwise the native control paints
            // itself.
            if (this.Alignment == TabAlignment.Bottom && this.Appearance == TabAppearance.Normal
                && Application.RenderWithVisualStyles && TabRenderer.IsSupported)
            {
                this._supportsRightClickSelect = true;
            }
            else
            {
                this._supportsRightClickSelect = false;
            }

            // The same flag turns user painting and double buffering on or off, so switching modes
            // on a theme change fully reverses the styles.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer,
                          this._supportsRightClickSelect);

            if (this._supportsRightClickSelect)
            {
                this.ApplyFont();
            }
            else
            {
                // Native mode sends a fresh handle from Font that is not stored, then deletes any
                // handle cached for custom mode.
                NativeMethods.SendMessage(this.Handle, new IntPtr(WM_SETFONT), this.Font.ToHfont(),
                                          new IntPtr(1));

                this.ReleaseFont();
            }
        }

        private void ApplyFont()
        {
            // The handle is reused if one already exists; OnFontChanged releases it first so that
            // a new font is picked up. The lParam of 1 asks the control to redraw.
            if (this._previousFont == IntPtr.Zero)
            {
                this._previousFont = this.Font.ToHfont();
            }

            NativeMethods.SendMessage(this.Handle, new IntPtr(WM_SETFONT), this._previousFont,
                                      new IntPtr(1));
        }

        /// <summary>
        /// Swaps two pages' positions by taking both out and inserting each at the other's index,
        /// the lower index first. (Mono's indexer setter removes the page at the index rather than
        /// replacing it.)
        /// </summary>
        private void SwapTabPages(TabPage a, TabPage b)
        {
            TabPageCollection pages;
            int aIndex;
            int bIndex;

            pages = this.TabPages;

            aIndex = pages.IndexOf(a);
            bIndex = pages.IndexOf(b);

            pages.Remove(a);
            pages.Remove(b);

            // Inserting at the lower index first keeps the second index valid. For example,
            // swapping D at 3 with C at 2 in A,B,C,D leaves A,B, then A,B,D, then A,B,D,C.
            if (aIndex < bIndex)
            {
                pages.Insert(aIndex, b);
                pages.Insert(bIndex, a);
            }
            else
            {
                pages.Insert(bIndex, a);
                pages.Insert(aIndex, b);
            }
        }

        #endregion Private Members
    }
}
