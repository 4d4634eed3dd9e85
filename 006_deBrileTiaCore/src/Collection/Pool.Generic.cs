/*
 * Hands out a fixed set of items to one borrower at a time, wrapping each loan in a handle that
 * receives Release as its callback. Free items wait in a FIFO queue. When none is free, blocking
 * callers get a pending TaskCompletionSource, and Release later completes it with a handle for the
 * returned item instead of requeueing that item. A single lock guards both queues, and waiters are
 * completed outside it. Dispose cancels pending waiters, clears free items and disposes items that
 * implement IDisposable. Subclasses supply the handle type through GetPoolItemHandleInstance.
 */
using de.BrileTia.Core.Diagnostics;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace de.BrileTia.Core.Collection
{
	public abstract class Pool<TPoolItem, TPoolItemHandle> : Pool, IDisposable
	where TPoolItemHandle : PoolItemHandle<TPoolItem>
	{
		/// <summary>
		/// Guards both queues; each enqueue and dequeue in GetAsync, Release and Dispose happens
		/// while this lock is held.
		/// </summary>
		private readonly object queueLock;
		/// <summary>
		/// Pending callers in arrival order; Release serves the oldest one whose task is neither
		/// cancelled nor faulted.
		/// </summary>
		private readonly Queue<TaskCompletionSource<TPoolItemHandle>> taskWaitQueue;
		/// <summary>
		/// Items currently free; it starts with every item passed to the constructor.
		/// </summary>
		private readonly Queue<TPoolItem> unusedPoolItems;
		private bool isDisposed;

		public Pool(IEnumerable<TPoolItem> poolItems)
		{
			// The full set, kept for the total count and for disposal while items are lent out.
			PoolItems = poolItems.ToReadOnlyCollection();
			unusedPoolItems = new Queue<TPoolItem>(poolItems);
			taskWaitQueue = new Queue<TaskCompletionSource<TPoolItemHandle>>();

			queueLock = new object();
		}

		public int TotalItemsCount
		{
			get { return PoolItems.Count; }
		}

		public int UnusedItemsCount
		{
			get { return unusedPoolItems.Count; }
		}

		protected IReadOnlyCollection<TPoolItem> PoolItems { get; }

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		public TPoolItemHandle Get(PoolGetMode mode = PoolGetMode.Blocking)
		{
			// Blocks the calling thread until the task from GetAsync finishes, so a cancelled wait
			// surfaces as an exception from GetResult.
			return GetAsync(mode).GetAwaiter().GetResult();
		}

		public Task<TPoolItemHandle> GetAsync(PoolGetMode mode = PoolGetMode.Blocking, CancellationToken? cancellationToken = default(CancellationToken?))
		{
			TraceSource.EnterArg(mode, cancellationToken);
			TPoolItem poolItem;

			lock (queueLock)
			{
				// Example: in a pool of two items with both handles out, a third call takes this
				// branch.
				if (unusedPoolItems.Count == 0)
				{
					// NonBlocking never waits, so the caller gets a finished task whose result is
					// null.
					if (mode == PoolGetMode.NonBlocking)
					{
						Task<TPoolItemHandle> completedTask = Task.FromResult<TPoolItemHandle>(null);
						TraceSource.ExitReturn(completedTask, "No unused items! In non-Blocking mode! Returning completed Task!");
						return completedTask;
					}

					// The returned task stays pending until Release completes this source, the
					// token cancels it, or Dispose cancels it.
					var tcs = new TaskCompletionSource<TPoolItemHandle>();

					// The registration is removed once the waiter completes; until then a token that
					// fires still cancels a waiter that has not been served yet.
					if (cancellationToken != null)
					{
						var registration = cancellationToken.GetValueOrDefault().Register(() =>
						{
							tcs.TrySetCanceled();
						});
						// CancellationToken.None keeps this cleanup continuation from being
						// cancelled itself.
						tcs.Task.ContinueWith(t => registration.Dispose(), CancellationToken.None, TaskContinuationOptions.ExecuteSynchronously, TaskScheduler.Default);
					}

					taskWaitQueue.Enqueue(tcs);
					TraceSource.ExitReturn(tcs, "No unused items! Adding task to queue!");
					return tcs.Task;
				}

				// The item is dequeued under the lock, so two callers can never receive the same
				// item.
				poolItem = unusedPoolItems.Dequeue();
			}

			TraceSource.TraceInformation("item available!");

			// The handle is built after the lock is released, so the subclass factory runs without
			// holding it.
			TPoolItemHandle poolItemHandle = MakePoolItemHandle(poolItem);

			// A token that is already cancelled still yields a cancelled task, and the new handle
			// is disposed rather than returned.
			if (cancellationToken != null && cancellationToken.Value.IsCancellationRequested)
			{
				poolItemHandle.Dispose();

				TaskCompletionSource<TPoolItemHandle> tcs = new TaskCompletionSource<TPoolItemHandle>();
				tcs.SetCanceled();
				Task<TPoolItemHandle> task = tcs.Task;
				TraceSource.ExitReturn(task, "Got item but task is cancelled!");
				return task;
			}

			TraceSource.ExitReturn(poolItemHandle, "Got item!");
			return Task.FromResult(poolItemHandle);
		}

		protected enum ReleaseActionType
		{
			AddedToPool,
			ConsumedByNextTask,
		}

		/// <summary>
		/// Reached through the callback bound in MakePoolItemHandle. It gives the item to a live
		/// waiter or returns it to the free queue, then calls OnReleased.
		/// </summary>
		internal void Release(TPoolItem item)
		{
			TraceSource.EnterArg(item);
			ReleaseActionType releaseActionType;

			if (!isDisposed)
			{
				TaskCompletionSource<TPoolItemHandle> nextTaskWaitQueue = null;
				releaseActionType = ReleaseActionType.AddedToPool;

				lock (queueLock)
				{
					bool hasNextTask = false;

					// Waiters that are already cancelled or faulted are dropped. Example: the
					// queue [cancelled A, live B] discards A and picks B, while the queue
					// [cancelled A] alone leaves hasNextTask false.
					while (!hasNextTask && taskWaitQueue.Count > 0)
					{
						TraceSource.TraceInformation("Has waiting Tasks");
						nextTaskWaitQueue = taskWaitQueue.Dequeue();
						releaseActionType = ReleaseActionType.ConsumedByNextTask;

						if (!(nextTaskWaitQueue.Task.IsCanceled || nextTaskWaitQueue.Task.IsFaulted))
						{
							TraceSource.TraceInformation($@"Waiting Task IsCanceled={nextTaskWaitQueue.Task.IsCanceled}; IsFaulted={nextTaskWaitQueue.Task.IsFaulted}");
							hasNextTask = true;
						}
					}

					// No live waiter was found, so the item goes back to the free queue.
					if (!hasNextTask)
					{
						unusedPoolItems.Enqueue(item);
						nextTaskWaitQueue = null;
						releaseActionType = ReleaseActionType.AddedToPool;
						TraceSource.TraceInformation("No waiting tasks! Adding to pool!");
					}
				}

				if (releaseActionType == ReleaseActionType.ConsumedByNextTask || nextTaskWaitQueue != null)
				{
					// wait queue nicht im Lock abarbeiten, damit Aktionen von
					// TaskContinuationOptions.None oder .ExecuteSynchronously (oder
					// ohne Angabe des Parameters) nicht blockieren

					SetTaskCompletionSourceResult(item, nextTaskWaitQueue);
				}
			}
			else
			{
				releaseActionType = ReleaseActionType.ConsumedByNextTask;
			}

			OnReleased(item, releaseActionType);
			TraceSource.Exit();
		}

		/// <summary>
		/// Runs once, because isDisposed is set before the lock; a later call returns at once, and
		/// a later Release skips the queues.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (isDisposed)
			{
				return;
			}

			isDisposed = true;

			TraceSource.EnterArg(disposing);

			try
			{
				lock (queueLock)
				{
					while (taskWaitQueue.Count > 0)
					{
						TraceSource.TraceInformation("Cancel wait!");
						var x = taskWaitQueue.Dequeue();

						if (!x.TrySetCanceled())
						{
							x.TrySetException(new ObjectDisposedException($"{GetType()}.{nameof(Dispose)}() was called!"));
						}
					}

					TraceSource.TraceInformation("Removing unused items...");
					unusedPoolItems.Clear();

					TraceSource.TraceInformation("Disposing items...");
					// Walks PoolItems, the full set, so items still lent out are disposed as well.
					foreach (var poolItem in PoolItems)
					{
						IDisposable poolItemDisposable = poolItem as IDisposable;

						if (poolItemDisposable != null)
						{
							poolItemDisposable.Dispose();
						}
					}
				}
			}
			finally
			{
				TraceSource.Exit();
			}
		}

		/// <summary>
		/// Hook for subclasses, called at the end of each Release with the place the item went.
		/// </summary>
		protected virtual void OnReleased(TPoolItem item, ReleaseActionType releaseActionType)
		{
		}

		/// <summary>
		/// Asks the subclass for a fresh handle and binds it to the item and to Release.
		/// </summary>
		private TPoolItemHandle MakePoolItemHandle(TPoolItem item)
		{
			TraceSource.EnterArg(item);

			try
			{
				TPoolItemHandle poolItemHandle = GetPoolItemHandleInstance();

				if (poolItemHandle == null)
				{
					// Reflection finds the class that declares the override, so the message names
					// that class.
					throw new NullReferenceException(GetType().GetMethod(nameof(GetPoolItemHandleInstance), BindingFlags.Instance | BindingFlags.NonPublic).DeclaringType.FullName + "." + nameof(GetPoolItemHandleInstance) + "() returned null!");
				}

				poolItemHandle.Initialize(item, Release);

				return poolItemHandle;
			}
			finally
			{
				TraceSource.Exit();
			}
		}

		protected abstract TPoolItemHandle GetPoolItemHandleInstance();

		/// <summary>
		/// Runs outside the lock. TrySetResult fails if the waiter was cancelled after being
		/// dequeued, and the unused handle is then disposed.
		/// </summary>
		private void SetTaskCompletionSourceResult(TPoolItem poolItem, TaskCompletionSource<TPoolItemHandle> completionSource)
		{
			TraceSource.EnterArg(poolItem, completionSource);

			try
			{
				var poolItemHandle = MakePoolItemHandle(poolItem);

				if (!completionSource.TrySetResult(poolItemHandle))
				{
					poolItemHandle.Dispose();
				}
			}
			finally
			{
				TraceSource.Exit();
			}
		}
	}

	/// <summary>
	/// Pool whose handles are plain PoolItemHandle instances; the sealed override fixes that handle
	/// type.
	/// </summary>
	public class Pool<TPoolItem> : Pool<TPoolItem, PoolItemHandle<TPoolItem>>
	{
		public Pool(IEnumerable<TPoolItem> poolItems) : base(poolItems)
		{
		}

		protected sealed override PoolItemHandle<TPoolItem> GetPoolItemHandleInstance()
		{
			return new PoolItemHandle<TPoolItem>();
		}
	}
}
