/*
 * Queues a profile to run, along with the reason it was queued.
 */
using System;

namespace Cyotek.CopyTools
{
	public interface IProfileScheduler : IDisposable
	{
		void Enqueue(Profile profile, QueueReason reason);
	}
}
