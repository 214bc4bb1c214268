// Stands in for Android's main looper: the one UI thread, with the sink for every line the device prints.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

namespace GarneTec.Stubs.Android
{
    /// <summary>Every printed device line (ALERT, OPEN, EVENT, JS, EXCEPTION) goes through Write.</summary>
    public static class DeviceOutput
    {
        public static Action<string> Write = Console.WriteLine;

        public static void Line(string line)
        {
            Write(line);
        }
    }

    /// <summary>
    /// A thread with a message queue; as the synchronization context there, it brings awaits back to
    /// the queue and counts the async void operations still running.
    /// </summary>
    public sealed class MainThread : SynchronizationContext
    {
        public static MainThread Instance { get; } = new MainThread();

        private readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();
        private readonly Thread _thread;
        private readonly Stopwatch _sinceActivity = Stopwatch.StartNew();
        private int _pending;
        private int _operations;
        private static int _httpRequests;

        /// <summary>Runs after each message, on the main thread.</summary>
        public event Action MessageDone;

        private MainThread()
        {
            DiagnosticListener.AllListeners.Subscribe(new HttpWatch());
            _thread = new Thread(Loop) { IsBackground = true, Name = "main" };
            _thread.Start();
        }

        public bool IsCurrent => Thread.CurrentThread == _thread;

        public void Post(Action action)
        {
            Interlocked.Increment(ref _pending);
            Touch();
            _queue.Add(action);
        }

        public override void Post(SendOrPostCallback d, object state)
        {
            Post(() => d(state));
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            Invoke(() =>
            {
                d(state);
                return true;
            });
        }

        public T Invoke<T>(Func<T> func)
        {
            if (IsCurrent)
            {
                return func();
            }

            var done = new TaskCompletionSource<T>();
            Post(() =>
            {
                try
                {
                    done.SetResult(func());
                }
                catch (Exception e)
                {
                    done.SetException(e);
                }
            });
            return done.Task.GetAwaiter().GetResult();
        }

        public override void OperationStarted()
        {
            Interlocked.Increment(ref _operations);
            Touch();
        }

        public override void OperationCompleted()
        {
            Interlocked.Decrement(ref _operations);
            Touch();
        }

        public override SynchronizationContext CreateCopy()
        {
            return this;
        }

        /// <summary>Idle: no message queued or running, no async void operation or HTTP request open, and quiet for a while.</summary>
        public bool WaitIdle(TimeSpan quiet, TimeSpan timeout)
        {
            var waited = Stopwatch.StartNew();
            while (_pending > 0 || _operations > 0 || _httpRequests > 0 || _sinceActivity.Elapsed < quiet)
            {
                if (waited.Elapsed > timeout)
                {
                    return false;
                }

                Thread.Sleep(10);
            }

            return true;
        }

        private void Touch()
        {
            lock (_sinceActivity)
            {
                _sinceActivity.Restart();
            }
        }

        private void Loop()
        {
            SetSynchronizationContext(this);
            foreach (var action in _queue.GetConsumingEnumerable())
            {
                Guard(action);
                Guard(() => MessageDone?.Invoke());
                Touch();
                Interlocked.Decrement(ref _pending);
            }
        }

        /// <summary>An exception that reaches the loop is printed; the app goes on.</summary>
        private static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                // Android would instead end the process when an exception escapes a message on the
                // main thread, whereas here the loop prints it and takes the next message.
                DeviceOutput.Line("EXCEPTION " + e);
            }
        }

        private sealed class HttpWatch : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>
        {
            public void OnNext(DiagnosticListener listener)
            {
                if (listener.Name == "HttpHandlerDiagnosticListener")
                {
                    listener.Subscribe(this);
                }
            }

            public void OnNext(KeyValuePair<string, object> e)
            {
                if (e.Key == "System.Net.Http.Request")
                {
                    Interlocked.Increment(ref _httpRequests);
                }
                else if (e.Key == "System.Net.Http.Response")
                {
                    Interlocked.Decrement(ref _httpRequests);
                    Instance.Touch();
                }
            }

            public void OnCompleted()
            {
            }

            public void OnError(Exception error)
            {
            }
        }
    }
}
