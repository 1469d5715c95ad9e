/*
 * Plain string record of one report. ReadExcel and ExportAsync pair column i and Headers[i] with
 * the i-th property from GetProperties, so the eight headers and the eight properties must stay in
 * the same order.
 */
namespace Client_App.Models
{
    public class Report
    {
        public static readonly string[] Headers =
        {
            "Рег. №", "Сокращенное наименование", "ОКПО", "Форма", "Отчетный год", "Дата выгрузки",
            "Номер корректировки", "Комментарий"
        };

        public string? RegNo { get; set; }
        public string? ShortName { get; set; }
        public string? Okpo { get; set; }
        public string? FormNum { get; set; }
        public string? Year { get; set; }
        public string? ExportDate { get; set; }
        public string? CorrectionNumber { get; set; }
        public string? Comments { get; set; }
    }
}
