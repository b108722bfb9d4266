using Xamarin.Forms;
using Newtonsoft.Json;
using GalmeVio.Classes;
using Plugin.Settings;
using Xamarin.Essentials;
using Plugin.Settings.Abstractions;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;

namespace GalmeVio
{
    public partial class MainPage : ContentPage
    {
    }
}
