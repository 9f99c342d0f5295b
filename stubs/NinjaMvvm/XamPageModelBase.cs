// Stand-in for the NinjaMvvm.Xam package, which NuGet does not serve here: the page model base.
using System;
using System.Threading;
using System.Threading.Tasks;
using NinjaMvvm;

namespace NinjaMvvm.Xam
{
    /// <summary>
    /// A page model whose data is (re)loaded by ReloadDataAsync. A reload asked for while one runs
    /// joins the running one; a thrown exception is kept in LoadFailedException and handed to
    /// OnReloadDataFailed.
    /// </summary>
    public abstract class XamPageModelBase : ViewModelBase
    {
        private Task _reloadTask;

        public virtual string ViewTitle
        {
            get => GetField<string>();
            set => SetField(value);
        }

        public bool IsReloading
        {
            get => GetField<bool>();
            private set => SetField(value);
        }

        public bool HasEverBeenLoaded
        {
            get => GetField<bool>();
            private set => SetField(value);
        }

        public Exception LoadFailedException
        {
            get => GetField<Exception>();
            private set => SetField(value);
        }

        public Task ReloadDataAsync()
        {
            if (IsReloading)
            {
                return _reloadTask;
            }

            return _reloadTask = RunReloadAsync();
        }

        private async Task RunReloadAsync()
        {
            IsReloading = true;
            LoadFailedException = null;
            try
            {
                await OnReloadDataAsync(CancellationToken.None);
            }
            catch (Exception ex)
            {
                LoadFailedException = ex;
                OnReloadDataFailed();
            }
            finally
            {
                IsReloading = false;
                HasEverBeenLoaded = true;
            }
        }

        protected virtual Task<bool> OnReloadDataAsync(CancellationToken cancellationToken)
        {
            return Task.FromResult(true);
        }

        protected virtual void OnReloadDataFailed()
        {
        }
    }
}
