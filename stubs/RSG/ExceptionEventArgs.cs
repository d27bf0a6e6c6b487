// Stand-in for RSG.Promise's ExceptionEventArgs (not the real package): carries an unhandled promise exception.
using System;

namespace RSG
{
    public class ExceptionEventArgs : EventArgs
    {
        internal ExceptionEventArgs(Exception exception)
        {
            Exception = exception;
        }

        public Exception Exception { get; private set; }
    }
}
