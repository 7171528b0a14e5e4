/*
 * Holds the settings for an external program to start: its command, whether to wait for it,
 * whether to hide it, whether to log its output, and whether it runs only when there were no
 * errors. It can be stored to XML attributes and read back from them, and it can be copied.
 * SplitCommand separates a command line into the program and its arguments.
 */
using Cyotek.Xml;
using System;
using System.Xml;

namespace Cyotek.CopyTools
{
  public class ProgramInfo : IXmlPersistance, ICloneable
  {
    private bool _hidden;

    private bool _logOutput;

    private string _program;

    private bool _runOnlyIfNoErrors;

    private bool _wait;

    #region  Public Properties 

    public bool Hidden
    {
      get
      {
        return _hidden;
      }

      set
      {
        _hidden = value;
      }
    }

    public bool LogOutput
    {
      get
      {
        return _logOutput;
      }

      set
      {
        _logOutput = value;
      }
    }

    public string Program
    {
      get
      {
        return _program;
      }

      set
      {
        _program = value;
      }
    }

    public bool RunOnlyIfNoErrors
    {
      get
      {
        return _runOnlyIfNoErrors;
      }

      set
      {
        _runOnlyIfNoErrors = value;
      }
    }

    public bool Wait
    {
      get
      {
        return _wait;
      }

      set
      {
        _wait = value;
      }
    }

    #endregion

    #region  Instance Methods 

    public ProgramInfo Clone()
    {
      // A shallow copy is enough, because every field is a bool or an immutable string, so the
      // copy shares nothing that can change.
      return (ProgramInfo)this.MemberwiseClone();
    }

    object ICloneable.Clone()
    {
      return this.Clone();
    }

    /// <summary>
    /// Each value is read by attribute name, so the order here does not need to match the order
    /// Write uses; elementName is not used.
    /// </summary>
    void IXmlPersistance.Read(string elementName, XmlNode node)
    {
      this.Wait = node.AttributeAsBoolean("Wait");
      this.Hidden = node.AttributeAsBoolean("Hidden");
      this.LogOutput = node.AttributeAsBoolean("LogOutput");
      this.Program = node.AttributeAsString("Program");
      this.RunOnlyIfNoErrors = node.AttributeAsBoolean("RunOnlyIfNoErrors");
    }

    void IXmlPersistance.Write(string elementName, XmlWriter writer)
    {
      writer.WriteAttributeString("Wait", this.Wait);
      writer.WriteAttributeString("Hidden", this.Hidden);
      writer.WriteAttributeString("Program", this.Program);
      writer.WriteAttributeString("RunOnlyIfNoErrors", this.RunOnlyIfNoErrors);
      writer.WriteAttributeString("LogOutput", this.LogOutput);
    }
    #endregion


    #region  Public Static Methods 

    /// <summary>
    /// Splits the command on spaces with QuotedSplit. When this yields more than one item, the
    /// first becomes the program and the rest are joined back together with single spaces.
    /// Otherwise the whole source is the program and parameters stays null.
    /// </summary>
    internal static void SplitCommand(string source, out string program, out string parameters)
    {
      string[] items;

      program = source;
      parameters = null;

      // A null or empty source returns unchanged as the program, and parameters is null.
      if (!string.IsNullOrEmpty(source))
      {
        items = source.QuotedSplit(' ');
        if (items.Length > 1)
        {
          program = items[0];
          parameters = string.Join(" ", items, 1, items.Length - 1);
        }
      }
    }

    #endregion

  }
}
