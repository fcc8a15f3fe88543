/*
 * Wraps a value in an IAsyncResult that reports itself as already and synchronously complete, so a
 * Begin method can return a finished result at once; GetState and AsyncState both return the
 * stored value.
 */
using System;

namespace AsyncResults
{

    class CompletedAsyncResult<TState> : IAsyncResult
    {
        TState state;

        public CompletedAsyncResult(TState value)
        {
            state = value;
        }

        public TState GetState()
        {
            return state;
        }

        public object AsyncState
        {
            get { return state; }
        }

        public System.Threading.WaitHandle AsyncWaitHandle
        {
            get { throw new Exception("not implemented"); }
        }

        public bool CompletedSynchronously
        {
            get { return true; }
        }

        public bool IsCompleted
        {
            get { return true; }
        }

    }

}
