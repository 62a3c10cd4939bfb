using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;

namespace PELSANIA.RALSAVEL.DMS.Common.Helpers
{
    /// <summary>
    /// ISynchronizeInvoke wykonujący delegaty w wątku, który utworzył obiekt (przez ukrytą kontrolkę z uchwytem okna tworzonym w tym wątku).
    /// </summary>
    public class SimpleSyncObject : ISynchronizeInvoke
    {
        private readonly Control syncControl = new Control();
        private readonly Thread ownerThread = Thread.CurrentThread;

        public SimpleSyncObject()
        {
            IntPtr handle = this.syncControl.Handle;
        }

        private Control SyncControl
        {
            get
            {
                if (!this.syncControl.IsHandleCreated && Thread.CurrentThread == this.ownerThread)
                {
                    IntPtr handle = this.syncControl.Handle;
                }
                return this.syncControl;
            }
        }

        public bool InvokeRequired
        {
            get { return this.SyncControl.InvokeRequired; }
        }

        public IAsyncResult BeginInvoke(Delegate method, object[] args)
        {
            return this.SyncControl.BeginInvoke(method, args);
        }

        public object EndInvoke(IAsyncResult result)
        {
            return this.SyncControl.EndInvoke(result);
        }

        public object Invoke(Delegate method, object[] args)
        {
            return this.SyncControl.Invoke(method, args);
        }
    }
}
