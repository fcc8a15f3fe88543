/*
 * Defines weekday values as distinct single bits, so several days can share one integer mask.
 */
using System.ServiceModel;
using System.ServiceProcess;
using System.Web;
using System.Web.Services;

namespace TWS_V3WebSvc
{
   #region Main

   public enum ERuleDays
   {
      /// <summary>
      /// Values double per day, so mon plus wed gives 5.
      /// </summary>
      mon = 1,
      tue = 2,
      wed = 4,
      thur = 8,
      fri = 16,
      sat = 32,
      sun = 64,
   }
   #endregion
}
