using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalmeVio.CustomViews
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TaiXiuLiveHKView : ContentView
	{
		public TaiXiuLiveHKView ()
		{
			// InitializeComponent must run before any named layout element is accessed.
			InitializeComponent ();
		}
	}
}
