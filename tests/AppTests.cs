/*
 * Drives the real App through the text Screen of the phone stub, with no device: each test writes
 * CompletedSetup, creates a fresh App, taps elements by the names Screen shows and then checks
 * which page is current. Tap always calls Show first, because Type only knows the taps registered
 * by the most recent Show, and a tap usually replaces the page. Detail unwraps the NavigationPage
 * that MainPage puts in its Detail, so most checks read the page the menu chose. The last test
 * works on the settings store directly, through the file that the settings stub keeps.
 */
using System;
using System.IO;
using System.Linq;
using Phone;
using Xamarin.Forms;
using Xunit;
using ZenvoTro.Helpers;
using ZenvoTro.Model;
using ZenvoTro.Pages;

// The tests share Application.Current, MessagingCenter and the settings store.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZenvoTro.Tests
{
    public class AppTests
    {
        static AppTests()
        {
            Screen.Init();
        }

        /// <summary>
        /// The setting must be written before the App is created, since the constructor reads it to
        /// choose between Setup and MainPage.
        /// </summary>
        static App Start(bool completedSetup)
        {
            Settings.CompletedSetup = completedSetup;
            return new App();
        }

        static void Tap(Screen screen, string name)
        {
            // Show rebuilds the tap table from the current page; without it Type would look up
            // names from a page that an earlier tap has already replaced.
            screen.Show();
            Assert.True(screen.Type(name), name + " is not on screen");
        }

        static Page Detail(App app)
        {
            // The casts throw unless the app has reached MainPage, so this is only used after a
            // start with completed setup or the full setup walk.
            return ((NavigationPage)((MainPage)app.MainPage).Detail).CurrentPage;
        }

        [Fact]
        public void FirstLaunchWalksTheSetupPagesToTheMainPage()
        {
            var app = Start(false);
            var screen = new Screen(app);
            var setup = Assert.IsType<Setup>(app.MainPage);
            Assert.IsType<Welcome>(setup.CurrentPage);
            // Each button sends its page's message, and the assertions check that Setup has moved
            // on to the next page in the order Welcome, IntroMealPlanner, LetsGetStarted.
            Tap(screen, "Next");
            Assert.IsType<IntroMealPlanner>(setup.CurrentPage);
            Tap(screen, "Next");
            Assert.IsType<LetsGetStarted>(setup.CurrentPage);
            Tap(screen, "Get Started");
            // "Get Started" must both swap in MainPage and store CompletedSetup, which is what
            // lets NextStartShowsTheMainPageAtOnce skip the setup pages.
            Assert.IsType<MainPage>(app.MainPage);
            Assert.True(Settings.CompletedSetup);
        }

        [Fact]
        public void NextStartShowsTheMainPageAtOnce()
        {
            Assert.IsType<PurchaseMealPlans>(Detail(Start(true)));
        }

        [Fact]
        public void MenuEntriesShowTheirPagesAndCloseTheMenu()
        {
            var app = Start(true);
            var screen = new Screen(app);
            // Tapping "menu" sets IsPresented, so the next Show also lists the master page's rows
            // and "Recipes" becomes tappable.
            Tap(screen, "menu");
            Assert.True(((MainPage)app.MainPage).IsPresented);
            Tap(screen, "Recipes");
            Assert.IsType<WebRecipes>(Detail(app));
            // SelectedMenuItem hides the menu again, so a second "menu" tap is needed before "Meal
            // Plans" can be chosen.
            Assert.False(((MainPage)app.MainPage).IsPresented);
            Tap(screen, "menu");
            Tap(screen, "Meal Plans");
            Assert.IsType<PurchaseMealPlans>(Detail(app));
        }

        [Fact]
        public void ACourseOpensItsWebPageAndCanBeChosenAgain()
        {
            var app = Start(true);
            var screen = new Screen(app);
            var list = Detail(app).FindByName<ListView>("PurchaseListView");
            Assert.Equal(new[] { "Accelerated Fat Loss", "Healthy Eating", "Keto Endurance", "Build Muscle" },
                list.ItemsSource.Cast<PurchaseItem>().Select(item => item.Description));
            // Two rounds check that after "back" the same row opens its page again; each round
            // also checks that the list's selection was cleared.
            for (int i = 0; i < 2; i++)
            {
                Tap(screen, "Keto Endurance");
                var web = (WebView)Assert.IsType<GenericWebView>(Detail(app)).Content;
                Assert.Equal("http://www.ketoshop.example/product/3-simple-steps-to-endurance-excercise/", ((UrlWebViewSource)web.Source).Url);
                Assert.Null(list.SelectedItem);
                // "back" pops the GenericWebView, so Detail is the list page again for the next
                // round.
                Tap(screen, "back");
            }
        }

        [Theory]
        [InlineData(WebNavigationResult.Success)]
        [InlineData(WebNavigationResult.Failure)]
        public void RecipesShowTheWebViewOnceItsLoadEnds(WebNavigationResult result)
        {
            var app = Start(true);
            var screen = new Screen(app);
            Tap(screen, "menu");
            Tap(screen, "Recipes");
            var web = Detail(app).FindByName<WebView>("webView");
            var spinner = Detail(app).FindByName<ActivityIndicator>("activityIndicator");
            Assert.False(web.IsVisible);
            Assert.True(spinner.IsVisible && spinner.IsRunning);
            // The Navigated event is raised directly rather than through LoadWebViews, so no
            // network is used; for both Success and Failure the web view must appear and the
            // spinner must stop.
            web.SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, web.Source, "http://www.ketoshop.example/recipe/", result));
            Assert.True(web.IsVisible);
            Assert.False(spinner.IsVisible || spinner.IsRunning);
        }

        [Fact]
        public void PreferencesStartAtTheirDefaultsAndKeepWhatIsWritten()
        {
            // Deleting the file makes every read fall back to its default, because the settings
            // stub reads the file again on each call.
            File.Delete(Path.Combine(AppContext.BaseDirectory, "Settings.json"));
            Assert.Equal(("BEDEE8", "251D57", 0, 0), (Settings.BackgroundColor, Settings.FrontColour, Settings.Height, Settings.Weight));
            Assert.Equal((true, false, false), (Settings.BulletProofCoffee, Settings.CompletedSetup, Settings.CreatedRecipes));
            // The shopping list needs a value written before it can be read.
            Assert.Throws<InvalidOperationException>(() => Settings.WeekOneShoppingList);

            Settings.FrontColour = "000000";
            Settings.Weight = 82;
            Settings.BulletProofCoffee = false;
            Settings.WeekOneShoppingList = new WeeklyCheckList { ShoppingList = "eggs, butter" };
            Assert.Equal(("000000", 82, false), (Settings.FrontColour, Settings.Weight, Settings.BulletProofCoffee));
            Assert.Equal("eggs, butter", Settings.WeekOneShoppingList.ShoppingList);
        }
    }
}
