/*
 * Maps HTML element names to HtmlTag values and back, using two static dictionaries that the
 * static constructor fills once. Name lookups ignore case, so "DIV" and "div" both give
 * HtmlTag.Div, and a name that was never registered gives HtmlTag.Unknown. Tag lookups return the
 * lower-case name stored at registration. Instances hold no state of their own; the instance
 * reached through All only serves as the target for the two indexers.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Cyotek.Web.Crawler
{
  /// <summary>
  /// Provides access to HTML tags
  /// </summary>
  public class HtmlTags
  {
    #region Constants

    /// <summary>
    /// Name-to-tag table, built with an ordinal case-insensitive comparer so lookups depend on
    /// neither the caller's casing nor the current culture.
    /// </summary>
    private static readonly IDictionary<string, HtmlTag> _tags;
    /// <summary>
    /// Tag-to-name table, the reverse of _tags; it keeps the exact spelling passed to Register.
    /// </summary>
    private static readonly IDictionary<HtmlTag, string> _tagValues;

    #endregion

    #region Fields

    /// <summary>
    /// Created on the first read of All and reused afterwards. Because all lookup data is static,
    /// any instance would answer the same way.
    /// </summary>
    private static HtmlTags _all;

    #endregion

    #region Constructors
    /// <summary>
    /// Runs once before the class is first used. Each name and each tag may appear only once:
    /// Register uses Dictionary.Add, which throws on a duplicate key, and the type would then fail
    /// with a TypeInitializationException.
    /// </summary>
    static HtmlTags()
    {
      _tagValues = new Dictionary<HtmlTag, string>();

      _tags = new Dictionary<string, HtmlTag>(StringComparer.OrdinalIgnoreCase);

      // The empty name is paired with Unknown, so Unknown converts back to an empty string rather
      // than null, and an empty name looks up as Unknown.
      Register(string.Empty, HtmlTag.Unknown);
      Register("a", HtmlTag.A);
      Register("acronym", HtmlTag.Acronym);
      Register("address", HtmlTag.Address);
      Register("area", HtmlTag.Area);
      Register("b", HtmlTag.B);
      Register("base", HtmlTag.Base);
      Register("basefont", HtmlTag.Basefont);
      Register("bdo", HtmlTag.Bdo);
      Register("bgsound", HtmlTag.Bgsound);
      Register("big", HtmlTag.Big);
      Register("blockquote", HtmlTag.Blockquote);
      Register("body", HtmlTag.Body);
      Register("br", HtmlTag.Br);
      Register("button", HtmlTag.Button);
      Register("caption", HtmlTag.Caption);
      Register("center", HtmlTag.Center);
      Register("cite", HtmlTag.Cite);
      Register("code", HtmlTag.Code);
      Register("col", HtmlTag.Col);
      Register("colgroup", HtmlTag.Colgroup);
      Register("dd", HtmlTag.Dd);
      Register("del", HtmlTag.Del);
      Register("dfn", HtmlTag.Dfn);
      Register("dir", HtmlTag.Dir);
      Register("div", HtmlTag.Div);
      Register("dl", HtmlTag.Dl);
      Register("dt", HtmlTag.Dt);
      Register("em", HtmlTag.Em);
      Register("embed", HtmlTag.Embed);
      Register("fieldset", HtmlTag.Fieldset);
      Register("font", HtmlTag.Font);
      Register("form", HtmlTag.Form);
      Register("frame", HtmlTag.Frame);
      Register("frameset", HtmlTag.Frameset);
      Register("h1", HtmlTag.H1);
      Register("h2", HtmlTag.H2);
      Register("h3", HtmlTag.H3);
      Register("h4", HtmlTag.H4);
      Register("h5", HtmlTag.H5);
      Register("h6", HtmlTag.H6);
      Register("head", HtmlTag.Head);
      Register("hr", HtmlTag.Hr);
      Register("html", HtmlTag.Html);
      Register("i", HtmlTag.I);
      Register("iframe", HtmlTag.Iframe);
      Register("img", HtmlTag.Img);
      Register("input", HtmlTag.Input);
      Register("ins", HtmlTag.Ins);
      Register("isindex", HtmlTag.Isindex);
      Register("kbd", HtmlTag.Kbd);
      Register("label", HtmlTag.Label);
      Register("legend", HtmlTag.Legend);
      Register("li", HtmlTag.Li);
      Register("link", HtmlTag.Link);
      Register("map", HtmlTag.Map);
      Register("marquee", HtmlTag.Marquee);
      Register("menu", HtmlTag.Menu);
      Register("meta", HtmlTag.Meta);
      Register("nobr", HtmlTag.Nobr);
      Register("noframes", HtmlTag.Noframes);
      Register("noscript", HtmlTag.Noscript);
      Register("object", HtmlTag.Object);
      Register("ol", HtmlTag.Ol);
      Register("option", HtmlTag.Option);
      Register("p", HtmlTag.P);
      Register("param", HtmlTag.Param);
      Register("pre", HtmlTag.Pre);
      Register("q", HtmlTag.Q);
      Register("rt", HtmlTag.Rt);
      Register("ruby", HtmlTag.Ruby);
      Register("s", HtmlTag.S);
      Register("samp", HtmlTag.Samp);
      Register("script", HtmlTag.Script);
      Register("select", HtmlTag.Select);
      Register("small", HtmlTag.Small);
      Register("span", HtmlTag.Span);
      Register("strike", HtmlTag.Strike);
      Register("strong", HtmlTag.Strong);
      Register("style", HtmlTag.Style);
      Register("sub", HtmlTag.Sub);
      Register("sup", HtmlTag.Sup);
      Register("table", HtmlTag.Table);
      Register("tbody", HtmlTag.Tbody);
      Register("td", HtmlTag.Td);
      Register("textarea", HtmlTag.Textarea);
      Register("tfoot", HtmlTag.Tfoot);
      Register("th", HtmlTag.Th);
      Register("thead", HtmlTag.Thead);
      Register("title", HtmlTag.Title);
      Register("tr", HtmlTag.Tr);
      Register("tt", HtmlTag.Tt);
      Register("u", HtmlTag.U);
      Register("ul", HtmlTag.Ul);
      Register("var", HtmlTag.Var);
      Register("wbr", HtmlTag.Wbr);
      Register("xml", HtmlTag.Xml);
      // The order of entries has no effect on lookups; only their uniqueness matters.
      Register("picture", HtmlTag.Picture);
      Register("source", HtmlTag.Source);
      Register("abbr", HtmlTag.Abbr);
      Register("applet", HtmlTag.Applet);
      Register("article", HtmlTag.Article);
      Register("aside", HtmlTag.Aside);
      Register("audio",  HtmlTag.Audio);
      Register("bdi",   HtmlTag.Bdi);
      Register("canvas", HtmlTag.Canvas);
      Register("datalist", HtmlTag.DataList);
      Register("details",  HtmlTag.Details);
      Register("dialog",   HtmlTag.Dialog);
      Register("figcaption", HtmlTag.FigCaption);
      Register("figure",   HtmlTag.Figure);
      Register("footer",   HtmlTag.Footer);
      Register("header",   HtmlTag.Header);
      Register("keygen", HtmlTag.KeyGen);
      Register("main",  HtmlTag.Main);
      Register("mark",  HtmlTag.Mark);
      Register("menuitem", HtmlTag.MenuItem);
      Register("meter", HtmlTag.Meter);
      Register("nav",  HtmlTag.Nav);
      Register("optgroup", HtmlTag.OptGroup);
      Register("output", HtmlTag.Output);
      Register("progress", HtmlTag.Progress);
      Register("rp", HtmlTag.Rp);
      Register("section", HtmlTag.Section);
      Register("summary", HtmlTag.Summary);
      Register("time", HtmlTag.Time);
      Register("track", HtmlTag.Track);
      Register("video", HtmlTag.Video);
    }

    #endregion

    #region Properties

    public static HtmlTags All
    {
      get
      {
        if (_all == null)
          _all = new HtmlTags();

        return _all;
      }
    }

    #endregion

    #region Indexers

    /// <summary>
    /// Reverse lookup: HtmlTag.Div gives "div". For a tag value that was never registered,
    /// TryGetValue leaves result at its default, so the indexer returns null.
    /// </summary>
    public string this[HtmlTag tag]
    {
      get
      {
        string result;

        _tagValues.TryGetValue(tag, out result);

        return result;
      }
    }

    /// <summary>
    /// Forward lookup, ignoring case: "TABLE" gives HtmlTag.Table, and an unregistered name such as
    /// "blink" gives HtmlTag.Unknown. A null name is not guarded here; Dictionary.TryGetValue
    /// throws ArgumentNullException for it.
    /// </summary>
    public HtmlTag this[string tagName]
    {
      get
      {
        HtmlTag result;

        if (!_tags.TryGetValue(tagName, out result))
        {
          result = HtmlTag.Unknown;
        }

        return result;
      }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Adds the pair to both tables so the two directions stay in step. The reverse table is
    /// written first, so a duplicate tag throws before the name table changes.
    /// </summary>
    private static void Register(string name, HtmlTag tag)
    {
      _tagValues.Add(tag, name);
      _tags.Add(name, tag);
    }

    #endregion
  }
}
