using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using de.BrileTia.Core;
using de.BrileTia.Core.Collection;
using de.BrileTia.Core.Data;
using de.BrileTia.Core.Diagnostics;
using de.BrileTia.Core.Text;
using de.BrileTia.Core.Threading;
using Xunit;

namespace WWS.Tests.Core
{
    public class CoreTests
    {
        private sealed class RecordingWork : IWorkItem
        {
            public static readonly ConcurrentBag<string> Threads = new ConcurrentBag<string>();
            /// <summary>
            /// The countdown counts the six items queued by the test.
            /// </summary>
            public static readonly CountdownEvent Done = new CountdownEvent(6);

            public void Execute(BackgroundQueue queue, IProgress progress)
            {
                // The pause keeps a worker busy, so later items are queued while no worker is
                // free.
                Thread.Sleep(50);
                Threads.Add(Thread.CurrentThread.Name);
                Done.Signal();
            }
        }

        [Fact]
        public void BackgroundQueueRunsEveryItemOnItsWorkers()
        {
            using (var queue = new MemoryBackgroundQueue(2, "Q"))
            {
                for (var i = 0; i < 6; i++)
                {
                    queue.Add(new RecordingWork());
                }

                // A wake-up lost while no worker was free is made up by the coordinator's 10 second
                // poll; with four such waits for six items on two workers, 60 seconds cover it.
                Assert.True(RecordingWork.Done.Wait(TimeSpan.FromSeconds(60)));
                // Two workers of queue "Q" are numbered 0 and 1.
                Assert.All(RecordingWork.Threads, name => Assert.Matches("^Q - [01]\\. Worker$", name));
            }
        }

        private sealed class Handle : PoolItemHandle<string>
        {
            public string Value => Item;
        }

        private sealed class StringPool : Pool<string, Handle>
        {
            public Action MakingHandle;
            public StringPool(params string[] items) : base(items) { }
            protected override Handle GetPoolItemHandleInstance()
            {
                MakingHandle?.Invoke();
                return new Handle();
            }
        }

        [Fact]
        public void PoolServesWaitingCallersInOrder()
        {
            var pool = new StringPool("a");
            var first = pool.Get();
            // With the only item taken, a non-blocking get returns null.
            Assert.Null(pool.Get(PoolGetMode.NonBlocking));

            var second = pool.GetAsync();
            var third = pool.GetAsync();
            // Dispose and Release both give the item back. Third still waits afterwards, so the
            // item is handed out only once.
            first.Dispose();
            first.Release();

            // Waiters are served in the order they asked.
            Assert.True(second.IsCompleted);
            Assert.False(third.IsCompleted);
            Assert.Equal("a", second.Result.Value);
            second.Result.Release();
            Assert.Equal("a", third.Result.Value);
            // The single item is in use by third, so none is unused.
            Assert.Equal(0, pool.UnusedItemsCount);
        }

        [Fact]
        public void PoolSkipsCancelledWaiters()
        {
            var pool = new StringPool("a");
            var first = pool.Get();
            var cancel = new CancellationTokenSource();
            var cancelled = pool.GetAsync(PoolGetMode.Blocking, cancel.Token);
            var waiting = pool.GetAsync();
            // The cancelled waiter is skipped, and the released item goes to the next one.
            cancel.Cancel();
            first.Release();

            Assert.True(cancelled.IsCanceled);
            Assert.Equal("a", waiting.Result.Value);
        }

        [Fact]
        public void PoolKeepsTheItemWhenTheWaiterIsCancelledWhileServed()
        {
            var pool = new StringPool("a");
            var first = pool.Get();
            var cancel = new CancellationTokenSource();
            var waiting = pool.GetAsync(PoolGetMode.Blocking, cancel.Token);
            // The token fires after Release picked the waiter, before its result is set.
            pool.MakingHandle = cancel.Cancel;
            first.Release();

            Assert.True(waiting.IsCanceled);
            // The item goes back into the pool instead of being lost with the cancelled waiter.
            Assert.Equal(1, pool.UnusedItemsCount);
        }

