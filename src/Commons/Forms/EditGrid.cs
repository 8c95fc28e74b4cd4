/*
 * A toolbar-and-grid control that lists objects of ItemType, one per row. Columns come from
 * reflection over the ItemType properties marked with EditGridItemAttribute. A hidden first column
 * keeps each row's object, and GetList, Edit and Swap read it back from there. Callers set
 * ItemType, call Initialize, then AddRow. When a property cell changes, the row's object is
 * rebuilt from the cells as a new instance. Editing through a dialog is left to the StartEdit
 * callback.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;

namespace EldeTor.Commons.Forms {
    public partial class EditGrid : UserControl {
        /// <summary>
        /// Pairs a reflected property with its attribute; ColumnName is the key by which SetRow and
        /// GetRowObject look up cells.
        /// </summary>
        private class EditGridColumn {
            private PropertyInfo _propertyInfo;
            public PropertyInfo PropertyInfo {
                get { return _propertyInfo; }
                set { _propertyInfo = value; }
            }

            private EditGridItemAttribute _attribute;
            public EditGridItemAttribute Attribute {
                get { return _attribute; }
                set { _attribute = value; }
            }

            private string _columnName = string.Empty;
            public string ColumnName {
                get { return _columnName; }
                set { _columnName = value; }
            }

            private string _columnText = string.Empty;
            public string ColumnText {
                get { return _columnText; }
                set { _columnText = value; }
            }
        }

        private Type _itemType;
        public Type ItemType {
            get { return _itemType; }
            set { _itemType = value; }
        }
        /// <summary>
        /// Rows whose stored object is null or not a T are skipped, so the list can be shorter than
        /// the row count.
        /// </summary>
        public List<T> GetList<T>() {
            var list = new List<T>();
            foreach (DataGridViewRow row in dataGridView.Rows) {
                object obj = row.Cells["オブジェクト"].Value;
                if (obj is T) {
                    list.Add((T)obj);
                }
            }
            return list;
        }

        /// <summary>
        /// Also passed on to the inner grid; the designer starts the grid read-only, so in-cell
        /// editing needs this set to false.
        /// </summary>
        private bool _readOnly = true;
        public bool ReadOnly {
            get { return _readOnly; }
            set {
                _readOnly = value;
                dataGridView.ReadOnly = value;
            }
        }

        private bool _visibleEdit = true;
        public bool VisibleEdit {
            get { return _visibleEdit; }
            set {
                _visibleEdit = value;
                editToolStripButton.Visible = value;
            }
        }

        private bool _visibleNew = true;
        public bool VisibleNew {
            get { return _visibleNew; }
            set {
                _visibleNew = value;
                newToolStripButton.Visible = value;
            }
        }

        private bool _visibleDelete = true;
        public bool VisibleDelete {
            get { return _visibleDelete; }
            set {
                _visibleDelete = value;
                deleteToolStripButton.Visible = value;
            }
        }

        private bool _visibleUpDown = true;
        public bool VisibleUpDown {
            get { return _visibleUpDown; }
            set {
                _visibleUpDown = value;
                upToolStripButton.Visible = value;
                downToolStripButton.Visible = value;
            }
        }

        /// <summary>
        /// Receives the selected row's object and returns its replacement, or null to leave the row
        /// as it is; while this is unset, Edit changes nothing.
        /// </summary>
        private Func<object, object> _startEdit;
        public Func<object, object> StartEdit {
            get { return _startEdit; }
            set { _startEdit = value; }
        }

        private List<EditGridColumn> _columns = new List<EditGridColumn>();
        /// <summary>
        /// Does nothing while ItemType is null. Otherwise it rebuilds the list from scratch, taking
        /// only attributed properties, in the order GetProperties returns them.
        /// </summary>
        public void CreateEditGridColumns() {
            if (_itemType == null) { return; }

            _columns.Clear();

            PropertyInfo[] properties = _itemType.GetProperties();
            foreach (PropertyInfo property in properties) {
                var attribute = Attribute.GetCustomAttribute(property, typeof(EditGridItemAttribute)) as EditGridItemAttribute;
                if (attribute != null) {
                    var col = new EditGridColumn();
                    col.PropertyInfo = property;
                    col.Attribute = attribute;
                    col.ColumnName = attribute.Name;
                    col.ColumnText = attribute.Name;
                    _columns.Add(col);
                }
            }
        }

        /// <summary>
        /// Must run after ItemType is set and before AddRow or New, which look up cells by the
        /// column names created here.
        /// </summary>
        public void Initialize() {
            CreateEditGridColumns();
            CreateColumn();
        }

        public void Clear() {
            dataGridView.Rows.Clear();
        }

        private void CreateColumn() {
            // The first column holds the item object itself, and the rest of the class finds it by
            // this name. Property columns therefore start at index 1. It is hidden; its width is
            // the least that a column takes.
            dataGridView.Columns.Add("オブジェクト", 5, false);

            foreach (EditGridColumn column in _columns) {
                var col = new DataGridViewTextBoxColumn();
                col.Name = column.ColumnName;
                col.HeaderText = column.ColumnText;
                col.SortMode = DataGridViewColumnSortMode.NotSortable;
                col.Width = column.Attribute.Width;
                // A null or empty Format leaves the grid's default cell formatting.
                if (column.Attribute.Format != null && column.Attribute.Format != string.Empty) {
                    col.DefaultCellStyle.Format = column.Attribute.Format;
                }
                dataGridView.Columns.Add(col);
            }
        }

        public void AddRow(object obj) {
            dataGridView.Rows.Add();
            SetRow(dataGridView.Rows[dataGridView.Rows.Count - 1], obj);
        }

        private void SetRow(DataGridViewRow row, object obj) {
            row.Cells["オブジェクト"].Value = obj;

            foreach (EditGridColumn column in _columns) {
                PropertyInfo property = column.PropertyInfo;
                object value = property.GetValue(obj, null);
                row.Cells[column.ColumnName].Value = value;
            }
        }

        /// <summary>
        /// Builds a new ItemType instance from the current cell values and stores it as the row's
        /// object. Properties without the attribute therefore hold whatever the parameterless
        /// constructor gives. Each cell value must be assignable to its property, or SetValue
        /// throws ArgumentException.
        /// </summary>
        private object GetRowObject(DataGridViewRow row) {
            object obj = NewItem();

            foreach (EditGridColumn column in _columns) {
                PropertyInfo property = column.PropertyInfo;
                object value = row.Cells[column.ColumnName].Value;
                property.SetValue(obj, value, null);
            }

            row.Cells["オブジェクト"].Value = obj;

            return obj;
        }

        private void editToolStripButton_Click(object sender, EventArgs e) {
            Edit();
        }

        private void newToolStripButton_Click(object sender, EventArgs e) {
            New();
        }

        private void deleteToolStripButton_Click(object sender, EventArgs e) {
            Delete();
        }

        private void downToolStripButton_Click(object sender, EventArgs e) {
            Down();
        }

        private void upToolStripButton_Click(object sender, EventArgs e) {
            Up();
        }

        /// <summary>
        /// Needs exactly one selected row. EndEdit commits any open cell edit first, so the object
        /// handed to StartEdit already includes it.
        /// </summary>
        private void Edit() {
            if (dataGridView.SelectedRows.Count != 1) { return; }
            dataGridView.EndEdit();

            DataGridViewRow row = dataGridView.SelectedRows[0];
            object obj = row.Cells["オブジェクト"].Value;

            if (_startEdit != null) {
                object newObj = _startEdit(obj);
                if (newObj != null) {
                    SetRow(row, newObj);
                }
            }
        }

        /// <summary>
        /// The row gets a fresh default-constructed item, and StartEdit is not called.
        /// </summary>
        private void New() {
            dataGridView.Rows.Add();
            object obj = NewItem();
            SetRow(dataGridView.Rows[dataGridView.Rows.Count - 1], obj);
        }

        /// <summary>
        /// ItemType needs a public parameterless constructor; without one GetConstructor returns
        /// null and the Invoke call throws NullReferenceException.
        /// </summary>
        private object NewItem() {
            var cons = _itemType.GetConstructor(Type.EmptyTypes);
            return cons.Invoke(null);
        }

        /// <summary>
        /// Removes every selected row; the designer turns MultiSelect off, so this is at most one
        /// row.
        /// </summary>
        private void Delete() {
            if (dataGridView.SelectedRows.Count <= 0) { return; }

            foreach (DataGridViewRow row in dataGridView.SelectedRows) {
                dataGridView.Rows.Remove(row);
            }
        }

        /// <summary>
        /// Example: with rows 0 to 2 and row 1 selected, rows 1 and 2 swap and the current cell
        /// moves to row 2; with row 2 selected nothing happens.
        /// </summary>
        private void Down() {
            if (dataGridView.SelectedRows.Count != 1) { return; }
            if (dataGridView.Rows.Count <= 1) { return; }

            int index = dataGridView.SelectedRows[0].Index;
            if (index == dataGridView.Rows.Count - 1) { return; }
            int newIndex = index + 1;

            dataGridView.EndEdit();
            Swap(index, newIndex);
            // Cells[1] is the first property column, because Cells[0] is the hidden object column
            // and cannot become the current cell.
            dataGridView.CurrentCell = dataGridView.Rows[newIndex].Cells[1];
        }

        /// <summary>
        /// The rows stay in place; SetRow exchanges their stored objects and displayed values, so
        /// the order of the arguments does not matter.
        /// </summary>
        private void Swap(int index1, int index2) {
            DataGridViewRow row1 = dataGridView.Rows[index1];
            DataGridViewRow row2 = dataGridView.Rows[index2];

            object obj1 = row1.Cells["オブジェクト"].Value;
            object obj2 = row2.Cells["オブジェクト"].Value;

            SetRow(row1, obj2);
            SetRow(row2, obj1);
        }

        /// <summary>
        /// Mirror of Down: row 0 cannot move up; otherwise rows index-1 and index swap, and the
        /// current cell follows to index-1.
        /// </summary>
        private void Up() {
            if (dataGridView.SelectedRows.Count != 1) { return; }
            if (dataGridView.Rows.Count <= 1) { return; }

            int index = dataGridView.SelectedRows[0].Index;
            if (index == 0) { return; }
            int newIndex = index - 1;

            dataGridView.EndEdit();
            Swap(newIndex, index);
            dataGridView.CurrentCell = dataGridView.Rows[newIndex].Cells[1];
        }

        public EditGrid() {
            InitializeComponent();
        }

        private void grid_CellValueChanged(object sender, DataGridViewCellEventArgs e) {
            // Changes to the object column are ignored, so only property cells lead to a rebuild
            // of the row's object.
            if (dataGridView.Columns[e.ColumnIndex].Name == "オブジェクト") { return; }
            GetRowObject(dataGridView.Rows[e.RowIndex]);
        }

        /// <summary>
        /// Delete removes the selection, and Return opens the selected row through Edit, the same
        /// path as the toolbar button and a double-click.
        /// </summary>
        private void grid_KeyDown(object sender, KeyEventArgs e) {
            if (e.KeyCode == Keys.Delete) {
                Delete();
            }
            else if (e.KeyCode == Keys.Return) {
                Edit();
            }
        }

        private void grid_MouseDoubleClick(object sender, MouseEventArgs e) {
            Edit();
        }

        private void EditGrid_Load(object sender, EventArgs e) {
        }
    }

    /// <summary>
    /// Name serves as both the column name and the header text. Format becomes the column's cell
    /// format when it is not empty, and Width defaults to 100 pixels.
    /// </summary>
    public class EditGridItemAttribute : Attribute {
        private string _name;
        private string _format = string.Empty;
        private int _width = 100;

        public EditGridItemAttribute(string name) {
            _name = name;
        }

        public string Name {
            get { return _name; }
            set { _name = value; }
        }
        public string Format {
            get { return _format; }
            set { _format = value; }
        }
        public int Width {
            get { return _width; }
            set { _width = value; }
        }
    }
}
