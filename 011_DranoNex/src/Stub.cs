/*
 * Declares delegates for looking up a contact and an event.
 */
namespace DranoNex
{
    public delegate TWS_Database.CContact ResolveProcedureAsyncStub(string tokenGuid, string number);
    public delegate Telvirex.TWS.GenericClass.CTLKGenericEvent GetEventProcedureAsyncStub(string idEventGuid);
}
