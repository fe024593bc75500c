/*
 * Shows the three setup screens as a swipeable carousel in the order Welcome, IntroMealPlanner,
 * LetsGetStarted. Messages sent through MessagingCenter with ContentPage as the sender type move
 * the carousel: "IntroMealPlanner" selects the intro page, "MealPlanner" selects LetsGetStarted,
 * and "GetStarted" hands control to App.StartApp.
 */
namespace ZenvoTro.Pages
{
    using System;
    using ZenvoTro.ApiCalls;
    using Xamarin.Forms;

    public class Setup : CarouselPage
    {
        readonly ContentPage _intro;
        readonly ContentPage _welcome;
        readonly ContentPage _letsGetStarted;

        public Setup()
        {
            _welcome = new Welcome();
            _intro = new IntroMealPlanner();
            _letsGetStarted = new LetsGetStarted();

            Children.Add(_welcome);
            Children.Add(_intro);
            Children.Add(_letsGetStarted);



            MessagingCenter.Subscribe<ContentPage>(_intro, "IntroMealPlanner", (sender) =>
            {
                SelectedItem = _intro;
            });

            MessagingCenter.Subscribe<ContentPage>(_letsGetStarted, "MealPlanner", (sender) =>
            {
                SelectedItem = _letsGetStarted;
            });

            MessagingCenter.Subscribe<ContentPage>(_letsGetStarted, "GetStarted", (sender) =>
            {
                // The cast throws if the current Application is not an App.
                var app = (App)Application.Current;
                app.StartApp();
            });

        }


    }
}
