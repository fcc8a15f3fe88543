/*
 * Gets the current conversation id for a set of person GUIDs by passing them to the shared context
 * database.
 */
using TWS_Context;
namespace Telvirex.TWS.GenericServicesClass
{
    internal class ConversationLookup
    {
        public static string GetCurrentConversationId(string[] personGuids) => CContext.Database.GetCurrentConversationIdByPersonGuids(personGuids);
    }
}
