namespace RenneDex
{
    /// <summary>
    /// Names of the app-wide settings kept in the phone's settings store.
    /// </summary>
    public enum SelectedSetting
    {
        SelectedTheme
    }
}
