namespace Uninstaller
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows.Forms;

    /// <summary>
    /// Runs a method as a background task while the window keeps handling its messages.
    /// </summary>
    public class BckWorking
    {
        private Action work;

        public BckWorking(Action work)
        {
            this.work = work;
        }

        /// <summary>
        /// Returns only once the method has finished; an exception from it is logged.
        /// </summary>
        public void StartBckTask()
        {
            Task task = Task.Run(() =>
            {
                try
                {
                    this.work();
                }
                catch (Exception exc)
                {
                    AppLog.AddtoExceptionLog(exc);
                }
            });
            while (!task.IsCompleted)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }
    }
}
