/*
 * Keeps a case-insensitive map from MIME type to an array of dot-prefixed file extensions, filled
 * by Load from a JSON object keyed by type name. Lookups run both ways: by type through the
 * dictionary, and by extension through a scan of every entry. When a type has no extensions,
 * GetDefaultExtension asks the Windows registry and stores what it finds for the next call.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Cyotek;
using Cyotek.Text;
using Microsoft.Win32;

namespace Cyotek.Web.Crawler {
  public sealed class MimeDatabase {
    private readonly ConcurrentDictionary<string, string[]> _values;

    public MimeDatabase() {
      this._values = new ConcurrentDictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);
    }

    public int Count => this._values.Count;

    public void Clear() {
      this._values.Clear();
    }

    public string GetDefaultExtension(string mimeType) {
      return this.GetDefaultExtension(mimeType, null);
    }

    public string GetDefaultExtension(string mimeType, string existingExtension) {
      string path;

      // A type that is missing, or whose entry is null or empty, falls through to the registry
      // lookup.
      if (!this._values.TryGetValue(mimeType, out var value) || value == null || value.Length == 0) {
        path = this.QueryExtension(mimeType);

        value = string.IsNullOrEmpty(path) ? new string[0] : new[] { path };

        // TryAdd only stores a result for a type with no key yet. An existing null or empty entry
        // stays as it is, so that type queries the registry again on every call.
        this._values.TryAdd(mimeType, value);
      } else {
        path = value[0];

        if (!string.IsNullOrEmpty(existingExtension)) {
          if (existingExtension[0] != '.') {
            // For example, "png" becomes ".png" so it can be compared with the stored forms, which
            // Load always prefixes with a dot.
            existingExtension = $".{existingExtension}";
          }

          for (var i = 0; i < value.Length; i++) {
            // If any stored extension matches the caller's, that one is returned instead of the
            // first entry, so a file keeps its known extension.
            if (!value[i].Matches(existingExtension)) {
              continue;
            }

            path = existingExtension;
            break;
          }
        }
      }

      return path;
    }

    public string GetDefaultMimeType(string extension) {
      return this.GetDefaultMimeType(extension, null);
    }

    public string GetDefaultMimeType(string extension, string defaultType) {
      var values = this.GetMimeType(extension);

      // values[0] is the first type the scan reached. ConcurrentDictionary does not define its
      // enumeration order, so with several matching types the choice is arbitrary.
      return values.Length == 0 ? defaultType : values[0];
    }

    public string[] GetExtensions(string mimeType) {
      if (!this._values.TryGetValue(mimeType, out var value) || value == null) {
        value = new string[0];
      }

      return value;
    }

    public string[] GetMimeType(string extension) {
      string[] result;

      if (!string.IsNullOrEmpty(extension)) {
        List<string> types;

        if (extension[0] != '.') {
          extension = $".{extension}";
        }

        types = new List<string>();

        foreach (var pair in this._values) {
          var localExtension = pair.Value;

          if (localExtension != null) {
            for (var i = 0; i < localExtension.Length; i++) {
              // The comparison is exact apart from case, so a type matches only when a stored
              // entry has the same dot-prefixed form.
              if (!string.Equals(localExtension[i], extension, StringComparison.OrdinalIgnoreCase)) {
                continue;
              }

              types.Add(pair.Key);
              break;
            }
          }
        }

        result = types.ToArray();
      } else {
        result = new string[0];
      }

      return result;
    }

    public string[] GetTypes() {
      var types = new string[this._values.Count];
      var i = 0;

      foreach (var pair in this._values) {
        types[i++] = pair.Key;
      }

      return types;
    }

    private string QueryExtension(string mimeType) {
      try {
        using (var rkRoot = Microsoft.Win32.Registry.ClassesRoot) {
          // Looks first in the registry's MIME database key for this type and reads its Extension
          // value.
          using (var rkType = rkRoot.OpenSubKey($@"\MIME\Database\Content Type\{mimeType}", false)) {
            string extension;

            if (rkType != null) {
              var value = rkType.GetValue(@"Extension", null);
              extension = value != null ? value.ToString() : null;
            } else {
              extension = null;

              // Otherwise it scans every root key that begins with a dot, returning the first one
              // whose Content Type equals the MIME type, ignoring case.
              var subKeys = rkRoot.GetSubKeyNames();

              for (var i = 0; i < subKeys.Length; i++) {
                var name = subKeys[i];

                if (name.Length <= 0 || name[0] != '.') {
                  continue;
                }

                RegistryKey rkExtension;

                try {
                  rkExtension = rkRoot.OpenSubKey(name, false);
                } catch (System.Security.SecurityException) {
                  rkExtension = null;
                }

                if (rkExtension == null) {
                  continue;
                }

                var value = rkExtension.GetValue(@"Content Type", null);

                if (value == null) {
                  continue;
                }

                if (!string.Equals(value.ToString(), mimeType, StringComparison.OrdinalIgnoreCase)) {
                  continue;
                }

                extension = name;
                break;
              }
            }

            return extension;
          }
        }
      } catch (System.IO.IOException) {
        return null;
      } catch (System.Security.SecurityException) {
        return null;
      }
    }

    public void Load(string fileName) {
      if (string.IsNullOrEmpty(fileName)) {
        throw new ArgumentNullException(nameof(fileName));
      }

      // Existing entries are cleared before the file is read, so if opening or parsing fails the
      // database is left empty.
      this._values.Clear();

      Dictionary<string, MimeEntry> values;

      using (var fileStream = File.OpenRead(fileName)) {
        using (var streamReader = new StreamReader(fileStream, Encoding.UTF8)) {
          values = Json.Parse<Dictionary<string, MimeEntry>>(streamReader, JsonOptions.None);
        }
      }

      foreach (var pair in values) {
        var name = pair.Key;
        var extensions = pair.Value.Extensions;

        if (extensions != null) {
          for (var i = 0; i < extensions.Length; i++) {
            var extension = extensions[i];

            // Each extension is prefixed with a dot in place, e.g. "jpg" becomes ".jpg", to match
            // the form that the lookups compare against.
            if (extension[0] != '.') {
              extensions[i] = '.' + extension;
            }
          }
        }

        // A null extension array is stored as is. GetExtensions returns an empty array for it.
        this._values.TryAdd(name, extensions);
      }
    }

    /// <summary>
    /// Describes the shape of each JSON value. Load reads only Extensions from it.
    /// </summary>
    private class MimeEntry {
      [Json("compressible")]
      public bool IsCompressible;

      [Json("extensions")]
      public string[] Extensions;

      [Json("source")]
      public string Source;
    }
  }
}
