/*
 * Applies a theme by clearing the application's merged resource dictionaries and adding that
 * theme's dictionary. The choice is stored in CrossSettings, and LoadTheme reapplies the stored
 * theme, with GreenLight as the default. Application.Current must already exist.
 */
using RenneDex.ThemeResources;
using Plugin.Settings;
using Xamarin.Forms;

namespace RenneDex
{
    public class ThemeManager
    {
        public enum Themes
        {
            GreenLight
        }

        public static void ChangeTheme(Themes theme)
        {
            var resources = Xamarin.Forms.Application.Current.Resources.MergedDictionaries;

            if (resources != null)
            {
                resources.Clear();
                // The theme is saved only inside this check, so nothing is saved when the
                // dictionary list is null.
                CrossSettings.Current.AddOrUpdateValue(nameof(SelectedSetting.SelectedTheme), (int)theme);

                switch (theme)
                {
                    case Themes.GreenLight:
	                    resources.Add(new GreenLightTheme());
                        break;
	                default:
		                resources.Add(new GreenLightTheme());
		                break;
                }
            }
        }

        public static void LoadTheme()
        {
            ChangeTheme(CurrentTheme());

        }

        public static Themes CurrentTheme()
        {
            // A stored int that matches no enum member still casts, and ChangeTheme's default
            // branch then applies GreenLight.
            return (Themes)CrossSettings.Current.GetValueOrDefault(nameof(SelectedSetting.SelectedTheme), (int)Themes.GreenLight);
        }
    }
}
