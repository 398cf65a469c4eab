using System;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DORREVIK.Tests
{
    public class ExcelTests
    {
        [Fact]
        public void Import_writes_each_data_rows_percentage_to_Stock_txt()
        {
            string folder = Directory.CreateTempSubdirectory().FullName;
            string book = Path.Combine(folder, "stock.xlsx");
            using (var document = SpreadsheetDocument.Create(book, DocumentFormat.OpenXml.SpreadsheetDocumentType.Workbook))
            {
                WorkbookPart workbook = document.AddWorkbookPart();
                workbook.Workbook = new Workbook(new Sheets(new Sheet { Id = "rId7", SheetId = 1, Name = "Stock" }));
                // Text cells hold indexes into the shared strings: Name, Code, S, T.
                workbook.AddNewPart<SharedStringTablePart>().SharedStringTable = new SharedStringTable(
                    new[] { "Name", "Code", "S", "T" }.Select(text => new SharedStringItem(new Text(text))));
                workbook.AddNewPart<WorksheetPart>("rId7").Worksheet = new Worksheet(new SheetData(
                    Row("0", "1", "x", "A", "B"),
                    Row("0", "2", "x", "4", "2"),
                    Row("0", "3", "x", "4", "2")));
            }

            string before = Directory.GetCurrentDirectory();
            Directory.SetCurrentDirectory(folder);
            try
            {
                new Excel().ImportExcel(book);
            }
            finally
            {
                Directory.SetCurrentDirectory(before);
            }

            Assert.Equal(new[] { Convert.ToString(0.5), Convert.ToString(4.0 / 6) },
                File.ReadAllLines(Path.Combine(folder, @"C:\Stock\Stock.txt")));
        }

        static Row Row(string name, string code, params string[] values)
        {
            return new Row(new[] { name, code }.Select(index => new Cell { DataType = CellValues.SharedString, CellValue = new CellValue(index) })
                .Concat(values.Select(value => new Cell { CellValue = new CellValue(value) })));
        }
    }
}
