/*
 * A form whose only control is a read-only grid filling it; the title constructor replaces the
 * default caption "Bookings".
 */
using System.Data;
using System.Windows.Forms;

namespace BridaTra
{
    /// <summary>
    /// Shows the rows of a table in a read-only grid.
    /// </summary>
    public class frmTableView : Form
    {
        private DataGridView dataGridView1;

        public frmTableView()
        {
            InitializeComponent();
        }

        public frmTableView(string title) : this()
        {
            this.Text = title;
        }

        /// <summary>
        /// Binds the table itself, so the grid shows its rows as they are at the time and as they
        /// change later.
        /// </summary>
        public void ShowRecords(DataTable table)
        {
            dataGridView1.DataSource = table;
        }

        private void InitializeComponent()
        {
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.TabIndex = 0;
            // 
            // frmTableView
            // 
            this.ClientSize = new System.Drawing.Size(800, 450);
            this.Controls.Add(this.dataGridView1);
            this.Name = "frmTableView";
            this.Text = "Bookings";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
