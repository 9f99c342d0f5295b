// Stand-in for the ZXing.Net.Mobile.Forms package (the phone's camera), which NuGet does not serve
// here. Nothing is read from a camera: PresentCode shows a code's text to the view, which reports
// it through OnScanResult only while IsScanning is on.
using Xamarin.Forms;
using ZXing;

namespace ZXing.Net.Mobile.Forms
{
    public delegate void ScanResultDelegate(Result result);

    public class ZXingScannerView : View
    {
        public static readonly BindableProperty IsScanningProperty =
            BindableProperty.Create(nameof(IsScanning), typeof(bool), typeof(ZXingScannerView), false);

        public event ScanResultDelegate OnScanResult;

        public bool IsScanning
        {
            get => (bool)GetValue(IsScanningProperty);
            set => SetValue(IsScanningProperty, value);
        }

        /// <summary>Returns whether the code was reported.</summary>
        public bool PresentCode(string text)
        {
            if (!IsScanning || OnScanResult == null)
            {
                return false;
            }

            OnScanResult(new Result(text, null, null, BarcodeFormat.QR_CODE));
            return true;
        }
    }
}
