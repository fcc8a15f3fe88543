/*
 * Holds a prior state object alongside an asynchronous resolve stub.
 */
namespace DranoNex
{
	public class MyEventState
	{
		public object previousState;
		public ResolveProcedureAsyncStub asyncResolveStub;
	}
}
