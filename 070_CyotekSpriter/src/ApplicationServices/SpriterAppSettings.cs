/*
 * Stores the application's user preferences as typed properties on top of the base settings store.
 * Each getter reads a value by a key taken from the string table and passes a fallback for when
 * nothing is saved, and each setter writes back through SaveSetting. Key names are resolved on
 * every access rather than held as literals, and this class keeps no cached copies of its own.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Cyotek.ApplicationServices;

namespace Cyotek.Spriter.ApplicationServices
{
    public class SpriterAppSettings : AppSettings
    {
        #region Static Properties

        /// <summary>
        /// Static, so the default can be read without a settings instance; the InterpolationMode
        /// getter below falls back to it.
        /// </summary>
        public static InterpolationMode DefaultInterpolationMode
        {
            get { return InterpolationMode.NearestNeighbor; }
        }

        #endregion
        #region Properties

        public bool EnableLogging
        {
            // Logging stays off until a value has been saved.
            get { return this.GetBoolean(global::StringTable.u(0x4090), false); }
            set { this.SaveSetting(global::StringTable.u(0x4082), value); }
        }

        public Color GridColor
        {
            // The unsaved grid colour is a fixed named colour, unlike the highlight and selection
            // colours, which follow the system theme.
            get { return this.GetColor(global::StringTable.u(0x408C), Color.Gainsboro); }
            set { this.SaveSetting(global::StringTable.u(0x40BA), value); }
        }

        public string GridScheme
        {
            // Both the key and its default text come from the string table.
            get { return this.GetSetting(global::StringTable.u(0x40A0), global::StringTable.u(0x40AF)); }
            set { this.SaveSetting(global::StringTable.u(0x40DA), value); }
        }

        public string GridSize
        {
            get { return this.GetSetting(global::StringTable.u(0x40C1), global::StringTable.u(0x40CE)); }
            set { this.SaveSetting(global::StringTable.u(0x40F0), value); }
        }

        public Color HighlightColor
        {
            // The system colour is used as the default, so an unsaved highlight follows the
            // current desktop colour scheme.
            get { return this.GetColor(global::StringTable.u(0x40F9), SystemColors.HotTrack); }
            set { this.SaveSetting(global::StringTable.u(0x40E8), value); }
        }

        public string ImageMasks
        {
            // The default mask list comes from DefaultValues, so any other reader of that field
            // falls back to the same text.
            get { return this.GetSetting(global::StringTable.u(0x411B), DefaultValues.DefaultImageMasks); }
            set { this.SaveSetting(global::StringTable.u(0x411B), value); }
        }

        public int ImageNumbersStartAt
        {
            // Image numbering starts at 1 unless another value is saved.
            get { return this.GetInt(global::StringTable.u(0x410D), 1); }
            set { this.SaveSetting(global::StringTable.u(0x4121), value); }
        }

        public InterpolationMode InterpolationMode
        {
            get { return this.GetEnum(global::StringTable.u(0x4155), DefaultInterpolationMode); }
            set { this.SaveSetting(global::StringTable.u(0x414B), value); }
        }

        public string LastUsedImagePath
        {
            get
            {
                // The user's documents folder is looked up on each read and offered as the
                // starting path while nothing is saved.
                return this.GetSetting(global::StringTable.u(0x4179),
                    Environment.GetFolderPath(Environment.SpecialFolder.Personal));
            }
            set { this.SaveSetting(global::StringTable.u(0x416F), value); }
        }

        public bool ProjectPropertiesPanelCollapsed
        {
            get { return this.GetBoolean(global::StringTable.u(0x419D), false); }
            set { this.SaveSetting(global::StringTable.u(0x41BD), value); }
        }

        public int ProjectPropertiesPanelWidth
        {
            // Zero comes back when no width has been saved.
            get { return this.GetInt(global::StringTable.u(0x41DD), 0); }
            set { this.SaveSetting(global::StringTable.u(0x41F9), value); }
        }

        public Color SelectionColor
        {
            get { return this.GetColor(global::StringTable.u(0x4215), SystemColors.Highlight); }
            set { this.SaveSetting(global::StringTable.u(0x4204), value); }
        }

        public int SelectionWidth
        {
            // The selection width falls back to 2 when unsaved.
            get { return this.GetInt(global::StringTable.u(0x4237), 2); }
            set { this.SaveSetting(global::StringTable.u(0x4226), value); }
        }

        public bool ShowGrid
        {
            get { return this.GetBoolean(global::StringTable.u(0x4251), false); }
            set { this.SaveSetting(global::StringTable.u(0x425E), value); }
        }

        public bool ShowImageNumbers
        {
            get { return this.GetBoolean(global::StringTable.u(0x4247), false); }
            set { this.SaveSetting(global::StringTable.u(0x4274), value); }
        }

        public bool ShowNames
        {
            // No fallback is passed here, so the unsaved value is whatever the one-argument
            // GetBoolean overload returns.
            get { return this.GetBoolean(global::StringTable.u(0x4265)); }
            set { this.SaveSetting(global::StringTable.u(0x4293), value); }
        }

        public bool ShowPixelGrid
        {
            // The only setting in this class given an explicit default of true.
            get { return this.GetBoolean(global::StringTable.u(0x4299), true); }
            set { this.SaveSetting(global::StringTable.u(0x428B), value); }
        }

        #endregion
    }
}
