// Stand-in of Xamarin.Forms' Android platform entry (Forms.Init) and of the Android main thread:
// Init installs the platform services and a main-thread queue that the host runs with Pump or
// RunUntil; alerts, action sheets and prompts are written to the console, kept in Alerts and
// answered with the next of Answers, else with the cancel button.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    public static class Forms
    {
        static readonly Queue<Action> Queue = new Queue<Action>();
        static readonly MainThread Context = new MainThread();
        static int _mainThreadId;
        static bool _subscribed;

        public static readonly List<string> Alerts = new List<string>();
        public static readonly Queue<string> Answers = new Queue<string>();
        public static event Action<string> AlertShown;

        // Addresses given to Device.OpenUri, in order.
        public static readonly List<string> OpenedUris = new List<string>();

        internal static bool IsMainThread => Thread.CurrentThread.ManagedThreadId == _mainThreadId;

        public static void Init(global::Android.App.Activity activity, global::Android.OS.Bundle bundle)
        {
            _mainThreadId = Thread.CurrentThread.ManagedThreadId;
            SynchronizationContext.SetSynchronizationContext(Context);
            Device.PlatformServices = new AndroidPlatformServices();
            Device.Info = new AndroidDeviceInfo();
            // Idiom is fixed at Phone here, whereas Xamarin.Forms on Android picks Phone or Tablet
            // from the screen width.
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
            if (_subscribed)
            {
                return;
            }
            _subscribed = true;
            MessagingCenter.Subscribe<Page, AlertArguments>(typeof(Forms), Page.AlertSignalName, OnAlert);
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(typeof(Forms), Page.ActionSheetSignalName, OnActionSheet);
            MessagingCenter.Subscribe<Page, PromptArguments>(typeof(Forms), Page.PromptSignalName, OnPrompt);
        }

        // Runs the queued main-thread work, waiting up to wait for some if none is queued.
        public static bool Pump(TimeSpan? wait = null)
        {
            // Whichever thread calls Pump becomes the main thread, unlike Android, where the main
            // thread is fixed by the process.
            _mainThreadId = Thread.CurrentThread.ManagedThreadId;
            lock (Queue)
            {
                if (Queue.Count == 0 && wait.HasValue)
                {
                    Monitor.Wait(Queue, wait.Value);
                }
            }
            var ran = false;
            var previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(Context);
            try
            {
                while (true)
                {
                    Action work;
                    lock (Queue)
                    {
                        if (Queue.Count == 0)
                        {
                            return ran;
                        }
                        work = Queue.Dequeue();
                    }
                    ran = true;
                    work();
                }
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }
        }

        public static bool RunUntil(Func<bool> done, TimeSpan timeout)
        {
            var clock = Stopwatch.StartNew();
            while (!done())
            {
                var left = timeout - clock.Elapsed;
                if (left <= TimeSpan.Zero)
                {
                    return false;
                }
                Pump(left < TimeSpan.FromMilliseconds(20) ? left : TimeSpan.FromMilliseconds(20));
            }
            return true;
        }

        internal static void Post(Action work)
        {
            lock (Queue)
            {
                Queue.Enqueue(work);
                Monitor.PulseAll(Queue);
            }
        }

        static void OnAlert(Page page, AlertArguments args)
        {
            // With no queued answer an alert resolves at once to false, as if cancelled. On a
            // device it waits for the user's tap.
            var answer = Show($"ALERT: {args.Title} | {args.Message} | [{Join(args.Accept, args.Cancel)}]");
            Post(() => args.SetResult(answer != null && answer == args.Accept));
        }

        static void OnActionSheet(Page page, ActionSheetArguments args)
        {
            var buttons = new[] { args.Destruction }.Concat(args.Buttons ?? Enumerable.Empty<string>()).Concat(new[] { args.Cancel });
            var answer = Show($"ACTION SHEET: {args.Title} | [{Join(buttons.ToArray())}]");
            Post(() => args.SetResult(answer ?? args.Cancel));
        }

        static void OnPrompt(Page page, PromptArguments args)
        {
            var answer = Show($"PROMPT: {args.Title} | {args.Message} | [{Join(args.Accept, args.Cancel)}]");
            // A prompt with no queued answer resolves to null, the cancelled result, instead of
            // waiting for typed input.
            Post(() => args.SetResult(answer == args.Cancel ? null : answer));
        }

        static string Join(params string[] buttons) => string.Join(", ", buttons.Where(b => b != null));

        // Writes and records the request, then takes the test's next answer, if any.
        static string Show(string text)
        {
            Console.WriteLine(text);
            lock (Alerts)
            {
                Alerts.Add(text);
            }
            AlertShown?.Invoke(text);
            lock (Answers)
            {
                return Answers.Count > 0 ? Answers.Dequeue() : null;
            }
        }

        sealed class MainThread : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => Forms.Post(() => d(state));

            /// <summary>
            /// Off the pumping thread, Send blocks until some Pump call runs the posted work.
            /// </summary>
            public override void Send(SendOrPostCallback d, object state)
            {
                if (IsMainThread)
                {
                    d(state);
                    return;
                }
                using (var done = new ManualResetEventSlim())
                {
                    Forms.Post(() =>
                    {
                        try { d(state); }
                        finally { done.Set(); }
                    });
                    done.Wait();
                }
            }

            public override SynchronizationContext CreateCopy() => this;
        }
    }
}
