/*
 * Starts the program once for a test collection. It writes a Configuration into a temporary
 * folder, points the download and action folders inside that folder, and publishes the
 * configuration and the main window through the Global statics. The window runs Application.Run on
 * its own STA thread, and the constructor blocks until Shown fires, so tests never see a
 * half-built form. Every test touch of controls goes through OnUi, which hands the call to that
 * thread with Form.Invoke. Dispose closes the form on its thread, waits up to five seconds for the
 * loop to end and then deletes the folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using EldeTor.Browser.Forms;
using Xunit;

namespace EldeTor.Tests
{
    /// <summary>
    /// Starts the program as Program.Main joins it: a Configuration in a temporary folder and the
    /// main window running its message loop on its own STA thread.
    /// </summary>
    public class AppFixture : IDisposable
    {
        public string Folder { get; } = Path.Combine(Path.GetTempPath(), "eldetor-app-" + Guid.NewGuid().ToString("N"));
        public MainForm Form { get; private set; }
        private readonly Thread _thread;

        public AppFixture()
        {
            Directory.CreateDirectory(Folder);
            Global.StartupPath = AppDomain.CurrentDomain.BaseDirectory;
            var configuration = Configuration.FromFile(Path.Combine(Folder, "Configuration.xml"), true);
            configuration.DownloadsPath = Path.Combine(Folder, "Downloads");
            configuration.SystemActionsPath = Path.Combine(Folder, "SystemActions");
            configuration.UserActionsPath = Path.Combine(Folder, "UserActions");
            configuration.Save();
            Global.Configuration = configuration;
            // Signalled from the window's thread once the form is shown, and the constructor waits
            // on it.
            var ready = new ManualResetEvent(false);
            _thread = new Thread(() =>
            {
                Form = new MainForm();
                Global.MainForm = Form;
                // Shown comes after the handle exists and the message loop is pumping, which
                // Form.Invoke from tests depends on.
                Form.Shown += (s, e) => ready.Set();
                Application.Run(Form);
            });
            // Windows Forms and the COM controls it hosts need a single-threaded apartment, so
            // this must be set before Start.
            _thread.SetApartmentState(ApartmentState.STA);
            _thread.Start();
            ready.WaitOne();
        }

        public T OnUi<T>(Func<T> func)
        {
            // Invoke blocks until the call has run on the window's thread and returns its result
            // as an object, hence the cast.
            return (T)Form.Invoke(func);
        }

        public void OnUi(Action action)
        {
            Form.Invoke(action);
        }

        /// <summary>
        /// Leaves the first tab only.
        /// </summary>
        public void ResetTabs()
        {
            OnUi(() =>
            {
                // Removing at index 1 until one page is left keeps the first tab, whatever the
                // count.
                while (Form.TabControl.TabPages.Count > 1)
                {
                    Form.TabControl.TabPages.RemoveAt(1);
                }
            });
        }

        public string ConsoleText()
        {
            // The console is taken to be the first read-only multi-line TextBox in depth-first
            // order; adding such a box earlier in the tree would change what is read.
            return OnUi(() => AllControls(Form).OfType<TextBox>().First(t => t.ReadOnly && t.Multiline).Text);
        }

        /// <summary>
        /// Walks the control tree in preorder: each child, then all of its descendants, then the
        /// next child.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<Control> AllControls(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control grandChild in AllControls(child))
                {
                    yield return grandChild;
                }
            }
        }

        public static ToolStripItem Item(ToolStrip strip, string text)
        {
            // First throws InvalidOperationException if no item has that text.
            return strip.Items.Cast<ToolStripItem>().First(i => i.Text == text);
        }

        /// <summary>
        /// Writes an action file into the user actions folder and returns its name.
        /// </summary>
        public string WriteAction(string name, string source, ActionLanguageType language = ActionLanguageType.CSharp)
        {
            var settings = new ActionSettings() { LanguageType = language, SourceCode = source };
            // With the fixture's configuration, the user actions directory is the UserActions
            // folder inside Folder.
            settings.FilePath = Path.Combine(ProjectUtility.GetUserActionsDirectory(), name + ".xml");
            settings.Initialize(true);
            return name;
        }

        public void Dispose()
        {
            OnUi(() => Form.Close());
            // The timeout keeps a hung message loop from blocking the run forever; the folder is
            // deleted either way.
            _thread.Join(5000);
            Directory.Delete(Folder, true);
        }
    }

    /// <summary>
    /// Binds the name "App" to one AppFixture instance, shared by every class tagged with that
    /// collection.
    /// </summary>
    [CollectionDefinition("App")]
    public class AppCollection : ICollectionFixture<AppFixture>
    {
    }
}
