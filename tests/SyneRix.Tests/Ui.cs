/*
 * Runs test bodies one at a time, in order, on a background STA thread that carries a
 * WindowsFormsSynchronizationContext. Run queues a body and blocks the caller until the body ends,
 * then rethrows any exception on the caller's thread. PumpUntil processes window messages until a
 * condition holds, which lets awaited continuations and deferred control work proceed.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace SyneRix.Tests
{
    /// <summary>
    /// Runs test bodies on one STA thread with the Windows Forms synchronization context, pumping
    /// messages while a body awaits, as the program's own message loop would. Mono's Windows Forms
    /// keeps working on that one thread for the whole run.
    /// </summary>
    internal static class Ui
    {
        /// <summary>
        /// Every Run adds to this queue, so bodies never overlap.
        /// </summary>
        private static readonly BlockingCollection<Action> Work = new BlockingCollection<Action>();

        static Ui()
        {
            var thread = new Thread(() =>
            {
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                foreach (var action in Work.GetConsumingEnumerable())
                {
                    action();
                }
            })
            {
                // A background thread does not keep the test process alive after the run.
                IsBackground = true
            };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        public static void Run(Action body)
        {
            Run(() =>
            {
                body();
                return Task.CompletedTask;
            });
        }

        public static void Run(Func<Task> body)
        {
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                Work.Add(() =>
                {
                    try
                    {
                        var task = body();
                        // Continuations posted to the context arrive as messages, so an awaiting
                        // body completes only while messages are pumped here.
                        PumpUntil(() => task.IsCompleted);
                        // Surfaces the task's exception, if it has one, for the catch below.
                        task.GetAwaiter().GetResult();
                    }
                    catch (Exception e)
                    {
                        error = e;
                    }
                    finally
                    {
                        done.Set();
                    }
                });
                done.Wait();
            }

            if (error != null)
            {
                // Rethrows on the calling thread with the body's stack trace kept.
                ExceptionDispatchInfo.Capture(error).Throw();
            }
        }

        public static void PumpUntil(Func<bool> condition)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                // After 30 seconds a TimeoutException fails the test instead of leaving it
                // blocked.
                if (watch.Elapsed > TimeSpan.FromSeconds(30))
                {
                    throw new TimeoutException();
                }

                Application.DoEvents();
                // The short sleep keeps the loop from spinning at full speed between checks.
                Thread.Sleep(2);
            }
        }
    }
}
