/*
 * Registers the application delegate under the Objective-C name AppDelegate, which builds the MAUI
 * app through AppProgram.CreateMauiApp. When the system builds the menu bar, it removes the
 * standard File, Edit, Format, View, Window and Help menus after the base builder has added its
 * defaults.
 */
using Foundation;
using UIKit;
using Microsoft.Maui;
using Microsoft.Maui.Hosting;

namespace PririTia
{
    [Register("AppDelegate")]
    public class AppDelegate : MauiUIApplicationDelegate
    {
        protected override MauiApp CreateMauiApp() => AppProgram.CreateMauiApp();

        // Trim the native menu bar for Mac Catalyst.
        public override void BuildMenu(IUIMenuBuilder builder)
        {
            // The base call runs first so the default menus exist when the removals below run.
            base.BuildMenu(builder);

            NSString? identifier;
            identifier = UIMenuIdentifier.File.GetConstant();
            builder.RemoveMenu(identifier!.ToString());
            identifier = UIMenuIdentifier.Edit.GetConstant();
            builder.RemoveMenu(identifier!.ToString());
            identifier = UIMenuIdentifier.Format.GetConstant();
            builder.RemoveMenu(identifier!.ToString());
            identifier = UIMenuIdentifier.View.GetConstant();
            builder.RemoveMenu(identifier!.ToString());
            identifier = UIMenuIdentifier.Window.GetConstant();
            builder.RemoveMenu(identifier!.ToString());
            identifier = UIMenuIdentifier.Help.GetConstant();
            builder.RemoveMenu(identifier!.ToString());
        }
    }
}
