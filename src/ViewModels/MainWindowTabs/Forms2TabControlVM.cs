/*
 * Tab view-model holding the shared MainWindowVM and a settable selected report.
 */
using Client_App.Models;

namespace Client_App.ViewModels.MainWindowTabs
{
    public class Forms2TabControlVM(MainWindowVM mainWindowVM)
    {
        public MainWindowVM MainWindowVM { get; } = mainWindowVM;
        public Report? SelectedReport { get; set; }
    }
}
