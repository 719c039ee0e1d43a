/*
 * Shows a DataTable in a grid one page at a time, with first, previous, next and last buttons and
 * a page-number combo. Assigning MyDataSource works out the page count, fills the combo with one
 * item per page and selects page 1. Each button handler only changes CurrentPosition and selects
 * the matching combo item, and comboGoTo_SelectionChanged then calls RefreshPage to copy that
 * page's rows into a fresh table for the grid. The CanExecute handlers enable each button from
 * CurrentPosition and the page count, and disable all four while no table is set.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Data;
using System.Windows.Input;

namespace PagedDataGrid
{
    /// <summary>
    /// PagedDataGrid.xaml 的交互逻辑
    /// </summary>
    public partial class PagedDataGrid : UserControl
    {
        public static readonly DependencyProperty AllRowCountProperty =
        DependencyProperty.Register("AllRowCount", typeof(int), typeof(PagedDataGrid), new UIPropertyMetadata(null));
        public int AllRowCount
        {
            get { return (int)GetValue(AllRowCountProperty); }
            set { SetValue(AllRowCountProperty, value); }
        }

        public static readonly DependencyProperty DataCountPerPageProperty =
        DependencyProperty.Register("DataCountPerPage", typeof(int), typeof(PagedDataGrid), new UIPropertyMetadata(null));
        public int DataCountPerPage
        {
            get { return (int)GetValue(DataCountPerPageProperty); }
            set { SetValue(DataCountPerPageProperty, value); }
        }

        /// <summary>
        /// One-based number of the page shown; it is 0 only when the table has no rows.
        /// </summary>
        private int CurrentPosition { get; set; }//当前页索引
        /// <summary>
        /// Holds the number of pages, not an index, so it is also the last page number.
        /// </summary>
        private int AllPosition { get; set; }//全部的页索引

        private DataTable MyDataContext { get; set; }
        /// <summary>
        /// Clone copies only the columns, so each read gives a new empty table with the source
        /// schema.
        /// </summary>
        private DataTable MyTempContext { get { return MyDataContext.Clone(); } }

        public object MyDataSource
        {
            get { return MyDataContext; }
            set
            {
                // The value must be a DataTable, because the cast throws on any other type.
                MyDataContext = (DataTable)value;
                AllRowCount = MyDataContext.Rows.Count;
                // Ceiling division: 2500 rows at 1000 per page gives 2, and the remainder of 500
                // adds a third page. DataCountPerPage is the divisor, so it must not be 0.
                AllPosition = AllRowCount / DataCountPerPage;
                if (MyDataContext.Rows.Count % DataCountPerPage > 0)
                {
                    AllPosition += 1;
                }
                this.txtPageCount.Text = AllPosition.ToString();
                // With no rows, CurrentPosition goes back to 0, equal to the page count, so no
                // paging button is enabled, and the grid is cleared.
                if (AllRowCount > 0)
                {
                    CurrentPosition = 1;
                }
                else
                {
                    CurrentPosition = 0;
                    this.dataGrid.DataContext = null;
                }
                // One item per page, holding the page number as an int, which the selection
                // handler parses back.
                comboGoTo.Items.Clear();
                for (int i = 1; i <= AllPosition; i++)
                {
                    var cmbi = new ComboBoxItem();
                    cmbi.Content = i;
                    comboGoTo.Items.Add(cmbi);
                }
                if (AllRowCount > 0)
                {
                    // Selecting the first item raises SelectionChanged, which draws page 1.
                    comboGoTo.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Clearing MyDataContext makes every CanExecute handler return false, so all four buttons
        /// are disabled. CurrentPosition, AllPosition and the page count text keep their old
        /// values.
        /// </summary>
        public void ResetMyDataSource()
        {
            this.MyDataContext = null;
            this.comboGoTo.Items.Clear();
            this.dataGrid.DataContext = null;
        }

        RoutedUICommand nextCmd = new RoutedUICommand();
        RoutedUICommand previousCmd = new RoutedUICommand();
        RoutedUICommand lastCmd = new RoutedUICommand();
        RoutedUICommand firstCmd = new RoutedUICommand();
        public PagedDataGrid()
        {
            InitializeComponent();
            // Sets the page size before any data source is assigned.
            this.DataCountPerPage = 1000;
            this.CommandBindings.Add(new CommandBinding(nextCmd, nextCmd_Executed, nextCmd_CanExecuted));
            this.CommandBindings.Add(new CommandBinding(previousCmd, previousCmd_Executed, previousCmd_CanExecuted));
            this.CommandBindings.Add(new CommandBinding(lastCmd, lastCmd_Executed, lastCmd_CanExecuted));
            this.CommandBindings.Add(new CommandBinding(firstCmd, firstCmd_Executed, firstCmd_CanExecuted));
            // Assigning the commands ties each button's enabled state to its CanExecute handler.
            butFirst.Command = firstCmd;
            butNext.Command = nextCmd;
            butLast.Command = lastCmd;
            butPrevious.Command = previousCmd;
        }
        #region 第一页
        // Each button selects its page in the jump-to combo, and comboGoTo_SelectionChanged draws
        // it, so the combo always shows the page drawn.
        private void firstCmd_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.CurrentPosition = 1;
            comboGoTo.SelectedIndex = CurrentPosition - 1;
        }
        /// <summary>
        /// Copies rows (CurrentPosition - 1) * DataCountPerPage up to CurrentPosition *
        /// DataCountPerPage - 1. For example, page 3 of 2500 rows at 1000 per page starts at 2000
        /// and stops at 2500, so it holds 500 rows.
        /// </summary>
        private void RefreshPage()
        {
            var tempTable = this.MyTempContext;
            for (int i = (CurrentPosition - 1) * DataCountPerPage; i < CurrentPosition * DataCountPerPage; i++)
            {
                if (i == AllRowCount)//如果是最后一页且不满DataCountPage第行
                {
                    break;
                }
                var nrow = tempTable.NewRow();
                // The values are copied through ItemArray into a new row of the cloned table, so
                // the grid binds to a separate table holding only this page.
                nrow.ItemArray = this.MyDataContext.Rows[i].ItemArray;

                tempTable.Rows.Add(nrow);
            }
            dataGrid.DataContext = null;
            dataGrid.DataContext = tempTable;
        }

        private void firstCmd_CanExecuted(object sender, CanExecuteRoutedEventArgs e)
        {
            if (MyDataContext == null)
            {
                e.CanExecute = false;
                return;
            }
            // Enabled only past page 1.
            if (CurrentPosition > 1)
            {
                e.CanExecute = true;
            }
            else
            {
                e.CanExecute = false;
            }
        }
        #endregion

        #region 最后一页
        private void lastCmd_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.CurrentPosition = AllPosition;
            comboGoTo.SelectedIndex = CurrentPosition - 1;
        }

        private void lastCmd_CanExecuted(object sender, CanExecuteRoutedEventArgs e)
        {
            if (MyDataContext == null)
            {
                e.CanExecute = false;
                return;
            }
            // Disabled once the last page is shown.
            if (CurrentPosition == AllPosition)
            {
                e.CanExecute = false;
            }
            else
            {
                e.CanExecute = true;
            }
        }
        #endregion

        #region 下一页
        private void nextCmd_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // nextCmd_CanExecuted disables this at the last page, so the index stays within the
            // combo's items.
            CurrentPosition++;
            comboGoTo.SelectedIndex = CurrentPosition - 1;
        }

        private void nextCmd_CanExecuted(object sender, CanExecuteRoutedEventArgs e)
        {
            if (MyDataContext == null)
            {
                e.CanExecute = false;
                return;
            }
            if (CurrentPosition == AllPosition)
            {
                e.CanExecute = false;
            }
            else
            {
                e.CanExecute = true;
            }
        }
        #endregion

        #region 上一页
        private void previousCmd_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // previousCmd_CanExecuted allows this only above page 1, so the index never drops
            // below 0.
            CurrentPosition--;
            comboGoTo.SelectedIndex = CurrentPosition - 1;
        }

        private void previousCmd_CanExecuted(object sender, CanExecuteRoutedEventArgs e)
        {
            if (MyDataContext == null)
            {
                e.CanExecute = false;
                return;
            }
            if (CurrentPosition > 1)
            {
                e.CanExecute = true;
            }
            else
            {
                e.CanExecute = false;
            }
        }
        #endregion

        #region 选择下拉框
        private void comboGoTo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // AddedItems is empty when the selection is cleared, so nothing is redrawn then.
                if (e.AddedItems.Count > 0)
                {
                    var cbi = e.AddedItems[0] as ComboBoxItem;
                    this.CurrentPosition = int.Parse(cbi.Content.ToString());
                    RefreshPage();
                }
            }
            catch (Exception exc)
            {
                // Any failure while parsing or drawing is shown in a message box instead of being
                // thrown further.
                MessageBox.Show(exc.Message);
            }
        }
        #endregion
    }
}
