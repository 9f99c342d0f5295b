// Stand-in for the NinjaMvvm package, which NuGet does not serve here: property change plumbing.
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace NinjaMvvm
{
    /// <summary>
    /// Keeps each property's value under its name; SetField raises PropertyChanged and returns
    /// whether the value changed.
    /// </summary>
    public abstract class NotificationBase : INotifyPropertyChanged
    {
        private readonly Dictionary<string, object> _fields = new Dictionary<string, object>();

        public event PropertyChangedEventHandler PropertyChanged;

        protected T GetField<T>([CallerMemberName] string propertyName = null)
        {
            return _fields.TryGetValue(propertyName, out var value) ? (T)value : default(T);
        }

        protected bool SetField<T>(T value, [CallerMemberName] string propertyName = null)
        {
            if (_fields.ContainsKey(propertyName) && EqualityComparer<T>.Default.Equals(GetField<T>(propertyName), value))
            {
                return false;
            }

            _fields[propertyName] = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            return true;
        }
    }

    public abstract class ViewModelBase : NotificationBase
    {
    }
}
