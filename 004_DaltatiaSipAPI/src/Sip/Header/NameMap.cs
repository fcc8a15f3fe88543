/*
 * Maps SIP header names to the type names that handle them, so a caller holding only a header name
 * can find a Type to build. The static constructor fills one process-wide Hashtable through
 * initMap, which registers every built-in header with putNameMap. putNameMap puts a fixed prefix
 * string in front of each class name before storing it. addExtensionHeader stores its class name
 * as given. getClassFromName lowercases the name it is given, looks up the stored type-name
 * string, and turns it into a Type only at lookup time. It gives null when the name is unknown or
 * when the type can't be resolved.
 */
namespace Daltatia.SipAPI.Sip.Header
{
    using System;
    using System.Collections;
    public class NameMap
    {
        /// <summary>
        /// Keys are lowercased header names and values are type-name strings, not Type objects, so
        /// a wrong class name surfaces only when getClassFromName resolves it.
        /// </summary>
        private static System.Collections.Hashtable headerClassMap;
        /// <summary>
        /// Runs once before the first use of any static member, so the table is always filled
        /// before a lookup or an extension is added.
        /// </summary>
        static NameMap()
        {
            initMap();
        }
        /// <summary>
        /// Hashtable.Add throws ArgumentException on a duplicate key; because keys are lowercased,
        /// registering "Via" after "via" fails in the same way. A null headerName throws from
        /// ToLower.
        /// </summary>
        protected static void putNameMap(string headerName, string className)
        {
            headerClassMap.Add((object)headerName.ToLower(), (object)(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(11652) + className));
        }
        /// <summary>
        /// Matching ignores case: "CONTACT" and "contact" both hit the entry stored as "contact".
        /// The result is whatever Type.GetType makes of the stored string, which may need an
        /// assembly-qualified name for types outside the calling assembly and mscorlib.
        /// </summary>
        public static System.Type getClassFromName(string headerName)
        {
            string key = (string)headerClassMap[(object)headerName.ToLower()];
            // The Hashtable indexer returns null for a missing key instead of throwing, so unknown
            // header names end here.
            if (key == null)
            {
                return null;
            }
            // Type.GetType can throw on malformed or unloadable names; every such failure is
            // folded into the same null result as "not found".
            try
            {
                return System.Type.GetType(key);
            }
            catch (System.Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// Unlike putNameMap, no prefix is added, so className must be a full type name that
        /// Type.GetType can resolve. Adding a name that is already present, including a built-in
        /// one, throws instead of replacing it.
        /// </summary>
        public static void addExtensionHeader(string headerName, string className)
        {
            headerClassMap.Add((object)headerName.ToLower(), (object)className);
        }
        /// <summary>
        /// Several entries below pass the same looked-up string as both header name and class name,
        /// so for those headers the class name is the header name behind the prefix.
        /// </summary>
        private static void initMap()
        {
            // Has to come before the putNameMap calls, because they add into this field.
            headerClassMap = new System.Collections.Hashtable();
            putNameMap(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2228), oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(11708));
            putNameMap(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(1842), oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(11732));
            putNameMap(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2376), oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(11754));
            putNameMap(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(1950), oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(11780));
            putNameMap(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(1278), oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(1278));
            putNameMap(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(1482), oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(11802));
            putNameMap(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(1348), oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(11836));
            putNameMap(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(3126), oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(3126));
            putNameMap(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(1226), oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(11856));
            putNameMap(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2578), oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(11878));
            putNameMap(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(1084), oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(1084));
            putNameMap(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(1050), oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(11910));
            putNameMap(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(3070), oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(11942));
            putNameMap(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2354), oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2354));
            putNameMap(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2480), oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2480));
            putNameMap(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2528), oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2528));
            putNameMap(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2404), oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2404));
            putNameMap(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(3016), oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(11968));
            putNameMap(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2626), oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2626));
            putNameMap(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2880), oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(11984));
            putNameMap(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2562), oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2562));
            putNameMap(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2754), oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2754));
            putNameMap(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2698), oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(12022));
            putNameMap(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2970), oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(12046));
            putNameMap(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(1446), oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(12072));
            putNameMap(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2920), oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(12106));
            putNameMap(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2612), oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2612));
            putNameMap(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2998), oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2998));
            putNameMap(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(3138), oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(12136));
            putNameMap(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2820), oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(12170));
            putNameMap(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(3098), oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(3098));
            putNameMap(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2656), oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(12196));
            putNameMap(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2724), oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(12236));
            putNameMap(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(3034), oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(3034));
            putNameMap(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(1404), oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(12264));
            putNameMap(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2952), oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2952));
            putNameMap(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2538), oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(12304));
            putNameMap(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2802), oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2802));
            putNameMap(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2860), oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2860));
            putNameMap(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2848), oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2848));
            putNameMap(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(3052), oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(3052));
            putNameMap(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2780), oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2780));
            putNameMap(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2294), oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(12326));
            putNameMap(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2314), oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(12344));
            putNameMap(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2214), oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2214));
            putNameMap(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(1250), oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(12382));
        }
    }
}
