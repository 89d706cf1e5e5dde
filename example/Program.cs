// Starts the app as a phone does: the platform named by the first argument (Android when there is
// none), the phone's web cookie store, then the app, shown; prints the page on screen.
using System;
using System.Linq;
using System.Net;
using LibraryMobileApp;
using LibraryMobileApp.Views;
using Nancy.TinyIoc;
using Xamarin.Forms;

Stubs.Platform.Init(args.FirstOrDefault() ?? Device.Android);
TinyIoCContainer.Current.Register(new CookieContainer());
var app = new App();
Stubs.Platform.LoadApplication(app);

var page = ((NavigationPage)app.MainPage).CurrentPage;
if (page is Library)
{
    var webView = page.FindByName<WebView>("webView");
    var address = ((UrlWebViewSource)webView.Source).Url;
    Console.WriteLine($"Library page: {address}");
    Console.WriteLine($"Cookies sent: {webView.Cookies.GetCookieHeader(new Uri(address))}");
}
else
{
    Console.WriteLine($"Error page, button: {page.Descendants().OfType<Button>().Single().Text}");
}
