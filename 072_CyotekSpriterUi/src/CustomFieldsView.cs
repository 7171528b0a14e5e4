/*
 * Shows a scrolling list of messages, one link label per row, each offering two links that act on
 * that message. SetMessages clears the panel and then calls AddError for each message. AddError
 * records the message in the label's Tag and tags each link with a keyword. LinkClicked later
 * reads both back to choose what process to start.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cyotek.Windows.Forms;
using FlowLayoutPanel = System.Windows.Forms.FlowLayoutPanel;
using LinkLabel = System.Windows.Forms.LinkLabel;

namespace Cyotek.Spriter.Ui
{
  internal class CustomFieldsView : FlowLayoutPanel
  {
    #region  Constructors

    public CustomFieldsView()
      : this(null)
    {
    }

    public CustomFieldsView(IContainer container)
    {
      if (container != null)
      {
        container.Add(this);
      }

      this.AutoScroll = true;
      base.BackColor = SystemColors.Window;
      this.BorderStyle = BorderStyle.Fixed3D;
    }

    #endregion

    #region  Properties

    /// <summary>
    /// Each DefaultValue matches what the constructor sets, so the designer omits unchanged values.
    /// </summary>
    [DefaultValue(true)]
    public override bool AutoScroll
    {
      get { return base.AutoScroll; }
      set { base.AutoScroll = value; }
    }

    [DefaultValue(typeof(Color), "Window")]
    public override Color BackColor
    {
      get { return base.BackColor; }
      set { base.BackColor = value; }
    }

    /// <summary>
    /// BorderStyle is not virtual on the base, so it is hidden with new to attach the attribute.
    /// </summary>
    [DefaultValue(typeof(BorderStyle), "Fixed3D")]
    public new BorderStyle BorderStyle
    {
      get { return base.BorderStyle; }
      set { base.BorderStyle = value; }
    }

    #endregion

    #region  Methods

    public void AddError(string message)
    {
      LinkLabel linkLabel;

      const string openText = "Open";
      const string viewText = "Text Editor";
      const string separatorText = " or view in ";
      // Arguments are placed as message, Open, separator, Text Editor, so "a.txt" gives "a.txt
      // (Open or view in Text Editor for more information…)".
      const string template = "{0} ({1}{3}{2} for more information\u2026)";

      int linkStart;

      linkLabel = new LinkLabel();
      linkLabel.AutoSize = true;
      linkLabel.Dock = DockStyle.Top;
      linkLabel.LinkClicked += this.LinkClicked;

      linkLabel.Text = String.Format(template, message, openText, viewText, separatorText);
      // The raw message is kept so LinkClicked need not parse the label text.
      linkLabel.Tag = message;

      // For "a.txt" the "(" is at 6, so Open starts at 7 and the second link at 7+4+12=23.
      linkStart = linkLabel.Text.IndexOf("(", StringComparison.Ordinal) + 1;
      linkLabel.Links.Add(linkStart, openText.Length, "Line");
      linkLabel.Links.Add(linkStart + openText.Length + separatorText.Length, viewText.Length, "Text Editor");

      this.Controls.Add(linkLabel);

      // Forces each label onto its own row.
      this.SetFlowBreak(linkLabel, true);
    }

    public void Clear()
    {
      while (this.Controls.Count != 0)
      {
        this.Controls.RemoveAt(0);
      }
    }

    public void SetMessages(string[] messages)
    {
      this.Clear();

      for (int i = 0; i < messages.Length; i++)
      {
        this.AddError(messages[i]);
      }
    }

    private void LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      string line;
      string link;

      line = ((Control) sender).Tag.ToString();
      link = e.Link.LinkData.ToString();

      // These keywords must match the link data set in AddError; any other value does nothing.
      if (link == "Line")
      {
        ProcessHelpers.StartProcess(line);
      }
      else if (link == "Text Editor")
      {
        // Quoting keeps a message containing spaces as one argument.
        ProcessHelpers.StartProcess("notepad", String.Format("\"{0}\"", line));
      }
    }

    #endregion
  }
}
