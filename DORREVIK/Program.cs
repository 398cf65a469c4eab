/*
 * Reads a workbook path from the console, hands it to Excel.ImportExcel, and reports any failure
 * by its message, which stays empty on success.
 */
using System;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
namespace DORREVIK
{
    class Program
    {
        static void Main(string[] args)
        {
         string msg="";
            try
            {
                Console.WriteLine("Enter Excel path ");
                var path= Console.ReadLine();
                Excel excel = new Excel();
                excel.ImportExcel(path);
            }
            catch (Exception ex) {
                // Any exception ends the import, and only its message is printed.
                msg = ex.Message;
            }
            Console.WriteLine(msg);
            Console.ReadKey();

        }
      
    }
}
