using System;
using Xamarin.Forms;

namespace ZenvoTro.Pages
{
    public partial class Welcome : ContentPage
    {
        public Welcome()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Setup subscribes with ContentPage as the sender type, so the message is sent as one.
        /// </summary>
        void ButtonClicked(object sender, EventArgs e)
        {
            MessagingCenter.Send<ContentPage>(this, "IntroMealPlanner");
        }
    }
}
