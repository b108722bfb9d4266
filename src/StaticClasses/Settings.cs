using Plugin.Settings;
using Plugin.Settings.Abstractions;

namespace GalmeVio.StaticClasses
{
    /// <summary>
    /// The settings that last across starts, kept by Plugin.Settings.
    /// </summary>
    public static class Settings
    {
        private static ISettings AppSettings => CrossSettings.Current;

        /// <summary>The remembered login name, "" when none.</summary>
        public static string LastUserName
        {
            get => AppSettings.GetValueOrDefault(nameof(LastUserName), "");
            set => AppSettings.AddOrUpdateValue(nameof(LastUserName), value);
        }

        /// <summary>The remembered password, "" when none.</summary>
        public static string LastPassword
        {
            get => AppSettings.GetValueOrDefault(nameof(LastPassword), "");
            set => AppSettings.AddOrUpdateValue(nameof(LastPassword), value);
        }

        /// <summary>The last card or service request sent.</summary>
        public static string LastDoiThe
        {
            set => AppSettings.AddOrUpdateValue(nameof(LastDoiThe), value);
        }

        /// <summary>Whether the mini game's dice are revealed under a cover.</summary>
        public static bool IsChoPhepNan => AppSettings.GetValueOrDefault(nameof(IsChoPhepNan), false);

        public static bool MoiChoi
        {
            get => AppSettings.GetValueOrDefault(nameof(MoiChoi), false);
            set => AppSettings.AddOrUpdateValue(nameof(MoiChoi), value);
        }

        public static bool AmThanh
        {
            get => AppSettings.GetValueOrDefault(nameof(AmThanh), false);
            set => AppSettings.AddOrUpdateValue(nameof(AmThanh), value);
        }

        public static bool XacNhanBoLuot
        {
            get => AppSettings.GetValueOrDefault(nameof(XacNhanBoLuot), false);
            set => AppSettings.AddOrUpdateValue(nameof(XacNhanBoLuot), value);
        }
    }
}
