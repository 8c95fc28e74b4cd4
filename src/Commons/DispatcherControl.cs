/*
 * Base class for objects that live on one thread with a WPF Dispatcher. The constructor records
 * the creating thread and ensures it has a dispatcher. CreateNewThreadAndInstance starts a new
 * thread, constructs T there, signals the caller and then runs PushFrame's loop on that thread.
 * Shutdown raises ShutdownStarted on that thread and then ends its dispatcher. Other threads reach
 * the object through the Dispatcher property.
 */
using System;
using System.Windows.Threading;
using System.Threading;

namespace EldeTor.Commons
{
    /// <summary>
    /// ディスパッチャを制御する機能を持つクラスです。
    /// </summary>
    public class DispatcherControl
    {
        public DispatcherControl()
        {
            // CurrentDispatcher creates this thread's dispatcher if it has none. The Dispatcher
            // property, which uses FromThread, relies on that.
            Dispatcher dispatcher = Dispatcher.CurrentDispatcher;              // この処理はDispatcherを初期化します。
            _baseThread = Thread.CurrentThread;
            _frame = new DispatcherFrame();
        }

        public void PushFrame()
        {
            // This runs on the owning thread before the loop starts, so PushFrameStarted handlers
            // can set up dispatcher timers.
            Dispatcher.Invoke(new Action(() =>
            {
                if (PushFrameStarted != null)
                    PushFrameStarted(this, new EventArgs());
            }));
            // Blocks this thread in the message loop until the frame ends or the dispatcher shuts
            // down.
            Dispatcher.PushFrame(_frame);
        }

        public event EventHandler PushFrameStarted;

        public event EventHandler ShutdownStarted;

        private volatile DispatcherFrame _frame;
        /// <summary>
        /// 元となるスレッドに対するDispatcherFrameです。操作にDispatcher.Invoke(Delegate) メソッドを使います。
        /// ほかのスレッドから使用する場合は別途、Invoke の処理を実装してください。
        /// </summary>
        protected DispatcherFrame Frame
        {
            get { return _frame; }
        }

        private volatile Thread _baseThread;
        /// <summary>
        /// 元となるスレッドに対するDispatcherを取得します。
        /// </summary>
        public Dispatcher Dispatcher
        {
            get
            {
                return Dispatcher.FromThread(_baseThread);
            }
        }

        public void Shutdown()
        {
            if (ShutdownStarted != null)
                Dispatcher.Invoke(new Action(() =>
                {
                    if (ShutdownStarted != null)
                        ShutdownStarted(this, new EventArgs());
                }));
            Dispatcher.InvokeShutdown();
        }

        public static T CreateNewThreadAndInstance<T>() where T : DispatcherControl, new()
        {
            T result = default(T);
            ManualResetEvent mre = new ManualResetEvent(false);
            Thread thread = new Thread(new ThreadStart(() =>
            {
                // T is constructed on the new thread, so its dispatcher belongs to that thread.
                result = new T();
                mre.Set();
                result.PushFrame();
            }));
            thread.Start();
            // Waiting on the event ensures result is assigned before it is returned. The new
            // thread is a foreground thread and keeps running PushFrame afterwards.
            mre.WaitOne();
            return result;

        }
    }
}
