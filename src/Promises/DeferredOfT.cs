/*
 * Implements a resolve-only deferred that is also its own promise. Callbacks queue until Resolve,
 * which stores the value, runs each of them once and empties the queue; callbacks added after that
 * run at once.
 */
using System;
using System.Collections.Generic;

namespace Promises
{
	/// <summary>
	/// The resolving side of a Promise&lt;T&gt;: Resolve settles it once, runs the Done and Always
	/// callbacks with the value, and callbacks added later run at once. Nothing rejects it.
	/// </summary>
	public class Deferred<T> : Promise<T>
	{
		private List<Callback> callbacks = new List<Callback>();
		private bool isResolved = false;
		private T value;

		public Deferred() { }

		public bool IsRejected { get { return false; } }
		public bool IsResolved { get { return isResolved; } }
		public bool IsFulfilled { get { return isResolved; } }

		public Promise<T> Promise()
		{
			return this;
		}

		public Deferred<T> Resolve(T arg)
		{
			// A second Resolve is ignored, so the first value stays.
			if (IsFulfilled)
				return this;

			value = arg;
			isResolved = true;

			List<Callback> list = callbacks;
			// The list is swapped out before the callbacks run, so no callback stays queued or
			// runs twice.
			callbacks = new List<Callback>();
			foreach (Callback cb in list)
				Run(cb);
			return this;
		}

		private void Run(Callback cb)
		{
			// Fail callbacks are skipped, while Done and Always callbacks both run on resolve.
			if (cb.Cond == Callback.Condition.Fail)
				return;

			// IsReturnValue marks an Action<T>, which receives the value; otherwise the callback
			// is invoked as a plain Action.
			if (cb.IsReturnValue)
				((Action<T>)cb.Del)(value);
			else
				((Action)cb.Del)();
		}

		private void Add(Delegate del, Callback.Condition cond, bool returnValue)
		{
			Callback cb = new Callback(del, cond, returnValue);
			if (IsFulfilled)
				Run(cb);
			else
				callbacks.Add(cb);
		}

		public Promise Done(Action callback) { Add(callback, Callback.Condition.Success, false); return this; }
		public Promise Fail(Action callback) { Add(callback, Callback.Condition.Fail, false); return this; }
		public Promise Always(Action callback) { Add(callback, Callback.Condition.Always, false); return this; }

		public Promise<T> Done(Action<T> callback) { Add(callback, Callback.Condition.Success, true); return this; }
		public Promise<T> Fail(Action<T> callback) { Add(callback, Callback.Condition.Fail, true); return this; }
		public Promise<T> Always(Action<T> callback) { Add(callback, Callback.Condition.Always, true); return this; }

		public Promise<T> Done(IEnumerable<Action<T>> callbacks)
		{
			// The callbacks are added in sequence, so they run in the order given.
			foreach (Action<T> cb in callbacks) Done(cb);
			return this;
		}

		public Promise<T> Fail(IEnumerable<Action<T>> callbacks)
		{
			foreach (Action<T> cb in callbacks) Fail(cb);
			return this;
		}

		public Promise<T> Always(IEnumerable<Action<T>> callbacks)
		{
			foreach (Action<T> cb in callbacks) Always(cb);
			return this;
		}
	}
}
