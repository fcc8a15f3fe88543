/*
 * Passes an array of person guids to the database held by the shared context and returns the
 * conversation id string it gives back.
 */
namespace Telvirex.TWS.GenericClass
{
    internal class CCurrentConversationControler
    {
        public static string GetCurrentConversationIdByPersonGuids(string[] personGuids)
        {
            return TWS_Context.CContext.Database.GetCurrentConversationIdByPersonGuids(personGuids);
        }
    }
}
