using System;
using System.Collections.Generic;
using System.Threading;
using CalbeVio.Singleton;

namespace CalbeVio.Threading
{
	/// <summary>
	/// Runs actions on the main thread (queued, drained in Update) or on a worker thread.
	/// </summary>
	public class ThreadingHandler : Singleton<ThreadingHandler>
	{
		private readonly object queueLock = new object();
		private List<Action> queued = new List<Action>();

		/// <summary>
		/// May be called from any thread; the action runs in the next Update.
		/// </summary>
		public void QueueOnMainThread(Action action)
		{
			lock(queueLock)
			{
				queued.Add(action);
			}
		}

		public void ExecuteAsync(Action action)
		{
			ThreadPool.QueueUserWorkItem(state => action());
		}

		private void Update()
		{
			List<Action> actions;
			lock(queueLock)
			{
				if(queued.Count == 0)
				{
					return;
				}
				actions = queued;
				queued = new List<Action>();
			}
			foreach(Action action in actions)
			{
				action();
			}
		}
	}//class
}//ns
