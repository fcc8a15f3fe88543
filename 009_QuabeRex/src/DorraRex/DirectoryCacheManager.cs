/*
 * Resolves phone numbers to CGenericUser records through a cache that holds each entry for 300
 * seconds, with a web-service lookup as the loader. The lookup uses the current user's token.
 * Every cache read and write goes through one static lock that all instances share. The async web
 * call is made to block, so callers get a plain synchronous result.
 */
using System;
using Telvirex.TWS.Configuration;
using Telvirex.TWS.GenericClass;
using MongoDB.Bson;
using TWS_Manager;
using TWS_Models.Tools;
using DaldaLia;
using TWS_WebManager;

namespace DorraRex
{
    public class DirectoryCacheManager
    {
        /// <summary>
        /// Because the lock is static, two DirectoryCacheManager instances still serialize their
        /// cache access against each other.
        /// </summary>
        private static readonly object __lockSyncObj = new object();

        public CGenericUser getGenericUser(string number)
        {
            CGenericUser genericUser = null;
            // Running the lookup with Task.Run and then Wait keeps the calling thread blocked
            // until it finishes. A failed call surfaces from Wait as an AggregateException.
            System.Threading.Tasks.Task.Run(async () =>
            {
                genericUser = await TWS_WebManager.CWebServicesManager.Instance.Toolkit.SELDAREX_ResolveForCallAsync(
                                ViewModelLocator.CurrentUser.Token.Guid,
                                number);

            }).Wait();
            return genericUser;
        }
        /*************************************************
         ** Constructor
         *
         * @param _softphoneManager
         * @return
         *************************************************/
        public DirectoryCacheManager(SoftphoneManager _softphoneManager)
        {
        }

        public DirectoryCacheManager()
        {
        }

        public CGenericUser ResolveNumber(string number)
        {
            CGenericUser obj = null;
            lock (__lockSyncObj)
            {
                // getGenericUser is passed as the loader delegate. If the cache invokes it here,
                // the slow web call runs while the lock is held, which stalls every other resolve
                // and add.
                obj = CachingInSec.GetObjectFromCache(number, 300, getGenericUser);
            }
            return obj;
        }

        public T AddResolveNumber<T>(string number, T obj)
        {
            lock (__lockSyncObj)
            {
                // The value returned by the cache replaces obj, so the caller gets back whatever
                // the cache hands over.
                obj = CachingInSec.AddObjectInCache(number, 300, obj);
            }
            return obj;
        }
    }
}
