/*
 * Splits version strings shaped like "1.2.3-pre+meta" into a System.Version plus prerelease and
 * build-metadata text. Parse(string) drops everything from the first '-' or '+'. The three-output
 * Parse splits on both delimiters in either order. The FileVersionInfo overload reads
 * ProductVersion and, when that has no delimiter, takes the extras from Comments through
 * SplitVersionExtras. Version text that does not parse yields null.
 */
using System;
using System.Diagnostics;

namespace Cyotek
{
  public static class VersionHelper
  {
    #region Constants

    private const char _buildMetadataDelimiter = '+';

    private const char _prereleaseDelimiter = '-';

    #endregion

    #region Fields

    /// <summary>
    /// Used with IndexOfAny so that whichever delimiter comes first ends the numeric part.
    /// </summary>
    private static readonly char[] _delimiters = { _prereleaseDelimiter, _buildMetadataDelimiter };

    #endregion

    #region Static Methods

    public static Version Parse(string version)
    {
      Version result;

      if (!string.IsNullOrEmpty(version))
      {
        int index;

        // For example "2.0.1+abc" cuts at index 5, so "2.0.1" is parsed and the metadata is
        // discarded.
        index = version.IndexOfAny(_delimiters);
        if (index == -1)
        {
          // Version.TryParse leaves result null when the text is not a valid version, such as "2"
          // or "abc".
          Version.TryParse(version, out result);
        }
        else
        {
          Version.TryParse(version.Substring(0, index), out result);
        }
      }
      else
      {
        result = null;
      }

      return result;
    }

    public static Version Parse(FileVersionInfo versionInfo, out string preRelease, out string buildMetaData)
    {
      Version result;

      // A ProductVersion without '-' or '+' means any extras are read from Comments instead.
      if (versionInfo.ProductVersion.IndexOfAny(_delimiters) == -1)
      {
        result = Parse(versionInfo.ProductVersion);
        SplitVersionExtras(versionInfo.Comments, out preRelease, out buildMetaData);
      }
      else
      {
        result = VersionHelper.Parse(versionInfo.ProductVersion, out preRelease, out buildMetaData);
      }

      return result;
    }

    public static Version Parse(string version, out string preRelease, out string buildMetaData)
    {
      Version result;

      if (!string.IsNullOrEmpty(version))
      {
        int prereleaseIndex;
        int buildMetadataIndex;

        prereleaseIndex = version.IndexOf(_prereleaseDelimiter);
        buildMetadataIndex = version.IndexOf(_buildMetadataDelimiter);

        // Four cases follow, chosen by which delimiters are present; each delimiter's text runs up
        // to the other delimiter or to the end of the string.
        if (prereleaseIndex == -1 && buildMetadataIndex == -1)
        {
          Version.TryParse(version, out result);
          preRelease = null;
          buildMetaData = null;
        }
        else if (prereleaseIndex != -1 && buildMetadataIndex != -1)
        {
          if (buildMetadataIndex > prereleaseIndex)
          {
            // For example "1.2.3-beta+abc" has '-' at 5 and '+' at 10, giving version "1.2.3",
            // preRelease "beta" and buildMetaData "abc".
            Version.TryParse(version.Substring(0, prereleaseIndex), out result);
            preRelease = version.Substring(prereleaseIndex + 1, buildMetadataIndex - (prereleaseIndex + 1));
            buildMetaData = version.Substring(buildMetadataIndex + 1);
          }
          else
          {
            // Reverse order, for example "1.2.3+abc-beta" with '+' at 5 and '-' at 9, gives
            // version "1.2.3", buildMetaData "abc" and preRelease "beta".
            Version.TryParse(version.Substring(0, buildMetadataIndex), out result);
            preRelease = version.Substring(prereleaseIndex + 1);
            buildMetaData = version.Substring(buildMetadataIndex + 1, prereleaseIndex - (buildMetadataIndex + 1));
          }
        }
        else if (buildMetadataIndex == -1)
        {
          Version.TryParse(version.Substring(0, prereleaseIndex), out result);
          preRelease = version.Substring(prereleaseIndex + 1);
          buildMetaData = null;
        }
        else
        {
          Version.TryParse(version.Substring(0, buildMetadataIndex), out result);
          preRelease = null;
          buildMetaData = version.Substring(buildMetadataIndex + 1);
        }
      }
      else
      {
        // Null or empty input sets all three outputs to null.
        preRelease = null;
        buildMetaData = null;
        result = null;
      }

      return result;
    }

    /// <summary>
    /// Uses the same four-case split as the three-output Parse but has no version part, so any text
    /// before the first delimiter is ignored; "x-rc1" gives preRelease "rc1".
    /// </summary>
    internal static void SplitVersionExtras(string comments, out string preRelease, out string buildMetaData)
    {
      if (!string.IsNullOrEmpty(comments))
      {
        int prereleaseIndex;
        int buildMetadataIndex;

        prereleaseIndex = comments.IndexOf(_prereleaseDelimiter);
        buildMetadataIndex = comments.IndexOf(_buildMetadataDelimiter);

        if (prereleaseIndex == -1 && buildMetadataIndex == -1)
        {
          preRelease = null;
          buildMetaData = null;
        }
        else if (prereleaseIndex != -1 && buildMetadataIndex != -1)
        {
          if (buildMetadataIndex > prereleaseIndex)
          {
            preRelease = comments.Substring(prereleaseIndex + 1, buildMetadataIndex - (prereleaseIndex + 1));
            buildMetaData = comments.Substring(buildMetadataIndex + 1);
          }
          else
          {
            preRelease = comments.Substring(prereleaseIndex + 1);
            buildMetaData = comments.Substring(buildMetadataIndex + 1, prereleaseIndex - (buildMetadataIndex + 1));
          }
        }
        else if (buildMetadataIndex == -1)
        {
          preRelease = comments.Substring(prereleaseIndex + 1);
          buildMetaData = null;
        }
        else
        {
          preRelease = null;
          buildMetaData = comments.Substring(buildMetadataIndex + 1);
        }
      }
      else
      {
        preRelease = null;
        buildMetaData = null;
      }
    }

    #endregion
  }
}
