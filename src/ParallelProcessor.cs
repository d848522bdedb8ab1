/*
 * Runs a producer/consumer pipeline. Callers fill the queue with Enqueue or EnqueueList. Start
 * launches ConcurrencyLevel workers, plus a thread for Started if anything handles it, and
 * SetAllDataEnqueued lets the workers exit once the queue drains. _queue is also the lock for the
 * running-thread count and the busy count. A ParallelProcessorException from Process is counted
 * and, with CancelOnError, aborts the other workers. Wait joins every thread.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace Common
{
	/// <summary>
	/// Worker threads take items from a shared queue and raise Process for each one. Started runs
	/// on its own thread alongside them, and Stoped is raised once, by the thread that brings the
	/// running count to zero.
	/// </summary>
	public class ParallelProcessor<T>
	{
		public delegate void ProcessEventHandler(ParallelProcessor<T> sender, T data);
		public delegate void StartedEventHandler(ParallelProcessor<T> sender);
		public delegate void StopedEventHandler(ParallelProcessor<T> sender);

		/// <summary>
		/// Used only as the queue's initial capacity; Enqueue does not limit the queue to it.
		/// </summary>
		private int _queueMaxLength = 0;
		private int _concurrencyLevel = 1;
		private Queue<T> _queue = null;
		private List<Thread> _threadPools = null;
		private Thread _startedThread = null;
		private bool _allDataEnqueued = false;
		private bool _cancelOnError = true;
		private int _errorCount = 0;
		/// <summary>
		/// Counts the workers and the Started thread that are still running; IsStoped reads it.
		/// </summary>
		private int _threadCount = 0;
		/// <summary>
		/// Counts workers inside Process, so IsIdle is false while an item is still being handled
		/// after leaving the queue.
		/// </summary>
		private int _notIdle = 0;
		public int ConcurrencyLevel
		{
			get
			{
				return _concurrencyLevel;
			}
			set
			{
				_concurrencyLevel = value;
			}
		}
		public int QueueCount
		{
			get
			{
				return _queue.Count;
			}
		}

		public ParallelProcessor(int maxQueueLenth = 100)
		{
			_concurrencyLevel = 1;
			_cancelOnError = true;
			_queueMaxLength = maxQueueLenth;
			_queue = new Queue<T>(_queueMaxLength);
		}

		public bool IsStoped
		{
			get
			{
				return _threadCount <= 0;
			}
		}
		public bool IsIdle
		{
			get
			{
				return _queue.Count == 0 && _notIdle == 0;
			}
		}
		public string Name
		{
			get;
			set;
		}
		public event ProcessEventHandler Process;
		public event StartedEventHandler Started;
		public event StopedEventHandler Stoped;
		public bool CancelOnError
		{
			get
			{
				return _cancelOnError;
			}
			set
			{
				_cancelOnError = value;
			}
		}
		public int ErrorCount
		{
			get
			{
				return _errorCount;
			}
			set
			{
				_errorCount = value;
			}
		}
		public void Enqueue(T data)
		{
			lock (_queue)
			{
				_queue.Enqueue(data);
			}
		}
		public void EnqueueList(IEnumerable<T> list)
		{
			foreach (T item in list)
			{
				Enqueue(item);
			}
		}
		public void SetAllDataEnqueued()
		{
			_allDataEnqueued = true;
		}
		public void Clear()
		{
			_queue.Clear();
		}
		public void Start()
		{
			// This resets the flag, so SetAllDataEnqueued must be called after Start, or the
			// workers keep waiting for data.
			_allDataEnqueued = false;
			_errorCount = 0;
			if (Started != null)
			{
				_startedThread = new Thread(_startedProc);
				_startedThread.Name = this.Name + " _startedThread";
				lock (_queue)
				{
					// Every thread is counted before _startedThread is launched, so IsStoped cannot
					// read true while threads are still starting.
					_threadCount++;
				}
			}
			_threadPools = new List<Thread>(_concurrencyLevel);
			for (int i = 0; i < _concurrencyLevel; i++)
			{
				_threadPools.Add(new Thread(proc));
				_threadPools[i].Name = this.Name + " _threadPools[" + i.ToString() + "]";
				lock (_queue)
				{
					_threadCount++;
				}
				Console.WriteLine(_threadPools[i].Name + "线程启动");
				_threadPools[i].Start();
			}
			if (Started != null)
			{
				Console.WriteLine("_startedThread启动");
				_startedThread.Start();
			}
		}
		public void Cancel()
		{
			foreach (Thread thread in _threadPools)
			{
				// A worker that cancels leaves by itself, after the queue is cleared.
				if (thread != Thread.CurrentThread)
				{
					thread.Abort();
				}
			}
			lock (_queue)
			{
				_queue.Clear();
			}
		}
		/// <summary>
		/// Needs Start first, since _threadPools is created there.
		/// </summary>
		public void Wait()
		{
			if (_startedThread != null)
			{
				_startedThread.Join();
			}
			for (int i = 0; i < _threadPools.Count; i++)
			{
				_threadPools[i].Join();
			}
		}
		void proc()
		{
			try
			{
				// Workers keep polling until SetAllDataEnqueued has been called and the queue is
				// empty.
				while (!_allDataEnqueued || _queue.Count > 0)
				{
					T data = default(T);
					try
					{
						lock (_queue)
						{
							data = _queue.Dequeue();
						}
					}
					catch (InvalidOperationException)
					{
						// An empty queue makes Dequeue throw, and the worker tries again at once
						// instead of blocking.
						continue;
					}
					lock (_queue)
					{
						_notIdle++;
					}
					try
					{
						Process(this, data);
					}
					catch (ParallelProcessorException e)
					{
						ErrorCount++;
						Logs.Error(new Exception(Thread.CurrentThread.Name + "线程" + e.Message));
						if (CancelOnError)
						{
							// Cancel clears the queue and aborts the other workers, and break ends
							// this one.
							Cancel();
							break;
						}
					}
					finally
					{
						lock (_queue)
						{
							_notIdle--;
						}
					}
				}
			}
			catch (Exception e)
			{
				// Any other exception also ends this worker and cancels the rest.
				Logs.Error(new Exception(Thread.CurrentThread.Name + "线程" + e.Message, e));
				Console.Write("ParallelProcessorException:" + e.ToString());
				Cancel();
			}
			finally
			{
				bool lastOut;
				// The decrement and the check share one lock, so only one thread can see the count
				// reach zero and raise Stoped.
				lock (_queue)
				{
					_threadCount--;
					lastOut = IsStoped;
				}
				if (lastOut && Stoped != null)
				{
					Stoped(this);
				}
			}
		}
		void _startedProc()
		{
			try
			{
				// Started runs alongside the workers; if it throws, the workers are cancelled.
				Started(this);
			}
			catch (Exception e)
			{
				Console.WriteLine(e.Message);
				Logs.Error(new Exception(Thread.CurrentThread.Name + "_startedThread" + "线程--", e));
				Cancel();
			}
			finally
			{
				bool lastOut;
				lock (_queue)
				{
					_threadCount--;
					lastOut = IsStoped;
				}
				if (lastOut && Stoped != null)
				{
					Stoped(this);
				}
			}
		}
	}
}
