// Stand-in for the FaultlessExecution package, which NuGet does not serve here: runs an action and
// turns a thrown exception into a failed result.
using System;
using System.Threading.Tasks;
using FaultlessExecution.Abstractions;

namespace FaultlessExecution.Abstractions
{
    public interface IFaultlessExecutionService
    {
        Task<ExecutionResult> TryExecuteAsync(Func<Task> action);

        Task<ExecutionResult<T>> TryExecuteAsync<T>(Func<Task<T>> action);
    }

    public class ExecutionResult
    {
        public bool WasSuccessful => Exception == null;

        public Exception Exception { get; set; }
    }

    public class ExecutionResult<T> : ExecutionResult
    {
        public T ReturnValue { get; set; }
    }

    public static class ExecutionResultExtensions
    {
        /// <summary>Runs the handler when the awaited result failed, and passes the result on.</summary>
        public static async Task<TResult> OnExceptionAsync<TResult>(this Task<TResult> resultTask, Action<TResult> handler)
            where TResult : ExecutionResult
        {
            var result = await resultTask;
            if (!result.WasSuccessful)
            {
                handler(result);
            }

            return result;
        }
    }
}

namespace FaultlessExecution
{
    public class FaultlessExecutionService : IFaultlessExecutionService
    {
        public async Task<ExecutionResult> TryExecuteAsync(Func<Task> action)
        {
            return await TryExecuteAsync(async () =>
            {
                await action();
                return true;
            });
        }

        public async Task<ExecutionResult<T>> TryExecuteAsync<T>(Func<Task<T>> action)
        {
            try
            {
                return new ExecutionResult<T> { ReturnValue = await action() };
            }
            catch (Exception ex)
            {
                OnException(ex);
                return new ExecutionResult<T> { Exception = ex };
            }
        }

        protected virtual void OnException(Exception ex)
        {
        }
    }
}
