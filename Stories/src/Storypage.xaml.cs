/*
 * Steps through fifteen pictures, pic_1.jpg to pic_15.jpg, followed by a final grid that counts as
 * page 16, using Prev and Next frames. currentPage is the shared state. Each step handler moves it
 * by one, swaps the image with a short fade, then calls ShowHideButton_Handler, which updates
 * button visibility and the counter and re-enables the frames. While a step runs, the tapped frame
 * and the opposite button are disabled so that steps cannot overlap.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stories
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Storypage : ContentPage
    {
        /// <summary>
        /// Duration in milliseconds of each fade. A normal step runs two fades, so it takes about
        /// 400 ms plus the 100 ms pause before the frames are re-enabled.
        /// </summary>
        private uint transitionTime = 200;
        /// <summary>
        /// Ranges from 1 to 16. Values 1 to 15 select pic_N.jpg, and 16 means the final grid is
        /// shown instead of a picture.
        /// </summary>
        private int currentPage = 1;
        /// <summary>
        /// Opacity of the tapped frame while its step runs. The enabled value is restored
        /// afterwards.
        /// </summary>
        private double frmOpacity_disabled = 0.3;
        private double frmOpacity_enabled = 0.5;

        public Storypage()
        {
            InitializeComponent();
            // With the bar hidden and the hardware back button ignored, NavBack_Handler is the
            // page's way back.
            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override bool OnBackButtonPressed()
        {
            // Always return true to stay in app. 
            return true;
        }

        private async void NavBack_Handler(object sender, EventArgs e)
        {
            try
            {
                Frame frm = (Frame)sender;
                // Disabling first stops a second tap from popping twice. The frame is re-enabled
                // only if the pop throws.
                frm.IsEnabled = false;

                await Navigation.PopAsync();
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error - NavBack_Handler", ex.Message, "Close");
                Frame frm = (Frame)sender;
                frm.IsEnabled = true;
            }
        }

        private async void PrevPic_Handler(object sender, EventArgs e)
        {
            try
            {
                // Leaving the final page. NextPic_Handler left the picture hidden at opacity 0.5,
                // so it only needs pic_15 loaded, shown and faded up to 1, with no fade out.
                if (currentPage == 16)
                {
                    Frame frm = (Frame)sender;
                    frm.IsEnabled = false;
                    btnNextPic.IsEnabled = false;
                    frm.Opacity = frmOpacity_disabled;
                    grdFinal.IsVisible = false;
                    currentPage--;
                    picture.Source = ImageSource.FromFile("pic_" + currentPage + ".jpg");
                    picture.IsVisible = true;
                    await picture.FadeTo(1, transitionTime, Easing.Linear);
                    ShowHideButton_Handler(frm);
                }
                else if (currentPage > 1)
                {
                    Frame frm = (Frame)sender;
                    frm.IsEnabled = false;
                    btnNextPic.IsEnabled = false;
                    frm.Opacity = frmOpacity_disabled;

                    // Fades halfway, swaps the source at the dim point, then fades back up. For
                    // example, from page 5 this loads pic_4.jpg.
                    await picture.FadeTo(0.5, transitionTime, Easing.Linear);
                    currentPage--;
                    picture.Source = ImageSource.FromFile("pic_" + currentPage + ".jpg");
                    await picture.FadeTo(1, transitionTime, Easing.Linear);
                    ShowHideButton_Handler(frm);
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error - PreviousPicture_Handler", ex.Message, "Close");
                Frame frm = (Frame)sender;
                frm.IsEnabled = true;
                btnNextPic.IsEnabled = true;
                frm.Opacity = frmOpacity_enabled;
            }
        }


        private async void NextPic_Handler(object sender, EventArgs e)
        {
            try
            {
                // Pages 1 to 14 step to the next picture, and page 15 moves to the final grid. At
                // 16 a tap does nothing.
                if (currentPage < 15)
                {
                    Frame frm = (Frame)sender;
                    frm.IsEnabled = false;
                    btnPrevPic.IsEnabled = false;
                    frm.Opacity = frmOpacity_disabled;

                    await picture.FadeTo(0.5, transitionTime, Easing.Linear);
                    currentPage++;
                    picture.Source = ImageSource.FromFile("pic_" + currentPage + ".jpg");
                    await picture.FadeTo(1, transitionTime, Easing.Linear);
                    ShowHideButton_Handler(frm);
                }
                else if (currentPage == 15)
                {
                    Frame frm = (Frame)sender;
                    frm.IsEnabled = false;
                    btnPrevPic.IsEnabled = false;
                    frm.Opacity = frmOpacity_disabled;

                    await picture.FadeTo(0.5, transitionTime, Easing.Linear);
                    currentPage++;
                    // The picture stays at opacity 0.5 while hidden, which PrevPic_Handler relies
                    // on for its fade back to 1.
                    picture.IsVisible = false;
                    grdFinal.IsVisible = true;
                    // ShowHideButton_Handler is not awaited, so this handler returns before the
                    // frames are re-enabled.
                    ShowHideButton_Handler(frm);
                }
            }
            catch (Exception ex)
            {
                // currentPage keeps any change already made before the error.
                await DisplayAlert("Error - NextPicture_Handler", ex.Message, "Close");
                Frame frm = (Frame)sender;
                frm.IsEnabled = true;
                btnPrevPic.IsEnabled = true;
                frm.Opacity = frmOpacity_enabled;
            }
        }


        /// <summary>
        /// Called after every page change to sync button visibility and counter, then re-enable the
        /// Prev and Next frames.
        /// </summary>
        private async void ShowHideButton_Handler(Frame sender)
        {
            try
            {
                // Prev is hidden on page 1 and Next on page 16, matching the limits the step
                // handlers check.
                if (currentPage > 1)
                {
                    btnPrevPic.IsVisible = true;
                }
                else
                {
                    btnPrevPic.IsVisible = false;
                }

                if (currentPage < 16)
                {
                    btnNextPic.IsVisible = true;
                }
                else
                {
                    btnNextPic.IsVisible = false;
                }

                // Shows the total and then the current page, so page 3 gives "16\3".
                lblCounter.Text = "16" + @"\" + currentPage;

                // Short pause before the frames accept taps again, so quick repeated taps
                // do not skip pages.
                await System.Threading.Tasks.Task.Delay(100);
                sender.IsEnabled = true;
                btnPrevPic.IsEnabled = true;
                btnNextPic.IsEnabled = true;
                // The step handlers dim only the tapped frame, so only its opacity is restored.
                sender.Opacity = frmOpacity_enabled;
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error - ShowHideButton_Handler", ex.Message, "Close");

            }
        }
    }
}
