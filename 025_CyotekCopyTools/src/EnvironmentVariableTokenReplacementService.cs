/*
 * Expands %NAME% environment variables in strings through the runtime. Count and enumeration read
 * the process environment on each call, so they reflect its current state. Reset does nothing
 * because no state is held.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Cyotek.CopyTools
{
  public sealed class EnvironmentVariableTokenReplacementService : ITokenReplacementService
  {
    #region Properties

    public int Count => Environment.GetEnvironmentVariables().Count;

    public char TokenEnd => '%';

    public char TokenStart => '%';

    #endregion

    #region Methods

    public IEnumerator<Token> GetEnumerator()
    {
      IDictionary dictionary;

      dictionary = Environment.GetEnvironmentVariables();

      foreach (DictionaryEntry dictionaryEntry in dictionary)
      {
        yield return new Token($"{this.TokenStart}{(string)dictionaryEntry.Key}{this.TokenEnd}", (string)dictionaryEntry.Value);
      }
    }

    public string Replace(Profile profile, string value)
    {
      string result;

      // Null or empty input is returned unchanged, and strings containing no '%' skip expansion.
      result = string.IsNullOrEmpty(value)
                 ? value
                 : value.IndexOf('%') != -1 ? Environment.ExpandEnvironmentVariables(value) : value;

      return result;
    }

    public void Reset()
    {
      // do nothing
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return this.GetEnumerator();
    }

    #endregion
  }
}
