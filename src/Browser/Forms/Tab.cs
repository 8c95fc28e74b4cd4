/*
 * Wraps one TabBrowser so that code running off the UI thread can drive a browser tab. Each member
 * that touches the browser or the main form marshals its work through Global.MainForm.Invoke. It
 * swallows any exception and returns null or false instead. Navigation and load waiting combine
 * Navigate with polling of IsComplated. DOM lookups go through the late-bound Document.
 * Neighbouring tabs come back as fresh Tab wrappers whose equality rests on the wrapped browser.
 */
using System;
using System.Windows.Forms;
namespace EldeTor.Browser.Forms
{
	public class Tab : IEquatable<Tab>
	{
		/// <summary>
		/// Set by the constructor and cleared by Close. Once it is null, each Invoke body throws
		/// inside its try, so members return their defaults.
		/// </summary>
		private TabBrowser _browser;
		internal TabBrowser Browser
		{
			get
			{
				return _browser;
			}
		}

		public Tab(TabBrowser browser)
		{
			_browser = browser;
		}

		public dynamic Document
		{
			get
			{
				// Captured by the lambda. Invoke runs the delegate synchronously on the UI thread
				// before the return, so the value is ready. It stays null if no document is loaded
				// or the call fails.
				object domDocument = null;
				Global.MainForm.Invoke(new Action(() =>
				{
					try
					{
						domDocument = _browser.Document.DomDocument;
					}
					catch
					{
					}
				}));
				return domDocument;
			}
		}

		internal object History
		{
			get
			{
				mshtml.HTMLHistory history = null;
				Global.MainForm.Invoke(new Action(() =>
				{
					try
					{
						object document = _browser.Document.DomDocument;
						// parentWindow is read late-bound, then cast to IHTMLWindow2 so its
						// history can be taken. Any failure leaves history null.
						mshtml.IHTMLWindow2 window = (mshtml.IHTMLWindow2)((dynamic)document).parentWindow;
						history = window.history;
					}
					catch
					{
					}
				}));
				return history;
			}
		}

		public object Window
		{
			get
			{
				object domWindow = null;
				Global.MainForm.Invoke(new Action(() =>
				{
					try
					{
						domWindow = _browser.Document.Window.DomWindow;
					}
					catch
					{
					}
				}));
				return domWindow;
			}
		}

		public void GoBack()
		{
			// When History is null, the dynamic call throws and the catch turns this into a no-op.
			// GoForward behaves the same way.
			try
			{
				((dynamic)History).back();
			}
			catch
			{
			}
		}

		public void GoForward()
		{
			try
			{
				((dynamic)History).forward();
			}
			catch
			{
			}
		}

		public void Close()
		{
			Global.MainForm.Invoke(new Action(() =>
			{
				try
				{
					var tabPage = _browser.Parent as TabPage;
					// Removes the page that hosts the browser. The field is cleared only if the
					// removal did not throw.
					Global.MainForm.TabControl.RemoveTabPage(tabPage);
					_browser = null;
				}
				catch
				{
				}
			}));
		}

		public void Select()
		{
			Global.MainForm.Invoke(new Action(() =>
			{
				try
				{
					var tabPage = _browser.Parent as TabPage;
					Global.MainForm.TabControl.SelectedTab = tabPage;
				}
				catch
				{
				}
			}));
		}

		public void Navigate(string url, bool waitComplated = true)
		{
			Global.MainForm.Invoke(new Action(() =>
			{
				try
				{
					_browser.Navigate(url);
				}
				catch
				{
				}
			}));
			// Waiting runs on the calling thread outside Invoke, so the UI thread stays free to
			// load the page. The loop sleeps before each check, so it waits at least 100 ms and at
			// most 1000 × 100 ms, about 100 seconds. After that it returns whether or not loading
			// finished.
			if (waitComplated)
			{
				for (int i = 0; i < 1000; ++i)
				{
					System.Threading.Thread.Sleep(100);
					if (IsComplated)
					{
						break;
					}
				}
			}
		}

