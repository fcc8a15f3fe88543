/*
 * Extends the generic provider contract with one settable string property, m_szSiteGrappe.
 */
using Telvirex.TWS.GenericClass;

namespace Telvirex.TWS.Server;

public interface IProvider : IGenericProvider
{
    string m_szSiteGrappe { get; set; }
}
