/*
 * Shows a blue page with one centred image, animates the image's scale when the page appears, then
 * makes a NavigationPage over MainPage the application's root.
 */
using System;
using Xamarin.Forms;

namespace GalmeVio
{
    public class SplashPage : ContentPage
    {
        Image splashImage;

        public SplashPage()
        {
            NavigationPage.SetHasNavigationBar(this, false);

            var absoluteLayout = new AbsoluteLayout();

            splashImage = new Image
            {
                Source = "back.png",
                WidthRequest = 100,
                HeightRequest = 100
            };

            AbsoluteLayout.SetLayoutFlags(splashImage,AbsoluteLayoutFlags.PositionProportional);
            // Proportional X and Y of 0.5 centre the image, and AutoSize keeps its 100 by 100
            // request.
            AbsoluteLayout.SetLayoutBounds(splashImage,new Rectangle(0.5,0.5,AbsoluteLayout.AutoSize,AbsoluteLayout.AutoSize));

            absoluteLayout.Children.Add(splashImage);

            BackgroundColor = Color.FromHex("#429de3");

            Content = absoluteLayout;
        }
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Scale starts at 1, so this step only holds the image still for two seconds.
            await splashImage.ScaleTo(1, 2000);                 //Tăng lên nhanh
            await splashImage.ScaleTo(0.9, 1500,Easing.Linear); //Giảm chậm lại 
            await splashImage.ScaleTo(150, 1200,Easing.Linear); //Leo nhanh

            // Runs only after all three animations finish, about 4.7 seconds after appearing.
            Application.Current.MainPage = new NavigationPage(new MainPage());
        }
    }
}
