/*
 * Disposable log with a settable file name, current length, recycling, and typed lines or
 * exceptions.
 */
using System;

namespace Cyotek.CopyTools
{
	public interface ILog : IDisposable
	{
		string FileName { get; set; }

		long Length { get; }

		void Recycle();

		void WriteException(Exception exception);

		void WriteException(Exception exception, string exceptionText);

		void WriteLine(LogType type, string logText);
	}
}
