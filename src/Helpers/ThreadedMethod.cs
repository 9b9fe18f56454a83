using System;
using System.Threading;
using System.Collections;

namespace Assets.Scripts.Helpers
{
    /// <summary>
    /// Runs a single action on a new thread as soon as it is constructed, and exposes its end state
    /// through HasTimedOut and Exception.
    /// </summary>
    public class ThreadedMethod
    {
        private bool _isThreadRunning;

        private readonly Thread _thread;

        private Timer _timer;

        public ThreadedMethod(Action methodToThread, TimeSpan? timeout = null)
        {
            this._thread = null;

            try
            {
                // The flag is raised before the thread exists, so WaitThreadOver called straight
                // after construction does not end early.
                this._isThreadRunning = true;
                this._thread = new Thread(() =>
                {
                    try
                    {
                        if (methodToThread != null)
                        {
                            methodToThread();
                        }
                    }
                    catch (Exception ex)
                    {
                        UnityEngine.Debug.LogException(ex);
                        // Errors are kept for the caller instead of being rethrown, because
                        // rethrowing would end the background thread unobserved.
                        this.Exception = ex;
                    }

                    // The flag is cleared on both normal completion and error, which releases
                    // WaitThreadOver.
                    this._isThreadRunning = false;
                });
                UnityEngine.Debug.Log("StartThread");
                this._thread.Start();
                if (timeout != null)
                {
                    // Set once the thread is started, so the callback always finds it. The due
                    // time is in milliseconds and the period of -1 makes the timer fire only once,
                    // so a zero timeout fires almost at once.
                    this._timer = new Timer(this.TimeOut, null, (int)timeout.Value.TotalMilliseconds, -1);
                }
            }
            catch (Exception ex)
            {
                UnityEngine.Debug.LogError("Error Executing thread, message:" + ex);
                if (this._thread != null && this._thread.IsAlive)
                {
                    this._thread.Abort();
                }

                // If the thread cannot be created or started, the object still ends up not running
                // and holds the error, so waiting on it returns.
                this._isThreadRunning = false;
                this.Exception = ex;
            }
        }

        public Action OnAbort { get; set; }

        public Exception Exception { get; private set; }

        public bool HasTimedOut { get; private set; }

        private void TimeOut(object state)
        {
            // A thread that has already ended has not timed out.
            if (!this._isThreadRunning)
            {
                return;
            }
            this._thread.Abort();
            this.HasTimedOut = true;
            // The flag is cleared here so that waiters are released even if the thread does not
            // stop.
            this._isThreadRunning = false;
        }

        public bool Join(TimeSpan timeout)
        {
            // This returns false if the thread is still running once the timeout has passed.
            return this._thread.Join(timeout);
        }

        public IEnumerator WaitThreadOver()
        {
           
            // Yielding null resumes once per frame in a Unity coroutine, so this waits without
            // blocking the main thread.
            while (this._isThreadRunning)
            {
                yield return null;
            }
            
        }

        public void Abort()
        {
            try
            {
                // The callback runs before the thread is aborted, the thread is aborted even if the
                // callback throws, and any exception from either step is swallowed.
                try
                {
                    if (this.OnAbort != null)
                    {
                        this.OnAbort();
                    }
                }
                finally
                {
                    this._thread.Abort();
                }
            }
            catch
            {
            }
        }
    }
}
