/*
 * Holds a crawler's rules, each a pattern with options and a URI component, and works out which
 * options apply to a URI or a content type. Matching runs through the private generic Match: it
 * walks the enabled rules that pass a predicate and calls a per-rule callback. It keeps the latest
 * result that is not None and stops early when that result carries StopProcessing. URI rules first
 * take the chosen part of the URI as text, while content-type rules test the raw input. A rule
 * whose pattern gives an error is disabled, and changes in inserted rules are raised as changes on
 * the collection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using Cyotek.Collections;

namespace Cyotek.Web.Crawler
{
  public class RuleCollection : ObservableCollection<Rule>, ICloneable
  {
    #region Fields

    private WebCrawlerProject _project;

    #endregion Fields

    #region Constructors

    public RuleCollection(WebCrawlerProject project)
      : this()
    {
      this.Project = project;
    }

    public RuleCollection()
    {
    }

    #endregion Constructors

    #region Properties

    public WebCrawlerProject Project
    {
      get { return _project; }
      protected set { _project = value; }
    }

    #endregion Properties

    #region Indexers

    /// <summary>
    /// Looks up by the rule's Pattern, ignoring case, and returns the first rule found or null.
    /// </summary>
    public Rule this[string name]
    {
      get
      {
        Rule result;

        result = null;

        foreach (Rule rule in this)
        {
          if (string.Equals(rule.Pattern, name, StringComparison.InvariantCultureIgnoreCase))
          {
            result = rule;
            break;
          }
        }

        return result;
      }
    }

    #endregion Indexers

    #region Methods

    public Rule Add(string expression, RuleOption flags)
    {
      return this.Add(expression, RuleComponent.PathAndQuery, flags);
    }

    public Rule Add(string expression, RuleComponent component, RuleOption flags)
    {
      Rule rule;

      rule = new Rule(expression, flags, component);

      base.Add(rule);

      return rule;
    }

    public Rule Add(string expression)
    {
      return this.Add(expression, RuleOption.None);
    }

    /// <summary>
    /// Each rule is copied through its own Clone, but the copy keeps the same Project.
    /// </summary>
    public virtual RuleCollection Clone()
    {
      RuleCollection result;

      result = new RuleCollection(this.Project);

      foreach (Rule item in this)
      {
        result.Add(item.Clone());
      }

      return result;
    }

    public bool Contains(string pattern)
    {
      return this[pattern] != null;
    }

    /// <summary>
    /// True when any rule shares at least one flag bit with component, so passing None always gives
    /// false.
    /// </summary>
    public bool ContainsComponent(RuleComponent component)
    {
      bool result;

      result = false;

      for (int i = 0; i < this.Count; i++)
      {
        if ((this[i].Component & component) != 0)
        {
          result = true;

          if (result)
          {
            break;
          }
        }
      }

      return result;
    }

    public bool ContainsOption(RuleOption option)
    {
      bool result;

      result = false;

      for (int i = 0; i < this.Count; i++)
      {
        if ((this[i].Options & option) != 0)
        {
          result = true;

          if (result)
          {
            break;
          }
        }
      }

      return result;
    }

    public int IndexOf(string name)
    {
      return this.IndexOf(this[name]);
    }

    /// <summary>
    /// True only when every bit of option is in the combined result; an option of None is always
    /// true.
    /// </summary>
    public bool IsMatchFor(Uri uri, RuleOption option)
    {
      return (this.Match(uri) & option) == option;
    }

    public bool IsMatchForContentType(string input, RuleOption option)
    {
      return (this.MatchContentType(input) & option) == option;
    }

    /// <summary>
    /// Takes every rule whose Component is not exactly ContentType, so a rule combining ContentType
    /// with other parts is still tested here.
    /// </summary>
    public RuleOption Match(Uri uri)
    {
      return this.Match(uri, this.Match, (x) => x.Component != RuleComponent.ContentType);
    }

    public RuleOption Match(Uri uri, Rule rule, RuleOption options)
    {
      return this.Match(GetRuleComponentAsString(uri, rule), rule, options);
    }

    /// <summary>
    /// Returns the rule's options when the pattern matches and IncludeAllowMatching is clear, or
    /// when it does not match and Reversed is set; otherwise None.
    /// </summary>
    public RuleOption Match(string input, Rule rule, RuleOption options)
    {
      IExpressionService expressionService;
      RuleOption result;
      MatchResult matchResult;

      expressionService = DefaultExpressionService.Default;
      result = RuleOption.None;

      matchResult = expressionService.Match(rule.Pattern, input);

      if (matchResult == MatchResult.Match && (options & RuleOption.IncludeAllowMatching) == 0)
      {
        result = options;
      }
      else if (matchResult == MatchResult.NotMatched && (options & RuleOption.Reversed) != 0)
      {
        result = options;
      }
      else if (matchResult == MatchResult.Error)
      {
        // Disabling the rule makes the generic Match skip it on all later calls.
        rule.Enabled = false;
      }

      return result;
    }

    /// <summary>
    /// Uses only rules whose Component has the ContentType bit, testing the input string itself.
    /// </summary>
    public RuleOption MatchContentType(string input)
    {
      return this.Match(input, this.Match, (x) => (x.Component & RuleComponent.ContentType) != 0);
    }

    /// <summary>
    /// Removes by pattern through the indexer, returning false when no rule has that pattern.
    /// </summary>
    public bool Remove(string name)
    {
      Rule rule;
      bool result;

      rule = this[name];

      if (rule != null)
      {
        result = base.Remove(rule);
      }
      else
      {
        result = false;
      }

      return result;
    }

    object ICloneable.Clone()
    {
      return this.Clone();
    }

    protected override void InsertItem(int index, Rule item)
    {
      base.InsertItem(index, item);

      // Subscribing here lets HandleItemPropertyChanged report rule changes through the
      // collection.
      item.PropertyChanged += this.HandleItemPropertyChanged;
    }

    /// <summary>
    /// Single components map directly to a Uri property, and None or ContentType give an empty
    /// string.
    /// </summary>
    private string GetRuleComponentAsString(Uri uri, Rule rule)
    {
      string result;

      switch (rule.Component)
      {
        case RuleComponent.Scheme:
          result = uri.Scheme;
          break;
        case RuleComponent.Authority:
          result = uri.Authority;
          break;
        case RuleComponent.Path:
          result = uri.AbsolutePath;
          break;
        case RuleComponent.Query:
          result = uri.Query;
          break;
        case RuleComponent.PathAndQuery:
          result = uri.PathAndQuery;
          break;
        case RuleComponent.Uri:
          result = uri.OriginalString;
          break;
        case RuleComponent.None:
        case RuleComponent.ContentType:
          result = string.Empty;
          break;
        // Combinations of flags are built in a fixed order: scheme followed by "://", then
        // authority, path and query. For example, Authority with Path gives the authority followed
        // by the absolute path.
        default:
          StringBuilder builder;
          RuleComponent component;

          // The builder is sized to the whole original URI, since the result is never longer.
          builder = Cyotek.StringBuilderCache.Acquire(uri.OriginalString.Length);

          component = rule.Component;

          if ((component & RuleComponent.Scheme) == RuleComponent.Scheme)
          {
            builder.Append(uri.Scheme).Append("://");
          }

          if ((component & RuleComponent.Authority) == RuleComponent.Authority)
          {
            builder.Append(uri.Authority);
          }

          if ((component & RuleComponent.Path) == RuleComponent.Path)
          {
            builder.Append(uri.AbsolutePath);
          }

          if ((component & RuleComponent.Query) == RuleComponent.Query)
          {
            builder.Append(uri.Query);
          }

          result = StringBuilderCache.ToStringAndRelease(builder);
          break;
      }

      return result;
    }

    private void HandleItemPropertyChanged(object s, PropertyChangedEventArgs e)
    {
      // The raised name is the rule's property name, "[" and the rule's index, for example
      // "Enabled[2" for a change to Enabled on the third rule.
      this.OnPropertyChanged(new PropertyChangedEventArgs(e.PropertyName + "[" + this.IndexOf((Rule)s)));
    }

    /// <summary>
    /// With rules A (Include) and B (Exclude) both matching, the result is B's options unless A's
    /// options carry StopProcessing.
    /// </summary>
    private RuleOption Match<T>(T input, Func<T, Rule, RuleOption, RuleOption> matchCallback, Predicate<Rule> predicate)
    {
      RuleOption result;

      result = RuleOption.None;

      for (int i = 0; i < this.Items.Count; i++)
      {
        Rule rule;

        rule = this.Items[i];

        if (!rule.Enabled)
        {
          continue;
        }

        if (!predicate(rule))
        {
          continue;
        }

        RuleOption tempResult;

        tempResult = matchCallback(input, rule, rule.Options);

        if (tempResult == RuleOption.None)
        {
          continue;
        }

        // A later matching rule replaces an earlier one's options rather than adding to them.
        result = tempResult;

        if ((result & RuleOption.StopProcessing) == RuleOption.StopProcessing)
        {
          break;
        }
      }

      return result;
    }

    #endregion Methods
  }
}
