/*
 * A callback contract whose Done, Fail and Always methods each return a Promise, so registrations
 * can be chained.
 */
using System;
namespace Promises
{
	public interface Promise
	{
		Promise Done(Action callback);
		Promise Fail(Action callback);
		Promise Always(Action callback);
		bool IsRejected
		{
			get;
		}
		bool IsResolved
		{
			get;
		}
		bool IsFulfilled
		{
			get;
		}
	}
}
