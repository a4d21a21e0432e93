// Stands in for the phone's platform project: the Xamarin.Forms platform services (one main loop
// that the host pumps, named sizes, system resources) that Xamarin.Forms needs before `new App`.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace PhoneHost
{
    public static class PhonePlatform
    {
        private static LoopContext _loop = new LoopContext();
        private static Thread _mainThread;
        private static bool _ready;

        private static ConcurrentQueue<Action> Queue => _loop.Queue;

        /// <summary>Makes the calling thread the main thread (its awaits resume on the main loop) and sets
        /// up Xamarin.Forms' platform once. Each call starts a new main loop: what an earlier app left
        /// queued, or queues later, never runs.</summary>
        public static void Init()
        {
            _loop = new LoopContext();
            _mainThread = Thread.CurrentThread;
            SynchronizationContext.SetSynchronizationContext(_loop);
            if (_ready)
                return;
            _ready = true;
            Device.PlatformServices = new Services();
            Device.Info = new Info();
            DependencyService.Register<ISystemResourcesProvider, SystemResources>();
        }

        /// <summary>Runs the main-loop work queued so far, and what that work queues in turn.</summary>
        public static void RunPending() => OnMain(() =>
        {
            while (Queue.TryDequeue(out var action))
                action();
            return true;
        });

        /// <summary>Runs the work as the main thread on the calling thread (a test's thread may change
        /// between its awaits): its awaits resume on the main loop. The thread's own context comes back
        /// afterwards.</summary>
        public static T OnMain<T>(Func<T> work)
        {
            var previous = SynchronizationContext.Current;
            _mainThread = Thread.CurrentThread;
            SynchronizationContext.SetSynchronizationContext(_loop);
            try
            {
                return work();
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }
        }

        /// <summary>Runs main-loop work until the condition, if any, holds and for quietMs since then no
        /// work has come (network replies included); or until limitMs has passed. The quiet time counts
        /// from the condition's last failure too, as a reply the server has just sent reaches the loop a
        /// moment later.</summary>
        public static void Settle(Func<bool> until = null, int quietMs = 500, int limitMs = 20000)
        {
            var start = DateTime.UtcNow;
            var lastWork = start;
            while ((DateTime.UtcNow - start).TotalMilliseconds < limitMs)
            {
                if (until?.Invoke() == false)
                    lastWork = DateTime.UtcNow;
                else if ((DateTime.UtcNow - lastWork).TotalMilliseconds >= quietMs)
                    break;
                if (Queue.IsEmpty)
                {
                    Thread.Sleep(10);
                    continue;
                }
                RunPending();
                lastWork = DateTime.UtcNow;
            }
        }

        /// <summary>Sends await continuations back to the main loop, as a phone's UI thread does.</summary>
        private class LoopContext : SynchronizationContext
        {
            public readonly ConcurrentQueue<Action> Queue = new ConcurrentQueue<Action>();

            public override void Post(SendOrPostCallback d, object state) => Queue.Enqueue(() => d(state));

            public override void Send(SendOrPostCallback d, object state) => d(state);

            public override SynchronizationContext CreateCopy() => this;
        }

        private class Services : IPlatformServices
        {
            private static readonly HashSet<Timer> Timers = new HashSet<Timer>();

            public bool IsInvokeRequired => Thread.CurrentThread != _mainThread;

            public string RuntimePlatform => "PhoneHost";

            public OSAppTheme RequestedTheme => OSAppTheme.Light;

            public void BeginInvokeOnMainThread(Action action) => Queue.Enqueue(action);

            /// <summary>Posts the callback to the main loop every interval until it returns false.</summary>
            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                var queue = Queue;
                Timer timer = null;
                timer = new Timer(_ => queue.Enqueue(() =>
                {
                    if (callback())
                        timer.Change(interval, Timeout.InfiniteTimeSpan);
                    else
                        lock (Timers) { Timers.Remove(timer); timer.Dispose(); }
                }));
                lock (Timers) Timers.Add(timer);
                timer.Change(interval, Timeout.InfiniteTimeSpan);
            }

            public Ticker CreateTicker() => new LoopTicker();

            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

            public string GetHash(string input) => GetMD5Hash(input);

            public string GetMD5Hash(string input)
            {
                using (var md5 = MD5.Create())
                    return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(input))).Replace("-", "");
            }

            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
            {
                switch (size)
                {
                    case NamedSize.Micro: return 10;
                    case NamedSize.Small: case NamedSize.Caption: return 12;
                    case NamedSize.Medium: case NamedSize.Subtitle: return 16;
                    case NamedSize.Large: case NamedSize.Header: return 20;
                    case NamedSize.Title: return 24;
                    default: return 14;
                }
            }

            public Color GetNamedColor(string name) => Color.Default;

            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest();

            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();

            public IIsolatedStorageFile GetUserStoreForApplication() => new Store();

            public void OpenUriAction(Uri uri) => PhoneServices.Show($"[open] {uri}");

            public void QuitApplication() => Environment.Exit(0);
        }

        /// <summary>The app's own files (Xamarin.Forms keeps its image cache there): a folder under the
        /// temporary folder.</summary>
        private class Store : IIsolatedStorageFile
        {
            private static readonly string Root = Path.Combine(Path.GetTempPath(), "PhoneHost");

            private static string At(string path) => Path.Combine(Root, path);

            public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(At(path)));

            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(At(path)));

            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(At(path)));

            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(At(path))));

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) =>
                Task.FromResult<Stream>(new FileStream(At(path), mode, access, share));
        }

        /// <summary>Animation frames: a 16 ms timer on the main loop while enabled.</summary>
        private class LoopTicker : Ticker
        {
            private bool _enabled;

            protected override void EnableTimer()
            {
                _enabled = true;
                Device.StartTimer(TimeSpan.FromMilliseconds(16), () =>
                {
                    if (_enabled)
                        SendSignals();
                    return _enabled;
                });
            }

            protected override void DisableTimer() => _enabled = false;
        }

        /// <summary>A 375 x 667 screen at scale 1.</summary>
        private class Info : DeviceInfo
        {
            public override Size PixelScreenSize => new Size(375, 667);

            public override Size ScaledScreenSize => PixelScreenSize;

            public override double ScalingFactor => 1;
        }

        private class SystemResources : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }
    }
}
