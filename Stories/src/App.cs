/*
 * Builds the app's root as a navigation stack whose start page holds one button; each click pushes
 * a new Storypage onto that stack.
 */
using System;

using Xamarin.Forms;

[assembly: ExportFont("fa-solid-900.ttf", Alias = "FA-S")]
[assembly: ExportFont("NotoSansArabic_500Medium.ttf", Alias = "Medium")]

namespace Stories
{
    public class App : Application
    {
        /// <summary>
        /// The start page: one button that opens the story.
        /// </summary>
        public App()
        {
            Button btnStory = new Button { Text = "القصة" };
            btnStory.Clicked += Story_Handler;
            MainPage = new NavigationPage(new ContentPage { Content = btnStory });
        }

        private async void Story_Handler(object sender, EventArgs e)
        {
            // MainPage is the NavigationPage built in the constructor, so pushing on its
            // navigation stacks the story above the start page.
            await MainPage.Navigation.PushAsync(new Storypage());
        }
    }
}
