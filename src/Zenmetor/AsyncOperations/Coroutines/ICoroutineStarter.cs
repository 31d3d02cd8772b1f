/*
 * Abstracts starting a coroutine from an IEnumerator, returning an untyped handle.
 */
using System.Collections;

namespace Zenmetor.AsyncOperations.Coroutines
{
	public interface ICoroutineStarter
	{
		object StartCoroutine(IEnumerator enumerator);
	}
}
