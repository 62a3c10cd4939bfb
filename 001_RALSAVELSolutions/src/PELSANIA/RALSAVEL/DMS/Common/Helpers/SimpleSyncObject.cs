using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace PELSANIA.RALSAVEL.DMS.Common.Helpers
{
    /// <summary>
    /// ISynchronizeInvoke wykonujący delegaty w wątku, który utworzył obiekt (przez ukrytą kontrolkę z uchwytem okna tworzonym w tym wątku).
    /// </summary>
    public class SimpleSyncObject : ISynchronizeInvoke
    {
        private readonly Control syncControl = new Control();

        public SimpleSyncObject()
        {
            // Reading Handle creates the window handle now, on the constructing thread. Until the
            // handle exists, InvokeRequired reports false and calls cannot be marshalled to this
            // thread.
            IntPtr handle = this.syncControl.Handle;
        }

        public bool InvokeRequired
        {
            get { return this.syncControl.InvokeRequired; }
        }

        public IAsyncResult BeginInvoke(Delegate method, object[] args)
        {
            return this.syncControl.BeginInvoke(method, args);
        }

        public object EndInvoke(IAsyncResult result)
        {
            return this.syncControl.EndInvoke(result);
        }

        public object Invoke(Delegate method, object[] args)
        {
            return this.syncControl.Invoke(method, args);
        }
    }
}