		public Tab RightTab
		{
			get
			{
				TabBrowser tb = null;
				Global.MainForm.Invoke(new Action(() =>
				{
					try
					{
						tb = Global.MainForm.GetRightTabBrowser(_browser);
					}
					catch
					{
					}
				}));
				// tb is null when there is no neighbour or when the lookup threw.
				if (tb == null)
				{
					return null;
				}
				else
				{
					// Each call builds a new wrapper, so compare tabs with == or Equals rather
					// than by reference.
					return new Tab(tb);
				}
			}
		}

		public Tab LeftTab
		{
			get
			{
				TabBrowser tb = null;
				Global.MainForm.Invoke(new Action(() =>
				{
					try
					{
						tb = Global.MainForm.GetLeftTabBrowser(_browser);
					}
					catch
					{
					}
				}));
				if (tb == null)
				{
					return null;
				}
				else
				{
					return new Tab(tb);
				}
			}
		}

		public bool IsComplated
		{
			get
			{
				bool isComplated = false;
				Global.MainForm.Invoke(new Action(() =>
				{
					try
					{
						// Complete means the browser is not busy and has a Document. Before
						// loading, or after Close, the result is false.
						if (!_browser.IsBusy && _browser.Document != null)
						{
							isComplated = true;
						}
					}
					catch
					{
					}
				}));
				return isComplated;
			}
		}

		public void WaitComplated()
		{
			// Uses the same polling bound as Navigate, about 100 seconds at most.
			for (int i = 0; i < 1000; ++i)
			{
				System.Threading.Thread.Sleep(100);
				if (IsComplated)
				{
					break;
				}
			}
		}

		public void Capture(string path = null)
		{
			Global.MainForm.Invoke(new Action(() =>
			{
				try
				{
					Global.MainForm.ActionCapture(_browser, path);
				}
				catch
				{
				}
			}));
		}

		/// <summary>
		/// getElementsByTagNameを使って指定のタグ名、属性、属性値、子要素でインデックスを指定して要素を取得します。
		/// </summary>
		/// <param name="tagName">取得する要素名</param>
		/// <param name="attribute">取得する要素の属性</param>
		/// <param name="value">要素の属性値</param>
		/// <param name="index">取得する要素番号(0～)</param>
		/// <returns>要素</returns>
		/// <remarks></remarks>
		internal object GetElementByTagName(string tagName, string attribute, object value, int index = 0)
		{
			// i counts matches across all elements in document order. With tagName "input",
			// attribute "type", value "text" and index 1, the second input whose type equals
			// "text" is returned. Both sides are compared as strings, so a value of 5 matches "5".
			// An attribute that throws is skipped.
			try
			{
				dynamic elements = Document.getElementsByTagName(tagName);
				int i = 0;
				foreach (object e in elements)
				{
					foreach (dynamic attr in ((dynamic)e).Attributes)
					{
						try
						{
							if ((attr.name == attribute) && (attr.value.ToString() == value.ToString()))
							{
								if (i == index)
								{
									return e;
								}
								++i;
							}
						}
						catch
						{
						}
					}
				}
			}
			catch
			{
			}
			// Reached when there are fewer than index + 1 matches or the document is unavailable.
			return null;
		}

		internal object GetElementByTagName(string tagName, int index = 0)
		{
			try
			{
				dynamic elements = Document.getElementsByTagName(tagName);
				// An index out of range or a missing document ends in the catch and yields null.
				return elements[index];
			}
			catch
			{
			}
			return null;
		}

		public bool Equals(Tab other)
		{
			return this.Browser == other.Browser;
		}

		public override bool Equals(object obj)
		{
			try
			{
				var tab = obj as Tab;
				if (tab != null)
				{
					return Equals(tab);
				}
			}
			catch
			{
			}
			// An object that is not a Tab falls back to reference equality.
			return base.Equals(obj);
		}

		public override int GetHashCode()
		{
			try
			{
				// After Close, Browser is null, so this throws and the catch falls back to the
				// object hash.
				return Browser.GetHashCode();
			}
			catch
			{
				return base.GetHashCode();
			}
		}

		public static bool operator == (Tab a, Tab b)
		{
			if (object.ReferenceEquals(a, b))
			{
				return true;
			}
			// Casting to object makes these null tests compare references instead of recursing
			// into this operator.
			if ((object)a == null || (object)b == null)
			{
				return false;
			}
			return a.Equals(b);
		}

		public static bool operator != (Tab a, Tab b)
		{
			return !(a == b);
		}
	}

}
