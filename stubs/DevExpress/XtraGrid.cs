// Stands in for DevExpress's grid over the Windows Forms DataGridView, with a footer of summaries.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.Data
{
    public enum CustomSummaryProcess
    {
        Start,
        Calculate,
        Finalize
    }

    public class CustomSummaryEventArgs : EventArgs
    {
        public CustomSummaryProcess SummaryProcess { get; set; }
        public object Item { get; set; }
        public object TotalValue { get; set; }
    }
}

namespace DevExpress.XtraGrid
{
    public class GridColumnSummaryItem
    {
        public string FieldName { get; set; }
    }

    /// <summary>
    /// Shows DataSource in the columns of its MainView, and their summaries in a footer.
    /// </summary>
    public class GridControl : Panel
    {
        internal readonly DataGridView Grid = new DataGridView
        {
            Dock = DockStyle.Fill,
            ReadOnly = true,
            AutoGenerateColumns = false,
            AllowUserToAddRows = false,
            RowHeadersVisible = false,
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
        };

        internal readonly Label Footer = new Label { Dock = DockStyle.Bottom, Height = 22 };
        private GridView _mainView;

        public GridControl()
        {
            Controls.Add(Grid);
            Controls.Add(Footer);
            Grid.BringToFront();
        }

        public object DataSource
        {
            get => Grid.DataSource;
            set => Grid.DataSource = value;
        }

        public GridView MainView
        {
            get => _mainView;
            set
            {
                _mainView = value;
                value.GridControl = this;
                foreach (var column in value.Columns)
                {
                    Grid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = column.FieldName, HeaderText = column.Caption });
                }
            }
        }
    }
}

namespace DevExpress.XtraGrid.Columns
{
    public class GridColumn
    {
        public string FieldName { get; set; }
        public string Caption { get; set; }
        public GridColumnSummaryItem SummaryItem { get; set; }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridView : Component
    {
        public event EventHandler<CustomSummaryEventArgs> CustomSummaryCalculate;

        public List<GridColumn> Columns { get; } = new List<GridColumn>();

        public GridControl GridControl { get; internal set; }

        /// <summary>
        /// Reads the rows again, then the summaries.
        /// </summary>
        public void LayoutChanged()
        {
            var rows = GridControl.DataSource;
            GridControl.DataSource = null;
            GridControl.DataSource = rows;
            UpdateTotalSummary();
        }

        /// <summary>
        /// Each column's summary item is finalised by the CustomSummaryCalculate handlers; the
        /// footer shows the TotalValues in column order.
        /// </summary>
        public void UpdateTotalSummary()
        {
            // Only the Finalize step is raised, once per column that has a summary item, and
            // TotalValue starts null. DevExpress's grid raises Start and a Calculate for each row
            // before Finalize, so a handler that totals rows in those steps adds up nothing here.
            GridControl.Footer.Text = string.Join("   ", Columns.Where(c => c.SummaryItem != null).Select(c =>
            {
                var e = new CustomSummaryEventArgs { SummaryProcess = CustomSummaryProcess.Finalize, Item = c.SummaryItem };
                CustomSummaryCalculate?.Invoke(this, e);
                return e.TotalValue;
            }));
        }
    }
}
