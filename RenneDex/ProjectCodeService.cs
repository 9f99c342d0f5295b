/*
 * Tracks the current project code in a static field shared by all instances. Every change is
 * written back to user settings.
 */
using RenneDex.Abstractions;

namespace RenneDex
{
    public class ProjectCodeService : IProjectCodeService
    {
        private static string _projectCode;
        private readonly IUserAppSettings _userAppSettings;

        public ProjectCodeService(IUserAppSettings userAppSettings)
        {
            _userAppSettings = userAppSettings;
        }


        /// <summary>
        /// While the code is null, each call checks PreserveProjectCode again, and when it is on,
        /// the saved last-used code is loaded.
        /// </summary>
        public string GetCurrentProjectCode()
        {
            if (_projectCode == null && _userAppSettings.PreserveProjectCode)
            {
                _projectCode = _userAppSettings.LastUsedProjectCode;
            }

            return _projectCode;
        }

        public void SetCurrentProjectCode(string projectCode)
        {
            _projectCode = projectCode;
            _userAppSettings.LastUsedProjectCode = _projectCode;
        }
    }
}
