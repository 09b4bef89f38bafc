/*
 * Implements a polling wait gate: WaitOne clears Ready and sleeps in sleeptime steps (5 ms by
 * default) until another thread calls Release. A Release made before WaitOne starts is lost.
 */
using System.Threading;

namespace CommClassLib.RequestManager
{
    public class ReqManagerSemaphore
    {
	    private RequestManager_t req_mngr;
        const int defsleeptime_ms = 5;
        int sleeptime = defsleeptime_ms;
        object _locker = new object();

        public ReqManagerSemaphore(RequestManager_t _req_mngr)
	    {
		    req_mngr = _req_mngr;
	    }

	    public ReqManagerSemaphore(int _sleeptime)
	    {
		    sleeptime = _sleeptime;
	    }

	    public ReqManagerSemaphore() : this(defsleeptime_ms)
	    {
	    }

	    public void Release ()
	    {
            Ready = true;
        }

	    public bool Ready { get; set; }

	    public void WaitOne ()
	    {
            Ready = false;
            Thread.Sleep(sleeptime);
            
            while (!Ready)
            {
                Thread.Sleep(sleeptime);
            }
	    }

        /// <summary>
        /// Timed form: each sleep subtracts sleeptime from the budget, and the method releases
        /// itself once the budget reaches zero or below. For example, 12 ms at 5 ms steps returns
        /// after three sleeps, about 15 ms. The caller cannot tell this from a real Release.
        /// </summary>
        public void WaitOne(int ms2wait)
        {
            Ready = false;
            while (!Ready)
            {
                if (ms2wait > 0)
                {
                    Thread.Sleep(sleeptime);
                    ms2wait -= sleeptime;
                }
                else
                {
                    Release();
                }
            }
        }
    }
}
