// Stand-in for the phone: the Xamarin.Forms platform services that a phone's platform code
// gives, on this machine. Work for the UI goes to one main-thread loop; the ticker is turned
// off, so animations end at once.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace GalmeVio.Host
{
    /// <summary>The main thread's queue of work, and the SynchronizationContext over it.</summary>
    public sealed class MainLoop : SynchronizationContext
    {
        readonly BlockingCollection<(SendOrPostCallback, object)> m_queue = new BlockingCollection<(SendOrPostCallback, object)>();
        public Thread Thread { get; set; }

        public override void Post(SendOrPostCallback d, object state) => m_queue.Add((d, state));

        public override void Send(SendOrPostCallback d, object state)
        {
            if (Thread.CurrentThread == Thread) { d(state); return; }
            using var done = new ManualResetEventSlim();
            Post(s => { try { d(s); } finally { done.Set(); } }, state);
            done.Wait();
        }

        /// <summary>Runs the queued work, and what arrives meanwhile, for the given time.</summary>
        public void RunFor(TimeSpan time)
        {
            var end = DateTime.UtcNow + time;
            for (TimeSpan left; (left = end - DateTime.UtcNow) > TimeSpan.Zero;)
                if (m_queue.TryTake(out var item, left))
                    item.Item1(item.Item2);
            while (m_queue.TryTake(out var item))
                item.Item1(item.Item2);
        }
    }

    sealed class HostTicker : Ticker
    {
        public override bool SystemEnabled => false;
        protected override void EnableTimer() { }
        protected override void DisableTimer() { }
    }

    sealed class HostDeviceInfo : DeviceInfo
    {
        public override Size PixelScreenSize => new Size(DienThoai.Rong, DienThoai.Cao);
        public override Size ScaledScreenSize => PixelScreenSize;
        public override double ScalingFactor => 1;
    }

    sealed class HostResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    sealed class HostPlatformServices : IPlatformServices
    {
        readonly MainLoop m_loop;
        readonly Action m_quit;

        public HostPlatformServices(MainLoop loop, Action quit) { m_loop = loop; m_quit = quit; }

        public bool IsInvokeRequired => Thread.CurrentThread != m_loop.Thread;
        /// <summary>
        /// RuntimePlatform here is always Android, whatever the machine, so Device.RuntimePlatform
        /// checks take the Android branch.
        /// </summary>
        public string RuntimePlatform => Device.Android;
        /// <summary>
        /// The theme is always Light, unlike a real platform, which reports the device's current
        /// setting.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => m_loop.Post(_ => action(), null);
        public Ticker CreateTicker() => new HostTicker();
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        public string GetHash(string input) => GetMD5Hash(input);
        public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input)));
        public Color GetNamedColor(string name) => Color.Default;

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
        {
            NamedSize.Micro => 10, NamedSize.Small => 12, NamedSize.Medium => 17, NamedSize.Large => 22,
            NamedSize.Title => 28, NamedSize.Subtitle => 20, NamedSize.Header => 24, _ => 14
        };

        /// <summary>
        /// Every view measures 100 by 20, whatever its kind and constraints, unlike a real
        /// platform, which measures the native control.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(100, 20));
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException("no network on the phone's stand-in");
        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException("no isolated storage on the phone's stand-in");
        public void OpenUriAction(Uri uri) => Console.WriteLine("(opens " + uri + ")");
        public void QuitApplication() => m_quit();

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => m_loop.Post(__ => { if (!callback()) timer.Dispose(); }, null), null, interval, interval);
        }
    }
}
