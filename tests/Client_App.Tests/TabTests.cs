/*
 * Drives the real window headlessly. Each test swaps AskFiles for a stub that returns the given
 * paths, clicks one of the text buttons by index, and then checks Reports or the workbook saved at
 * the temporary path. Indexes 0 to 3 are used as raodb import, Excel import, analysis export and
 * print export.
 */
using System.Text.Json;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Headless;
using Avalonia.Headless.XUnit;
using Avalonia.Interactivity;
using Avalonia.ReactiveUI;
using Avalonia.Threading;
using Avalonia.VisualTree;
using Client_App.Models;
using Client_App.ViewModels;
using Client_App.ViewModels.MainWindowTabs;
using ClosedXML.Excel;
using Xunit;

[assembly: AvaloniaTestApplication(typeof(Client_App.Tests.TabTests))]

namespace Client_App.Tests
{
    public class TabTests
    {
        private readonly Window window = ((App)Application.Current!).MainWindow!;
        /// <summary>
        /// GetTempFileName creates its file, but the added extension names a file that does not
        /// exist yet, so the cancel test can check that no export was written.
        /// </summary>
        private readonly string path = Path.GetTempFileName() + ".xlsx";
        private readonly Report sample = new() { RegNo = "12001", ShortName = "ООО Ромашка", Comments = "первый" };

        public static AppBuilder BuildAvaloniaApp()
        {
            return AppBuilder.Configure<App>().UseHeadless(new AvaloniaHeadlessPlatformOptions()).UseReactiveUI();
        }

        private MainWindowVM VM => ((Forms2TabControlVM)((Control)window.Content!).DataContext!).MainWindowVM;

        /// <summary>
        /// Showing the window and running the queued jobs lets layout build the visual tree before
        /// it is searched.
        /// </summary>
        private IEnumerable<T> Find<T>()
        {
            window.Show();
            Dispatcher.UIThread.RunJobs();
            return window.GetVisualDescendants().OfType<T>();
        }

        private void Click(int index, params string[] files)
        {
            // Task.FromResult completes at once, so running the jobs after the click lets the
            // command finish; with no files, the stub acts like a cancelled dialog.
            VM.AskFiles = (_, _) => Task.FromResult(files);
            Find<Button>().Where(b => b.Content is string).ElementAt(index).RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
            Dispatcher.UIThread.RunJobs();
        }

        private IXLWorksheet Export(int index)
        {
            VM.Reports.Add(sample);
            // The export checks expect this selection to reach the command as its report.
            Find<DataGrid>().Single().SelectedItem = sample;
            Click(index, path);
            return new XLWorkbook(path).Worksheet(1);
        }

        [AvaloniaFact]
        public void StartShowsHeadersButtonsAndReports()
        {
            VM.Reports.Add(sample);
            Assert.Superset(Report.Headers.Append("ООО Ромашка").ToHashSet(), Find<TextBlock>().Select(t => t.Text!).ToHashSet());
            Assert.Equal(4, Find<Button>().Count(b => b.Content is string));
        }

        [AvaloniaFact]
        public void ImportRaodbAddsEveryReport()
        {
            File.WriteAllText(path, JsonSerializer.Serialize(new[] { new Report { RegNo = "1" }, sample }));
            Click(0, path);
            Assert.Equal(2, VM.Reports.Count);
            // Report has no equality, so the imported copy is compared through its JSON form.
            Assert.Equal(JsonSerializer.Serialize(sample), JsonSerializer.Serialize(VM.Reports[1]));
        }

        [AvaloniaFact]
        public void ImportExcelReadsRowsAfterHeaders()
        {
            using (var workbook = new XLWorkbook())
            {
                var sheet = workbook.AddWorksheet("1");
                sheet.Cell("A1").Value = "Рег. №";
                sheet.Cell("A2").Value = "1";
                sheet.Cell("H2").Value = "первый";
                sheet.Cell("B4").Value = "АО Лютик";
                workbook.SaveAs(path);
            }
            Click(1, path);
            // Row 2 gives "1" + "" + "первый", row 3 is unused and so is skipped, and row 4 gives
            // only "АО Лютик".
            Assert.Equal(new[] { "1первый", "АО Лютик" }, VM.Reports.Select(r => r.RegNo + r.ShortName + r.Comments));
        }

        [AvaloniaFact]
        public void ExportForAnalysisPutsHeadersAboveValues()
        {
            var sheet = Export(2);
            Assert.Equal(("Комментарий", "первый"), (sheet.Cell("H1").GetString(), sheet.Cell("H2").GetString()));
        }

        [AvaloniaFact]
        public void ExportForPrintPutsHeadersBesideValues()
        {
            var sheet = Export(3);
            Assert.Equal(("Комментарий", "первый"), (sheet.Cell("A8").GetString(), sheet.Cell("B8").GetString()));
            Assert.True(sheet.PageSetup.PagesWide == 1 && sheet.PageSetup.PagesTall == 1);
        }

        [AvaloniaFact]
        public void CancelledDialogsAndNoSelectionDoNothing()
        {
            Click(0);
            // The first click imports nothing, and this export, with no selected report, opens no
            // dialog and writes no file.
            Click(2, path);
            Assert.Empty(VM.Reports);
            Assert.False(File.Exists(path));
        }
    }
}
