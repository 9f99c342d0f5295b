/*
 * Turns a bound WorkerStatus into a text color: brown when nothing is bound, dark red when the
 * value is some other type, dark orange when the worker was already scanned today, and black
 * otherwise.
 */
using System;
using System.Globalization;
using RenneDex.Abstractions;
using Xamarin.Forms;

namespace RenneDex.Converters
{
    public class WorkerStatusToColorConverter : IValueConverter
    {
        public object Convert( object value, Type targetType, object parameter, CultureInfo culture )
        {
            if (value == null)
            {
                return Color.Brown;
            }
            var workerStatus = value as WorkerStatus;
            // The "as" cast yields null rather than throwing for a value of the wrong type, so
            // such values end up here.
            if (workerStatus == null)
            {
                return Color.DarkRed;
            }
            if (workerStatus.HasAlreadyBeenScannedToday)
            {
                return Color.DarkOrange;
            }
            return Color.Black;
        }

        public object ConvertBack( object value, Type targetType, object parameter, CultureInfo culture )
        {
            throw new NotImplementedException();
        }
    }
}
