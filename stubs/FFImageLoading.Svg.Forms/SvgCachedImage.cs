// Stand-in for the package Xamarin.FFImageLoading.Svg.Forms, which is not served here: the
// image control that MainPage.xaml names, shown as a plain Xamarin.Forms image.
namespace FFImageLoading.Svg.Forms
{
    public class SvgCachedImage : Xamarin.Forms.Image
    {
    }
}
