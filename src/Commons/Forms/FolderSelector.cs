/*
 * Shows a path text box next to a browse button. The button opens the folder dialog and writes the
 * chosen folder back into the box. Two buttons share the same position and the same click handler,
 * and UsingImageButton decides which of them is visible.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace EldeTor.Commons.Forms
{
    public partial class FolderSelector : UserControl
    {
        public FolderSelector()
        {
            InitializeComponent();
        }

        public string Path
        {
            get
            {
                return this.pathTextBox.Text;
            }
            set
            {
                this.pathTextBox.Text = value;
            }
        }

        private bool _usingImageButton = true;
        public bool UsingImageButton
        {
            get
            {
                return this._usingImageButton;
            }
            set
            {
                // Setting the flag shows one of the two overlapping buttons and hides the other.
                this._usingImageButton = value;
                this.openImageButton.Visible = value;
                this.openTextButton.Visible = !value;
            }
        }

        private void openButton_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog dialog = new FolderBrowserDialog();
            dialog.Description = "フォルダを選択してください。";
            // The dialog starts at the current text, and the box changes only when the user
            // confirms with OK.
            dialog.SelectedPath = this.pathTextBox.Text;
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                this.pathTextBox.Text = dialog.SelectedPath;
            }
            dialog.Dispose();
        }
    }
}
