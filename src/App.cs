namespace ZenvoTro
{
    using Xamarin.Forms;
    using ZenvoTro.Helpers;
    using ZenvoTro.Pages;

    public class App : Application
    {
        /// <summary>
        /// The setup pages show until setup has been completed once; later starts open the main page.
        /// </summary>
        public App()
        {
            if (Settings.CompletedSetup)
                StartApp();
            else
                MainPage = new Setup();
        }

        public void StartApp()
        {
            Settings.CompletedSetup = true;
            MainPage = new MainPage();
        }
    }
}
