/*
 * Turns a user's effect body into a complete C# source file, with assembly-level version and
 * plugin support attributes taken from the options, an Effect subclass named after the menu text
 * and the user code between #line directives. Compile builds it with CSharpCodeProvider against
 * the framework and three effect library assemblies, in memory by default or to a file when
 * CreateDiskAssembly is set. Errors and CompiledAssembly are replaced on each call.
 */
using System;
using System.CodeDom.Compiler;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Cyotek.Drawing;
using Cyotek.Drawing.Imaging.Effects;
using Microsoft.CSharp;

namespace Cyotek.GifAnimator.Extensions.EffectBuilder
{
  /// <summary>
  /// Wraps the user's code (the members of an effect, at least Render) in an Effect class carrying
  /// the options, and compiles it with the C# CodeDom compiler, in memory or to a DLL.
  /// </summary>
  internal sealed class EffectCompiler
  {
    #region Constructors

    public EffectCompiler(EffectCompilerOptions options)
    {
      this.Options = options;
      // Starts as an empty array, so Errors is never null, even before the first Compile.
      this.Errors = new CompilerError[0];
    }

    #endregion

    #region Properties

    public System.Reflection.Assembly CompiledAssembly { get; private set; }

    public bool CreateDiskAssembly { get; set; }

    public CompilerError[] Errors { get; private set; }

    public EffectCompilerOptions Options { get; }

    public string UserCode { get; set; }

    #endregion

    #region Methods

    public bool Compile()
    {
      CompilerParameters parameters;
      CompilerResults results;

      parameters = new CompilerParameters
                   {
                     GenerateInMemory = !this.CreateDiskAssembly,
                     CompilerOptions = "/optimize"
                   };
      // The last three references are located through types of the effect, drawing and plugin
      // libraries, so the generated code can use Effect, ArgbColor and the PluginSupportInfo
      // attribute.
      parameters.ReferencedAssemblies.AddRange(new[] { "System.dll", "System.Core.dll", "System.Drawing.dll", typeof(Effect).Assembly.Location, typeof(ArgbColor).Assembly.Location, typeof(PluginSupportInfoAttribute).Assembly.Location });

      if (this.CreateDiskAssembly)
      {
        parameters.OutputAssembly = this.GetOutputFileName();
      }

      using (CSharpCodeProvider provider = new CSharpCodeProvider())
      {
        results = provider.CompileAssemblyFromSource(parameters, this.GetSource());
      }

      // Warnings are dropped; only errors decide success, and CompiledAssembly is null whenever
      // any remain.
      this.Errors = results.Errors.Cast<CompilerError>().Where(error => !error.IsWarning).ToArray();
      this.CompiledAssembly = this.Errors.Length == 0 ? results.CompiledAssembly : null;

      return this.Errors.Length == 0;
    }

    /// <summary>
    /// A relative output name is placed next to the script.
    /// </summary>
    private string GetOutputFileName()
    {
      string path;

      // Example: with ScriptFileName C:\fx\blur.cs and FileName out\blur.dll the result is
      // C:\fx\out\blur.dll; with no script the current directory is the base. A rooted FileName is
      // kept as it is, because Path.Combine then ignores the base.
      path = !string.IsNullOrEmpty(this.Options.ScriptFileName) ? Path.GetDirectoryName(Path.GetFullPath(this.Options.ScriptFileName)) : Environment.CurrentDirectory;

      return Path.GetFullPath(Path.Combine(path, this.Options.FileName));
    }

    private string GetSource()
    {
      StringBuilder source;
      string menuText;
      string className;
      string version;

      menuText = string.IsNullOrEmpty(this.Options.MenuText) ? "User Effect" : this.Options.MenuText;
      // Letters, digits and underscores of the menu text form the class name: "3D Blur" gives
      // "3DBlur", which starts with a digit, so the class is "User3DBlurEffect"; "!!!" gives
      // "UserEffect".
      className = Regex.Replace(menuText, "[^A-Za-z0-9_]", string.Empty);
      className = (className.Length == 0 || char.IsDigit(className[0]) ? "User" : string.Empty) + className + "Effect";
      version = this.Options.Version?.ToString();

      source = new StringBuilder();
      source.AppendLine("using System;\nusing System.Drawing;\nusing System.Threading;\nusing Cyotek.Drawing;\nusing Cyotek.Drawing.Imaging.Effects;");

      if (version != null)
      {
        // Left out when no version is set, so the compiler's default assembly version applies.
        source.AppendFormat("[assembly: System.Reflection.AssemblyVersion({0})]\n", Quote(version));
      }

      source.AppendFormat("[assembly: Cyotek.PluginSupportInfo({0}, {1}, null, null, {2}, {3})]\n", Quote(menuText), Quote(this.Options.Author), Quote(version), Quote(this.Options.WebsiteUri?.OriginalString));
      source.AppendLine("namespace Cyotek.GifAnimator.UserEffects\n{");
      // The effect works on 32-bit pixels, as the template's src[x, y] and dst[x, y] need.
      source.AppendFormat("[EffectCategory((EffectCategory){0})]\n[PixelFormatHint(ImagePixelFormat.Format32bppArgb)]\npublic sealed class {1} : Effect\n{{\n", (int)this.Options.Category, className);
      // The Effect base constructor gets the menu text and a null cast to Image.
      source.AppendFormat("public {0}() : base({1}, (Image)null) {{ }}\n", className, Quote(menuText));

      if (!string.IsNullOrEmpty(this.Options.SubCategoryName))
      {
        source.AppendFormat("public override string SubCategoryName {{ get {{ return {0}; }} }}\n", Quote(this.Options.SubCategoryName));
      }

      // Errors are reported against the lines of the user's code.
      source.AppendLine("#line 1");
      source.AppendLine(this.UserCode);
      source.AppendLine("#line default\n}\n}");

      return source.ToString();
    }

    private static string Quote(string value)
    {
      // Produces a verbatim string literal with quotes doubled, so He said "hi" becomes @"He said
      // ""hi"""; null becomes a typed null, so the attribute arguments stay well formed.
      return value == null ? "(string)null" : "@\"" + value.Replace("\"", "\"\"") + "\"";
    }

    #endregion
  }
}
