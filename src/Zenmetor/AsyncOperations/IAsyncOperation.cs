/*
 * Interfaces for asynchronous operations that can be polled for completion, cancelled or stepped
 * through an enumerator, and that report an exception.
 */
using System;
using System.Collections;

namespace Zenmetor.AsyncOperations
{
	/// <summary>
	/// This one-parameter variant has a result but no progress; IAsyncAction has progress but no
	/// result, and the two-parameter IAsyncFunc has both.
	/// </summary>
	public interface IAsyncFunc<OperationResult> : IAsyncOperation
	{
		OperationResult result
		{
			get;
		}
	}
	
	public interface IAsyncFunc<OperationProgress, OperationResult> : IAsyncOperation
	{
		OperationProgress progress
		{
			get;
		}
		
		OperationResult result
		{
			get;
		}
	}
	
	public interface IAsyncAction<OperationProgress> : IAsyncOperation
	{
		OperationProgress progress
		{
			get;
		}
	}
	
	public interface IAsyncOperation
	{
		bool isFinished
		{
			get;
		}
				
		void Cancel();

		IEnumerator GetEnumerator();

        System.Exception exception { get; }
	}
}
