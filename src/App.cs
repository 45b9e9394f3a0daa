namespace PririTia
{
	// The MAUI application: one main window holding AppPage; when it goes, the core closes its popups.
	public class App : Microsoft.Maui.Controls.Application
	{
		protected override Window CreateWindow(IActivationState activationState)
		{
			Window window = new Window(new AppPage());
			window.Destroying += (sender, e) => aeCore.AekvXk?.Closing();
			return window;
		}
	}
}
