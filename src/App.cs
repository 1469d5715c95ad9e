/*
 * Sets up the Avalonia application. Initialize loads the Fluent theme and the DataGrid styles. The
 * window is then built around a Forms2TabControl whose data context wraps a new MainWindowVM, and
 * it is kept in MainWindow so that the file pickers and the tests can reach it.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Markup.Xaml.Styling;
using Avalonia.Themes.Fluent;
using Client_App.ViewModels;
using Client_App.ViewModels.MainWindowTabs;
using Client_App.Views.MainWindowTabs;

namespace Client_App
{
    public class App : Application
    {
        public Window? MainWindow { get; private set; }

        public override void Initialize()
        {
            Styles.Add(new FluentTheme());
            // The DataGrid theme ships separately, so without this include the grids would have no
            // template.
            Styles.Add(new StyleInclude(new Uri("avares://Client_App"))
            {
                Source = new Uri("avares://Avalonia.Controls.DataGrid/Themes/Fluent.xaml")
            });
        }

        public override void OnFrameworkInitializationCompleted()
        {
            MainWindow = new Window
            {
                Content = new Forms2TabControl { DataContext = new Forms2TabControlVM(new MainWindowVM()) }
            };
            if (ApplicationLifetime is IClassicDesktopStyleApplicationLifetime desktop)
            {
                desktop.MainWindow = MainWindow;
            }
        }
    }
}
