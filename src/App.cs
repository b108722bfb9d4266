using Xamarin.Forms;
using Xamarin.Forms.Xaml;

[assembly: XamlCompilation(XamlCompilationOptions.Compile)]

namespace GalmeVio
{
    /// <summary>
    /// The program's start: the platform creates it; it shows the splash, which opens MainPage.
    /// </summary>
    public class App : Application
    {
        public App()
        {
            MainPage = new SplashPage();
        }
    }
}
