using ClosedXML.Excel;

namespace Melbera.CrossCutting
{
    public static class ExcelReport
    {
        // Writes the rows (their properties are the columns) to StaticFiles/Reports/Name_<guid>.xlsx and returns the file name; null when there are no rows
        public static string Generate<T>(IEnumerable<T> rows, string name)
        {
            List<T> list = rows.ToList();
            if (list.Count == 0)
            {
                return null;
            }
            string fileName = name + "_" + Guid.NewGuid().ToString() + ".xlsx";
            using (XLWorkbook workbook = new XLWorkbook())
            {
                workbook.Worksheets.Add(name).Cell(1, 1).InsertTable(list);
                workbook.SaveAs(Path.Combine(Directory.GetCurrentDirectory(), "StaticFiles", "Reports", fileName));
            }
            return fileName;
        }
    }
}
