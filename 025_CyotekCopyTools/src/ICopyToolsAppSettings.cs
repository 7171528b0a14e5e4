/*
 * Application-wide settings: log location, size and clearing, default inclusion and exclusion
 * filters, copy and delete colours, startup, wake-up and polling timing, scanning threads, task
 * thread priority, and window and exit behaviour. CommonLogFileName and DefaultLogPath are
 * read-only; every other member can also be set.
 */
using System;
using System.Drawing;
using System.Threading;

namespace Cyotek.CopyTools
{
	public interface ICopyToolsAppSettings
	{
		bool ClearLogAtStartup { get; set; }

		string CommonLogFileName { get; }

		string CompareToolCommandLine { get; set; }

		Color CopyColor { get; set; }

		string DefaultLogPath { get; }

		Color DeleteColor { get; set; }

		string[] ExclusionFilters { get; set; }

		bool ExitIfApplicationWindowClosed { get; set; }

		string[] InclusionFilters { get; set; }

		string LogPath { get; set; }

		int MaxLogSize { get; set; }

		TimeSpan PollInterval { get; set; }

		bool PreventSystemSleep { get; set; }

		bool RunShutdownProfilesOnExit { get; set; }

		bool ShowCopyFileNames { get; set; }

		bool ShowCopyProgress { get; set; }

		bool ShowCopyProgressInWindowTitle { get; set; }

		bool StartMinimized { get; set; }

		int StartupDelay { get; set; }

		ThreadPriority TaskPriority { get; set; }

		bool UseMultipleThreadsForScanning { get; set; }

		bool UseShellIcons { get; set; }

		int ViewMode { get; set; }

		int WakeUpDelay { get; set; }
	}
}
