/*
 * Keeps the imported reports in Reports. The two import commands append every report read from
 * raodb JSON files or from Excel workbooks, and the two export commands write one report to a new
 * workbook in a column layout or a printable row layout. Every file path comes through AskFiles,
 * which defaults to the main window's pickers and can be swapped, so the tests can feed paths
 * without dialogs.
 */
using System.Collections.ObjectModel;
using System.Text.Json;
using System.Windows.Input;
using Avalonia;
using Avalonia.Platform.Storage;
using Client_App.Models;
using ClosedXML.Excel;
using ReactiveUI;

namespace Client_App.ViewModels
{
    public class MainWindowVM
    {
        public ObservableCollection<Report> Reports { get; } = new();

        /// <summary>
        /// Takes an extension and a save flag and returns the chosen paths; an empty array means
        /// the dialog was cancelled, and saving uses only the first path.
        /// </summary>
        public Func<string, bool, Task<string[]>> AskFiles { get; set; } = AskMainWindow;

        public ICommand ImportRaodb { get; }
        public ICommand ImportExcel { get; }
        public ICommand ExcelExportFormAnalysis { get; }
        public ICommand ExcelExportFormPrint { get; }

        public MainWindowVM()
        {
            ImportRaodb = ReactiveCommand.CreateFromTask<string>(_ => ImportAsync("raodb",
                path => JsonSerializer.Deserialize<Report[]>(File.ReadAllText(path))!));
            ImportExcel = ReactiveCommand.CreateFromTask<string>(_ => ImportAsync("xlsx", ReadExcel));
            ExcelExportFormAnalysis = ReactiveCommand.CreateFromTask<Report?>(report => ExportAsync(report, false));
            ExcelExportFormPrint = ReactiveCommand.CreateFromTask<Report?>(report => ExportAsync(report, true));
        }

        /// <summary>
        /// Files are read one after another and their reports are appended with no duplicate check,
        /// so importing a file twice lists its reports twice.
        /// </summary>
        private async Task ImportAsync(string extension, Func<string, IEnumerable<Report>> read)
        {
            foreach (var path in await AskFiles(extension, false))
            {
                foreach (var report in read(path))
                {
                    Reports.Add(report);
                }
            }
        }

        private static List<Report> ReadExcel(string path)
        {
            using var workbook = new XLWorkbook(path);
            var properties = typeof(Report).GetProperties();
            // Skip(1) drops the first used row as the header, and column i+1 fills property i, so
            // column A goes to RegNo and column H to Comments; ToList reads every row before the
            // using statement disposes the workbook.
            return workbook.Worksheet(1).RowsUsed().Skip(1).Select(row =>
            {
                var report = new Report();
                for (var i = 0; i < properties.Length; i++)
                {
                    properties[i].SetValue(report, row.Cell(i + 1).GetString());
                }
                return report;
            }).ToList();
        }

        private async Task ExportAsync(Report? report, bool print)
        {
            // A null report skips the dialog, so nothing is saved when no report is selected.
            var paths = report == null ? [] : await AskFiles("xlsx", true);
            if (paths.Length == 0)
            {
                return;
            }
            using var workbook = new XLWorkbook();
            var sheet = workbook.AddWorksheet("Отчет");
            var properties = typeof(Report).GetProperties();
            for (var i = 0; i < properties.Length; i++)
            {
                // For Comments, at index 7, the analysis layout puts the header in H1 and the
                // value in H2, while the print layout puts them in A8 and B8; null values are
                // written as empty text.
                var header = print ? sheet.Cell(i + 1, 1) : sheet.Cell(1, i + 1);
                header.Value = Report.Headers[i];
                (print ? header.CellRight() : header.CellBelow()).Value = (string?)properties[i].GetValue(report) ?? "";
            }
            if (print)
            {
                sheet.Columns().AdjustToContents();
                sheet.PageSetup.FitToPages(1, 1);
            }
            workbook.SaveAs(paths[0]);
        }

        private static async Task<string[]> AskMainWindow(string extension, bool save)
        {
            var storage = ((App)Application.Current!).MainWindow!.StorageProvider;
            FilePickerFileType[] types = [new(extension) { Patterns = ["*." + extension] }];
            if (save)
            {
                var file = await storage.SaveFilePickerAsync(new FilePickerSaveOptions
                {
                    FileTypeChoices = types, DefaultExtension = extension
                });
                return file == null ? [] : [file.TryGetLocalPath()!];
            }
            var files = await storage.OpenFilePickerAsync(new FilePickerOpenOptions
            {
                AllowMultiple = true, FileTypeFilter = types
            });
            return files.Select(f => f.TryGetLocalPath()!).ToArray();
        }
    }
}
