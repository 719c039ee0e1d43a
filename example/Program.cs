/*
 * Builds a 25-row table of id, name and price, gives it to a PagedDataGrid set to ten rows per
 * page, and shows that grid as the content of a WPF window.
 */
using System;
using System.Data;
using System.Windows;

namespace Example
{
    /// <summary>
    /// The library's one example: 25 rows at 10 per page, so 3 pages, the last of 5 rows.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            var app = new Application();
            var table = new DataTable();
            table.Columns.Add("Id", typeof(int));
            table.Columns.Add("Name", typeof(string));
            table.Columns.Add("Price", typeof(decimal));
            for (int i = 1; i <= 25; i++)
            {
                // Price is i times 1.5 as a decimal, so row 25 gets 37.5.
                table.Rows.Add(i, "Item " + i, i * 1.5m);
            }
            var grid = new PagedDataGrid.PagedDataGrid();
            grid.DataCountPerPage = 10;
            grid.MyDataSource = table;
            app.Run(new Window { Title = "PagedDataGrid example", Content = grid });
        }
    }
}
