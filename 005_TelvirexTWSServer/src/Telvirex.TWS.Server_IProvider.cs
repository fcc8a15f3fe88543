/*
 * Extends the generic provider contract with a readable, writable provider key.
 */
using Telvirex.TWS.GenericClass;

namespace Telvirex.TWS.Server
{
	public interface IProvider : IGenericProvider
	{
		/// <summary>
		/// Typed object, so any key type is accepted.
		/// </summary>
		object m_providerKey { get; set; }
	}
}
