namespace ZenvoTro.Pages
{
    using Xamarin.Forms;

    /// <summary>
    /// Shows the web page at the url that it is created with.
    /// </summary>
    public class GenericWebView : ContentPage
    {
        public GenericWebView(string url)
        {
            Content = new WebView { Source = url };
        }
    }
}
