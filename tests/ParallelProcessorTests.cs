/*
 * Drives ParallelProcessor<int> over the numbers 1 to 200 and checks what its events and counters
 * report afterwards. Run attaches a handler that records each item in a concurrent bag and throws
 * on one chosen item, and it counts Stoped events. It then enqueues the items, starts the
 * processor, marks the input complete and waits. The tests vary the concurrency level and
 * CancelOnError.
 */
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using Common;
using Xunit;

namespace Tests
{
    public class ParallelProcessorTests
    {
        /// <summary>
        /// Filled from worker threads, hence a concurrent collection; Run replaces it on each call.
        /// </summary>
        private ConcurrentBag<int> done;
        private bool started;
        /// <summary>
        /// Incremented atomically because whichever worker finishes raises Stoped; a value above 1
        /// means the event fired more than once.
        /// </summary>
        private int stoped;

        /// <summary>
        /// Runs the numbers 1 to 200 through the processor; the item failOn throws.
        /// </summary>
        private ParallelProcessor<int> Run(ParallelProcessor<int> processor, int failOn)
        {
            done = new ConcurrentBag<int>();
            stoped = 0;
            processor.Process += (sender, data) =>
            {
                done.Add(data);
                if (data == failOn)
                {
                    throw new ParallelProcessorException("item " + data);
                }
            };
            processor.Started += sender => started = true;
            processor.Stoped += sender => Interlocked.Increment(ref stoped);
            processor.EnqueueList(Enumerable.Range(1, 200));
            processor.Start();
            // Marking all data as enqueued after Start lets the workers exit once the queue
            // drains; Wait then blocks until they have.
            processor.SetAllDataEnqueued();
            processor.Wait();
            return processor;
        }

        [Fact]
        public void EveryItemIsProcessedBySeveralWorkers()
        {
            // Workers leaving together raced to raise Stoped, so the run is repeated.
            for (int run = 0; run < 25; run++)
            {
                // A failOn of 0 lies outside 1..200, so no item throws.
                var processor = Run(new ParallelProcessor<int> { ConcurrencyLevel = 4, Name = "all" }, 0);
                Assert.Equal(Enumerable.Range(1, 200), done.OrderBy(i => i));
                Assert.True(started);
                Assert.Equal(1, stoped);
                Assert.True(processor.IsStoped);
                Assert.True(processor.IsIdle);
                Assert.Equal(0, processor.ErrorCount);
            }
        }

        [Fact]
        public void AnErrorIsCountedAndCancelsTheRunWhenCancelOnError()
        {
            // With the default settings, item 1 throwing stops the run: only that item reaches the
            // handler and the other 199 are dropped from the queue.
            var processor = Run(new ParallelProcessor<int> { Name = "cancel" }, 1);
            Assert.Equal(1, processor.ErrorCount);
            Assert.Equal(new[] { 1 }, done.ToArray());
            Assert.Equal(0, processor.QueueCount);
            Assert.Equal(1, stoped);
        }

        [Fact]
        public void AnErrorIsOnlyCountedWithoutCancelOnError()
        {
            // Item 7 throws, but the other 199 items still run, so all 200 are recorded and
            // exactly one error is counted.
            var processor = Run(new ParallelProcessor<int> { Name = "go on", CancelOnError = false, ConcurrencyLevel = 2 }, 7);
            Assert.Equal(1, processor.ErrorCount);
            Assert.Equal(200, done.Count);
            Assert.Equal(1, stoped);
        }
    }
}
