/*
 * Converts between Excel files and DataTables with NPOI. ExcelToTable reads the first sheet of a
 * file at an app-relative path, using header cell text as column names and every later row as
 * strings. TableToExcel writes a header row and all values as text, choosing .xls or .xlsx by the
 * file's extension.
 */
using System;
using System.Data;
using System.IO;
using System.Web;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

/// <summary>
/// Excel 与 DataTable 互转（第一张工作表，第一行为列名）
/// </summary>
public class ExcelHelper
{
    public static DataTable ExcelToTable(string url)
    {
        DataTable dt = new DataTable();
        IWorkbook book;
        using (FileStream fs = File.OpenRead(HttpContext.Current.Server.MapPath(url)))
        {
            // WorkbookFactory detects the format from the content; the whole workbook is read
            // before the stream closes.
            book = WorkbookFactory.Create(fs);
        }
        ISheet sheet = book.GetSheetAt(0);
        IRow header = sheet.GetRow(sheet.FirstRowNum);
        if (header == null) return dt;
        DataFormatter formatter = new DataFormatter();
        // LastCellNum is one past the last cell index, so this covers every header cell. An empty
        // header gets a default name such as Column1, while a repeated name makes Columns.Add
        // throw.
        for (int c = 0; c < header.LastCellNum; c++)
        {
            dt.Columns.Add(formatter.FormatCellValue(header.GetCell(c)).Trim());
        }
        // A null row has no cells stored and is skipped rather than added as a blank row.
        for (int r = sheet.FirstRowNum + 1; r <= sheet.LastRowNum; r++)
        {
            IRow row = sheet.GetRow(r);
            if (row == null) continue;
            DataRow dr = dt.NewRow();
            bool empty = true;
            // Cells to the right of the last header column are ignored, and missing cells leave
            // DBNull in the row.
            for (int c = 0; c < dt.Columns.Count; c++)
            {
                ICell cell = row.GetCell(c);
                if (cell == null) continue;
                // Date-formatted numeric cells use DateTime.ToString in the current culture, not
                // the cell's own format.
                string value = cell.CellType == CellType.Numeric && DateUtil.IsCellDateFormatted(cell)
                    ? cell.DateCellValue.ToString() : formatter.FormatCellValue(cell);
                dr[c] = value;
                if (value != "") empty = false;
            }
            // A row is dropped when every present cell formats to "".
            if (!empty) dt.Rows.Add(dr);
        }
        return dt;
    }

    public static void TableToExcel(DataTable dt, string url)
    {
        string file = HttpContext.Current.Server.MapPath(url);
        // Only a .xls extension, in any case, gets the older HSSF format; any other name gets
        // XSSF.
        IWorkbook book = file.EndsWith(".xls", StringComparison.OrdinalIgnoreCase) ? (IWorkbook)new HSSFWorkbook() : new XSSFWorkbook();
        ISheet sheet = book.CreateSheet("Sheet1");
        IRow header = sheet.CreateRow(0);
        for (int c = 0; c < dt.Columns.Count; c++) header.CreateCell(c).SetCellValue(dt.Columns[c].ColumnName);
        for (int r = 0; r < dt.Rows.Count; r++)
        {
            IRow row = sheet.CreateRow(r + 1);
            // ToString turns DBNull into "" and numbers into text cells.
            for (int c = 0; c < dt.Columns.Count; c++) row.CreateCell(c).SetCellValue(dt.Rows[r][c].ToString());
        }
        using (FileStream fs = File.Create(file))
        {
            book.Write(fs);
        }
    }
}
