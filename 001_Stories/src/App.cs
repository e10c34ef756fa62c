using System;

using Xamarin.Forms;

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
            await MainPage.Navigation.PushAsync(new Storypage());
        }
    }
}
