/*
 * Lists four purchasable courses and opens the one the user chooses. The constructor builds
 * PurchaseItem entries in display order and binds them to PurchaseListView. SelectedCell reads the
 * selected item, creates an instance of its TargetType with Url as the single constructor
 * argument, pushes that page, and then clears the selection so the same row can be chosen again.
 * MasterPageItem is declared here but this page does not use it.
 */
namespace ZenvoTro.Pages {
    using System;
    using System.Collections.Generic;
    
    using Xamarin.Forms;
    
    
    public partial class PurchaseMealPlans : ContentPage {
        
        public PurchaseMealPlans() {
            this.InitializeComponent();
            List<PurchaseItem> dataSource = new List<PurchaseItem>();
            
            PurchaseItem aWeightLossCourse = new PurchaseItem();
            aWeightLossCourse.Description = "Accelerated Fat Loss";
            // The string converts implicitly to a file-based ImageSource.
            aWeightLossCourse.Image = "weightloss.png";
            aWeightLossCourse.Url = "http://www.ketoshop.example/product/3-simple-steps-to-weight-loss/";
            aWeightLossCourse.TargetType = typeof(GenericWebView);
            dataSource.Add(aWeightLossCourse);
            
            PurchaseItem aHealthyEatingCourse = new PurchaseItem();
            aHealthyEatingCourse.Description = "Healthy Eating";
            aHealthyEatingCourse.Image = "healthy.png";
            aHealthyEatingCourse.Url = "http://www.ketoshop.example/product/3-simple-steps-to-eating-healthy/";
            aHealthyEatingCourse.TargetType = typeof(GenericWebView);

            dataSource.Add(aHealthyEatingCourse);
            
            PurchaseItem anEnduranceCourse = new PurchaseItem();
            anEnduranceCourse.Description = "Keto Endurance";
            anEnduranceCourse.Image = "endurance.png";
            anEnduranceCourse.Url =  "http://www.ketoshop.example/product/3-simple-steps-to-endurance-excercise/";
            anEnduranceCourse.TargetType = typeof(GenericWebView);

            dataSource.Add(anEnduranceCourse);
            
            PurchaseItem aBuildMuscleCourse = new PurchaseItem();
            aBuildMuscleCourse.Description = "Build Muscle";
            aBuildMuscleCourse.Image = "muscle.png";
            aBuildMuscleCourse.Url = "http://www.ketoshop.example/product/3-simple-steps-to-building-muscle/";
            aBuildMuscleCourse.TargetType = typeof(GenericWebView);

            dataSource.Add(aBuildMuscleCourse);
            
            // Because this is a plain List, it raises no change notifications, so items added
            // later would not reach the view.
            this.PurchaseListView.ItemsSource = dataSource;
        }
        
        public void SelectedCell(object sender, EventArgs e) {
            if (this.PurchaseListView.SelectedItem != null) {
                PurchaseItem item = (PurchaseItem)this.PurchaseListView.SelectedItem;
                // CreateInstance needs TargetType to have a public constructor that takes one
                // string, and the result must derive from Page, or this line throws.
                this.Navigation.PushAsync((Page)Activator.CreateInstance(item.TargetType, item.Url));
                // If clearing the selection triggers this handler again, the null check above
                // makes that second call do nothing.
                this.PurchaseListView.SelectedItem = null;
            }
        }
    }
    
    public class PurchaseItem {
        
        /// <summary>
        /// Url is a plain field that SelectedCell reads and passes to the target page's
        /// constructor.
        /// </summary>
        public string Url;
        
        public ImageSource Image {
            get;
            set;
        }
        
        public string Description {
            get;
            set;
        }
        
        public Type TargetType {
            get;
            set;
        }
    }
    
    public class MasterPageItem {
        
        public string Title {
            get;
            set;
        }
        
        public ImageSource IconSource {
            get;
            set;
        }
        
        public Type TargetType {
            get;
            set;
        }
    }
}
