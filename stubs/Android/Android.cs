// Stand-in for Android (Mono.Android): only the members that Stories.Droid calls, plus what
// the stand-in phone (stubs/Device) needs to start an activity and press back.
using System;

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        // Android rewrites resource ids here; the stand-in has none to update.
        public static void UpdateIdValues()
        {
        }
    }
}

namespace Android.OS
{
    public class Bundle
    {
    }
}

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
    }

    public class Activity
    {
        public bool IsFinishing { get; private set; }

        protected virtual void OnCreate(OS.Bundle savedInstanceState)
        {
        }

        public virtual void OnBackPressed()
        {
            Finish();
        }

        public void Finish()
        {
            IsFinishing = true;
        }
    }
}
