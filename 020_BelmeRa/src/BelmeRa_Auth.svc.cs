using System.Runtime.Remoting.Contexts;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Web;
using SELDAREX_Context;
using SELDAREX_Database;
using SELDAREX_Factory;
using SELDAREX_GenericClass;
using SELDAREX_GenericServicesClass.LogSvc;
using SELDAREX_Interfaces;
using SELDAREX_Logger;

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
