/*
 * Registers a JSON formatter and parser for arrays of string-to-string-array tuples, serialising
 * each tuple as one dictionary key whose value is the array. Parsing walks the dictionary in order
 * and rebuilds one tuple per key; a key that appears twice yields two separate tuples.
 */
using System;
using System.Collections.Generic;
using Cyotek.Text;
using static Cyotek.Text.Json;

namespace Cyotek
{
  internal static class PageListJson
  {
    #region Methods

    public static void RegisterFormatters()
    {
      RegisterFormatter<Tuple<string, string[]>[]>((json, value) =>
      {
        json.WriteDictionary(delegate
        {
          for (int i = 0; i < value.Length; i++)
          {
            Tuple<string, string[]> item;

            item = value[i];

            json.WriteKey(item.Item1);

            json.WriteValue((object)item.Item2);
          }
        });
      });

      RegisterParser<Tuple<string, string[]>[]>(delegate(IJsonReader json, Type type)
      {
        string[] values;
        List<Tuple<string, string[]>> items;

        items = new List<Tuple<string, string[]>>();
        // One scratch buffer, starting at four slots, is shared by every key so that each array is
        // first collected here rather than in a new list.
        values = new string[4];

        json.ParseDictionary(delegate (string key)
        {
          int count;
          string[] result;

          count = 0;

          json.ParseArray(delegate
          {
            ++count;

            if (values.Length < count)
            {
              // Doubling keeps the buffer ahead of count, e.g. a fifth element grows four slots to
              // eight.
              Array.Resize(ref values, values.Length * 2);
            }

            values[count - 1] = json.Parse<string>();
          });

          if (count > 0)
          {
            result = new string[count];

            // Only the first count slots belong to this key, since the buffer may still hold
            // longer data from an earlier key.
            Array.Copy(values, 0, result, 0, count);
          }
          else
          {
            result = Cyotek.Collections.EmptyArray<string>.Empty;
          }

          items.Add(Tuple.Create(key, result));
        });

        return items.ToArray();
      });
    }

    #endregion
  }
}
