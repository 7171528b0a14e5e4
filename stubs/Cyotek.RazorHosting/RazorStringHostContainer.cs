// Stand-in for the Cyotek.RazorHosting library, written from its callers: compiles Razor template text
// (Microsoft.AspNet.Razor) with the C# compiler of the framework and runs it in the current AppDomain.

using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Web.Razor;
using System.Web.Razor.Generator;
using Cyotek.RazorHosting.TemplateBase;
using Microsoft.CSharp;

namespace Cyotek.RazorHosting.HostContainers
{
  /// <summary>
  /// Renders template strings against a context object; compiled templates are cached by their text until Restart or Stop.
  /// </summary>
  public class RazorStringHostContainer<TBaseTemplateType> where TBaseTemplateType : RazorTemplateBase
  {
    #region Fields

    private readonly Dictionary<string, Type> _compiled = new Dictionary<string, Type>();

    private readonly HashSet<Assembly> _references = new HashSet<Assembly>();

    #endregion

    #region Properties

    public string ErrorMessage { get; private set; }

    /// <summary>
    /// This stub ignores this setting, so templates always compile and run in the current
    /// AppDomain; the RazorHosting container loads them into a separate AppDomain when it is true.
    /// </summary>
    public bool UseAppDomain { get; set; }

    #endregion

    #region Methods

    public void AddReference(Type type)
    {
      this._references.Add(type.Assembly);
    }

    /// <summary>
    /// Returns the output, or null with ErrorMessage set when the template does not compile or throws.
    /// </summary>
    public string RenderTemplate(string templateText, object context)
    {
      string result;

      this.ErrorMessage = null;

      try
      {
        RazorTemplateBase template;

        if (!this._compiled.TryGetValue(templateText, out Type type))
        {
          type = this.Compile(templateText);
          this._compiled.Add(templateText, type);
        }

        using (StringWriter writer = new StringWriter())
        {
          template = (RazorTemplateBase)Activator.CreateInstance(type);
          template.Output = writer;
          template.InitializeTemplate(context, null);
          template.Execute();

          result = writer.ToString();
        }
      }
      catch (Exception ex)
      {
        this.ErrorMessage = (ex as TargetInvocationException)?.InnerException?.Message ?? ex.Message;
        result = null;
      }

      return result;
    }

    public void Restart()
    {
      this.Stop();
      this.Start();
    }

    public void Start()
    {
      this._references.Add(typeof(TBaseTemplateType).Assembly);
    }

    public void Stop()
    {
      this._compiled.Clear();
    }

    private Type Compile(string templateText)
    {
      RazorEngineHost host;
      GeneratorResults generated;
      CompilerParameters parameters;
      CompilerResults results;

      host = new RazorEngineHost(new CSharpRazorCodeLanguage())
             {
               DefaultBaseClass = typeof(TBaseTemplateType).FullName,
               DefaultNamespace = "Cyotek.RazorHosting.Templates",
               DefaultClassName = "Template" + this._compiled.Count,
               GeneratedClassContext = new GeneratedClassContext("Execute", "Write", "WriteLiteral")
             };
      host.NamespaceImports.Add("System");
      host.NamespaceImports.Add("System.Collections.Generic");
      host.NamespaceImports.Add("System.Linq");

      using (StringReader reader = new StringReader(templateText))
      {
        generated = new RazorTemplateEngine(host).GenerateCode(reader);
      }

      if (!generated.Success)
      {
        throw new InvalidOperationException(string.Join(Environment.NewLine, generated.ParserErrors.Select(error => error.ToString())));
      }

      parameters = new CompilerParameters { GenerateInMemory = true };

      // the template's types and the assemblies they are built on
      foreach (Assembly assembly in this._references.Concat(new[] { typeof(RazorTemplateBase).Assembly, typeof(Uri).Assembly, typeof(Enumerable).Assembly }).ToList())
      {
        foreach (string location in new[] { assembly.Location }.Concat(assembly.GetReferencedAssemblies().Select(name => Assembly.Load(name).Location)))
        {
          if (!string.IsNullOrEmpty(location) && !parameters.ReferencedAssemblies.Contains(location))
          {
            parameters.ReferencedAssemblies.Add(location);
          }
        }
      }

      using (CSharpCodeProvider provider = new CSharpCodeProvider())
      {
        results = provider.CompileAssemblyFromDom(parameters, generated.GeneratedCode);
      }

      if (results.Errors.HasErrors)
      {
        throw new InvalidOperationException(string.Join(Environment.NewLine, results.Errors.Cast<CompilerError>().Where(error => !error.IsWarning).Select(error => error.ErrorText)));
      }

      return results.CompiledAssembly.GetType(host.DefaultNamespace + "." + host.DefaultClassName);
    }

    #endregion
  }
}
