/*
 * Finds HTML forms in a page and turns one of them into submittable data. Parse fetches or takes
 * HTML, parses it, and stores the nodes chosen by an XPath query in Forms; FindMatchingForm and
 * MergeParameters(Uri, ...) read that state, so Parse must run first. A chosen form node goes
 * either to CreateForm or straight to MergeParameters; both walk the form's subtree with
 * FindFormInputs, filter nodes through ShouldIncludeNode against the static tag lists, and add
 * name/value pairs to a FormDataCollection without replacing keys already there.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Cyotek.Net.Http;
using Cyotek.Web.Crawler.Dom;

namespace Cyotek.Web.Crawler
{
  public sealed class FormParser
  {
    #region Public Properties

    /// <summary>
    /// Nodes selected by the last Parse that got HTML; stays null until then, and a null HTTP
    /// response leaves the earlier value in place.
    /// </summary>
    public HtmlNodeList Forms { get; private set; }

    #endregion

    #region Public Methods

    /// <summary>
    /// Resolves the action attribute against baseUri to get the form's Uri and keeps the raw action
    /// as Name, so a form with no action gets an empty Name and a Uri combined from baseUri and an
    /// empty string.
    /// </summary>
    public Form CreateForm(HtmlNode formNode, Uri baseUri)
    {
      string action;

      action = formNode.GetAttributeValue("action", string.Empty);

      {
        Uri uri;
        Form form;

        uri = UriHelpers.CombineUri(baseUri, action);
        form = new Form
               {
                 Uri = UriHelpers.ToRawString(uri),
                 Name = string.IsNullOrEmpty(action) ? string.Empty : action
               };

        this.MergeParameters(formNode, form.Parameters);

        return form;
      }
    }

    /// <summary>
    /// Walks the subtree breadth-first starting at formNode itself, so the form node is tested too
    /// and results come out level by level rather than in source order; that order decides which
    /// duplicate name wins in MergeParameters.
    /// </summary>
    public IEnumerable<HtmlNode> FindFormInputs(HtmlNode formNode)
    {
      List<HtmlNode> inputs;
      Queue<HtmlNode> nodeQueue;

      inputs = new List<HtmlNode>();
      nodeQueue = new Queue<HtmlNode>();
      nodeQueue.Enqueue(formNode);

      while (nodeQueue.Any())
      {
        HtmlNode node;

        node = nodeQueue.Dequeue();

        if (this.ShouldIncludeNode(node))
        {
          inputs.Add(node);
        }

        if (!node.HasChildNodes)
        {
          continue;
        }

        HtmlNodeCollection children;

        children = node.ChildNodes;

        for (int i = 0; i < children.Count; i++)
        {
          nodeQueue.Enqueue(children[i]);
        }
      }

      return inputs;
    }

    public HtmlNode FindMatchingForm(Uri uri)
    {
      HtmlNode node;

      if (this.Forms is null || this.Forms.Count == 0)
      {
        node = null;
      }
      else if (this.Forms.Count == 1)
      {
        node = this.Forms[0];
      }
      else
      {
        bool directMatch;
        bool autoMatch;

        node = null;
        directMatch = false;
        autoMatch = false;

        foreach (HtmlNode item in this.Forms)
        {
          string action;

          action = item.GetAttributeValue("action", string.Empty);

          // The first form without an action becomes the fallback, but only while no direct match
          // exists.
          if (string.IsNullOrEmpty(action) && node is null && !autoMatch && !directMatch)
          {
            node = item;
            autoMatch = true;

            continue;
          }

          // A second action-less form makes the fallback ambiguous; autoMatch stays true, so any
          // later action-less form also keeps node null.
          if (string.IsNullOrEmpty(action) && autoMatch && !directMatch)
          {
            node = null;

            continue;
          }

          if (!string.IsNullOrEmpty(action))
          {
            Uri actionUri;

            actionUri = UriHelpers.CombineUri(uri, action);

            // The first direct match replaces any fallback; another direct match clears node, and
            // with directMatch still set every further match keeps it null.
            if (StringExtensions.Matches(uri.AbsoluteUri, actionUri.AbsoluteUri))
            {
              if (!directMatch)
              {
                node = item;
                directMatch = true;

                continue;
              }

              node = null;
            }
          }
        }
      }

      return node;
    }

    /// <summary>
    /// Throws InvalidDataException whenever FindMatchingForm returns null, which covers the
    /// unparsed, no-form and ambiguous cases.
    /// </summary>
    public void MergeParameters(Uri uri, FormDataCollection parameters)
    {
      HtmlNode formNode;

      formNode = this.FindMatchingForm(uri);

      if (formNode is null)
      {
        throw new InvalidDataException("Unable to find form to parse.");
      }

      this.MergeParameters(formNode, parameters);
    }

    public void MergeParameters(HtmlNode formNode, FormDataCollection parameters)
    {
      IEnumerable<HtmlNode> inputs;

      inputs = this.FindFormInputs(formNode);

      foreach (HtmlNode input in inputs)
      {
        string name;

        name = input.GetAttributeValue("name", string.Empty);

        // Nameless inputs are skipped, and keys already present, whether supplied by the caller or
        // added by an earlier input, are never overwritten, so the first value wins.
        if (string.IsNullOrEmpty(name) || parameters.ContainsKey(name))
        {
          continue;
        }

        string value;

        // A missing value attribute is stored as an empty string.
        value = input.GetAttributeValue("value", string.Empty);

        parameters.Add(name, value);
      }
    }

    public void Parse(IHttpClient client, Uri uri)
    {
      this.Parse(client, uri, null);
    }

    public void Parse(IHttpClient client, Uri uri, string query)
    {
      IHttpResponse response;

      // A null response returns early and leaves Forms unchanged.
      response = client.Get(uri);

      if (response is null)
      {
        return;
      }

      string content;

      content = client.GetResponseString(response);

      // The body is read fully before the response is closed and the HTML parsed.
      response.Close();

      this.Parse(content, query);
    }

    public void Parse(string html)
    {
      this.Parse(html, null);
    }

    public void Parse(string html, string query)
    {
      // A null or empty query falls back to selecting every form element.
      if (string.IsNullOrEmpty(query))
      {
        query = @"//form";
      }

      var htmlParser = HtmlParser.GetParser();
      HtmlDocument document;

      // The string is re-encoded as UTF-8 bytes so the stream-based parser can read it; a null
      // html throws from GetBytes.
      using (MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(html)))
      {
        document = htmlParser.ParseDocument(stream);
      }

      this.Forms = document.SelectNodes(query);
    }

    #endregion

    #region Fields

    /// <summary>
    /// Tag names that, together with a type attribute listed in _inputAttributes, make
    /// ShouldIncludeNode exclude a node.
    /// </summary>
    private static readonly string[] _formTags = { ResourceStrings.ait(11916), ResourceStrings.ait(11925) };

    /// <summary>
    /// Type attribute values that exclude a node whose tag is also in _formTags.
    /// </summary>
    private static readonly string[] _inputAttributes = { ResourceStrings.ait(11916), ResourceStrings.ait(11935), ResourceStrings.ait(11893) };

    /// <summary>
    /// Element names that ShouldIncludeNode accepts as form inputs.
    /// </summary>
    private static readonly string[] _inputTags = { ResourceStrings.ait(11916), ResourceStrings.ait(11925), ResourceStrings.ait(11871), ResourceStrings.ait(11810), ResourceStrings.ait(11828), ResourceStrings.ait(11837) };

    #endregion

    #region Instance Methods

    /// <summary>
    /// A node is included when its name is in _inputTags, unless its name is also in _formTags and
    /// its type attribute is one of _inputAttributes.
    /// </summary>
    private bool ShouldIncludeNode(HtmlNode node)
    {
      string name;
      bool include;

      name = node.Name;

      if (!name.MatchesOneOf(_inputTags))
      {
        include = false;
      }
      else if (name.MatchesOneOf(_formTags) && node.GetAttributeValue("type")
                                                   .MatchesOneOf(_inputAttributes))
      {
        include = false;
      }
      else
      {
        include = true;
      }

      return include;
    }

    #endregion
  }
}
