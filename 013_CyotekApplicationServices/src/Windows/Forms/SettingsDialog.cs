/*
 * Builds and shows an options dialog from settings categories, and picks the dialog kind from how
 * many categories there are and whether they nest. The convenience overloads all lead into the two
 * main ShowDialog methods. Those call CreateDialog, add pages through the mutual recursion of
 * AddCategory and PopulateCategories, show the dialog modally over the application's main form,
 * and then dispose it. Null or empty input shows an error message and returns Cancel without
 * creating a dialog.
 */
using System;
using System.Windows.Forms;
using Cyotek.Windows.Forms;
using Cyotek.Windows.Forms.IndirectUi;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  /// <summary>
  /// Provides helpers for the management of the Settings Dialog. This class cannot be inherited.
  /// </summary>
  public static class SettingsDialog
  {
    #region  Methods

    public static DialogResult ShowDialog(SettingsCategory category)
    {
      return ShowDialog(category, SettingsDialogType.Outline);
    }

    public static DialogResult ShowDialog(SettingsCategory category, SettingsDialogType dialogType)
    {
      return ShowDialog(category, dialogType, null);
    }

    public static DialogResult ShowDialog(SettingsCategory category, string dialogTitle)
    {
      return ShowDialog(category, SettingsDialogType.Outline, dialogTitle);
    }

    public static DialogResult ShowDialog(SettingsCategory category, SettingsDialogType dialogType, string dialogTitle)
    {
      DialogResult result;

      if (category == null)
      {
        MessageWindow.Show(Resources.SettingsDialog_Registry_Error, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        result = DialogResult.Cancel;
      }
      else if (!category.HasChildren)
      {
        // With count 1 and no children, CreateDialog returns a single-page dialog titled with the
        // category's text unless a title is given.
        using (OptionsDialog dlg = CreateDialog(1, category, dialogType, dialogTitle))
        {
          AddCategory(dlg, null, category);
          result = dlg.ShowDialog(ServiceManager.Current.Application.MainForm);
        }
      }
      else
      {
        SettingsCategoryCollection collection;

        collection = new SettingsCategoryCollection { category };
        // A category with children is wrapped in a one-item collection. CreateDialog then sees
        // count 1 with children, builds a tree or tabbed dialog, and hides the options panel.
        result = ShowDialog(collection, dialogType, dialogTitle);
      }

      return result;
    }

    /// <summary>
    /// Shows every settings category the application offers; OK tells the application that its
    /// settings changed.
    /// </summary>
    public static DialogResult ShowDialog(IApplication application)
    {
      OptionDialogInitializationEventArgs args;
      DialogResult result;

      args = new OptionDialogInitializationEventArgs(null);
      // The application fills args.Categories during this notification, and the dialog opens in
      // the default outline layout.
      application.NotifyOptionDialogInitializing(args);

      result = ShowDialog(args.Categories);
      if (result == DialogResult.OK)
      {
        // Settings-changed is raised only on OK, not on Cancel or when the categories were
        // missing.
        application.NotifySettingsChanged();
      }

      return result;
    }

    public static DialogResult ShowDialog(SettingsCategoryCollection categories)
    {
      return ShowDialog(categories, SettingsDialogType.Outline);
    }

    public static DialogResult ShowDialog(SettingsCategoryCollection categories, SettingsDialogType dialogType)
    {
      return ShowDialog(categories, dialogType, null);
    }

    public static DialogResult ShowDialog(SettingsCategoryCollection categories, string dialogTitle)
    {
      return ShowDialog(categories, SettingsDialogType.Outline, dialogTitle);
    }

    public static DialogResult ShowDialog(SettingsCategoryCollection categories, SettingsDialogType dialogType, string dialogTitle)
    {
      DialogResult result;

      if (categories == null || categories.Count == 0)
      {
        MessageWindow.Show(Resources.SettingsDialog_Registry_Error, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        result = DialogResult.Cancel;
      }
      else
      {
        // The first category is passed so CreateDialog can check its children and use its title
        // when the collection holds exactly one entry.
        using (OptionsDialog dlg = CreateDialog(categories.Count, categories[0], dialogType, dialogTitle))
        {
          PopulateCategories(dlg, categories, null);
          result = dlg.ShowDialog(ServiceManager.Current.Application.MainForm);
        }
      }

      return result;
    }

    private static void AddCategory(OptionsDialog dialog, SettingsCategory parent, SettingsCategory category)
    {
      // Pages are keyed by category text. A repeated text adds no second page, but its children
      // are still added under the existing page.
      if (!dialog.Pages.Contains(category.Text))
      {
        OptionPage parentNode;

        // The parent page is looked up by its text. It already exists because each parent is added
        // before its children are visited, and top-level categories get a null parent.
        parentNode = parent != null && dialog.Pages.Contains(parent.Text) ? dialog.Pages[parent.Text] : null;

        dialog.Pages.Add(new OptionPage { EditorType = category.EditorType, HelpTopic = category.HelpTopic, Tag = category.Tag, Name = category.Text, Parent = parentNode });
      }

      if (category.HasChildren)
      {
        PopulateCategories(dialog, category.Children, category);
      }
    }

    private static void PopulateCategories(OptionsDialog dialog, SettingsCategoryCollection categories, SettingsCategory node)
    {
      for (int i = 0; i < categories.Count; i++)
      {
        AddCategory(dialog, node, categories[i]);
      }
    }

    private static OptionsDialog CreateDialog(int count, SettingsCategory category, SettingsDialogType dialogType, string dialogTitle)
    {
      OptionsDialog dlg;

      // Example: three top-level categories give count 3, so dialogType picks a tree or tabbed
      // dialog, the title stays unset unless supplied, and the options panel is shown. Any other
      // dialogType value throws ArgumentException.
      if (count != 1 || category.HasChildren)
      {
        SettingsDialogType type;

        type = dialogType;

        switch (type)
        {
          case SettingsDialogType.Outline:
            dlg = new TreeOptionsDialog(ServiceManager.Current.Container);
            break;

          case SettingsDialogType.Tabbed:
            dlg = new TabbedOptionsDialog(ServiceManager.Current.Container);
            break;

          default:
            throw new ArgumentException("Invalid dialog type specified.", "dialogType");
        }
      }
      else
      {
        dlg = new SingleOptionsDialog(ServiceManager.Current.Container);
      }

      if (!string.IsNullOrEmpty(dialogTitle))
      {
        dlg.Text = dialogTitle;
      }
      else if (count == 1)
      {
        dlg.Text = category.Text;
      }

      dlg.ShowOptionsPanel = count > 1;

      return dlg;
    }

    #endregion
  }
}
