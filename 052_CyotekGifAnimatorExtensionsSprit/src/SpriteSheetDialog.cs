/*
 * A dialog that builds a sprite sheet from an animation and saves it as an image file. The user
 * picks columns, rows, crop padding, spacing, background colour and a subset of frames. Setting
 * changes only restart a timer. When the timer ticks, GenerateImage copies the control values into
 * a SpriteSheetBuilder, renders a new bitmap and shows it as a preview. The column and row boxes
 * are linked, so changing one recomputes the other from the frame count. Saving checks the
 * resolved file name and the rendered bitmap, writes the file, and closes the dialog with OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Cyotek.ApplicationServices.Windows.Forms;
using Cyotek.Drawing;
using Cyotek.Drawing.Imaging;
using Cyotek.GifAnimator.ApplicationServices;
using Cyotek.GifAnimator.Windows.Forms;
using Cyotek.Windows.Forms;

namespace Cyotek.GifAnimator.Extensions.SpriteSheet
{
    internal sealed class SpriteSheetDialog : ApplicationDialog
    {

        #region Fields

        /// <summary>
        /// Created only by the two-argument constructor, which also gives it the animation.
        /// GenerateImage refreshes its other settings before every render.
        /// </summary>
        private readonly SpriteSheetBuilder _spriteSheetGenerator;

        /// <summary>
        /// The last rendered sheet, owned by this dialog. It is disposed before each re-render and
        /// stays null when no frames are checked, in which case CanClose refuses to save.
        /// </summary>
        private Bitmap _bitmap;

        private IAnimation _imageAnimation;

        private System.ComponentModel.IContainer _components;

        private Cyotek.Windows.Forms.GroupBox layoutGroup;

        private Cyotek.GifAnimator.Windows.Forms.FrameList framesList;

        private Cyotek.Windows.Forms.IntegerUpDown rowsNumericButton;

        private System.Windows.Forms.Label rowsLabel;

        private Cyotek.Windows.Forms.IntegerUpDown colsNumericButton;

        private System.Windows.Forms.Label colsLabel;

        private System.Windows.Forms.Timer timer1;

        private System.Windows.Forms.Button doSave;

        private System.Windows.Forms.Button doClose;

        private Cyotek.GifAnimator.Windows.Forms.ThemedImageBox resultImageBox;

        private Cyotek.Windows.Forms.SplitContainer wizardPanel;

        private Cyotek.Windows.Forms.BoxPaddingEditor doThicknessEditor;

        private Cyotek.Windows.Forms.GroupBox cropGroup;

        private Cyotek.Windows.Forms.GroupBox spacingGroup;

        private Cyotek.Windows.Forms.SizeEditor horizontalSpacingEditor;

        private Cyotek.Windows.Forms.TabControl tabControl1;

        private System.Windows.Forms.TabPage generalTabPage;

        private System.Windows.Forms.TabPage framesTabPage;

        private Cyotek.Windows.Forms.GroupBox backgroundGroup;

        private Cyotek.Windows.Forms.ColorButton destinationColorButton;

        private Cyotek.Windows.Forms.GroupBox saveGroup;

        private System.Windows.Forms.Button browseOutputButton;

        private System.Windows.Forms.TextBox saveFileNameTextBox;

        private System.Windows.Forms.Label saveFileNameLabel;

        #endregion

        #region Constructors

        /// <summary>
        /// Re-entrancy flag read only by UpdateCounterpart. While it is true, that method returns
        /// at once, so the two linked up-down boxes don't keep updating each other.
        /// </summary>
        private bool _updatingValues;

        public SpriteSheetDialog()
        {
            InitializeComponent();
        }

        public SpriteSheetDialog(IAnimation animation, IGifAnimatorSettings settings)
            : this()
        {
            _spriteSheetGenerator = new SpriteSheetBuilder
            {
                Animation = animation
            };

            this.Animation = animation;

            // The flag is raised while the frame list is loaded; only UpdateCounterpart checks it.
            _updatingValues = true;
            this.framesList.Animation = animation;
            _updatingValues = false;

            // Together with the Minimum of 1 set in InitializeComponent, this keeps columns and
            // rows between 1 and the frame count.
            this.colsNumericButton.Maximum = animation.Frames.Count;
            this.rowsNumericButton.Maximum = animation.Frames.Count;

            this.resultImageBox.CopySettingsFrom(settings);

            // Derives the initial rows from the initial column value of 1 and starts the timer, so
            // a first preview appears without user input. For example, 12 frames gives 12 rows.
            this.UpdateCounterpart(this.colsNumericButton, this.rowsNumericButton);
        }

        #endregion

        #region Overrides

        /// <summary>
        /// The components container holds the timer, so disposing it also disposes the timer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this._components != null)
            {
                this._components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// Passes only when the resolved name is non-empty, has a directory part and a rendered
        /// bitmap exists; each failure shows its own warning. A bare name stays bare when the
        /// animation has no file name, so it fails the directory test.
        /// </summary>
        private bool CanClose()
        {
            bool result;
            string fileName;

            fileName = this.GetAbsoluteFileName();

            if (string.IsNullOrEmpty(fileName))
            {
                MessageWindow.Show(SpriteSheetResources.NoFileNameProvided, MessageBoxIcon.Warning);
                result = false;
            }
            else if (!string.IsNullOrEmpty(Path.GetDirectoryName(fileName)))
            {
                if (this._bitmap != null)
                {
                    result = true;
                }
                else
                {
                    MessageWindow.Show(SpriteSheetResources.NoSpriteSheetToExport, MessageBoxIcon.Warning);
                    result = false;
                }
            }
            else
            {
                MessageWindow.Show(SpriteSheetResources.InvalidOutputSpecified, MessageBoxIcon.Warning);
                result = false;
            }

            return result;
        }

        private void ColsNumericButton_ValueChanged(object sender, EventArgs e)
        {
            this.UpdateCounterpart(this.colsNumericButton, this.rowsNumericButton);
        }

        private void DestinationColorButton_ColorChanged(object sender, EventArgs e)
        {
            this.RestartTimer();
        }

        private void DoClose_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Setting DialogResult to None keeps the dialog open after a failed check or a failed
        /// save.
        /// </summary>
        private void DoSave_Click(object sender, EventArgs e)
        {

            if (this.CanClose())
            {
                if (this.SaveImage())
                {
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }
                else
                {
                    this.DialogResult = DialogResult.None;
                }
            }
            else
            {
                this.DialogResult = DialogResult.None;
            }
        }

        private void DoThicknessEditor_ValueChanged(object sender, EventArgs e)
        {
            this.RestartTimer();
        }

        /// <summary>
        /// Rebuilds the preview from the current control values. BeginAction and EndAction are
        /// paired through finally, and any exception is shown to the user rather than thrown.
        /// </summary>
        private void GenerateImage()
        {
            try
            {
                this.BeginAction();

                // The image box is cleared before the old bitmap is disposed, so it never holds a
                // disposed image.
                this.resultImageBox.Image = null;

                if (this._bitmap != null)
                {
                    this._bitmap.Dispose();
                    this._bitmap = null;
                }

                this._spriteSheetGenerator.Rows = this.rowsNumericButton.Value;
                this._spriteSheetGenerator.Columns = this.colsNumericButton.Value;
                this._spriteSheetGenerator.Padding = this.doThicknessEditor.Value;
                this._spriteSheetGenerator.Spacing = this.horizontalSpacingEditor.Value;
                this._spriteSheetGenerator.BackColor = this.destinationColorButton.Color;
                // The checked items of the frame list become the indices the builder renders.
                this._spriteSheetGenerator.FrameIndices = this.framesList.CheckedIndices.Cast<int>().ToArray();

                // With no frames checked, _bitmap stays null, so the preview is blank and saving
                // is refused.
                if (this._spriteSheetGenerator.FrameIndices.Length == 0)
                {
                    MessageWindow.Show(SpriteSheetResources.NoFramesSelected, MessageBoxIcon.Exclamation);
                }
                else
                {
                    this._bitmap = this._spriteSheetGenerator.Render();
                }

                this.resultImageBox.Image = this._bitmap;
            }
            catch (Exception ex)
            {
                MessageWindow.Show(ex, SpriteSheetResources.UnexpectedError);
            }
            finally
            {
                this.EndAction();
            }

        }

        private void GenerateImage_Tick(object sender, EventArgs e)
        {
            // Disabled first so the timer acts once. A burst of changes, each restarting it,
            // yields a single render after the last one.
            this.timer1.Enabled = false;
            this.GenerateImage();
        }

        /// <summary>
        /// A name with no directory is placed beside the animation file. For example, "sheet.png"
        /// with the animation at "C:\anims\walk.gif" becomes "C:\anims\sheet.png". Names with a
        /// directory, and empty text, are returned unchanged.
        /// </summary>
        private string GetAbsoluteFileName()
        {
            string result;
            string animationFileName;

            animationFileName = this.Animation.FileName;

            result = this.saveFileNameTextBox.Text;

            if (!string.IsNullOrEmpty(result))
            {
                if (string.IsNullOrEmpty(Path.GetDirectoryName(result)))
                {
                    if (!string.IsNullOrEmpty(animationFileName))
                    {
                        result = Path.Combine(Path.GetDirectoryName(animationFileName), result);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Builds the layout and wires every settings control to a handler that leads to
        /// RestartTimer, either directly or through UpdateCounterpart.
        /// </summary>
        private void InitializeComponent()
        {
            this._components = new System.ComponentModel.Container();
            this.layoutGroup = new Cyotek.Windows.Forms.GroupBox();
            this.rowsNumericButton = new Cyotek.Windows.Forms.IntegerUpDown();
            this.rowsLabel = new System.Windows.Forms.Label();
            this.colsNumericButton = new Cyotek.Windows.Forms.IntegerUpDown();
            this.colsLabel = new System.Windows.Forms.Label();
            this.timer1 = new System.Windows.Forms.Timer(this._components);
            this.doSave = new System.Windows.Forms.Button();
            this.doClose = new System.Windows.Forms.Button();
            this.wizardPanel = new Cyotek.Windows.Forms.SplitContainer();
            this.tabControl1 = new Cyotek.Windows.Forms.TabControl();
            this.generalTabPage = new System.Windows.Forms.TabPage();
            this.saveGroup = new Cyotek.Windows.Forms.GroupBox();
            this.browseOutputButton = new System.Windows.Forms.Button();
            this.saveFileNameTextBox = new System.Windows.Forms.TextBox();
            this.saveFileNameLabel = new System.Windows.Forms.Label();
            this.backgroundGroup = new Cyotek.Windows.Forms.GroupBox();
            this.destinationColorButton = new Cyotek.Windows.Forms.ColorButton();
            this.spacingGroup = new Cyotek.Windows.Forms.GroupBox();
            this.horizontalSpacingEditor = new Cyotek.Windows.Forms.SizeEditor();
            this.cropGroup = new Cyotek.Windows.Forms.GroupBox();
            this.doThicknessEditor = new Cyotek.Windows.Forms.BoxPaddingEditor();
            this.framesTabPage = new System.Windows.Forms.TabPage();
            this.framesList = new GifAnimator.Windows.Forms.FrameList();
            this.resultImageBox = new Cyotek.GifAnimator.Windows.Forms.ThemedImageBox();
            this.layoutGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.rowsNumericButton)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.colsNumericButton)).BeginInit();
            this.wizardPanel.Panel1.SuspendLayout();
            this.wizardPanel.Panel2.SuspendLayout();
            this.wizardPanel.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.generalTabPage.SuspendLayout();
            this.saveGroup.SuspendLayout();
            this.backgroundGroup.SuspendLayout();
            this.spacingGroup.SuspendLayout();
            this.cropGroup.SuspendLayout();
            this.framesTabPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // layoutGroup
            // 
            this.layoutGroup.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.layoutGroup.Controls.Add(this.rowsNumericButton);
            this.layoutGroup.Controls.Add(this.rowsLabel);
            this.layoutGroup.Controls.Add(this.colsNumericButton);
            this.layoutGroup.Controls.Add(this.colsLabel);
            this.layoutGroup.Location = new Point(3, 3);
            this.layoutGroup.Name = "_layoutGroup";
            this.layoutGroup.Size = new Size(230, 76);
            this.layoutGroup.TabIndex = 0;
            this.layoutGroup.TabStop = false;
            this.layoutGroup.Text = "Layout";
            // 
            // rowsNumericButton
            // 
            this.rowsNumericButton.Location = new Point(62, 45);
            this.rowsNumericButton.Minimum = 1;
            this.rowsNumericButton.Name = "rowsNumericButton";
            this.rowsNumericButton.Size = new Size(59, 20);
            this.rowsNumericButton.TabIndex = 3;
            this.rowsNumericButton.Value = 1;
            this.rowsNumericButton.ValueChanged += new EventHandler(this.RowsNumericButton_ValueChanged);
            // 
            // rowsLabel
            // 
            this.rowsLabel.AutoSize = true;
            this.rowsLabel.Location = new Point(6, 47);
            this.rowsLabel.Name = "rowsLabel";
            this.rowsLabel.Size = new Size(37, 13);
            this.rowsLabel.TabIndex = 2;
            this.rowsLabel.Text = "Rows:";
            // 
            // colsNumericButton
            // 
            this.colsNumericButton.Location = new Point(62, 19);
            this.colsNumericButton.Minimum = 1;
            this.colsNumericButton.Name = "colsNumericButton";
            this.colsNumericButton.Size = new Size(59, 20);
            this.colsNumericButton.TabIndex = 1;
            this.colsNumericButton.Value = 1;
            this.colsNumericButton.ValueChanged += new EventHandler(this.ColsNumericButton_ValueChanged);
            // 
            // colsLabel
            // 
            this.colsLabel.AutoSize = true;
            this.colsLabel.Location = new Point(6, 21);
            this.colsLabel.Name = "colsLabel";
            this.colsLabel.Size = new Size(50, 13);
            this.colsLabel.TabIndex = 0;
            this.colsLabel.Text = "Cols:";
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.GenerateImage_Tick);
            // 
            // doSave
            // 
            this.doSave.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.doSave.Location = new Point(456, 477);
            this.doSave.Name = "doSave";
            this.doSave.Size = new Size(75, 23);
            this.doSave.TabIndex = 1;
            this.doSave.Text = "&Save";
            this.doSave.UseVisualStyleBackColor = true;
            this.doSave.Click += new System.EventHandler(this.DoSave_Click);
            // 
            // doClose
            // 
            this.doClose.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.doClose.DialogResult = DialogResult.Cancel;
            this.doClose.Location = new Point(537, 477);
            this.doClose.Name = "doClose";
            this.doClose.Size = new Size(75, 23);
            this.doClose.TabIndex = 2;
            this.doClose.Text = "&Cancel";
            this.doClose.UseVisualStyleBackColor = true;
            this.doClose.Click += new System.EventHandler(this.DoClose_Click);
            // 
            // wizardPanel
            // 
            this.wizardPanel.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.wizardPanel.FixedPanel = FixedPanel.Panel1;
            this.wizardPanel.Location = new Point(12, 12);
            this.wizardPanel.Name = "wizardPanel";
            // 
            // wizardPanel.Panel1
            // 
            this.wizardPanel.Panel1.Controls.Add(this.tabControl1);
            // 
            // wizardPanel.Panel2
            // 
            this.wizardPanel.Panel2.Controls.Add(this.resultImageBox);
            this.wizardPanel.Size = new Size(600, 459);
            this.wizardPanel.SplitterDistance = 250;
            this.wizardPanel.TabIndex = 0;
            this.wizardPanel.TogglePanel = FixedPanel.Panel2;
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.generalTabPage);
            this.tabControl1.Controls.Add(this.framesTabPage);
            this.tabControl1.Dock = DockStyle.Fill;
            this.tabControl1.Location = new Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new Size(250, 459);
            this.tabControl1.TabIndex = 0;
            // 
            // generalTabPage
            // 
            this.generalTabPage.Controls.Add(this.saveGroup);
            this.generalTabPage.Controls.Add(this.backgroundGroup);
            this.generalTabPage.Controls.Add(this.layoutGroup);
            this.generalTabPage.Controls.Add(this.spacingGroup);
            this.generalTabPage.Controls.Add(this.cropGroup);
            this.generalTabPage.Location = new Point(4, 22);
            this.generalTabPage.Name = "generalTabPage";
            this.generalTabPage.Padding = new Padding(6);
            this.generalTabPage.Size = new Size(242, 433);
            this.generalTabPage.TabIndex = 0;
            this.generalTabPage.Text = "General";
            this.generalTabPage.UseVisualStyleBackColor = true;
            // 
            // saveGroup
            // 
            this.saveGroup.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.saveGroup.Controls.Add(this.browseOutputButton);
            this.saveGroup.Controls.Add(this.saveFileNameTextBox);
            this.saveGroup.Controls.Add(this.saveFileNameLabel);
            this.saveGroup.Location = new Point(3, 332);
            this.saveGroup.Name = "saveGroup";
            this.saveGroup.Size = new Size(230, 92);
            this.saveGroup.TabIndex = 4;
            this.saveGroup.TabStop = false;
            this.saveGroup.Text = "Destination";
            // 
            // browseOutputButton
            // 
            this.browseOutputButton.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.browseOutputButton.Location = new Point(149, 45);
            this.browseOutputButton.Name = "browseOutputButton";
            this.browseOutputButton.Size = new Size(75, 23);
            this.browseOutputButton.TabIndex = 2;
            this.browseOutputButton.Text = "Browse";
            this.browseOutputButton.UseVisualStyleBackColor = true;
            this.browseOutputButton.Click += new System.EventHandler(this.SaveFileNameBrowseButton_Click);
            // 
            // saveFileNameTextBox
            // 
            this.saveFileNameTextBox.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.saveFileNameTextBox.AutoCompleteMode = AutoCompleteMode.Suggest;
            this.saveFileNameTextBox.AutoCompleteSource = AutoCompleteSource.FileSystem;
            this.saveFileNameTextBox.Location = new Point(64, 19);
            this.saveFileNameTextBox.Name = "saveFileNameTextBox";
            this.saveFileNameTextBox.Size = new Size(160, 20);
            this.saveFileNameTextBox.TabIndex = 1;
            // 
            // saveFileNameLabel
            // 
            this.saveFileNameLabel.AutoSize = true;
            this.saveFileNameLabel.Location = new Point(6, 22);
            this.saveFileNameLabel.Name = "saveFileNameLabel";
            this.saveFileNameLabel.Size = new Size(52, 13);
            this.saveFileNameLabel.TabIndex = 0;
            this.saveFileNameLabel.Text = "File name:";
            // 
            // backgroundGroup
            // 
            this.backgroundGroup.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.backgroundGroup.Controls.Add(this.destinationColorButton);
            this.backgroundGroup.Location = new Point(3, 275);
            this.backgroundGroup.Name = "backgroundGroup";
            this.backgroundGroup.Size = new Size(230, 51);
            this.backgroundGroup.TabIndex = 3;
            this.backgroundGroup.TabStop = false;
            this.backgroundGroup.Text = "Background Color";
            // 
            // destinationColorButton
            // 
            this.destinationColorButton.Color = Color.Transparent;
            this.destinationColorButton.DialogTitle = null;
            this.destinationColorButton.DisplayText = null;
            this.destinationColorButton.Location = new Point(6, 19);
            this.destinationColorButton.Name = "destinationColorButton";
            this.destinationColorButton.Size = new Size(98, 23);
            this.destinationColorButton.TabIndex = 0;
            this.destinationColorButton.UseVisualStyleBackColor = true;
            this.destinationColorButton.ColorChanged += new System.EventHandler(this.DestinationColorButton_ColorChanged);
            // 
            // spacingGroup
            // 
            this.spacingGroup.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.spacingGroup.Controls.Add(this.horizontalSpacingEditor);
            this.spacingGroup.Location = new Point(3, 191);
            this.spacingGroup.Name = "spacingGroup";
            this.spacingGroup.Size = new Size(230, 78);
            this.spacingGroup.TabIndex = 2;
            this.spacingGroup.TabStop = false;
            this.spacingGroup.Text = "Spacing";
            // 
            // horizontalSpacingEditor
            // 
            this.horizontalSpacingEditor.HeightText = "Vertical:";
            this.horizontalSpacingEditor.Location = new Point(6, 19);
            this.horizontalSpacingEditor.Name = "horizontalSpacingEditor";
            this.horizontalSpacingEditor.Orientation = Orientation.Vertical;
            this.horizontalSpacingEditor.ShowLabels = true;
            this.horizontalSpacingEditor.Size = new Size(115, 54);
            this.horizontalSpacingEditor.TabIndex = 0;
            this.horizontalSpacingEditor.WidthText = "Horizontal:  ";
            this.horizontalSpacingEditor.ValueChanged += new System.EventHandler(this.HorizontalSpacingEditor_ValueChanged);
            // 
            // cropGroup
            // 
            this.cropGroup.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.cropGroup.Controls.Add(this.doThicknessEditor);
            this.cropGroup.Location = new Point(3, 85);
            this.cropGroup.Name = "cropGroup";
            this.cropGroup.Size = new Size(230, 100);
            this.cropGroup.TabIndex = 1;
            this.cropGroup.TabStop = false;
            this.cropGroup.Text = "Crop";
            // 
            // doThicknessEditor
            // 
            this.doThicknessEditor.Location = new Point(6, 19);
            this.doThicknessEditor.Name = "doThicknessEditor";
            this.doThicknessEditor.Size = new Size(182, 75);
            this.doThicknessEditor.TabIndex = 0;
            this.doThicknessEditor.ValueChanged += new System.EventHandler(this.DoThicknessEditor_ValueChanged);
            // 
            // framesTabPage
            // 
            this.framesTabPage.Controls.Add(this.framesList);
            this.framesTabPage.Location = new Point(4, 22);
            this.framesTabPage.Name = "framesTabPage";
            this.framesTabPage.Padding = new Padding(6);
            this.framesTabPage.Size = new Size(242, 433);
            this.framesTabPage.TabIndex = 1;
            this.framesTabPage.Text = "Frames";
            this.framesTabPage.UseVisualStyleBackColor = true;
            // 
            // framesList
            // 
            this.framesList.CheckBoxes = true;
            this.framesList.Dock = DockStyle.Fill;
            this.framesList.Location = new Point(6, 6);
            this.framesList.Name = "framesList";
            this.framesList.Size = new Size(230, 421);
            this.framesList.TabIndex = 0;
            this.framesList.UseCompatibleStateImageBehavior = false;
            this.framesList.ItemChecked += new ItemCheckedEventHandler(this.FramesList_ItemChecked);
            // 
            // resultImageBox
            // 
            this.resultImageBox.Dock = DockStyle.Fill;
            this.resultImageBox.GridDisplayMode = Cyotek.Windows.Forms.ImageBoxGridDisplayMode.Image;
            this.resultImageBox.Location = new Point(0, 0);
            this.resultImageBox.Name = "resultImageBox";
            this.resultImageBox.Size = new Size(342, 459);
            this.resultImageBox.TabIndex = 0;
            // 
            // SpriteSheetDialog
            // 
            this.AcceptButton = this.doSave;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.doClose;
            this.ClientSize = new Size(624, 512);
            this.Controls.Add(this.wizardPanel);
            this.Controls.Add(this.doClose);
            this.Controls.Add(this.doSave);
            this.Name = "SpriteSheetExportDialog";
            this.Text = "Export Sprite Sheet";
            this.layoutGroup.ResumeLayout(false);
            this.layoutGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.rowsNumericButton)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.colsNumericButton)).EndInit();
            this.wizardPanel.Panel1.ResumeLayout(false);
            this.wizardPanel.Panel2.ResumeLayout(false);
            this.wizardPanel.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.generalTabPage.ResumeLayout(false);
            this.saveGroup.ResumeLayout(false);
            this.saveGroup.PerformLayout();
            this.backgroundGroup.ResumeLayout(false);
            this.spacingGroup.ResumeLayout(false);
            this.cropGroup.ResumeLayout(false);
            this.framesTabPage.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Resolves the file name the same way CanClose did and writes _bitmap to it. It returns
        /// true only if ImageFile.Save and the confirmation complete; any exception is shown and
        /// false keeps the dialog open.
        /// </summary>
        private bool SaveImage()
        {
            bool result;

            result = false;

            try
            {
                string fileName;

                fileName = this.GetAbsoluteFileName();

                this.BeginAction();

                ImageFile.Save(this._bitmap, fileName);

                MessageWindow.Show(string.Format(SpriteSheetResources.SpriteSheetExported, fileName),
                    MessageBoxIcon.Information);

                result = true;
            }
            catch (Exception ex)
            {
                MessageWindow.Show(ex, SpriteSheetResources.UnexpectedErrorWhileExportingSpriteSheet);
            }
            finally
            {
                this.EndAction();
            }

            return result;
        }

        private void SaveFileNameBrowseButton_Click(object sender, EventArgs e)
        {
            const string DefaultFileName = "ImageToAnimate.bmp";

            string fileName;

            fileName = Cyotek.Windows.Forms.FileDialogHelpers.GetSaveFileName(this.saveFileNameTextBox.Text, Resources.SaveFileDialogTitle,
                FileFormat.GetSaveFilter<ImageFileFormat>(), DefaultFileName);

            // An empty result from the file dialog helper leaves the text box unchanged.
            if (!string.IsNullOrEmpty(fileName))
            {
                this.saveFileNameTextBox.Text = fileName;
            }
        }

        private void FramesList_ItemChecked(
            object sender,
            ItemCheckedEventArgs e)
        {
            this.RestartTimer();
        }

        private void HorizontalSpacingEditor_ValueChanged(object sender, EventArgs e)
        {
            this.RestartTimer();
        }

        private void RestartTimer()
        {
            // Every settings handler ends up here, so rendering is deferred to GenerateImage_Tick
            // instead of running on each change.
            this.timer1.Restart();
        }

        private void RowsNumericButton_ValueChanged(object sender, EventArgs e)
        {
            this.UpdateCounterpart(this.rowsNumericButton, this.colsNumericButton);
        }

        /// <summary>
        /// Sets the counterpart to the frame count divided by the target, rounded by
        /// Convert.ToInt32 to the nearest integer, with halves going to even. For example, 10
        /// frames with 3 columns gives 3.33, so 3 rows; 10 with 4 gives 2.5, so 2. Assigning
        /// counterpart.Value raises its ValueChanged, which re-enters here and returns because of
        /// the flag. The finally block clears the flag even if the assignment throws.
        /// </summary>
        private void UpdateCounterpart(
            NumericUpDown<int> target,
            NumericUpDown<int> counterpart)
        {
            if (this._updatingValues)
            {
                return;
            }

            this._updatingValues = true;

            try
            {
                counterpart.Value = Convert.ToInt32((float)this.Animation.Frames.Count / (float)target.Value);
                this.RestartTimer();
            }
            finally
            {
                this._updatingValues = false;
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Supplies the frame count to UpdateCounterpart and the file name to GetAbsoluteFileName.
        /// </summary>
        public IAnimation Animation
        {
            get { return this._imageAnimation; }
            set { this._imageAnimation = value; }
        }

        #endregion
    }
}
