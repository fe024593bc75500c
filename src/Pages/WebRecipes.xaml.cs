/*
 * Shows a recipe web page with an activity indicator. The constructor sets a fixed URL and hooks
 * Navigated, and when navigation ends the indicator stops and hides and the web view becomes
 * visible, whatever the result.
 */
using Xamarin.Forms;

namespace ZenvoTro.Pages
{
    public partial class WebRecipes : ContentPage
    {
        public WebRecipes()
        {
            InitializeComponent();

            webView.Source = "http://www.ketoshop.example/recipe/";
			webView.Navigated += webView_Navigated;
		}

        void webView_Navigated(object sender, WebNavigatedEventArgs e)
        {
			if (e.Result == WebNavigationResult.Success)
            {
                activityIndicator.IsRunning = false;
					activityIndicator.IsVisible = false;
					webView.IsVisible = true;
				}
            else
            {
                activityIndicator.IsRunning = false;
                activityIndicator.IsVisible = false;
                webView.IsVisible = true;
            }
            
        }
    }
}
