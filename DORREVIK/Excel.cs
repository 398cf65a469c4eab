using System;
using System.IO;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Collections.Generic;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
namespace DORREVIK
{
    class Excel
    {
        public void ImportExcel(String path)
        {
            //Open spreadsheet with read-only mode as parameter
            using SpreadsheetDocument spreadSheetDocument = SpreadsheetDocument.Open(path, false);
            DataTable dt = new DataTable();

            IEnumerable<Sheet> sheets = spreadSheetDocument.WorkbookPart.Workbook.GetFirstChild<Sheets>().Elements<Sheet>();

            string relationshipId = sheets.First().Id;
           
            WorksheetPart worksheetPart = (WorksheetPart)spreadSheetDocument.WorkbookPart.GetPartById(relationshipId);

            SheetData sheetData = worksheetPart.Worksheet.GetFirstChild<SheetData>();
           
            IEnumerable<Row> rows = sheetData.Descendants<Row>(); 
            // The first row supplies the column names, so it needs a cell in column E for the
            // writes to indexes 1, 3 and 4 to succeed; a blank cell left out of it still takes its column.
            foreach (Cell cell in rows.ElementAt(0))
            {    
                while (dt.Columns.Count < ColumnOf(cell, dt.Columns.Count)) dt.Columns.Add();
                dt.Columns.Add(GetCellValue(spreadSheetDocument, cell));
            }
          
            UInt32 count = 0;
            foreach (Row row in rows)
            {
                DataRow tempRow = dt.NewRow();
                // Cells are picked by column (B, D and E), so a blank cell left out of the file moves
                // nothing.
                tempRow[1] = GetCellValue(spreadSheetDocument, CellAt(row, 1));
                tempRow[3] = GetCellValue(spreadSheetDocument, CellAt(row, 3));
                tempRow[4] = GetCellValue(spreadSheetDocument, CellAt(row, 4));

              
                // Skips the header row, which is read like the others but holds names instead of
                // numbers.
                if(count > 0)
            {
                    string code = Convert.ToString(tempRow.ItemArray[1]);
        // The workbook stores numbers such as "2.5" in invariant form; a blank cell counts as 0.
        double val1 = Convert.ToDouble(tempRow.ItemArray[3] as string, CultureInfo.InvariantCulture);
        double val2 = Convert.ToDouble(tempRow.ItemArray[4] as string, CultureInfo.InvariantCulture);
        double percentage = 0.00;
                    if (code == "S")
                    {
                        // For val1 = 4 and val2 = 2 this gives 0.5; with val1 = 0 the double
                        // division gives infinity or NaN and does not throw.
                        percentage = val2 / val1;
                    }
                    else {
                        // For val1 = 4 and val2 = 2 this gives 4 / 6 = 0.666…
                        percentage = val1 / (val1 + val2);
                    }
        
            Console.WriteLine(percentage);
                    Updatetxt(Convert.ToString(percentage));
            }
                    
                count++;
            }
            if (dt.Rows.Count > 0)
            {
                dt.Rows.RemoveAt(0);
            }
         
        }

        private static string GetCellValue(SpreadsheetDocument document, Cell cell)
        {
            SharedStringTablePart stringTablePart = document.WorkbookPart.SharedStringTablePart;
            // A blank cell, left out of the file or stored with formatting only, has no value.
            string value = cell?.CellValue?.InnerXml;
            

            if (cell?.DataType != null && cell.DataType.Value == CellValues.SharedString)
            {
                // A shared string cell stores an index into the workbook's string table, not the
                // text itself.
                return stringTablePart.SharedStringTable.ChildElements[Int32.Parse(value)].InnerText;
            }
            else
            {
                return value;
            }

        }

        // The cell in the given column (0 for A) of the row, or null where the file leaves it out.
        private static Cell CellAt(Row row, int column)
        {
            int index = -1;
            foreach (Cell cell in row.Elements<Cell>())
            {
                index = ColumnOf(cell, index + 1);
                if (index == column) return cell;
            }
            return null;
        }

        // A cell's column from its reference such as "D7"; a cell without one follows the one before it.
        private static int ColumnOf(Cell cell, int next)
        {
            return cell.CellReference == null ? next : cell.CellReference.Value.TakeWhile(char.IsLetter).Aggregate(0, (n, c) => n * 26 + c - 'A' + 1) - 1;
        }

        /// <summary>
        /// Each call opens, appends one line and closes, so results stay in row order.
        /// </summary>
        public static void Updatetxt(string val)
        {

            if (!Directory.Exists(@"C:\Stock"))
            {
                Directory.CreateDirectory(@"C:\Stock");
            }
            // @ treats the string as its contents without potential escape sequences.
            FileStream fs = new FileStream(@"C:\Stock\Stock.txt", FileMode.Append, FileAccess.Write, FileShare.Write); // Will Create New file if does not exist.
            StreamWriter sw = new StreamWriter(fs);
            sw.WriteLine(val);
            sw.Close();
        }
    }
}
