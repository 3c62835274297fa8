using System;
using System.Collections.Generic;
namespace Promises
{
	/// <summary>
	/// Extends Promise with overloads that take Action&lt;T&gt; callbacks, either singly or as
	/// sequences. Each overload returns Promise&lt;T&gt;, so a chain of calls keeps its type
	/// parameter.
	/// </summary>
	public interface Promise<T> : Promise
	{
		Promise<T> Done(Action<T> callback);
		Promise<T> Done(IEnumerable<Action<T>> callbacks);
		Promise<T> Fail(Action<T> callback);
		Promise<T> Fail(IEnumerable<Action<T>> callbacks);
		Promise<T> Always(Action<T> callback);
		Promise<T> Always(IEnumerable<Action<T>> callbacks);
	}
}
