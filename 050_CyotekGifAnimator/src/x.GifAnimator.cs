/*
 * Declares shared enums and interfaces of the animator: frame state flags, palette file formats,
 * command-line exit codes, the application settings contract, a report writer contract and the
 * palette editor modes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using Cyotek.Collections;
using Cyotek.IO;

namespace Cyotek.GifAnimator
{
    /// <summary>
    /// Each named state is its own bit, so states can be combined: Indexed | Transparent is 130.
    /// LocalPalette and GlobalPalette reuse the bits of Local and Global, so a value holding 8
    /// matches both names.
    /// </summary>
    [Flags]
    public enum AnimationFrameState
    {
        None = 0,
        Indexed = 2,
        Pure = 4,
        Local = 8,
        Global = 16,
        Valid = 32,
        Invalid = 64,
        Transparent = 128,
        Solid = 256,
        Default = 512,
        Location = 1024,
        Size = 2048,
        DifferentPalettes = 4096,
        LocalPalette = Local,
        GlobalPalette = Global
    }

    public enum ColorPaletteFormat
    {
        Adobe,
        Gimp,
        Jasc,
        Act,
        Native
    }

    /// <summary>
    /// Success is 0, the process exit code for no error. The other codes are fixed numbers, and
    /// Exception is set well apart from the rest.
    /// </summary>
    public enum CommandLineProcessorExitCode
    {
        Success,

        InvalidParameter = 1,

        InvalidProject = 2,

        InvalidImage = 3,

        FileNotFound = 4,

        NothingToProcess = 5,

        Exception = 1000
    }

    public interface IGifAnimatorSettings
    {
        #region Properties

        Color CurrentSelectionColor { get; set; }

        string EditFrameCommandLine { get; set; }

        DocumentShellMode EditFrameMode { get; set; }

        string EditPaletteCommandLine { get; set; }

        ColorPaletteFormat EditPaletteFormat { get; set; }

        PaletteEditorShellMode EditPaletteMode { get; set; }

        string GridScheme { get; set; }

        string GridSize { get; set; }

        bool HorizontalSplit { get; set; }

        int ImageReelPreviewSize { get; set; }

        InterpolationMode InterpolationMode { get; set; }

        bool ScaleThumbnails { get; set; }

        Color SelectionColor { get; set; }

        bool ShowFinalFrames { get; set; }

        bool ShowFrameLabels { get; set; }

        bool ShowPixelGrid { get; set; }

        bool ShowStatusIndicators { get; set; }

        bool ShowTransparency { get; set; }
        #endregion
    }

    public interface IGifInfoReportWriter
    {
        #region Interface Members

        void WriteReport(Stream stream, IList<Pair<string, string>> dataBlocks);
        #endregion
    }

    /// <summary>
    /// No values are given, so the members count up from Default as 0 to ExportOnly as 11.
    /// Reordering them changes the meaning of any stored number.
    /// </summary>
    public enum PaletteEditorShellMode
    {
        Default,
        Custom,
        Bundle,
        Embedded,
        None,
        Internal,
        InMemory,
        External,
        Messagebox,
        ExportImport,
        RunOnly,
        ExportOnly
    }
}
