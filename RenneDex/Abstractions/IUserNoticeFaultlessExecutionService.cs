using FaultlessExecution.Abstractions;

namespace RenneDex.Abstractions
{
    /// <summary>
    /// Faultless execution that also tells the user when the action failed.
    /// </summary>
    public interface IUserNoticeFaultlessExecutionService : IFaultlessExecutionService
    {
    }
}
