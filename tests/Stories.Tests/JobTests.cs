/*
 * Drives the app end to end through Phone: each test launches it, picks elements by the numbering
 * Phone prints, taps them or presses hardware back, then checks the page on top and Storypage's
 * named elements, pinning down its sixteen screens, counter text, tap guard and exported fonts.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using Android.App;
using Stories;
using Xamarin.Forms;
using Xunit;

// The platform is static, so every test lives in this one class and runs in turn.
public class JobTests
{
    /// <summary>
    /// xUnit builds a new instance for every test, so each one starts from a freshly launched
    /// activity on the start page.
    /// </summary>
    readonly Activity activity = Phone.Launch();

    // The tappable elements of the page on top, numbered as the phone shows them.
    static List<View> Tappables()
    {
        var tappables = new List<View>();
        Phone.Print(Phone.Top, tappables);
        return tappables;
    }

    // Taps as a person would: waits until the tapped frame takes taps again.
    static void Tap(View view)
    {
        Phone.Tap(view);
        // SpinUntil polls for at most two seconds and returns either way, so a view that stays
        // disabled only slows the test.
        SpinWait.SpinUntil(() => view.IsEnabled, 2000);
    }

    static Storypage OpenStory()
    {
        // The start page's only tappable is its story button, so index 0 opens Storypage.
        Tap(Tappables()[0]);
        return (Storypage)Phone.Top;
    }

    static string Picture(Page page) => ((FileImageSource)page.FindByName<Image>("picture").Source).File;
    static string Counter(Page page) => page.FindByName<Label>("lblCounter").Text;
    static bool Shows(Page page, string name) => page.FindByName<VisualElement>(name).IsVisible;

    [Fact]
    public void Launch_ShowsStartPage()
    {
        Assert.IsType<ContentPage>(Phone.Top);
        Assert.IsType<Button>(Assert.Single(Tappables()));
    }

    [Fact]
    public void OpenStory_ShowsFirstPicture()
    {
        Storypage page = OpenStory();
        Assert.Equal("pic_1.jpg", Picture(page));
        // Verbatim string: the counter reads total, backslash, current screen.
        Assert.Equal(@"16\1", Counter(page));
        Assert.True(Shows(page, "btnNextPic"));
        Assert.False(Shows(page, "btnPrevPic"));
    }

    [Fact]
    public void Next_WalksToFinalScreen()
    {
        Storypage page = OpenStory();
        var next = page.FindByName<View>("btnNextPic");
        Assert.DoesNotContain("missing", Phone.Print(page, new List<View>()));
        // Fourteen taps move from pic_1 to pic_15; the tap after the loop reaches screen 16, which
        // shows grdFinal instead of a picture.
        for (int i = 2; i <= 15; i++)
        {
            Tap(next);
            Assert.Equal("pic_" + i + ".jpg", Picture(page));
            Assert.Equal(@"16\" + i, Counter(page));
            Assert.DoesNotContain("missing", Phone.Print(page, new List<View>()));
        }
        Tap(next);
        Assert.Equal(@"16\16", Counter(page));
        Assert.True(Shows(page, "grdFinal"));
        Assert.False(Shows(page, "picture"));
        Assert.False(Shows(page, "btnNextPic"));
        Assert.DoesNotContain("missing", Phone.Print(page, new List<View>()));
    }

    [Fact]
    public void Prev_WalksBackFromFinalScreen()
    {
        Storypage page = OpenStory();
        // Fifteen taps from screen 1 land on the final screen 16.
        for (int i = 1; i <= 15; i++)
            Tap(page.FindByName<View>("btnNextPic"));
        var prev = page.FindByName<View>("btnPrevPic");
        Tap(prev);
        Assert.Equal("pic_15.jpg", Picture(page));
        Assert.True(Shows(page, "picture"));
        Assert.False(Shows(page, "grdFinal"));
        Assert.True(Shows(page, "btnNextPic"));
        for (int i = 14; i >= 1; i--)
        {
            Tap(prev);
            Assert.Equal("pic_" + i + ".jpg", Picture(page));
        }
        Assert.Equal(@"16\1", Counter(page));
        Assert.False(Shows(page, "btnPrevPic"));
    }

    [Fact]
    public void TapGuard_IgnoresTapsWhilePageChanges()
    {
        Storypage page = OpenStory();
        var next = page.FindByName<View>("btnNextPic");
        // Phone.Tap rather than the waiting helper, so the second tap arrives while next is still
        // disabled and is dropped, leaving the counter at 16\2.
        Phone.Tap(next);
        Assert.False(next.IsEnabled);
        Assert.Equal(0.3, next.Opacity);
        Phone.Tap(next);
        Assert.Equal(@"16\2", Counter(page));
        Assert.True(SpinWait.SpinUntil(() => next.IsEnabled, 2000));
        // Opacity is 0.3 while the guard holds and 0.5 once taps are taken again.
        Assert.Equal(0.5, next.Opacity);
        Tap(next);
        Assert.Equal(@"16\3", Counter(page));
    }

    [Fact]
    public void LeaveStory_ReturnsToStartPage()
    {
        OpenStory();
        // On Storypage the first numbered tappable leaves the story.
        Tap(Tappables()[0]);
        Assert.IsType<ContentPage>(Phone.Top);
    }

    [Fact]
    public void HardwareBack_IgnoredOnStoryClosesOnStartPage()
    {
        OpenStory();
        // Storypage keeps the back press, so SendBackButtonPressed is true and the activity does
        // not finish.
        activity.OnBackPressed();
        Assert.IsType<Storypage>(Phone.Top);
        Assert.False(activity.IsFinishing);
        Tap(Tappables()[0]);
        // On the root page nothing keeps the back press, so SendBackButtonPressed is false and
        // Finish runs.
        activity.OnBackPressed();
        Assert.True(activity.IsFinishing);
    }

    [Fact]
    public void Fonts_EmbeddedUnderTheAliasesThePageNames()
    {
        Assembly assembly = typeof(Storypage).Assembly;
        foreach (string alias in new[] { "FA-S", "Medium" })
        {
            var font = Assert.Single(assembly.GetCustomAttributes<ExportFontAttribute>(), f => f.Alias == alias);
            // Manifest resource names carry a prefix, so only the ending with the font's file name
            // is matched.
            Assert.Contains(assembly.GetManifestResourceNames(), name => name.EndsWith(font.FontFileName));
        }
    }
}
