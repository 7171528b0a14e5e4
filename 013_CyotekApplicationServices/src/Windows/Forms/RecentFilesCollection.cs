/*
 * Keeps a most-recent-first list of file names mirrored in a settings key, one value per position,
 * named by its index. The list loads once at construction, and each add that changes the order
 * rewrites the whole key.
 */
using System.Globalization;
using Cyotek.Collections;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  public class RecentFilesCollection : Collection<string>
  {
    #region Fields

    private readonly int _capacity;

    private readonly ISettingsKey _settings;

    #endregion

    #region Constructors

    public RecentFilesCollection(ISettingsKey settings, int capacity)
    {
      int i;
      string value;

      _settings = settings;
      _capacity = capacity;

      i = 0;

      // Reads keys "0", "1", ... until a key is absent (null) or capacity is reached; empty values
      // are skipped but don't end the loop, so a blank entry doesn't hide later ones.
      do
      {
        value = settings.GetString(i.ToString(CultureInfo.InvariantCulture), null);
        i++;

        if (!string.IsNullOrEmpty(value))
        {
          Items.Add(value);
        }
      } while (value != null && i < _capacity);
    }

    #endregion

    #region Methods

    /// <summary>
    /// Moves an existing entry to the front instead of duplicating it: with [a, b, c], adding c
    /// removes index 2 and inserts at 0, giving [c, a, b].
    /// </summary>
    protected override void AddItem(string item)
    {
      int index = IndexOf(item);

      if (index == 0)
      {
        // no need to reorder, item is already first in the list
      }
      else
      {
        if (index != -1)
        {
          RemoveItemAt(index);
        }

        InsertItem(0, item);

        this.Save();
      }
    }

    private void Save()
    {
      // Clears the old keys first so entries beyond the current count don't linger.
      _settings.Reset();

      for (int i = 0; i < this.Count; i++)
      {
        _settings.SaveSetting(i.ToString(CultureInfo.InvariantCulture), this[i]);
      }
    }

    #endregion
  }
}
