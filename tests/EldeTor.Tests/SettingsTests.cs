/*
 * Checks the configuration dialog and the helper that fills a combo box from an enum. The dialog
 * test edits the controls of a shown ConfigurationForm and closes it with OK. It then reads the
 * main form's search box and the configuration file reloaded from disk. Finally it writes back the
 * file text saved at the start, reloads it and reapplies it to the main form.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EldeTor.Browser.Forms;
using EldeTor.Commons;
using EldeTor.Commons.Forms;
using Xunit;

namespace EldeTor.Tests
{
    [Collection("App")]
    public class SettingsTests
    {
        private readonly AppFixture _app;

        public SettingsTests(AppFixture app)
        {
            _app = app;
        }

        [Fact]
        public void DialogStoresAndSavesTheConfiguration()
        {
            Configuration configuration = Global.Configuration;
            // The file text is kept so that finally can restore it whatever the asserts do.
            string before = File.ReadAllText(configuration.FilePath);
            string downloads = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Saved");
            string[] searchNames = _app.OnUi(() =>
            {
                using (var form = new ConfigurationForm())
                {
                    // Show is used rather than ShowDialog so the call does not block and the
                    // controls can be driven directly.
                    form.Show(_app.Form);
                    var controls = AppFixture.AllControls(form).ToList();
                    Button apply = controls.OfType<Button>().First(b => b.Text == "適用(&A)");
                    // Apply starts disabled and is enabled by the first change.
                    Assert.False(apply.Enabled);
                    controls.OfType<FolderSelector>().First().Path = downloads;
                    Assert.True(apply.Enabled);
                    // Combo boxes that are grid editing controls are left out, so the indexes
                    // count only the dialog's own boxes; the fifth maps to the alt middle-click
                    // action checked below.
                    var combos = controls.OfType<ComboBox>().Where(c => !(c.Parent is DataGridView)).ToList();
                    combos[0].Text = DownloaderType.WebClient.GetText();
                    combos[4].Text = MouseClickActionType.DownloadLinkFile.GetText();
                    controls.OfType<CheckBox>().First(c => c.Text == "システムアクションを編集できる").Checked = true;
                    var grid = controls.OfType<DataGridView>().First();
                    // Row 2 is moved up one place, which the asserts expect to give the order
                    // Google, MSN, Yahoo!.
                    grid.CurrentCell = grid.Rows[2].Cells[1];
                    ToolStrip strip = controls.OfType<ToolStrip>().First(s => s.Parent is EditGrid);
                    strip.Items.Cast<ToolStripItem>().First(i => i.Text == "1行上へ").PerformClick();
                    controls.OfType<Button>().First(b => b.Text == "OK").PerformClick();
                }
                // The main form's first ComboBox is its search box, which reflects the new order
                // after OK.
                var searchBox = AppFixture.AllControls(_app.Form).OfType<ComboBox>().First();
                return searchBox.Items.Cast<string>().ToArray();
            });
            try
            {
                Assert.Equal(new[] { "Google", "MSN", "Yahoo!" }, searchNames);
                var saved = Configuration.FromFile(configuration.FilePath, false);
                // The path under the Personal folder is saved as the {MyDocuments} token followed
                // by the rest of the path.
                Assert.Equal(@"{MyDocuments}" + Path.DirectorySeparatorChar + "Saved", saved.DownloadsPath);
                Assert.Equal(DownloaderType.WebClient, saved.DownloaderType);
                Assert.Equal(MouseClickActionType.DownloadLinkFile, saved.MouseMiddleClickAltKeyAction);
                // The shift action is left unchanged and is expected as DownloadImage.
                Assert.Equal(MouseClickActionType.DownloadImage, saved.MouseMiddleClickShiftKeyAction);
                Assert.True(saved.CanEditSystemActions);
                Assert.Equal(new[] { "Google", "MSN", "Yahoo!" }, saved.SearchItems.Select(i => i.Text));
            }
            finally
            {
                File.WriteAllText(configuration.FilePath, before);
                configuration.Load();
                _app.OnUi(() => _app.Form.ApplyConfiguration());
            }
        }

        [Fact]
        public void ComboBoxItemsFollowTheEnumOrder()
        {
            using (var comboBox = new ComboBox())
            {
                // The items are the enum values' texts in declaration order, and the first one is
                // selected.
                comboBox.CreateItems(typeof(MouseClickActionType));
                Assert.Equal(new object[] { "未定義", "リンクを新しいタブで開く", "画像をダウンロード", "リンク先をダウンロード" }, comboBox.Items.Cast<object>());
                Assert.Equal(0, comboBox.SelectedIndex);
                // A type that is not an enum leaves the four items as they were.
                comboBox.CreateItems(typeof(string));
                Assert.Equal(4, comboBox.Items.Count);
            }
        }
    }
}
