/*
 * Hosts a ZXing camera scanner that exists only while the page is on screen, has a
 * ScannerPageModel as its binding context, and that model reports camera permission. The model is
 * picked up when the binding context changes and again on each appearance, and its PropertyChanged
 * event rebuilds the scanner when HasCameraPermission changes. Leaving the screen drops the model
 * and the scanner. Each scan's text goes to the model's CodeScannedCommand.
 */
using System;
using RenneDex.PageModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing.Net.Mobile.Forms;
using System.ComponentModel;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace RenneDex.Views
{
    [DesignTimeVisible(false)]
    public partial class ScannerPage : ContentPage, NinjaMvvm.Xam.Abstractions.IPage<ScannerPageModel>, Xamvvm.IBasePage<ScannerPageModel>
    {
        private ZXingScannerView _scanner;
        private ScannerPageModel _pageModel;
        private bool _isAppeared;

        public ScannerPage()
        {
            InitializeComponent();
            this.BindingContextChanged += ScannerPage_BindingContextChanged;
        }

        private void ScannerPage_BindingContextChanged(object sender, EventArgs e)
        {
            // Unsubscribing the previous model first keeps a model that is set again from getting
            // a second handler.
            if (_pageModel != null) _pageModel.PropertyChanged -= _pageModel_PropertyChanged;
            _pageModel = this.BindingContext as ScannerPageModel;
            if (_pageModel != null) _pageModel.PropertyChanged += _pageModel_PropertyChanged;

            BindScanner();
        }

        private void _pageModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(_pageModel.HasCameraPermission))
            {
                BindScanner();
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            _isAppeared = true;
            // Needed because OnDisappearing sets _pageModel to null, so the model is looked up
            // from the binding context again.
            if (_pageModel != null) _pageModel.PropertyChanged -= _pageModel_PropertyChanged;
            _pageModel = this.BindingContext as ScannerPageModel;
            if (_pageModel != null) _pageModel.PropertyChanged += _pageModel_PropertyChanged;
            BindScanner();
            
        }

        private void BindScanner()
        {
            // If any condition fails, nothing changes and an existing scanner stays in place.
            if (_isAppeared && _pageModel != null && _pageModel.HasCameraPermission)
            {
                // A fresh view is built each time, and unbinding the old one first keeps its
                // OnScanResult handler from staying attached.
                UnbindScanner();

                _scanner = new ZXingScannerView();
                // Both bindings resolve against the page model: visibility follows
                // ScannerIsAvailable and scanning follows IsScanning.
                _scanner.BindingContext = _pageModel;
                _scanner.SetBinding(ZXingScannerView.IsVisibleProperty, nameof(_pageModel.ScannerIsAvailable));
                _scanner.SetBinding(ZXingScannerView.IsScanningProperty, nameof(_pageModel.IsScanning));
                _scanner.OnScanResult += _scanner_OnScanResult;
                ScannerContainer.Content = _scanner;
            }
        }

        private void UnbindScanner()
        {
            if (_scanner != null)
            {
                _scanner.OnScanResult -= _scanner_OnScanResult;
                // Stops the camera view before its reference is dropped, since its bindings no
                // longer drive it afterward.
                _scanner.IsVisible = false;
                _scanner.IsScanning = false;
                _scanner = null;
                ScannerContainer.Content = null;
            }
        }

        protected override void OnDisappearing()
        {
            _isAppeared = false;
            // Clearing the model makes scan results that arrive late, after the page has left the
            // screen, return early in _scanner_OnScanResult; its PropertyChanged handler is removed
            // with it and added again in OnAppearing.
            if (_pageModel != null) _pageModel.PropertyChanged -= _pageModel_PropertyChanged;
            _pageModel = null;
            UnbindScanner();
            base.OnDisappearing();
        }

        private void _scanner_OnScanResult(ZXing.Result result)
        {
            if (_pageModel == null) return;

            _pageModel.CodeScannedCommand.Execute(result.Text);


            //workaround for android crash
            if (Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.Android)
            {
                // _scanner is read when the posted action runs, so if UnbindScanner ran first the
                // container is left empty.
                this.Dispatcher.BeginInvokeOnMainThread(() =>
                {
                    ScannerContainer.Content = null;
                    ScannerContainer.Content = _scanner;
                });
            }
            
        }
    }
}
