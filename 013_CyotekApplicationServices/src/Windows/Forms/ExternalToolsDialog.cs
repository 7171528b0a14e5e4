/*
 * Shows and edits a list of external tools, each with a title, command, arguments, initial folder
 * and a prompt flag, and saves the list when OK is accepted. The dialog holds its own collection
 * and a list box whose items hold the tool titles, kept in the same order, so an index in one is
 * always the same tool in the other. _currentTool follows the list box selection; each text box
 * change is written back to that tool and the read-only preview is rebuilt from GetCommandLine.
 * While MoveTool or Title_TextChanged edit the list, _updating stops the selection handler from
 * rebinding the controls. The token menus beside the command, arguments and folder boxes are built
 * the first time they open, using default token tables that are stored back on the collection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Cyotek.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms
{
	public class ExternalToolsDialog : Dialog
	{
		#region Constructors

		/// <summary>
		/// Builds the controls, then sets the buttons for "nothing selected". With an empty list
		/// the index is -1, so the options panel and Delete are off, Up is off (-1 &gt; 0 is
		/// false), and Down is off (-1 &lt; 0 - 1 is false). The other constructors chain here
		/// first, so the controls exist before they fill the list.
		/// </summary>
		public ExternalToolsDialog()
		{
			this.SetupComponent();

			this.UpdateUiControls();
		}

		/// <summary>
		/// Starts a collection that has only FileName set; the list box is filled from whatever
		/// that collection contains.
		/// </summary>
		public ExternalToolsDialog(string fileName)
			: this()
		{
			_tools = new ExternalToolsCollection { FileName = fileName };

			this.LoadItemsIntoList();
		}

		public ExternalToolsDialog(ExternalToolsCollection tools)
			: this()
		{
			// The dialog works on the result of Clone, not on the instance the caller passed in.
			_tools = tools.Clone();

			this.LoadItemsIntoList();
		}

		#endregion

		#region Methods

		/// <summary>
		/// Fills the argument token table in order: five FILE_ keys, one PARAM key, then five
		/// FILE2_ keys. The PARAM number comes from the current count, so on an empty dictionary it
		/// is PARAM6 (5 + 1), giving 11 entries. Dictionary.Add throws on a key that is already
		/// there, so this must not run twice on the same dictionary.
		/// </summary>
		public static void AddDefaultFileItems(IDictionary<string, string> tokens)
		{
			AddFileItems(tokens, "FILE_", Localization.Tools_Arguments_Tokens_File);
			tokens.Add("PARAM" + (tokens.Count + 1), Localization.Tools_Arguments_CommandLinePlaceholder);
			AddFileItems(tokens, "FILE2_", Localization.Tools_Arguments_Tokens_File);
		}

		/// <summary>
		/// Same pattern for folders. On an empty dictionary this adds FOLDER_PATH, then PARAM2
		/// (count 1 + 1), then FOLDER2_PATH, for 3 entries.
		/// </summary>
		public static void AddDefaultFolderItems(IDictionary<string, string> tokens)
		{
			AddFolderItems(tokens, "FOLDER_", Localization.Tools_InitialDirectory_Tokens_Folder);
			tokens.Add("PARAM" + (tokens.Count + 1), Localization.Tools_InitialDirectory_CommandLinePlaceholder);
			AddFolderItems(tokens, "FOLDER2_", Localization.Tools_InitialDirectory_Tokens_Folder);
		}

		/// <summary>
		/// Each key is prefix + part, for example FILE_PATH. Its display text is the label joined
		/// to a localized suffix for that part.
		/// </summary>
		public static void AddFileItems(IDictionary<string, string> tokens, string prefix, string label)
		{
			tokens.Add(prefix + "PATH", label + Localization.Tools_Arguments_Tokens_Path);
			tokens.Add(prefix + "DIR", label + Localization.Tools_Arguments_Tokens_Directory);
			tokens.Add(prefix + "FILENAME", label + Localization.Tools_Arguments_Tokens_FileName);
			tokens.Add(prefix + "NAMENOEXT", label + Localization.Tools_Arguments_Tokens_FileNameNoExtension);
			tokens.Add(prefix + "EXT", label + Localization.Tools_Arguments_Tokens_FileExtension);
		}

		public static void AddFolderItems(IDictionary<string, string> tokens, string prefix, string label)
		{
			tokens.Add(prefix + "PATH", label + Localization.Tools_InitialDirectory_Tokens_Path);
		}

		#endregion

		#region Event Handlers

		/// <summary>
		/// The counter only ever goes up for the life of the dialog, so deleting a tool does not
		/// reuse its number in later default titles.
		/// </summary>
		private void Add_Click(object sender, EventArgs e)
		{
			ExternalTool tool;

			_newToolCount++;

			tool = new ExternalTool { Title = string.Format(Localization.Generic_NewToolFormat, _newToolCount) };

			// The tool goes into the collection before the list, and is selected last. The
			// selection change then finds it at the same index in _tools and binds it to the
			// editor.
			_tools.Add(tool);
			_ = _toolsList.Items.Add(tool.Title);
			_toolsList.SelectedIndex = _toolsList.Items.Count - 1;
		}

		private void AddEditDialog_ArgumentVariablesClick(object sender, MenuButtonEventArgs e)
		{
			// Menu items that have no Tag are skipped and insert nothing.
			if (e.Item.Tag != null)
			{
				this.InsertText(_arguments, e.Item.Tag.ToString());
			}
		}

		private void AddEditDialog_ArgumentVariablesMenuOpening(object sender, EventArgs e)
		{
			// Builds the menu on its first opening only. The count check stops the entries from
			// being added again each time it opens.
			if (_argumentVariables.Items.Count == 0)
			{
				this.SetupArgumentsList(_argumentVariables);
			}
		}

		private void AddEditDialog_CommandVariablesClick(object sender, MenuButtonEventArgs e)
		{
			if (e.Item.Tag != null)
			{
				this.InsertText(_command, e.Item.Tag.ToString());
			}
		}

		private void AddEditDialog_CommandVariablesMenuOpening(object sender, EventArgs e)
		{
			// The command menu uses the same argument token table as the arguments menu.
			if (_commandBrowse.Items.Count == 0)
			{
				this.SetupArgumentsList(_commandBrowse);
			}
		}

		private void AddEditDialog_InitialDirectoryMenuOpening(object sender, EventArgs e)
		{
			if (_initialDirectoryVariables.Items.Count == 0)
			{
				this.SetupInitialDirectoryVariables();
			}
		}

		private void AddEditDialog_InitialDirectoryVariablesClick(object sender, MenuButtonEventArgs e)
		{
			if (e.Item.Tag != null)
			{
				this.InsertText(_initialDirectory, e.Item.Tag.ToString());
			}
		}

		private void Arguments_TextChanged(object sender, EventArgs e)
		{
			// Binding a tool sets this box, which fires this handler. The comparison then skips
			// the write-back, but the preview is still refreshed.
			if (_arguments.Text != _currentTool.Arguments)
			{
				_currentTool.Arguments = _arguments.Text;
			}

			this.OnCommandChanged();
		}

		private void Browse_Click(object sender, EventArgs e)
		{
			using (OpenFileDialog dialog = new OpenFileDialog())
			{
				// Starts the file dialog at the current command text. Setting _command.Text on OK
				// raises Command_TextChanged, which stores the path on the current tool.
				dialog.SetFileName(_command.Text);
				dialog.DefaultExt = "exe";
				dialog.Filter = Localization.Tools_File_Filter_Executables;

				if (dialog.ShowDialog(this) == DialogResult.OK)
				{
					_command.Text = dialog.FileName;
				}
			}
		}

		private void Cancel_Click(object sender, EventArgs e)
		{
			// The Cancel button also has DialogResult Cancel and is the form's CancelButton, so
			// Escape closes the dialog the same way.
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		private void Command_TextChanged(object sender, EventArgs e)
		{
			if (_currentTool.Command != _command.Text)
			{
				_currentTool.Command = _command.Text;
			}

			this.OnCommandChanged();
		}

		private void Delete_Click(object sender, EventArgs e)
		{
			// This relies on the collection and the list having the same order. After removal the
			// same index stays selected if an item is still there, otherwise the new last item.
			// Example: with 3 tools, deleting index 2 leaves a count of 2, and since 2 <= 2, index
			// 1 is selected.
			int index = _tools.IndexOf(_currentTool);

			_tools.RemoveAt(index);
			_toolsList.Items.RemoveAt(index);

			if (_toolsList.Items.Count > 0)
			{
				if (_toolsList.Items.Count <= index)
				{
					_toolsList.SelectedIndex = _toolsList.Items.Count - 1;
				}
				else
				{
					_toolsList.SelectedIndex = index;
				}
			}
		}

		private void Index_SelectedChanged(object sender, EventArgs e)
		{
			// Skipped while MoveTool or Title_TextChanged change the list themselves, so
			// _currentTool and the text boxes are not rebound in the middle of those edits.
			if (!_updating)
			{
				this.UpdateUiControls();

				// An index of -1 means nothing is selected. _currentTool is cleared so the preview
				// below is emptied.
				if (_toolsList.SelectedIndex != -1)
				{
					_currentTool = _tools[_toolsList.SelectedIndex];
					this.BindToolToDialog();
				}
				else
				{
					_currentTool = null;
				}
			}

			this.OnCommandChanged();
		}

		private void InitialDirectory_TextChanged(object sender, EventArgs e)
		{
			if (_currentTool.InitialDirectory != _initialDirectory.Text)
			{
				_currentTool.InitialDirectory = _initialDirectory.Text;
			}

			this.OnCommandChanged();
		}

		/// <summary>
		/// direction is +1 or -1. UpdateUiControls enables Up and Down only when the new index
		/// stays in range. Example: index 2 with direction -1 removes the tool at 2 from both lists
		/// and inserts it at 1 in both.
		/// </summary>
		private void MoveTool(int direction)
		{
			ExternalTool tool;
			int index;
			int newIndex;

			// While _updating is true, the selection handler does nothing, so _currentTool stays
			// on the moved tool.
			_updating = true;

			tool = _currentTool;
			index = _tools.IndexOf(tool);
			newIndex = index + direction;

			_tools.RemoveAt(index);
			_toolsList.Items.RemoveAt(index);
			_tools.Insert(newIndex, tool);
			_toolsList.Items.Insert(newIndex, tool.Title);
			_toolsList.SelectedIndex = newIndex;

			_updating = false;

			// Called here because the selection handler skipped its own UpdateUiControls call
			// while _updating was set.
			this.UpdateUiControls();
		}

		private void MoveDown_Click(object sender, EventArgs e)
		{
			this.MoveTool(1);
		}

		private void MoveUp_Click(object sender, EventArgs e)
		{
			this.MoveTool(-1);
		}

		private void OK_Click(object sender, EventArgs e)
		{
			string message;

			// Checks every tool, and a missing title is reported before a missing command. Only
			// one message is shown, even if both problems exist.
			if (_tools.Any(tool => string.IsNullOrWhiteSpace(tool.Title)))
			{
				message = TranslationProvider.Translate(Localization.Tools_MissingTitleMessage);
			}
			else if (_tools.Any(tool => string.IsNullOrWhiteSpace(tool.Command)))
			{
				message = TranslationProvider.Translate(Localization.Tools_MissingCommandMessage);
			}
			else
			{
				message = null;
			}

			if (string.IsNullOrEmpty(message))
			{
				// The collection is saved before the dialog closes with OK.
				_tools.Save();

				this.DialogResult = DialogResult.OK;
				this.Close();
			}
			else
			{
				// None keeps the dialog open after the warning, so the user can correct the entry.
				this.DialogResult = DialogResult.None;
				MessageWindow.Show(message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}

		private void PromptForArguments_CheckedChanged(object sender, EventArgs e)
		{
			if (_promptForArguments.Checked != _currentTool.PromptForArguments)
			{
				_currentTool.PromptForArguments = _promptForArguments.Checked;
			}
		}

		private void SetupInitialDirectoryVariables()
		{
			IDictionary<string, string> lookups;

			// If the collection has no folder tokens, a default table is built and stored on it,
			// so later openings and the collection itself use the same table.
			lookups = _tools.InitialDirectoryVariables;

			if (lookups == null)
			{
				lookups = new Dictionary<string, string>();
				AddDefaultFolderItems(lookups);
				_tools.InitialDirectoryVariables = lookups;
			}

			// The menu shows the collection's tokens first and then the environment variables.
			_initialDirectoryVariables.LoadMenu(_tools.InitialDirectoryVariables);
			_initialDirectoryVariables.LoadEnvironmentVariables();
		}

		/// <summary>
		/// Used by both the command menu and the arguments menu. Whichever opens first stores the
		/// default table on _tools, and the other then reuses that same dictionary.
		/// </summary>
		private void SetupArgumentsList(MenuButton menuButton)
		{
			IDictionary<string, string> lookup;

			lookup = _tools.ArgumentVariables;

			if (lookup == null)
			{
				lookup = new Dictionary<string, string>();
				AddDefaultFileItems(lookup);
				_tools.ArgumentVariables = lookup;
			}

			menuButton.LoadMenu(_tools.ArgumentVariables);
			menuButton.LoadEnvironmentVariables();
		}

		private void Test_Click(object sender, EventArgs e)
		{
			// Runs the tool as it is now edited. Test sits inside the options panel, which is
			// disabled when no tool is selected.
			ExternalToolRunner.Run(_currentTool);
		}

		private void Title_TextChanged(object sender, EventArgs e)
		{
			if (_currentTool.Title != _title.Text)
			{
				// The title is also the list box text, so the item at the tool's index is replaced
				// too. _updating stops any selection change raised by that replacement from
				// rebinding the text boxes while the user is typing.
				_currentTool.Title = _title.Text;
				_updating = true;
				_toolsList.Items[_tools.IndexOf(_currentTool)] = _title.Text;
				_updating = false;
			}
		}

		#endregion

		#region Overridden Members

		/// <summary>
		/// Each call sets a control's text from a localized string. The character argument is
		/// passed with it for the labelled controls; OK and Cancel pass none. The base is called
		/// afterwards.
		/// </summary>
		protected override void ApplyLocalization()
		{
			TranslationServices.T(this, Localization.Tools_Caption);
			TranslationServices.T(_labelTools, Localization.Generic_ToolsLabelText, 'n');
			TranslationServices.T(_add, Localization.Generic_AddButtonText, 'a');
			TranslationServices.T(_delete, Localization.Generic_DeleteButtonText, 'd');
			TranslationServices.T(_up, Localization.Generic_MoveUpButtonText, 'u');
			TranslationServices.T(_down, Localization.Generic_MoveDownButtonText, 'w');
			TranslationServices.T(_labelTitle, Localization.Tools_TitleLabel, 't');
			TranslationServices.T(_labelCommand, Localization.Generic_CommandLabelText, 'c');
			TranslationServices.T(_labelArguments, Localization.Generic_ArgumentsLabelText, 'g');
			TranslationServices.T(_labelInitialDirectory, Localization.Tools_InitialDirectoryLabelText, 'i');
			TranslationServices.T(_promptForArguments, Localization.Tools_PromptForArgumentsCheckBoxText, 'p');
			TranslationServices.T(_test, Localization.Tools_TestButtonText, 'e');
			TranslationServices.T(_ok, Localization.Generic_OKButtonText);
			TranslationServices.T(_cancel, Localization.Generic_CancelButtonText);

			base.ApplyLocalization();
		}

		#endregion

		#region Implementation

		/// <summary>
		/// Each assignment fires that control's change handler. Because the values already match,
		/// the handlers write nothing back and only refresh the preview. In the same way, setting
		/// the title leaves the list item unchanged.
		/// </summary>
		private void BindToolToDialog()
		{
			_title.Text = _currentTool.Title;
			_command.Text = _currentTool.Command;
			_arguments.Text = _currentTool.Arguments;
			_initialDirectory.Text = _currentTool.InitialDirectory;
			_promptForArguments.Checked = _currentTool.PromptForArguments;
		}

		/// <summary>
		/// Assigning SelectedText replaces the current selection, or inserts at the caret when
		/// nothing is selected. An empty token is ignored.
		/// </summary>
		private void InsertText(TextBox textBox, string text)
		{
			if (!string.IsNullOrEmpty(text))
			{
				textBox.SelectedText = text;
			}
		}

		private void LoadItemsIntoList()
		{
			// BeginUpdate and EndUpdate group the refill into one redraw. Item i is the title of
			// tool i in _tools.
			_toolsList.BeginUpdate();

			_toolsList.Items.Clear();

			foreach (ExternalTool tool in _tools)
			{
				_ = _toolsList.Items.Add(tool.Title);
			}

			_toolsList.EndUpdate();

			// Selecting the first item fires the selection handler, which binds that tool into the
			// editor.
			if (_toolsList.Items.Count > 0)
			{
				_toolsList.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// Enables controls from the selected index. Example: with 3 items and index 2 selected, Up
		/// is on (2 &gt; 0) and Down is off (2 &lt; 2 is false). With index 0, Up is off and Down
		/// is on.
		/// </summary>
		private void UpdateUiControls()
		{
			int index;

			index = _toolsList.SelectedIndex;

			_optionsPanel.Enabled = index != -1;
			_delete.Enabled = index != -1;
			_up.Enabled = index > 0;
			_down.Enabled = index < _toolsList.Items.Count - 1;
		}

		/// <summary>
		/// Rebuilds the read-only preview from the current tool, or clears it when no tool is
		/// selected.
		/// </summary>
		private void OnCommandChanged()
		{
			if (_currentTool != null)
			{
				_commandLine.Text = _currentTool.GetCommandLine();
			}
			else
			{
				_commandLine.Clear();
			}
		}

		/// <summary>
		/// Disposes the component container, if there is one, and then the base form.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (_components != null))
			{
				_components.Dispose();
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Creates and lays out every control and connects the handlers. The layout of the panel
		/// and the form is suspended until all controls are added.
		/// </summary>
		private void SetupComponent()
		{
			_labelTools = new Label();
			_labelTitle = new Label();
			_labelCommand = new Label();
			_labelArguments = new Label();
			_labelInitialDirectory = new Label();
			_toolsList = new ListBox();
			_add = new Button();
			_delete = new Button();
			_up = new Button();
			_down = new Button();
			_optionsPanel = new Panel();
			_commandBrowse = new MenuButton();
			_test = new Button();
			_commandLine = new TextBox();
			_promptForArguments = new CheckBox();
			_initialDirectoryVariables = new MenuButton();
			_initialDirectory = new TextBox();
			_argumentVariables = new MenuButton();
			_arguments = new TextBox();
			_commandBrowseButton = new Button();
			_command = new TextBox();
			_title = new TextBox();
			_ok = new Button();
			_cancel = new Button();
			_optionsPanel.SuspendLayout();
			this.SuspendLayout();
			//
			// _labelTools
			//
			_labelTools.AutoSize = true;
			_labelTools.Location = new System.Drawing.Point(9, 9);
			_labelTools.Name = "_labelTools";
			_labelTools.Size = new System.Drawing.Size(82, 13);
			_labelTools.TabIndex = 0;
			_labelTools.Text = "_labelTools";
			//
			// _labelTitle
			//
			_labelTitle.AutoSize = true;
			_labelTitle.Location = new System.Drawing.Point(-3, 3);
			_labelTitle.Name = "_labelTitle";
			_labelTitle.Size = new System.Drawing.Size(30, 13);
			_labelTitle.TabIndex = 0;
			_labelTitle.Text = "Title:";
			//
			// _labelCommand
			//
			_labelCommand.AutoSize = true;
			_labelCommand.Location = new System.Drawing.Point(-3, 31);
			_labelCommand.Name = "_labelCommand";
			_labelCommand.Size = new System.Drawing.Size(57, 13);
			_labelCommand.TabIndex = 2;
			_labelCommand.Text = "Comma&nd:";
			//
			// _labelArguments
			//
			_labelArguments.AutoSize = true;
			_labelArguments.Location = new System.Drawing.Point(-3, 59);
			_labelArguments.Name = "_labelArguments";
			_labelArguments.Size = new System.Drawing.Size(60, 13);
			_labelArguments.TabIndex = 6;
			_labelArguments.Text = "&Arguments:";
			//
			// _labelInitialDirectory
			//
			_labelInitialDirectory.AutoSize = true;
			_labelInitialDirectory.Location = new System.Drawing.Point(-3, 87);
			_labelInitialDirectory.Name = "_labelInitialDirectory";
			_labelInitialDirectory.Size = new System.Drawing.Size(77, 13);
			_labelInitialDirectory.TabIndex = 9;
			_labelInitialDirectory.Text = "Folder:";
			//
			// _toolsList
			//
			_toolsList.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			_toolsList.FormattingEnabled = true;
			_toolsList.IntegralHeight = false;
			_toolsList.Location = new System.Drawing.Point(12, 25);
			_toolsList.Name = "_toolsList";
			_toolsList.Size = new System.Drawing.Size(352, 202);
			_toolsList.TabIndex = 1;
			// Selection changes drive the binding of the current tool and the button states.
			_toolsList.SelectedIndexChanged += new System.EventHandler(this.Index_SelectedChanged);
			//
			// _add
			//
			_add.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			_add.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			_add.Location = new System.Drawing.Point(370, 25);
			_add.Name = "_add";
			_add.Size = new System.Drawing.Size(80, 23);
			_add.TabIndex = 2;
			_add.Text = "_add";
			_add.UseVisualStyleBackColor = true;
			_add.Click += new System.EventHandler(this.Add_Click);
			//
			// _delete
			//
			_delete.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			_delete.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			_delete.Location = new System.Drawing.Point(370, 54);
			_delete.Name = "_delete";
			_delete.Size = new System.Drawing.Size(80, 23);
			_delete.TabIndex = 3;
			_delete.Text = "_delete";
			_delete.UseVisualStyleBackColor = true;
			_delete.Click += new System.EventHandler(this.Delete_Click);
			//
			// _up
			//
			_up.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			_up.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			_up.Location = new System.Drawing.Point(370, 94);
			_up.Name = "_up";
			_up.Size = new System.Drawing.Size(80, 23);
			_up.TabIndex = 4;
			_up.Text = "_up";
			_up.UseVisualStyleBackColor = true;
			_up.Click += new System.EventHandler(this.MoveUp_Click);
			//
			// _down
			//
			_down.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			_down.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			_down.Location = new System.Drawing.Point(370, 123);
			_down.Name = "_down";
			_down.Size = new System.Drawing.Size(80, 23);
			_down.TabIndex = 5;
			_down.Text = "_down";
			_down.UseVisualStyleBackColor = true;
			_down.Click += new System.EventHandler(this.MoveDown_Click);
			//
			// _optionsPanel
			//
			_optionsPanel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			_optionsPanel.Controls.Add(_commandBrowse);
			_optionsPanel.Controls.Add(_test);
			_optionsPanel.Controls.Add(_commandLine);
			_optionsPanel.Controls.Add(_promptForArguments);
			_optionsPanel.Controls.Add(_initialDirectoryVariables);
			_optionsPanel.Controls.Add(_initialDirectory);
			_optionsPanel.Controls.Add(_labelInitialDirectory);
			_optionsPanel.Controls.Add(_argumentVariables);
			_optionsPanel.Controls.Add(_arguments);
			_optionsPanel.Controls.Add(_labelArguments);
			_optionsPanel.Controls.Add(_commandBrowseButton);
			_optionsPanel.Controls.Add(_command);
			_optionsPanel.Controls.Add(_labelCommand);
			_optionsPanel.Controls.Add(_title);
			_optionsPanel.Controls.Add(_labelTitle);
			_optionsPanel.Location = new System.Drawing.Point(12, 233);
			_optionsPanel.Name = "_optionsPanel";
			_optionsPanel.Size = new System.Drawing.Size(438, 209);
			_optionsPanel.TabIndex = 6;
			//
			// _commandBrowse
			//
			_commandBrowse.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			_commandBrowse.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			_commandBrowse.Location = new System.Drawing.Point(415, 26);
			_commandBrowse.Name = "_commandBrowse";
			_commandBrowse.Size = new System.Drawing.Size(23, 23);
			_commandBrowse.TabIndex = 5;
			_commandBrowse.UseVisualStyleBackColor = true;
			// The command menu button inserts tokens into the command box, and on opening it
			// builds its menu from the argument token table.
			_commandBrowse.MenuClick += new System.EventHandler<MenuButtonEventArgs>(this.AddEditDialog_CommandVariablesClick);
			_commandBrowse.Opening += new System.EventHandler(this.AddEditDialog_CommandVariablesMenuOpening);
			//
			// _test
			//
			_test.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			_test.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			_test.Location = new System.Drawing.Point(358, 186);
			_test.Name = "_test";
			_test.Size = new System.Drawing.Size(80, 23);
			_test.TabIndex = 14;
			_test.Text = "_test";
			_test.UseVisualStyleBackColor = true;
			_test.Click += new System.EventHandler(this.Test_Click);
			//
			// _commandLine
			//
			_commandLine.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			_commandLine.Location = new System.Drawing.Point(0, 135);
			_commandLine.Multiline = true;
			_commandLine.Name = "_commandLine";
			_commandLine.ReadOnly = true;
			_commandLine.ScrollBars = System.Windows.Forms.ScrollBars.Horizontal;
			_commandLine.Size = new System.Drawing.Size(352, 74);
			_commandLine.TabIndex = 13;
			//
			// _promptForArguments
			//
			_promptForArguments.AutoSize = true;
			_promptForArguments.Location = new System.Drawing.Point(0, 112);
			_promptForArguments.Name = "_promptForArguments";
			_promptForArguments.Size = new System.Drawing.Size(126, 17);
			_promptForArguments.TabIndex = 12;
			_promptForArguments.Text = "_promptForArguments";
			_promptForArguments.UseVisualStyleBackColor = true;
			_promptForArguments.CheckedChanged += new System.EventHandler(this.PromptForArguments_CheckedChanged);
			//
			// _initialDirectoryVariables
			//
			_initialDirectoryVariables.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			_initialDirectoryVariables.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			_initialDirectoryVariables.Location = new System.Drawing.Point(415, 82);
			_initialDirectoryVariables.Name = "_initialDirectoryVariables";
			_initialDirectoryVariables.Size = new System.Drawing.Size(23, 23);
			_initialDirectoryVariables.TabIndex = 11;
			_initialDirectoryVariables.UseVisualStyleBackColor = true;
			_initialDirectoryVariables.MenuClick += new System.EventHandler<MenuButtonEventArgs>(this.AddEditDialog_InitialDirectoryVariablesClick);
			_initialDirectoryVariables.Opening += new System.EventHandler(this.AddEditDialog_InitialDirectoryMenuOpening);
			//
			// _initialDirectory
			//
			_initialDirectory.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			_initialDirectory.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
			_initialDirectory.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystemDirectories;
			_initialDirectory.Location = new System.Drawing.Point(90, 84);
			_initialDirectory.Name = "_initialDirectory";
			_initialDirectory.Size = new System.Drawing.Size(319, 20);
			_initialDirectory.TabIndex = 10;
			_initialDirectory.TextChanged += new System.EventHandler(this.InitialDirectory_TextChanged);
			//
			// _argumentVariables
			//
			_argumentVariables.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			_argumentVariables.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			_argumentVariables.Location = new System.Drawing.Point(415, 54);
			_argumentVariables.Name = "_argumentVariables";
			_argumentVariables.Size = new System.Drawing.Size(23, 23);
			_argumentVariables.TabIndex = 8;
			_argumentVariables.UseVisualStyleBackColor = true;
			_argumentVariables.MenuClick += new System.EventHandler<MenuButtonEventArgs>(this.AddEditDialog_ArgumentVariablesClick);
			_argumentVariables.Opening += new System.EventHandler(this.AddEditDialog_ArgumentVariablesMenuOpening);
			//
			// _arguments
			//
			_arguments.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			_arguments.Location = new System.Drawing.Point(90, 56);
			_arguments.Name = "_arguments";
			_arguments.Size = new System.Drawing.Size(319, 20);
			_arguments.TabIndex = 7;
			_arguments.TextChanged += new System.EventHandler(this.Arguments_TextChanged);
			//
			// _commandBrowseButton
			//
			_commandBrowseButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			_commandBrowseButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			_commandBrowseButton.Location = new System.Drawing.Point(386, 26);
			_commandBrowseButton.Name = "_commandBrowseButton";
			_commandBrowseButton.Size = new System.Drawing.Size(23, 23);
			_commandBrowseButton.TabIndex = 4;
			_commandBrowseButton.Text = "...";
			_commandBrowseButton.UseVisualStyleBackColor = true;
			_commandBrowseButton.Click += new System.EventHandler(this.Browse_Click);
			//
			// _command
			//
			_command.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			_command.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
			_command.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystem;
			_command.Location = new System.Drawing.Point(90, 28);
			_command.Name = "_command";
			_command.Size = new System.Drawing.Size(290, 20);
			_command.TabIndex = 3;
			_command.TextChanged += new System.EventHandler(this.Command_TextChanged);
			//
			// _title
			//
			_title.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			_title.Location = new System.Drawing.Point(90, 0);
			_title.Name = "_title";
			_title.Size = new System.Drawing.Size(348, 20);
			_title.TabIndex = 1;
			_title.TextChanged += new System.EventHandler(this.Title_TextChanged);
			//
			// _ok
			//
			_ok.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			_ok.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			_ok.Location = new System.Drawing.Point(294, 448);
			_ok.Name = "_ok";
			_ok.Size = new System.Drawing.Size(75, 23);
			_ok.TabIndex = 7;
			_ok.Text = "&OK";
			_ok.UseVisualStyleBackColor = true;
			_ok.Click += new System.EventHandler(this.OK_Click);
			//
			// _cancel
			//
			_cancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			_cancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			// Clicking Cancel sets DialogResult to Cancel through the button itself, as well as
			// through Cancel_Click.
			_cancel.DialogResult = DialogResult.Cancel;
			_cancel.Location = new System.Drawing.Point(375, 448);
			_cancel.Name = "_cancel";
			_cancel.Size = new System.Drawing.Size(75, 23);
			_cancel.TabIndex = 8;
			_cancel.Text = "Cancel";
			_cancel.UseVisualStyleBackColor = true;
			_cancel.Click += new System.EventHandler(this.Cancel_Click);
			//
			// ExternalToolsDialog
			//
			this.AcceptButton = _ok;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = _cancel;
			this.ClientSize = new System.Drawing.Size(462, 483);
			this.Controls.Add(_cancel);
			this.Controls.Add(_ok);
			this.Controls.Add(_optionsPanel);
			this.Controls.Add(_down);
			this.Controls.Add(_up);
			this.Controls.Add(_delete);
			this.Controls.Add(_add);
			this.Controls.Add(_toolsList);
			this.Controls.Add(_labelTools);
			// Enables the title-bar help button and sets the help topic for this dialog.
			this.HelpButton = true;
			this.HelpTopic = "ExternalTools.htm";
			this.Name = "ExternalToolsDialog";
			this.Text = "ExternalToolsDialog";
			_optionsPanel.ResumeLayout(false);
			_optionsPanel.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		#region Fields

		/// <summary>
		/// The tools being edited, kept in the same order as the list box items.
		/// </summary>
		private readonly ExternalToolsCollection _tools;

		/// <summary>
		/// The tool shown in the editor, or null when the list has no selection.
		/// </summary>
		private ExternalTool _currentTool;

		/// <summary>
		/// Number used in the default title of the next added tool.
		/// </summary>
		private int _newToolCount;

		/// <summary>
		/// True while the code itself changes the list box, which makes Index_SelectedChanged skip
		/// rebinding.
		/// </summary>
		private bool _updating;
		private System.Windows.Forms.Button _cancel;
		private System.Windows.Forms.TextBox _command;
		private System.Windows.Forms.Button _commandBrowseButton;
		private IContainer _components;
		private System.Windows.Forms.Button _ok;
		private System.Windows.Forms.TextBox _title;
		private MenuButton _commandBrowse;
		private MenuButton _argumentVariables;
		private System.Windows.Forms.Button _delete;
		private System.Windows.Forms.Button _down;
		private System.Windows.Forms.Button _add;
		private System.Windows.Forms.TextBox _arguments;
		private System.Windows.Forms.CheckBox _promptForArguments;
		private System.Windows.Forms.Panel _optionsPanel;
		private System.Windows.Forms.ListBox _toolsList;
		private System.Windows.Forms.TextBox _initialDirectory;
		private System.Windows.Forms.Button _test;
		private System.Windows.Forms.TextBox _commandLine;
		private System.Windows.Forms.Label _labelArguments;
		private System.Windows.Forms.Label _labelCommand;
		private System.Windows.Forms.Label _labelInitialDirectory;
		private System.Windows.Forms.Label _labelTitle;
		private System.Windows.Forms.Label _labelTools;
		private System.Windows.Forms.Button _up;
		private MenuButton _initialDirectoryVariables;

		#endregion
	}
}
