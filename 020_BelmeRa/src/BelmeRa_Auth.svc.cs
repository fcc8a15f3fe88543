using System.Runtime.Remoting.Contexts;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Web;
using TWS_Context;
using TWS_Database;
using TWS_Factory;
using TWS_GenericClass;
using TWS_GenericServicesClass.LogSvc;
using TWS_Interfaces;
using TWS_Logger;

namespace BelmeRa
{
    /// <summary>
    /// Adds no members; inherits all IUserService behaviour from BelmeRa so it can be hosted as a
    /// separate endpoint.
    /// </summary>
    public class BelmeRa_Auth : BelmeRa, IUserService
    {
    }
}
