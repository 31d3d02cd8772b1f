/*
 * Lets code ask for an Action to be run on the main thread.
 */
using System;

namespace Zenmetor.AsyncOperations
{
	public interface IMainThreadCallbackPump
	{
		void CallOnMainThread(Action callback);
	}
}
