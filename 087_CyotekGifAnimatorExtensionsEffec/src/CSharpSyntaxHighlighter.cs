/*
 * Colors one line of C# at a time by running a fixed sequence of passes through the
 * SyntaxHighlighter base: operators, keywords, known type names, numbers, char literals, string
 * literals, comments and documentation comments. It then returns the base's formatted text. The
 * constructor sets the colors, turns every pass on, and fills the keyword, operator and type-name
 * lists. The type names come by reflection from the assembly that defines Effect and from the
 * assemblies it references. String and char literal spans are found before any coloring so that
 * the comment passes can ignore markers inside quotes. FormatLine looks only at the line it is
 * given, so for a block comment spread over several lines only the markers are colored.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Cyotek.Drawing.Imaging.Effects;

#endregion
namespace Cyotek.GifAnimator.Extensions.EffectBuilder
{
    /// <summary>
    /// Provides syntax highlighting for c#
    /// </summary>
    internal sealed class CSharpSyntaxHighlighter : SyntaxHighlighter
    {
        #region Fields

        /// <summary>
        /// Only the marker itself is colored, and only its first occurrence outside a literal on a
        /// line. Text between the markers keeps whatever the earlier passes gave it.
        /// </summary>
        private const string CommentEnd = "*/";

        /// <summary>
        /// Treated like CommentEnd: only the two characters of its first occurrence outside a
        /// literal get CommentColor.
        /// </summary>
        private const string CommentStart = "/*";

        /// <summary>
        /// A '///' also contains '//', so such a line is also found by the line-comment pass. The
        /// documentation pass is issued after it.
        /// </summary>
        private const string DocumentationStart = "///";

        /// <summary>
        /// Searched with FindAllExplicitOccurences in list order. The list also holds preprocessor
        /// directives written with their leading '#'.
        /// </summary>
        private List<string> _keywords;

        /// <summary>
        /// Simple type names without namespace, gathered by reflection. It stays empty until
        /// LoadTypes runs in the constructor, and callers can extend it through
        /// AddTypesFromAssembly.
        /// </summary>
        private List<string> _objects;

        /// <summary>
        /// Searched with FindAllOccurences. In '==' both the '=' entry and the '==' entry are
        /// found, so the same characters are given the same color more than once.
        /// </summary>
        private List<string> _operators;

        #endregion

        #region Constructors

        /// <summary>
        /// Order matters here: SetObjects must create _objects before LoadTypes adds to it, or
        /// AddTypesFromAssembly would hit a null list. Any exception from Assembly.Load or GetTypes
        /// leaves the constructor.
        /// </summary>
        public CSharpSyntaxHighlighter()
        {
            // Strings and chars share the same default color, so the two passes look alike unless
            // a caller changes one of them.
            this.CharColor = System.Drawing.Color.Maroon;
            this.CommentColor = System.Drawing.Color.Green;
            this.DocumentationColor = System.Drawing.Color.Gray;
            this.HighlightChars = true;
            this.HighlightComments = true;
            this.HighlightDocumentation = true;
            this.HighlightKeywords = true;
            this.HighlightNumbers = true;
            this.HighlightObjects = true;
            this.HighlightOperators = true;
            this.HighlightStrings = true;
            this.KeywordColor = System.Drawing.Color.Blue;
            this.NumberColor = System.Drawing.Color.Firebrick;
            this.ObjectColor = System.Drawing.Color.FromArgb(43, 145, 175);
            this.OperatorColor = System.Drawing.Color.DarkViolet;
            this.StringColor = System.Drawing.Color.Maroon;

            this.SetKeywords();
            this.SetOperators();
            this.SetObjects();
            this.LoadTypes();
        }

        #endregion

        #region Properties

        public System.Drawing.Color CharColor { get; set; }

        public System.Drawing.Color CommentColor { get; set; }

        public System.Drawing.Color DocumentationColor { get; set; }

        /// <summary>
        /// Each Highlight flag turns one pass of FormatLine on or off, and all of them start as
        /// true.
        /// </summary>
        public bool HighlightChars { get; set; }

        public bool HighlightComments { get; set; }

        public bool HighlightDocumentation { get; set; }

        public bool HighlightKeywords { get; set; }

        public bool HighlightNumbers { get; set; }

        public bool HighlightObjects { get; set; }

        public bool HighlightOperators { get; set; }

        public bool HighlightStrings { get; set; }

        public System.Drawing.Color KeywordColor { get; set; }

        /// <summary>
        /// FormatLine also uses this as the marker for its line-comment pass.
        /// </summary>
        public override string LineCommentStart
        {
            get { return "//"; }
        }

        public System.Drawing.Color NumberColor { get; set; }

        public System.Drawing.Color ObjectColor { get; set; }

        public System.Drawing.Color OperatorColor { get; set; }

        public System.Drawing.Color StringColor { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Adds the simple Name of each type that is not already listed. The Where filter reads the
        /// live list while the loop adds to it, so duplicates within one assembly are dropped as
        /// well as those across assemblies. For example, two types named Point in different
        /// namespaces give one entry. Nested and non-public types returned by GetTypes are included
        /// too.
        /// </summary>
        public void AddTypesFromAssembly(Assembly assembly)
        {
            foreach (Type type in assembly.GetTypes().Where(t => !this._objects.Contains(t.Name)))
            {
                this._objects.Add(type.Name);
            }
        }

        /// <summary>
        /// SetTextToFormat is called first, and every HighlightText call and the final
        /// GetFormattedText work against that text. For overlapping spans, later passes are issued
        /// after earlier ones, so numbers, literals and comments come after operators and keywords.
        /// </summary>
        public override string FormatLine(string line)
        {
            this.SetTextToFormat(line);

            // Literal spans are collected once, before any coloring, and kept for the comment and
            // documentation passes. Those passes use them to tell real markers from ones inside
            // quotes.
            List<Selection> selections = this.FindAllStringOccurences(line);
            List<Selection> chars = this.FindAllCharOccurences(line);

            if (this.HighlightOperators)
            {
                foreach (string s in this._operators)
                {
                    foreach (int i in this.FindAllOccurences(s, line))
                    {
                        this.HighlightText(i, s.Length, this.OperatorColor);
                    }
                }
            }

            if (this.HighlightKeywords)
            {
                foreach (string s in this._keywords)
                {
                    // A keyword found several times on the line is colored at each occurrence, not
                    // only the first.
                    foreach (int i in this.FindAllExplicitOccurences(s, line))
                    {
                        this.HighlightText(i, s.Length, this.KeywordColor);
                    }
                }
            }

            if (this.HighlightObjects)
            {
                foreach (string s in this._objects)
                {
                    foreach (int i in this.FindAllExplicitOccurences(s, line))
                    {
                        this.HighlightText(i, s.Length, this.ObjectColor);
                    }
                }
            }

            if (this.HighlightNumbers)
            {
                foreach (Selection selection in this.FindAllNumberOccurences(line))
                {
                    this.HighlightText(selection.Start, selection.Length, this.NumberColor);
                }
            }

            if (this.HighlightChars)
            {
                foreach (Selection selection in chars)
                {
                    this.HighlightText(selection.Start, selection.Length, this.CharColor);
                }
            }

            if (this.HighlightStrings)
            {
                foreach (Selection selection in selections)
                {
                    this.HighlightText(selection.Start, selection.Length, this.StringColor);
                }
            }

            if (this.HighlightComments)
            {
                // Each '//' is tested against every string and char span, and one inside a literal
                // is passed over. The first one outside all literals colors from there to the end
                // of the line and ends the loop. Example: in s = "a//b"; // note, the first '//'
                // lies in the string span and is skipped, and the second starts the comment.
                foreach (int i in this.FindAllOccurences(this.LineCommentStart, line))
                {
                    // Stays true only when the marker lies outside every string and char span,
                    // meaning it should be colored.
                    bool skip = true;

                    foreach (Selection selection in selections)
                    {
                        if (selection.Contains(i))
                        {
                            skip = false;
                            break;
                        }
                    }

                    foreach (Selection selection in chars)
                    {
                        if (selection.Contains(i))
                        {
                            skip = false;
                            break;
                        }
                    }

                    if (skip)
                    {
                        this.HighlightText(i, line.Length - i + 1, this.CommentColor);
                        break;
                    }
                }

                // Uses the same literal test as the line-comment loop, but only the two marker
                // characters are colored.
                foreach (int i in this.FindAllOccurences(CommentStart, line))
                {
                    bool skip = true;

                    foreach (Selection selection in selections)
                    {
                        if (selection.Contains(i))
                        {
                            skip = false;
                            break;
                        }
                    }

                    foreach (Selection selection in chars)
                    {
                        if (selection.Contains(i))
                        {
                            skip = false;
                            break;
                        }
                    }

                    if (skip)
                    {
                        this.HighlightText(i, CommentStart.Length, this.CommentColor);
                        break;
                    }
                }

                foreach (int i in this.FindAllOccurences(CommentEnd, line))
                {
                    bool skip = true;

                    foreach (Selection selection in selections)
                    {
                        if (selection.Contains(i))
                        {
                            skip = false;
                            break;
                        }
                    }

                    foreach (Selection selection in chars)
                    {
                        if (selection.Contains(i))
                        {
                            skip = false;
                            break;
                        }
                    }

                    if (skip)
                    {
                        this.HighlightText(i, CommentEnd.Length, this.CommentColor);
                        break;
                    }
                }
            }

            if (this.HighlightDocumentation)
            {
                // For the first '///' outside a literal, the marker gets DocumentationColor and
                // everything after it gets CommentColor. Then each span reported by
                // FindAllTagOccurences that starts after the marker is recolored with
                // DocumentationColor. So in '/// <summary>Text', a reported '<summary>' span ends
                // up in the documentation color while 'Text' keeps the comment color.
                foreach (int i in this.FindAllOccurences(DocumentationStart, line))
                {
                    bool skip = true;

                    foreach (Selection selection in selections)
                    {
                        if (selection.Contains(i))
                        {
                            skip = false;
                            break;
                        }
                    }

                    foreach (Selection selection in chars)
                    {
                        if (selection.Contains(i))
                        {
                            skip = false;
                            break;
                        }
                    }

                    if (skip)
                    {
                        int start = i;

                        this.HighlightText(start, DocumentationStart.Length, this.DocumentationColor);
                        this.HighlightText(start + DocumentationStart.Length,
                                           line.Length - start + 1,
                                           this.CommentColor);

                        // Tags are searched over the whole line, so the Start > start test drops
                        // any found before the '///'.
                        IEnumerable<Selection> tags = this.FindAllTagOccurences(line);

                        foreach (Selection selection in tags)
                        {
                            if (selection.Start > start)
                            {
                                this.HighlightText(selection.Start, selection.Length, this.DocumentationColor);
                            }
                        }



                        break;
                    }
                }
            }

            return this.GetFormattedText();
        }

        /// <summary>
        /// Called once from the constructor. Referenced assemblies are added before the Effect
        /// assembly itself, so a name already taken from a framework assembly is not added again.
        /// </summary>
        private void LoadTypes()
        {
            // load the assemblies referenced by the effect assemlby, this brings in core framework stuff
            foreach (AssemblyName assemblyName in typeof(Effect).Assembly.GetReferencedAssemblies())
            {
                this.AddTypesFromAssembly(Assembly.Load(assemblyName));
            }

            // add the type of the FX assembly itself, which will give us the Effect derived classes
            this.AddTypesFromAssembly(typeof(Effect).Assembly);
        }

        /// <summary>
        /// Creates a new list each time it runs. Entries are matched as written, including case and
        /// the '#' prefix of directives.
        /// </summary>
        private void SetKeywords()
        {
            this._keywords = new List<string>();
            this._keywords.Add("in");
            this._keywords.Add("as");
            this._keywords.Add("if");
            this._keywords.Add("do");
            this._keywords.Add("is");
            this._keywords.Add("new");
            this._keywords.Add("out");
            this._keywords.Add("ref");
            this._keywords.Add("int");
            this._keywords.Add("try");
            this._keywords.Add("for");
            this._keywords.Add("null");
            this._keywords.Add("goto");
            this._keywords.Add("case");
            this._keywords.Add("base");
            this._keywords.Add("uint");
            this._keywords.Add("char");
            this._keywords.Add("this");
            this._keywords.Add("bool");
            this._keywords.Add("true");
            this._keywords.Add("byte");
            this._keywords.Add("void");
            this._keywords.Add("lock");
            this._keywords.Add("else");
            this._keywords.Add("long");
            this._keywords.Add("enum");
            this._keywords.Add("throw");
            this._keywords.Add("float");
            this._keywords.Add("ulong");
            this._keywords.Add("fixed");
            this._keywords.Add("catch");
            this._keywords.Add("break");
            this._keywords.Add("class");
            this._keywords.Add("while");
            this._keywords.Add("short");
            this._keywords.Add("event");
            this._keywords.Add("const");
            this._keywords.Add("sbyte");
            this._keywords.Add("using");
            this._keywords.Add("false");
            this._keywords.Add("struct");
            this._keywords.Add("public");
            this._keywords.Add("unsafe");
            this._keywords.Add("switch");
            this._keywords.Add("ushort");
            this._keywords.Add("extern");
            this._keywords.Add("params");
            this._keywords.Add("typeof");
            this._keywords.Add("sealed");
            this._keywords.Add("sizeof");
            this._keywords.Add("double");
            this._keywords.Add("static");
            this._keywords.Add("string");
            this._keywords.Add("return");
            this._keywords.Add("object");
            this._keywords.Add("private");
            this._keywords.Add("foreach");
            this._keywords.Add("virtual");
            this._keywords.Add("default");
            this._keywords.Add("finally");
            this._keywords.Add("checked");
            this._keywords.Add("decimal");
            this._keywords.Add("partial");
            this._keywords.Add("abstract");
            this._keywords.Add("explicit");
            this._keywords.Add("operator");
            this._keywords.Add("override");
            this._keywords.Add("readonly");
            this._keywords.Add("implicit");
            this._keywords.Add("continue");
            this._keywords.Add("volatile");
            this._keywords.Add("delegate");
            this._keywords.Add("internal");
            this._keywords.Add("protected");
            this._keywords.Add("unchecked");
            this._keywords.Add("namespace");
            this._keywords.Add("interface");
            this._keywords.Add("stackalloc");
            this._keywords.Add("#if");
            this._keywords.Add("#else");
            this._keywords.Add("#elif");
            this._keywords.Add("#endif");
            this._keywords.Add("#define");
            this._keywords.Add("#undef");
            this._keywords.Add("#warning");
            this._keywords.Add("#error");
            this._keywords.Add("#text");
            this._keywords.Add("#region");
            this._keywords.Add("#prama");
            this._keywords.Add("#endregion");
        }

        /// <summary>
        /// Starts the type-name list empty, and LoadTypes fills it afterwards.
        /// </summary>
        private void SetObjects()
        {
            this._objects = new List<string>();
        }

        /// <summary>
        /// Compound operators such as '&lt;&lt;=' are listed alongside the single characters they
        /// are made of.
        /// </summary>
        private void SetOperators()
        {
            this._operators = new List<string>();
            this._operators.Add(".");
            this._operators.Add("+");
            this._operators.Add("-");
            this._operators.Add("*");
            this._operators.Add("/");
            this._operators.Add("%");
            this._operators.Add("&");
            this._operators.Add("|");
            this._operators.Add("^");
            this._operators.Add("!");
            this._operators.Add("~");
            this._operators.Add("<");
            this._operators.Add(">");
            this._operators.Add("=");
            this._operators.Add("?");
            this._operators.Add("&&");
            this._operators.Add("||");
            this._operators.Add("++");
            this._operators.Add("--");
            this._operators.Add("<<");
            this._operators.Add(">>");
            this._operators.Add("==");
            this._operators.Add("!=");
            this._operators.Add("<=");
            this._operators.Add(">=");
            this._operators.Add("+=");
            this._operators.Add("-=");
            this._operators.Add("*=");
            this._operators.Add("/=");
            this._operators.Add("%=");
            this._operators.Add("&=");
            this._operators.Add("|=");
            this._operators.Add("^=");
            this._operators.Add("->");
            this._operators.Add("<<=");
            this._operators.Add(">>=");
        }

        #endregion
    }
}
