/*
 * Entry point that starts App on the detected platform with ReactiveUI under the classic desktop
 * lifetime.
 */
using Avalonia;
using Avalonia.ReactiveUI;

namespace Client_App
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            AppBuilder.Configure<App>().UsePlatformDetect().UseReactiveUI().StartWithClassicDesktopLifetime(args);
        }
    }
}
