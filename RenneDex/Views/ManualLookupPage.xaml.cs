namespace RenneDex.Views
{
	[global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	public partial class ManualLookupPage : global::Xamarin.Forms.ContentPage, global::NinjaMvvm.Xam.Abstractions.IPage<global::RenneDex.PageModels.ManualLookupPageModel>, global::Xamvvm.IBasePage<global::RenneDex.PageModels.ManualLookupPageModel>
	{
		
		public ManualLookupPage()
		{
			// Builds the layout declared in ManualLookupPage.xaml; without it the page shows
			// nothing and its bindings have no controls.
			this.InitializeComponent();
		}
	}
}
