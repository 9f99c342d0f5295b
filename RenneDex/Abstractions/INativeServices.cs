/*
 * Receives the new theme through OnThemeChanged when a theme change is reported.
 */
namespace RenneDex.Abstractions
{
    public interface INativeServices
    {
        void OnThemeChanged(ThemeManager.Themes theme);
    }
}
