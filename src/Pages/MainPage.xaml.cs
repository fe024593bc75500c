namespace ZenvoTro.Pages
{
    using System;
    using System.Collections.Generic;
    using Xamarin.Forms;

    public partial class MainPage : MasterDetailPage
    {
        /// <summary>
        /// The menu lists the pages in this order; the first one is shown until another is chosen.
        /// </summary>
        public MainPage()
        {
            InitializeComponent();
            List<MasterPageItem> menu = new List<MasterPageItem>();
            menu.Add(new MasterPageItem { Title = "Meal Plans", TargetType = typeof(PurchaseMealPlans) });
            menu.Add(new MasterPageItem { Title = "Recipes", TargetType = typeof(WebRecipes) });
            MenuListView.ItemsSource = menu;
            ShowPage(menu[0].TargetType);
        }

        void ShowPage(Type targetType)
        {
            Detail = new NavigationPage((Page)Activator.CreateInstance(targetType));
        }

        /// <summary>
        /// Clearing the selection re-raises ItemSelected with null, which is passed over.
        /// </summary>
        void SelectedMenuItem(object sender, SelectedItemChangedEventArgs e)
        {
            MasterPageItem item = e.SelectedItem as MasterPageItem;
            if (item != null)
            {
                ShowPage(item.TargetType);
                MenuListView.SelectedItem = null;
                IsPresented = false;
            }
        }
    }
}
