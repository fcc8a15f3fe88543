/*
 * Holds a static initialization hook whose Initialize method has an empty body.
 */
namespace Startup
{
	internal class ModuleInitializer
	{
		private static bool initialized;

		internal static void Initialize()
		{
		}
	}
}
