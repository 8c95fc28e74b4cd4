/*
 * Process-wide static holders through which forms and helpers reach shared objects; Downloader
 * reads Configuration from here. Each stays null until assigned, except CommandRecorder, which its
 * field initializer creates before first use.
 */
namespace EldeTor.Browser.Forms {
	public static class Global {
		private static ApplicationInitialize _applicationInitialize;
		public static ApplicationInitialize ApplicationInitialize {
			get { return _applicationInitialize; }
			set { _applicationInitialize = value; }
		}

		private static Configuration _configuration;
		public static Configuration Configuration {
			get { return _configuration; }
			set { _configuration = value; }
		}

		private static string _startupPath;
		public static string StartupPath {
			get { return _startupPath; }
			set { _startupPath = value; }
		}

		private static MainForm _mainForm;
		public static MainForm MainForm {
			get { return _mainForm; }
			set { _mainForm = value; }
		}

        private static CommandRecorder _commandRecorder = new CommandRecorder();
        public static CommandRecorder CommandRecorder {
            get { return _commandRecorder; }
            set { _commandRecorder = value; }
        }
	}
}
