/*
 * Button handlers for a report tab that forward clicks to commands on the main window's view
 * model, reached through this control's Forms2TabControlVM data context. The import handlers pass
 * the fixed argument "Selected". The export handlers pass the report selected in the tab's view
 * model.
 */
using System.Linq.Expressions;
using System.Reactive.Subjects;
using System.Text.Json;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using Avalonia.Controls.Primitives;
using Avalonia.Input;
using Avalonia.Threading;
using Client_App.ViewModels.MainWindowTabs;
using ReactiveUI;



namespace Client_App.Views.MainWindowTabs
{
    public partial class Forms2TabControl : UserControl
    {
        public Forms2TabControl()
        {
            // Loads the markup, with its grid columns, before the control is used.
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }

        // Обработчики событий для кнопок
        private void ImportRaodb_Click(object sender, RoutedEventArgs e)
        {
            // If the data context is missing or of another type, the click does nothing.
            if (DataContext is Forms2TabControlVM vm)
            {
                vm.MainWindowVM.ImportRaodb.Execute("Selected");
            }
        }

        private void ImportExcel_Click(object sender, RoutedEventArgs e)
        {
            if (DataContext is Forms2TabControlVM vm)
            {
                vm.MainWindowVM.ImportExcel.Execute("Selected");
            }
        }

        private void ExportExcelAnalysis_Click(object sender, RoutedEventArgs e)
        {
            if (DataContext is Forms2TabControlVM vm)
            {
                // Passes whatever SelectedReport holds at the moment of the click.
                vm.MainWindowVM.ExcelExportFormAnalysis.Execute(vm.SelectedReport);
            }
        }

        private void ExportExcelPrint_Click(object sender, RoutedEventArgs e)
        {
            if (DataContext is Forms2TabControlVM vm)
            {
                // Takes the same report argument as the analysis export; only the target command
                // differs.
                vm.MainWindowVM.ExcelExportFormPrint.Execute(vm.SelectedReport);
            }
        }
    }
}