        [Fact]
        public void AppMutexServerDisposesWithoutAClient()
        {
            // A random name keeps runs from sharing a mutex.
            var mutex = AppMutex.Get("WWS.Tests." + Guid.NewGuid().ToString("N"), false);
            Assert.False(mutex.Exists);
            // Dispose runs on another task with a ten-second limit, so a hang fails the test
            // instead of blocking it.
            Assert.True(Task.Run(() => mutex.Dispose()).Wait(TimeSpan.FromSeconds(10)));
        }

        [Fact]
        public void HeaderBoxWrapsTextAndAlignsTheTable()
        {
            var writer = new StringWriter { NewLine = "\n" };
            // Width 14 is a border on each side plus 12 inner columns. "eins zwei drei" is 14
            // characters, so it wraps after "zwei".
            writer.WriteHeaderBox("eins zwei drei", BorderCharacters.Default, 14, new Dictionary<string, string> { { "id", "1" }, { "name", "x" } });
            var lines = writer.ToString().Split('\n');

            // The last split entry is the empty string after the final newline; that is the only
            // line allowed to be empty.
            Assert.Equal(10, lines.Length);
            Assert.All(lines, line => Assert.True(line.Length == 0 || line.Length == 14, line));
            Assert.Contains(lines, line => line.Substring(1, 12) == " eins zwei  ");
            Assert.Contains(lines, line => line.Substring(1, 12) == " drei       ");
            // Keys are padded to the longest one, "name:", so the values line up.
            Assert.Contains(lines, line => line.Substring(1, 12) == " id:   1    ");
            Assert.Contains(lines, line => line.Substring(1, 12) == " name: x    ");
        }

        [Theory]
        [InlineData(0, "A")]
        [InlineData(25, "Z")]
        [InlineData(27, "AB")]
        [InlineData(701, "ZZ")]
        [InlineData(702, "AAA")]
        public void ExcelColumnNamesBothWays(int index, string column)
        {
            // The index counts from 0: 26 one-letter and 676 two-letter names make 702, so 701 is
            // ZZ and 702 is AAA.
            Assert.Equal(column, Excel.ExcelColumnFromArrayIndex(index));
            // Lower-case letters are read back as well.
            Assert.Equal(index, Excel.ExcelColumnToArrayIndex(column.ToLowerInvariant()));
        }

        [Fact]
        public void ExcelRejectsIndexZeroAndNonLetters()
        {
            // The Excel index counts from 1, so 0 is out of range.
            Assert.Throws<ArgumentOutOfRangeException>(() => Excel.ExcelColumnFromExcelIndex(0));
            Assert.Throws<ArgumentException>(() => Excel.ExcelColumnToExcelIndex("A1"));
        }

        private sealed class Listener : TraceListener
        {
            public readonly List<string> Lines = new List<string>();
            public override void Write(string message) { }
            public override void WriteLine(string message) { }
            /// <summary>
            /// Only the first line of each message is recorded.
            /// </summary>
            public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id, string message) => Lines.Add(message.Split('\n')[0].TrimEnd('\r'));
        }

        private static Listener Trace(SourceLevels level)
        {
            var listener = new Listener();
            var source = new TraceSource("test", level);
            // The default listener is removed, so only the recording listener gets the events.
            source.Listeners.Clear();
            source.Listeners.Add(listener);
            source.EnterArg(42, 1.5);
            source.ExitReturn(7);
            source.ExitMessage("done");
            return listener;
        }

        [Fact]
        public void TraceWritesEnterAndExitWithArgumentsOnlyWhenVerbose()
        {
            Assert.Equal(new[] { "Trace(42, 1.5);", "Trace: 7", "Trace:  info: done" }, Trace(SourceLevels.Verbose).Lines);
            // At Information level none of the three calls writes anything.
            Assert.Empty(Trace(SourceLevels.Information).Lines);
        }

        [Theory]
        [InlineData("2", typeof(int), 2)]
        [InlineData("Throw", typeof(ErrorHandling), ErrorHandling.Throw)]
        [InlineData(null, typeof(int?), null)]
        public void ChangeTypeConvertsInvariant(object value, Type type, object expected)
        {
            Assert.Equal(expected, value.ChangeType(type));
            // The dot is read as the decimal separator.
            Assert.Equal(1.5m, "1.5".ChangeType<decimal>());
        }
    }
}
