// Stand-in for the Acr.UserDialogs package (the phone's dialogs), which NuGet does not serve here:
// each dialog prints its message to standard output as "[alert] text", "[toast] text" or
// "[loading] text".
using System;
using System.Threading.Tasks;

namespace Acr.UserDialogs
{
    public interface IUserDialogs
    {
        IDisposable Alert(string message, string title = null, string okText = null);

        Task AlertAsync(string message, string title = null, string okText = null);

        IDisposable Loading(string title = null, Action onCancel = null, string cancelText = null, bool show = true);

        IDisposable Toast(string message);
    }

    public class UserDialogs : IUserDialogs
    {
        public static IUserDialogs Instance { get; } = new UserDialogs();

        public IDisposable Alert(string message, string title = null, string okText = null)
        {
            return Show("alert", message);
        }

        /// <summary>
        /// Completes at once after printing and ignores title and okText, unlike Acr.UserDialogs,
        /// whose task finishes only when the user closes the alert.
        /// </summary>
        public Task AlertAsync(string message, string title = null, string okText = null)
        {
            Show("alert", message);
            return Task.CompletedTask;
        }

        public IDisposable Loading(string title = null, Action onCancel = null, string cancelText = null, bool show = true)
        {
            return show ? Show("loading", title) : new Closed();
        }

        public IDisposable Toast(string message)
        {
            return Show("toast", message);
        }

        private static IDisposable Show(string kind, string text)
        {
            Console.WriteLine($"[{kind}] {text}");
            return new Closed();
        }

        private class Closed : IDisposable
        {
            public void Dispose()
            {
            }
        }
    }
}
