/*
 * Gets and sets the current project code as a plain string.
 */
namespace RenneDex.Abstractions
{
    public interface IProjectCodeService
    {
        string GetCurrentProjectCode();
        void SetCurrentProjectCode(string projectCode);
    }
}
