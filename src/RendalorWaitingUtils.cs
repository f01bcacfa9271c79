/*
 * Shows a waiting dialog on its own STA thread so the calling thread is free to do work. The
 * dialog, once that thread has created it, is published in the static _callBackWaitingUI, and
 * UpdateDisplayMessage and CloseWaitingUI reach it through its Dispatcher. One ShowWaitingDialog
 * overload only shows the dialog and leaves closing to CloseWaitingUI. The other runs a delegate
 * and closes the dialog itself. Both disable the owner window while the dialog is up.
 */
using System.Windows;
using Quabetro.Visualization.Dialogs;
using System.Threading;

namespace Quabetro.Visualization
{
    /// <summary>
    /// 等待界面帮助类
    /// </summary>
    public class RendalorWaitingUtils
    {
        /// <summary>
        /// 等待操作
        /// </summary>
        private static RendalorWaiting _callBackWaitingUI = null;

        /// <summary>
        /// 刷新进度显示
        /// </summary>
        /// <param name="message"></param>
        public static void UpdateDisplayMessage(string message)
        {
            // The dialog lives on its own STA thread, so the message is set through its
            // Dispatcher. The dialog is read once, since CloseWaitingUI may clear the field.
            RendalorWaiting waitingUI = _callBackWaitingUI;
            if (waitingUI != null)
            {
                lock (waitingUI)
                {
                    // Invoke blocks until the dialog thread has applied the message.
                    waitingUI.Dispatcher.Invoke((ThreadStart)(() => { waitingUI.Message = message; }));
                }
            }
        }

        /// <summary>
        /// 弹出等待界面，只显示，不做动作。人需要手动释放显示过的窗口
        /// </summary>
        /// <param name="message"></param>
        /// <param name="owner"></param>
        public static void ShowWaitingDialog(string message, Window owner)
        {
            // Centre of the owner window; NaN on both axes when there is no owner.
            double x = owner == null ? double.NaN : owner.Left + owner.Width / 2;
            double y = owner == null ? double.NaN : owner.Top + owner.Height / 2;
            if (owner != null)
            {
                owner.Activate();
                owner.IsEnabled = false;
            }
            // Kept so CloseWaitingUI has a thread to abort when no dialog was ever published.
            m_ForegroundThread = ShowWaitingDialog(x, y, message, null);
        }

        /// <summary>
        /// 弹出等待界面，会由人执行某个动作，并自动关闭等待界面。注意人不再负责释放窗口!
        /// </summary>
        /// <param name="message"></param>
        /// <param name="owner"></param>
        /// <param name="backgroundThread"></param>
        public static void ShowWaitingDialog(string message, Window owner, ThreadStart backgroundThread)
        {
            double x = owner == null ? double.NaN : owner.Left + owner.ActualWidth / 2;
            double y = owner == null ? double.NaN : owner.Top + owner.ActualHeight / 2;

            if (owner != null)
            {
                owner.Activate();
                owner.IsEnabled = false;
            }
            // Blocks until backgroundThread has returned, then re-enables the owner and closes the
            // dialog, also when backgroundThread throws.
            Thread windowDis = null;
            try
            {
                windowDis = ShowWaitingDialog(x, y, message, backgroundThread);
            }
            finally
            {
                if (owner != null)
                    owner.IsEnabled = true;
                // disapear the window.
                if (_callBackWaitingUI != null)
                    _callBackWaitingUI.Dispatcher.Invoke(
                        (ThreadStart)(() => { _callBackWaitingUI.Close(); }));
                _callBackWaitingUI = null;
                windowDis?.Abort();
            }
        }

        /// <summary>
        /// The dialog thread runs ShowDialog, which blocks that thread until the dialog closes; the
        /// caller polls until the dialog is published, then runs backgroundThread synchronously on
        /// its own thread.
        /// </summary>
        private static Thread ShowWaitingDialog(double left, double top, string message, ThreadStart backgroundThread)
        {
            // 强制JIT编译卡死的问题
            RendalorWaiting waitingUI = new RendalorWaiting(true);
            lock (waitingUI)
            {
                // Cleared so the polling loop below waits for this dialog and not one left from an
                // earlier call.
                _callBackWaitingUI = null;
                waitingUI.Visibility = Visibility.Collapsed;
                waitingUI.Show();
                waitingUI.Close();
                Thread thread = new Thread(() =>
                {
                    RendalorWaiting ui = new RendalorWaiting(message);
                    if (left != double.NaN && top != double.NaN)
                    {
                        ui.Left = left - ui.Width / 2;
                        ui.Top = top - ui.Height / 2;
                    }

                    _callBackWaitingUI = ui;

                    ui.ShowDialog();
                }
                );
                // WPF windows need a single-threaded apartment thread.
                thread.TrySetApartmentState(ApartmentState.STA);
                thread.Start();
                int timeLimit = 0;
                // Polls every 5 ms. After 101 sleeps timeLimit is 505, which is over 500, so the
                // loop gives up and continues even if the field is still null.
                while (_callBackWaitingUI == null)
                {
                    Thread.Sleep(5);
                    timeLimit += 5;
                    // fix 界面被杀死, 死锁
                    if (timeLimit > 500)
                    {
                        break;
                    }
                }

                if (backgroundThread != null)
                {
                    // Runs on the calling thread despite its type, so ShowWaitingDialog returns
                    // only after it has finished.
                    backgroundThread.Invoke();
                }

                return thread;
            }
        }

        /// <summary>
        /// 关闭等待界面
        /// </summary>
        public static void CloseWaitingUI()
        {
            // Closing through the dialog's own Dispatcher ends its ShowDialog and lets the dialog
            // thread finish; otherwise the thread stored by the one-argument overload is aborted.
            if (_callBackWaitingUI != null)
            {
                _callBackWaitingUI.Dispatcher.Invoke((ThreadStart)(() => { _callBackWaitingUI.Close(); }));
                _callBackWaitingUI = null;
            }
            else
                m_ForegroundThread.Abort();
        }


        /// <summary>
        /// Set only by the overload that does not close the dialog itself.
        /// </summary>
        private static Thread m_ForegroundThread = null;

    }
}
