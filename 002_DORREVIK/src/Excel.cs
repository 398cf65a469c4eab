using System;
using System.IO;
using System.Text;
using System.Data;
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
            SpreadsheetDocument spreadSheetDocument = SpreadsheetDocument.Open(path, false);
            DataTable dt = new DataTable();
            WorkbookPart workbookPart = spreadSheetDocument.WorkbookPart;

            IEnumerable<Sheet> sheets = spreadSheetDocument.WorkbookPart.Workbook.GetFirstChild<Sheets>().Elements<Sheet>();

            string relationshipId = "rId7";
           
            WorksheetPart worksheetPart = (WorksheetPart)spreadSheetDocument.WorkbookPart.GetPartById(relationshipId);

            SheetData sheetData = worksheetPart.Worksheet.GetFirstChild<SheetData>();
           
            IEnumerable<Row> rows = sheetData.Descendants<Row>(); 
            // The first row supplies the column names, so it needs at least five cells for the
            // writes to indexes 1, 3 and 4 to succeed.
            foreach (Cell cell in rows.ElementAt(0))
            {    
                dt.Columns.Add(GetCellValue(spreadSheetDocument, cell));
            }
          
            UInt32 count = 0;
            foreach (Row row in rows)
            {
                DataRow tempRow = dt.NewRow();
                // Cells are picked by position among the cells the row actually stores, so a blank
                // cell left out of the file moves later values one place left.
                tempRow[1] = GetCellValue(spreadSheetDocument, row.Descendants<Cell>().ElementAt(1));
                tempRow[3] = GetCellValue(spreadSheetDocument, row.Descendants<Cell>().ElementAt(3));
                tempRow[4] = GetCellValue(spreadSheetDocument, row.Descendants<Cell>().ElementAt(4));

              
                // Skips the header row, which is read like the others but holds names instead of
                // numbers.
                if(count > 0)
            {
                    string code = Convert.ToString(tempRow.ItemArray[1]);
        // Convert.ToInt32 on text such as "2.5" throws, which ends the whole import.
        double val1 = Convert.ToInt32(tempRow.ItemArray[3]);
        double val2 = Convert.ToInt32(tempRow.ItemArray[4]);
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
            // The cell must hold a value, because CellValue is read here without any check.
            string value = cell.CellValue.InnerXml;
            

            if (cell.DataType != null && cell.DataType.Value == CellValues.SharedString)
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
            StringBuilder sbFlub = new StringBuilder();
            sbFlub.Append(val);
            sw.WriteLine(sbFlub);
            sw.Close();
        }
    }
}
