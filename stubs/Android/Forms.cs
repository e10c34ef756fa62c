// Stand-in for Xamarin.Forms' Android platform: Forms.Init and FormsAppCompatActivity, with no
// renderer. Work runs on the calling thread and animations are off, so a fade ends at once.
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static void Init(Android.App.Activity activity, Android.OS.Bundle bundle)
        {
            var services = new PlatformServices();
            Device.PlatformServices = services;
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(services);
        }

        class PlatformServices : IPlatformServices, ISystemResourcesProvider
        {
            public bool IsInvokeRequired => false;
            public OSAppTheme RequestedTheme => OSAppTheme.Light;
            public string RuntimePlatform => Device.Android;
            public void BeginInvokeOnMainThread(Action action) => action();
            public Ticker CreateTicker() => new AnimationsOff();
            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest();
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
            /// <summary>
            /// Every named size gives 14 in this stub, unlike Xamarin.Forms on Android, which gives
            /// a different size for each NamedSize.
            /// </summary>
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14;
            public void QuitApplication() { }

            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                Timer timer = null;
                timer = new Timer(_ => { if (!callback()) timer.Dispose(); }, null, interval, interval);
            }

            public string GetHash(string input) => throw new NotSupportedException();
            public string GetMD5Hash(string input) => throw new NotSupportedException();
            public Color GetNamedColor(string name) => throw new NotSupportedException();
            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();
            public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
            public void OpenUriAction(Uri uri) => throw new NotSupportedException();
        }

        class AnimationsOff : Ticker
        {
            public override bool SystemEnabled => false;
            protected override void EnableTimer() { }
            protected override void DisableTimer() { }
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        Application application;

        protected void LoadApplication(Application application)
        {
            this.application = application;
            application.MainPage.IsPlatformEnabled = true;
            application.DescendantAdded += (sender, e) => { if (e.Element is Page page) page.IsPlatformEnabled = true; };
            // Alerts are only written to the console and answered as if cancel were chosen, unlike
            // Xamarin.Forms on Android, which shows a dialog and waits for the user.
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, alert) =>
            {
                Console.WriteLine($"Alert: {alert.Title}: {alert.Message} [{alert.Cancel}]");
                alert.SetResult(false);
            });
        }

        public override void OnBackPressed()
        {
            if (!application.MainPage.SendBackButtonPressed())
                Finish();
        }
    }
}
