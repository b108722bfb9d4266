/*
 * Declares four bindable properties on an Entry: corner radius, a curved-corner switch, border
 * colour and border width. Each static BindableProperty field backs a CLR wrapper that uses
 * GetValue and SetValue, so the values can be set in XAML, in styles or by binding. Nothing in
 * this class draws; the values only matter where a renderer reads them.
 */
using Xamarin.Forms;

namespace GalmeVio.Classes
{
    /// <summary>
    /// An entry with a rounded border; the platform renderers draw the corners and the border
    /// from these properties.
    /// </summary>
    public class CustomEntry : Entry
    {
        /// <summary>
        /// Defaults are radius 0, curved corners on, Color.Default and width 0. nameof ties each
        /// field to its wrapper, so renaming a wrapper renames the bindable property too, and
        /// existing spellings such as IsCurvedConrnerEnable and BorderWitdh must stay matched.
        /// </summary>
        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.Create(nameof(CornerRadius), typeof(int), typeof(CustomEntry), 0);

        public static readonly BindableProperty IsCurvedConrnerEnableProperty =
            BindableProperty.Create(nameof(IsCurvedConrnerEnable), typeof(bool), typeof(CustomEntry), true);

        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(CustomEntry), Color.Default);

        public static readonly BindableProperty BorderWitdhProperty =
            BindableProperty.Create(nameof(BorderWitdh), typeof(int), typeof(CustomEntry), 0);

        public int CornerRadius
        {
            get => (int)GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }

        public bool IsCurvedConrnerEnable
        {
            get => (bool)GetValue(IsCurvedConrnerEnableProperty);
            set => SetValue(IsCurvedConrnerEnableProperty, value);
        }

        public Color BorderColor
        {
            get => (Color)GetValue(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }

        public int BorderWitdh
        {
            get => (int)GetValue(BorderWitdhProperty);
            set => SetValue(BorderWitdhProperty, value);
        }
    }
}
