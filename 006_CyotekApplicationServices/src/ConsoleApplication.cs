/*
 * Adapts the application base class to console programs with no user interface. Nearly every
 * member a windowed application would provide throws NotSupportedException, so a caller that
 * touches windows, menus, documents, recent files, versioning or packages fails at once rather
 * than receiving empty data. Only the executable path returns a real value. Subclasses still
 * supply their own behaviour, and the constructor hands the startup mode and injector to the base
 * unchanged.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Cyotek.ApplicationServices
{
    /// <summary>
    /// Code that may run under a console host should call only members that do not throw here, such
    /// as the executable path.
    /// </summary>
    public abstract class ConsoleApplication : Application
    {
        #region Constructors

        protected ConsoleApplication(StartupMode startupMode, TypeInjector container)
            : base(startupMode, container)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// There is no window to return, so any base-class logic that reads this property raises an
        /// exception.
        /// </summary>
        protected override object ApplicationWindow
        {
            get { throw new NotSupportedException(); }
        }

        #endregion

        #region Methods

        public override void ConfigureOptions(Guid defaultCategory)
        {
            throw new NotSupportedException();
        }

        public override void Hide()
        {
            throw new NotSupportedException();
        }

        public override void LaunchUri(Uri uri, LaunchUriOption options)
        {
            throw new NotSupportedException();
        }

        public override IDocument OpenWith(string fileName)
        {
            throw new NotSupportedException();
        }

        public override void Show()
        {
            throw new NotSupportedException();
        }

        public override void ShowHelp(IHelpLink help)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Build code, product code and version all throw, so nothing that needs them can run in a
        /// console application.
        /// </summary>
        protected override string GetBuildCode()
        {
            throw new NotSupportedException();
        }

        protected override ICommandBars GetCommandBars()
        {
            throw new NotSupportedException();
        }

        protected override ICommandLineArguments GetCommandLine()
        {
            throw new NotSupportedException();
        }

        protected override ICommandBars GetContextMenus()
        {
            throw new NotSupportedException();
        }

        protected override IDocuments GetDocuments()
        {
            throw new NotSupportedException();
        }

        protected override string GetDocumentSaveFileName(IDocument document, SaveOption saveOption, out IFileType fileType, out FileTypeFilterOption filterOption)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The entry assembly is the startup executable of the process, not this library, so the
        /// path points at the console program itself.
        /// </summary>
        protected override string GetExecutablePath()
        {
            return new Uri(Assembly.GetEntryAssembly().CodeBase).LocalPath;
        }

        protected override ICommandBarItems GetMenuItems()
        {
            throw new NotSupportedException();
        }

        protected override PackageManager GetPackageManager()
        {
            throw new NotSupportedException();
        }

        protected override string GetProductCode()
        {
            throw new NotSupportedException();
        }

        protected override ICollection<string> GetRecentFiles()
        {
            throw new NotSupportedException();
        }

        protected override ICollection<string> GetRecentFolders()
        {
            throw new NotSupportedException();
        }

        protected override ICommandBarItems GetStatusItems()
        {
            throw new NotSupportedException();
        }

        protected override Version GetVersion()
        {
            throw new NotSupportedException();
        }

        protected override IWindows GetWindows()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Restarting is unavailable, so a restart request ends in an exception.
        /// </summary>
        protected override void OnRestart()
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
