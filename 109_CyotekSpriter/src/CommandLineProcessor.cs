/*
 * Turns command-line arguments into export settings and runs one export of a project file.
 * LoadArguments must run first: it reads flags and values from a CommandLineTokenizer, optionally
 * extended by a config file, into this object's properties. Process then checks the project path,
 * loads the project, clones its export options, overrides them with the command-line choices,
 * applies and exports through the SpriterProjectBuilder, and may save the project. Every failure
 * goes through AddError; only a successful export sets ExitCode to Success.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Cyotek.Spriter
{
  public class CommandLineProcessor
  {
    #region Constructors

    public CommandLineProcessor()
    {
      // Starts as InvalidParameter, so reading ExitCode without a successful Process run gives a
      // failure; ProjectBuilder is bound to this same Project, which Process later loads.
      this.ExitCode = CommandLineProcessorExitCode.InvalidParameter;
      this.ParameterErrors = new List<string>();
      this.Project = new SpriterProject();
      this.ProjectBuilder = new SpriterProjectBuilder(this.Project);
    }

    #endregion

    #region Properties

    public bool ConfirmOverwrite { get; set; }

    public string CssFileName { get; set; }

    public bool CustomFormat { get; set; }

    public CommandLineProcessorExitCode ExitCode { get; set; }

    public bool GenerateCss { get; set; }

    public bool GenerateHtml { get; set; }

    public bool GenerateImage { get; set; }

    public bool GenerateSprite { get; set; }

    public string HtmlFileName { get; set; }

    public string ImageFileName { get; set; }

    public SpriteImageFormat ImageFormat { get; set; }

    public bool NoHeader { get; set; }

    public List<string> ParameterErrors { get; set; }

    public SpriterProject Project { get; protected set; }

    public SpriterProjectBuilder ProjectBuilder { get; protected set; }

    public string ProjectFileName { get; set; }

    public bool SaveProject { get; set; }

    public bool ShowHelp { get; set; }

    public bool SkipCss { get; set; }

    public bool SkipHtml { get; set; }

    public bool SkipImage { get; set; }

    public bool SkipSprite { get; set; }

    public bool StripResults { get; set; }

    #endregion

    #region Methods

    /// <summary>
    /// Appends the message and overwrites ExitCode, so when several errors are recorded the exit
    /// code is that of the last one.
    /// </summary>
    protected void AddError(string error, CommandLineProcessorExitCode exitCode)
    {
      this.ParameterErrors.Add(error);
      this.ExitCode = exitCode;
    }

    public virtual void LoadArguments(string[] arguments)
    {
      CommandLineTokenizer tokens;

      tokens = new CommandLineTokenizer(arguments);

      // The configFile value is resolved against the current directory and its whole text is
      // handed back to the tokenizer, so options inside it are seen by the checks below along with
      // the command line's own.
      if(tokens.HasValue("configFile"))
      {
        string cfgFile;
        string args;

        cfgFile = Path.Combine(Environment.CurrentDirectory, tokens.GetString("configFile"));
        args = File.ReadAllText(cfgFile);

        tokens.LoadArguments(args);
      }


      this.ShowHelp = tokens.IsFlagSet("h") || tokens.IsFlagSet("help");

      this.ConfirmOverwrite = !tokens.IsFlagSet("noConfirm");

      // Matching is case-insensitive, so PNG and png both pick Png; an unknown value records an
      // error but still leaves CustomFormat true with ImageFormat unchanged.
      if(tokens.HasValue("format"))
      {
        string format;

        this.CustomFormat = true;

        format = tokens.GetString("format").ToLowerInvariant();

        switch(format)
        {
          case "png":
            this.ImageFormat = SpriteImageFormat.Png;
            break;
          case "gif":
            this.ImageFormat = SpriteImageFormat.Gif;
            break;
          case "jpg":
            this.ImageFormat = SpriteImageFormat.Jpg;
            break;
          case "bmp":
            this.ImageFormat = SpriteImageFormat.Bmp;
            break;
          case "tiff":
            this.ImageFormat = SpriteImageFormat.Tiff;
            break;
          default:
            this.AddError("Unrecognized format", CommandLineProcessorExitCode.InvalidParameter);
            break;
        }
      }

      this.GenerateSprite = tokens.IsFlagSet("sprite");
      this.SkipSprite = tokens.IsFlagSet("noSprite");

      this.GenerateCss = tokens.IsFlagSet("css");
      this.SkipCss = tokens.IsFlagSet("noCss");
      // css, html and atlas are each read both as a flag and as a string; the string becomes an
      // output file name that Process resolves.
      this.CssFileName = tokens.GetString("css");

      this.GenerateHtml = tokens.IsFlagSet("html");
      this.SkipHtml = tokens.IsFlagSet("noHtml");
      this.HtmlFileName = tokens.GetString("html");

      this.GenerateImage = tokens.IsFlagSet("atlas");
      this.SkipImage = tokens.IsFlagSet("noAtlas");
      this.StripResults = tokens.IsFlagSet("stripResults");
      this.ImageFileName = tokens.GetString("atlas");

      this.NoHeader = tokens.IsFlagSet("noHeader");

      this.SaveProject = tokens.IsFlagSet("saveProject");

      // Only the first loose file argument is used as the project; any further ones are not read
      // here.
      this.ProjectFileName = tokens.Files.FirstOrDefault();
    }

    public virtual void Process()
    {
      // Checks run in order: no name, no file, then not a project; each records its own exit code
      // and stops before anything is loaded.
      if(string.IsNullOrEmpty(this.ProjectFileName))
      {
        this.AddError("No file to process specified", CommandLineProcessorExitCode.NothingToProcess);
      }
      else
      {
        // Path.Combine returns the second part unchanged when it is rooted, so an absolute path
        // from the command line is kept as given.
        this.ProjectFileName = Path.Combine(Environment.CurrentDirectory, this.ProjectFileName);

        if(!File.Exists(this.ProjectFileName))
        {
          this.AddError("Project does not exist", CommandLineProcessorExitCode.FileNotFound);
        }
        else
        {
          if(!SpriterProject.IsProject(this.ProjectFileName))
          {
            this.AddError("File is not a valid project file", CommandLineProcessorExitCode.InvalidProject);
          }
          else
          {
            try
            {
              ExportOptions options;
              ExportResult result;

              this.Project.Load(this.ProjectFileName);

              options = this.Project.ExportOptions.Clone();

              // handle css export options
              if(this.GenerateCss)
              {
                options.ExportCss = true;
              }
              else if(this.SkipCss)
              {
                options.ExportCss = false;
              }

              if(!string.IsNullOrEmpty(this.CssFileName))
              {
                // The name is joined to a directory that Cyotek.IO.Path.GetFirstDirectoryName
                // picks from the given name, the existing option and the project path; a rooted
                // name passes through Path.Combine unchanged.
                options.CssFileName = Path.Combine(Cyotek.IO.Path.GetFirstDirectoryName(this.CssFileName, options.CssFileName, this.ProjectFileName), this.CssFileName);
              }

              // handle html export options
              if(this.GenerateHtml)
              {
                options.ExportHtml = true;
              }
              else if(this.SkipHtml)
              {
                options.ExportHtml = false;
              }
              if(!string.IsNullOrEmpty(this.HtmlFileName))
              {
                options.HtmlFileName = Path.Combine(Cyotek.IO.Path.GetFirstDirectoryName(this.HtmlFileName, options.HtmlFileName, this.ProjectFileName), this.HtmlFileName);
              }

              // handle atlas export options
              if(this.GenerateImage)
              {
                options.ExportSpriteSheet = true;
              }
              else if(this.SkipImage)
              {
                options.ExportSpriteSheet = false;
              }

              // handle sprite export options
              if(this.GenerateSprite)
              {
                options.ExportSprites = true;
              }
              else if(this.SkipSprite)
              {
                options.ExportSprites = false;
              }

              // image export file name
              if(!string.IsNullOrEmpty(this.ImageFileName))
              {
                options.ImageFileName = Path.Combine(Cyotek.IO.Path.GetFirstDirectoryName(this.ImageFileName, options.ImageFileName, this.ProjectFileName), this.ImageFileName);
              }
              else if(this.CustomFormat)
              {
                // With a format but no explicit name, the existing image name keeps its path and
                // stem and only swaps its extension, e.g. sprites.png takes the extension
                // FileFormat.GetExtension returns for Gif.
                options.ImageFileName = Path.ChangeExtension(options.ImageFileName, FileFormat.GetExtension(this.ImageFormat));
              }

              // override format
              if(this.CustomFormat)
              {
                options.ImageFormat = this.ImageFormat;
              }

              // Apply is called before Export on the same builder, and Export receives the
              // adjusted clone rather than the project's own ExportOptions.
              this.ProjectBuilder.Apply();

              result = this.ProjectBuilder.Export(options);

              if(result.Success)
              {
                // Saving happens only after a successful export and only with saveProject;
                // stripResults clears LastExportResult just before the save.
                if(this.SaveProject)
                {
                  if(this.StripResults)
                  {
                    this.Project.LastExportResult = null;
                  }

                  this.Project.Save();
                }
              }

              if(!result.Success)
              {
                this.AddError("Export failed", CommandLineProcessorExitCode.ExportFailed);
              }
              else
              {
                this.ExitCode = CommandLineProcessorExitCode.Success;
              }
            }
            catch(Exception ex)
            {
              this.AddError(ex.ToString(), CommandLineProcessorExitCode.Exception);
            }
          }
        }
      }
    }

    #endregion
  }
}
