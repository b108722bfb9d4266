using System;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalmeVio.CustomViews
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TaiXiuLiveHKView : ContentView
	{
		/// <summary>
		/// Raised with "spot,chip" when a spot is tapped.
		/// </summary>
		public event EventHandler DatCuocTaiXiuLiveHK;
		public event EventHandler SoiCauTaiXiuLiveHK;
		public event EventHandler TopThangTaiXiuLiveHK;

		/// <summary>
		/// True from the close of betting until the next round starts.
		/// </summary>
		public bool DenGioQuay;
		bool DaTroVeAnhChuaThangChua;

		/// <summary>
		/// The chip picked (its value) and its place, 1 for 10K to 6 for 5M.
		/// </summary>
		int m_iChip = 10000;
		int trangThaiChip = 1;

		/// <summary>
		/// The house's share of the winnings, as the live history counts them.
		/// </summary>
		const double pheTaiXiuLive = 0.02;

		public TaiXiuLiveHKView (double w, double h, double x, double y)
		{
			// InitializeComponent must run before any named layout element is accessed.
			InitializeComponent ();
		}

		/// <summary>
		/// Turns the picked chip a full round, so that it stands out from the others.
		/// </summary>
		void QuayChip()
		{
			ImageButton[] chips = { btnChip10k, btnChip50k, btnChip100k, btnChip500k, btnChip1000k, btnChip5000k };
			_ = chips[trangThaiChip - 1].RelRotateTo(360, 500);
		}
	}
}
