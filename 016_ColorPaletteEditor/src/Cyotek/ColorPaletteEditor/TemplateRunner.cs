/*
 * Renders Lava templates against a colour palette. SetPalette fills a property collection with the
 * palette's colours and counts, and Load or Text supplies the template source. Apply adds built-in
 * date, product and version values, then runs a strict TemplateEngine and writes its output. Run
 * wraps Apply to return a string, and the static Run chains SetPalette and the string Run for
 * one-off use.
 */
using System;
using System.IO;
using System.Text;
using Cyotek.ColorPaletteEditor.Drops;
using Cyotek.Templating.Engine;

namespace Cyotek.ColorPaletteEditor
{
    public sealed class TemplateRunner
    {
        #region Fields

        /// <summary>
        /// Properties exposed to the template; built-ins are only added under keys not already
        /// present.
        /// </summary>
        private PropertyCollection _properties;

        private string _text;

        #endregion

        #region Constructors

        public TemplateRunner()
        {
            _properties = new PropertyCollection();
        }

        #endregion

        #region Properties

        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }

        #endregion

        #region Methods

        public static string Run(string text, ColorPalette palette)
        {
            TemplateRunner runner;

            runner = new TemplateRunner();
            runner.SetPalette(palette);

            return runner.Run(text);
        }

        public void Apply(TextWriter writer)
        {
            TemplateEngine engine;

            // Built-ins are added on each Apply, and the ContainsKey guard in AddProperty makes
            // repeat calls keep the first values, including Now.
            this.RegisterBuiltInProperties(_properties);

            // The engine reads the template from Text, so Text must be set or loaded before Apply.
            engine = new TemplateEngine()
            {
                Text = this.Text,
                Language = TemplateLanguage.Lava,
                Properties = _properties,
                Strict = true
            };

            TemplateEngine.RegisterGlobals(engine);

            writer.Write(engine.Run());
        }

        public void Load(string fileName)
        {
            this.Text = File.ReadAllText(fileName);
        }

        public void Load(TextReader reader)
        {
            this.Text = reader.ReadToEnd();
        }

        public void Load(Stream stream)
        {
            // The stream is read as UTF-8, and disposing the reader also closes the stream.
            using (TextReader reader = new StreamReader(stream, Encoding.UTF8))
            {
                this.Load(reader);
            }
        }

        public string Run()
        {
            StringBuilder buffer;

            // Output accumulates in a builder from StringBuilderCache and is copied out with
            // ToString once the writer is disposed.
            buffer = StringBuilderCache.Acquire();

            using (TextWriter writer = new StringWriter(buffer))
            {
                this.Apply(writer);
            }

            return buffer.ToString();
        }

        public string Run(string template)
        {
            this.Text = template;

            // Text that the engine does not recognise as a template is returned unchanged without
            // running it, though Text is still replaced.
            if (TemplateEngine.IsTemplate(template))
            {
                template = this.Run();
            }

            return template;
        }

        public void SetPalette(ColorPalette palette)
        {
            // Each colour becomes an RgbColorDrop with a 1-based Index, so the third colour has
            // Index 3.
            var data = new RgbColorDrop[palette.Palette.Count];

            for (int i = 0; i < palette.Palette.Count; i++)
            {
                data[i] = new RgbColorDrop(palette.Palette[i])
                {
                    Index = i + 1
                };
            }

            // These keys are what templates read: the colour list and its length, the duplicate
            // and distinct counts, and the palette file name.
            _properties.Add("RgbList", data);
            _properties.Add("RgbCount", data.Length);
            _properties.Add("DuplicateColors", palette.DuplicateCount);
            _properties.Add("DistinctColors", palette.DistinctCount);
            _properties.Add("FileName", palette.FileName);
        }

        private void RegisterBuiltInProperties(PropertyCollection dictionary)
        {
            var version = AssemblyHelpers.GetProductVersion();

            this.AddProperty(dictionary, "Now", DateTime.Now);
            this.AddProperty(dictionary, "NowUtc", DateTime.UtcNow);
            this.AddProperty(dictionary, "ProductName", AssemblyHelpers.GetProductName());
            this.AddProperty(dictionary, "Minor", version.ToString(2));
            this.AddProperty(dictionary, "Major", version.ToString(3));
            this.AddProperty(dictionary, "Version", version.ToString(4));
        }

        /// <summary>
        /// Both overloads add a value only when the key is missing; the DateTime values go through
        /// the object overload.
        /// </summary>
        private void AddProperty(PropertyCollection dictionary, string key, string value)
        {
            if (!dictionary.ContainsKey(key))
            {
                dictionary.Add(key, value);
            }
        }

        private void AddProperty(PropertyCollection dictionary, string key, object value)
        {
            if (!dictionary.ContainsKey(key))
            {
                dictionary.Add(key, value);
            }
        }

        #endregion
    }
}
