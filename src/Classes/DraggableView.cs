using System;
using Xamarin.Forms;

namespace GalmeVio.Classes
{
    /// <summary>
    /// A view that the user can tap (Clicked) and drag around the page of size w by h: it raises
    /// LocationChanging while it moves and DragEnd when the finger lifts.
    /// </summary>
    public class DraggableView : ContentView
    {
        public event EventHandler Clicked;
        public event EventHandler LocationChanging;
        public event EventHandler DragEnd;

        /// <summary>The page's width and height, which the view stays inside.</summary>
        public double w;
        public double h;

        /// <summary>The view's own height when it is laid out with no size of its own.</summary>
        public double height;

        private double m_dBatDauX, m_dBatDauY;

        public DraggableView()
        {
            var tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) => Clicked?.Invoke(this, e);
            GestureRecognizers.Add(tap);

            var pan = new PanGestureRecognizer();
            pan.PanUpdated += KeoTha;
            GestureRecognizers.Add(pan);
        }

        private void KeoTha(object sender, PanUpdatedEventArgs e)
        {
            switch (e.StatusType)
            {
                case GestureStatus.Started:
                    m_dBatDauX = TranslationX;
                    m_dBatDauY = TranslationY;
                    break;
                case GestureStatus.Running:
                    double cao = height > 0 ? height : Height;
                    TranslationX = Math.Max(-X, Math.Min(m_dBatDauX + e.TotalX, w - X - Width));
                    TranslationY = Math.Max(-Y, Math.Min(m_dBatDauY + e.TotalY, h - Y - cao));
                    LocationChanging?.Invoke(this, e);
                    break;
                case GestureStatus.Completed:
                case GestureStatus.Canceled:
                    DragEnd?.Invoke(this, e);
                    break;
            }
        }
    }
}
