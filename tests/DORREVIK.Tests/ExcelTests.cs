/*
 * Builds a one-sheet workbook in a fresh temporary folder, runs Excel.ImportExcel with that folder
 * as current directory, and compares Stock.txt with three numbers. Parallel test runs are turned
 * off for the whole assembly, so this directory change and the App tests' static URLs are not
 * shared between running tests.
 */
using System;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml;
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
            // Disposing the document saves the file before the import opens it.
            using (var document = SpreadsheetDocument.Create(book, DocumentFormat.OpenXml.SpreadsheetDocumentType.Workbook))
            {
                WorkbookPart workbook = document.AddWorkbookPart();
                // Id "rId1" must match the relationship id given to the worksheet part below, so
                // the sheet resolves to that part.
                workbook.Workbook = new Workbook(new Sheets(new Sheet { Id = "rId1", SheetId = 1, Name = "Stock" }));
                // Text cells hold indexes into the shared strings: Name, Code, S, T.
                workbook.AddNewPart<SharedStringTablePart>().SharedStringTable = new SharedStringTable(
                    new[] { "Name", "Code", "S", "T" }.Select(text => new SharedStringItem(new Text(text))));
                workbook.AddNewPart<WorksheetPart>("rId1").Worksheet = new Worksheet(new SheetData(
                    Row(1, null, "1", "", "A", "B"),
                    Row(2, "0", "2", null, "4", "2"),
                    Row(3, "0", "3", "x", "2.5", "1.5"),
                    Row(4, "0", "3", "x", "4", null)));
            }

            string before = Directory.GetCurrentDirectory();
            Directory.SetCurrentDirectory(folder);
            try
            {
                new Excel().ImportExcel(book);
            }
            finally
            {
                // Restored in finally so a throwing import does not leave later tests in the
                // temporary folder.
                Directory.SetCurrentDirectory(before);
            }

            // Convert.ToString writes each number with the current culture's decimal separator. On
            // Windows the rooted second path makes Path.Combine ignore folder; elsewhere it is
            // joined under folder.
            Assert.Equal(new[] { Convert.ToString(0.5), Convert.ToString(0.625), Convert.ToString(1.0) },
                File.ReadAllLines(Path.Combine(folder, @"C:\Stock\Stock.txt")));
        }

        // Cells carry their column as a spreadsheet program writes them; a null value leaves the cell
        // out of the file, an empty one stores it with formatting only.
        static Row Row(int number, string name, string code, params string[] values)
        {
            // Null cells are dropped after their letter is chosen, so row 2's missing C cell
            // leaves its next cell as D2; "ABCDE" allows five cells at most.
            return new Row(new[] { name, code }.Concat(values).Select((text, column) => text == null ? null : new Cell
            {
                CellReference = "ABCDE"[column] + number.ToString(),
                DataType = column < 2 ? new EnumValue<CellValues>(CellValues.SharedString) : null,
                CellValue = text == "" ? null : new CellValue(text),
                StyleIndex = text == "" ? 1U : null
            }).Where(cell => cell != null));
        }
    }
}
