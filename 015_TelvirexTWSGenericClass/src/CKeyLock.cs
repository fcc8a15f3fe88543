/*
 * Lets callers claim an id for about four seconds. The first check of an id records it in a shared
 * static dictionary and returns true, and later checks return false until a one-shot timer owned
 * by that entry removes it.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Threading;
using TWS_Logger;

namespace Telvirex.TWS.GenericClass
{
    public class CKeyLock
    {
        Timer toKill;
        DateTime dt;
        string _id;
        static ConcurrentDictionary<string, CKeyLock> keyLock = new ConcurrentDictionary<string, CKeyLock>();
        public CKeyLock(string id)
        {
            try
            {
                _id = id;
                dt = DateTime.Now;
                // A due time of 4000 ms with period 0 makes the timer fire once, and the id is
                // passed as the timer state that KillMe reads back.
                toKill = new Timer(o => KillMe(o), _id, 4000, 0);
                CLogger.Debug(id + " is being added", Array.Empty<object>());
            }
            catch (Exception ex)
            { CLogger.Error(ex); }
        }

        private void KillMe(object a)
        {
            try
            {
                string aa = Convert.ToString(a);
                CKeyLock cc;
                keyLock.TryRemove(aa, out cc);
                CLogger.Debug(aa + " is being removed", Array.Empty<object>());
            }
            catch (Exception ex)
            { CLogger.Error(ex); }
        }

        public static bool StatsIDisNotPresent(string id)
        {
            CKeyLock cd;
            // The result is true only when the id is not currently recorded, and in that case a
            // new entry is added, which starts its own removal timer.
            bool v = !keyLock.TryGetValue(id, out cd);
            if (v)
                keyLock.TryAdd(id, new CKeyLock(id));
            return v;
        }
    }
}
