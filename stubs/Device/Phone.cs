// Stand-in phone: starts the launcher activity of Stories.Droid as Android would, prints the
// page on top as text, and takes taps (a number) and the hardware back button (back).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Android.App;
using Xamarin.Forms;

public static class Phone
{
    public static Activity Launch()
    {
        Type type = Assembly.Load("Stories.Droid").GetTypes()
            .First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
        var activity = (Activity)Activator.CreateInstance(type);
        // Only OnCreate is called, with a null bundle as on a first launch; unlike Android, no
        // OnStart or OnResume follows it.
        type.GetMethod("OnCreate", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(activity, new object[] { null });
        return activity;
    }

    public static Page Top => Application.Current.MainPage.Navigation.NavigationStack.Last();

    // A hidden or disabled element takes no tap.
    public static void Tap(View view)
    {
        if (!Shown(view) || !view.IsEnabled)
            return;
        if (view is Button button)
            button.SendClicked();
        foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>())
            tap.SendTapped(view);
    }

    static bool Shown(Element e) => !(e is VisualElement v) || v.IsVisible && (e.Parent == null || Shown(e.Parent));

    static bool Tappable(Element e) => e is Button || e is View v && v.GestureRecognizers.OfType<TapGestureRecognizer>().Any();

    public static string Print(Page page, List<View> tappables)
    {
        var text = new StringBuilder();
        Print(page, 0, text, tappables);
        return text.ToString();
    }

    static void Print(Element e, int depth, StringBuilder text, List<View> tappables)
    {
        if (e is VisualElement v && !v.IsVisible)
            return;
        text.Append(' ', 2 * depth);
        if (Tappable(e))
        {
            tappables.Add((View)e);
            text.Append($"[{tappables.Count}{(((View)e).IsEnabled ? "" : " disabled")}] ");
        }
        text.Append(e.GetType().Name);
        if (e.StyleId != null)
            text.Append(" " + e.StyleId);
        if (e is Image image && image.Source is FileImageSource file)
            text.Append($": {file.File}{(Drawable(file.File) ? "" : " (missing)")}");
        if (e is Label label)
            text.Append($": {string.Concat(label.Text.Select(c => c >= '\uE000' && c <= '\uF8FF' ? $"\\u{(int)c:X4}" : c.ToString()))} ({label.FontFamily})");
        if (e is Button b)
            text.Append($": {b.Text}");
        text.AppendLine();
        foreach (Element child in ((IElementController)e).LogicalChildren)
            Print(child, depth + 1, text, tappables);
    }

    // Android looks up a drawable by its name without the extension.
    static bool Drawable(string file)
    {
        string folder = Path.Combine(AppContext.BaseDirectory, "Resources", "drawable");
        return Directory.Exists(folder) && Directory.GetFiles(folder, Path.GetFileNameWithoutExtension(file) + ".*").Length > 0;
    }

    static void Main()
    {
        Activity activity = Launch();
        string command = "";
        while (command != "quit")
        {
            var tappables = new List<View>();
            Console.Write(Print(Top, tappables));
            Console.Write("> ");
            command = Console.ReadLine()?.Trim() ?? "quit";
            if (command == "back")
                activity.OnBackPressed();
            else if (int.TryParse(command, out int number) && number >= 1 && number <= tappables.Count)
                Tap(tappables[number - 1]);
            Thread.Sleep(300);
            if (activity.IsFinishing)
            {
                Console.WriteLine("The app closed.");
                return;
            }
        }
    }
}
