/*
 * Splits header lines into name and value, and builds named keyword tables that map keyword
 * strings to integer token codes. getHeaderName and getHeaderValue are static and both cut the
 * line at the first occurrence of the string from
 * oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(304). The constructor passes the name and
 * buffer to LexerCore, then calls selectLexer. selectLexer looks the name up in the shared static
 * LexerCore.lexerTables; when there is no entry, it calls addLexer and fills in keywords for the
 * names it recognizes. Parser methods such as sipVersion then match tokens by these codes, for
 * example 2051.
 */
using System;
using Daltatia.SipAPI.Util;

namespace Daltatia.SipAPI.Sip.Parser
{
	public class Lexer:LexerCore
	{
	
		public static string getHeaderName(string line)
		{
			// Null input returns null before any search, and the try block below turns any
			// exception into null, so callers get null for both missing and failing input.
			if (line == null) return null;
			string retval = null;
			try 
			{
				// IndexOf returns the first match, so when there are several separators the name
				// ends at the first one and the rest of the line is the value.
				int idx = line.IndexOf(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(304));
				retval = null;
				// The test idx >= 1 rejects a missing separator (-1) and a separator at position
				// 0, which would give an empty name; with the separator at index 5, the first five
				// characters are returned, trimmed.
				if (idx >= 1) retval = line.Substring(0, idx).Trim(); 
			}
			catch (System.Exception ex)
			{
				return null;
			}
			return retval;
		}

		public Lexer(string lexerName, string buffer):base(lexerName, buffer)
		{
			// This runs after LexerCore's constructor has taken the name and buffer, so the
			// keyword table for lexerName is chosen or built before any token is read.
			selectLexer(lexerName);
		}

		public static string getHeaderValue(string line)
		{
			if (line == null) return null;
			string retval = null;
			try 
			{
				int idx = line.IndexOf(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(304));
				// idx is not checked here: when the separator is missing, idx is -1 and
				// Substring(0) returns the whole line; otherwise everything after the first
				// separator is returned untrimmed, including any leading whitespace.
				retval = line.Substring(idx + 1);
			}
			catch (System.Exception ex)
			{
				return null;
			}
			return retval;
		}
		
		public override void selectLexer(string lexerName)
		{
			// lexerTables is static and keyed by name, so every Lexer built with the same name
			// reaches the same entry; the Hashtable indexer returns null for an absent key instead
			// of throwing.
			currentLexer = (System.Collections.Hashtable)Daltatia.SipAPI.Util.LexerCore.lexerTables[lexerName];
			currentLexerName = lexerName;

			// The addKeyword calls below run only when the lookup returned null; a name that
			// matches none of the branches gets addLexer and no keywords.
			if (currentLexer == null)
			{
				addLexer(lexerName);
				if (lexerName.Equals(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(1976)))
				{
					// Each keyword string is upper-cased with ToUpper before it is registered with
					// its token code.
					addKeyword(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2018).ToUpper(), 2052);
					addKeyword(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2038).ToUpper(), 2054);
					addKeyword(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(START).ToUpper(), 2056);
					addKeyword(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2066).ToUpper(), 2055);
					addKeyword(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2076).ToUpper(), 2053);
					// Code 2051 is the token type that Parser.sipVersion matches; the same string
					// is registered with 2051 again in each of the three smaller tables further
					// down.
					addKeyword(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2092).ToUpper(), 2051);
					addKeyword(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2102).ToUpper(), 2101);
					addKeyword(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2124).ToUpper(), 2102);
					addKeyword(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2140).ToUpper(), 2115);
					addKeyword(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2152).ToUpper(), 2116);
					addKeyword(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2166).ToUpper(), 2117);
					addKeyword(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2184).ToUpper(), 2118);
					addKeyword(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2198).ToUpper(), 2119);
				}
				else if (lexerName.Equals(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(1906)))
				{
					addKeyword(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(1842).ToUpper(), 2058);
					addKeyword(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(1250).ToUpper(), 2113);
					addKeyword(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(1292).ToUpper(), 2112);
					addKeyword(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2214).ToUpper(), 2111);
					addKeyword(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2228).ToUpper(), 2110);
					addKeyword(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2254).ToUpper(), 2108);
					addKeyword(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2266).ToUpper(), 2109);
					addKeyword(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2278).ToUpper(), 2107);
					addKeyword(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2294).ToUpper(), 2106);
					addKeyword(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2314).ToUpper(), 2104);
					addKeyword(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2354).ToUpper(), 2103);
					addKeyword(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(1950).ToUpper(), 2059);
					addKeyword(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2376).ToUpper(), 2060);
					addKeyword(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(1226).ToUpper(), 2061);
					addKeyword(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2404).ToUpper(), 2062);
					addKeyword(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2416).ToUpper(), 2120);
					addKeyword(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2438).ToUpper(), 2121);
					addKeyword(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2480).ToUpper(), 2063);
					// These two lines register different strings with the same code, 2114, so both
					// strings produce the same token type.
					addKeyword(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2488).ToUpper(), 2114);
					addKeyword(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2508).ToUpper(), 2114);
					addKeyword(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2528).ToUpper(), 2064);
					addKeyword(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2538).ToUpper(), 2065);
					addKeyword(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2562).ToUpper(), 2066);
					addKeyword(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2578).ToUpper(), 2067);
					addKeyword(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(1084).ToUpper(), 2068);
					addKeyword(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(1278).ToUpper(), 2069);
					addKeyword(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2612).ToUpper(), 2070);
					addKeyword(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2626).ToUpper(), 2071);
					addKeyword(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2656).ToUpper(), 2072);
					addKeyword(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2698).ToUpper(), 2073);
					addKeyword(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2724).ToUpper(), 2074);
					addKeyword(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(1482).ToUpper(), 2075);
					addKeyword(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2754).ToUpper(), 2076);
					addKeyword(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2780).ToUpper(), 2077);
					addKeyword(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2802).ToUpper(), 2078);
					addKeyword(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2820).ToUpper(), 2079);
					addKeyword(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2848).ToUpper(), 2080);
					addKeyword(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2860).ToUpper(), 2081);
					addKeyword(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2880).ToUpper(), 2082);
					addKeyword(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(1446).ToUpper(), 2083);
					addKeyword(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2920).ToUpper(), 2084);
					addKeyword(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2952).ToUpper(), 2085);
					addKeyword(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2970).ToUpper(), 2086);
					addKeyword(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2998).ToUpper(), 2087);
					addKeyword(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(3016).ToUpper(), 2088);
					addKeyword(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(3034).ToUpper(), 2089);
					addKeyword(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(3052).ToUpper(), 2090);
					addKeyword(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(3070).ToUpper(), 2092);
					addKeyword(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(3098).ToUpper(), 2093);
					addKeyword(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(3126).ToUpper(), 2094);
					addKeyword(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(1050).ToUpper(), 2095);
					addKeyword(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(3138).ToUpper(), 2096);
					addKeyword(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(1348).ToUpper(), 2099);
					addKeyword(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(1404).ToUpper(), 2100);
					// From here on, more strings are registered with codes already assigned above
					// (2077, 2086, 2083, 2062 and others), so each one yields the same token type
					// as an earlier keyword.
					addKeyword(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(3174).ToUpper(), 2077);
					addKeyword(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(3180).ToUpper(), 2086);
					addKeyword(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(3186).ToUpper(), 2083);
					addKeyword(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(3192).ToUpper(), 2062);
					addKeyword(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(3198).ToUpper(), 2120);
					addKeyword(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(3204).ToUpper(), 2121);
					addKeyword(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(3224).ToUpper(), 2088);
					addKeyword(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(3230).ToUpper(), 2087);
					addKeyword(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(3236).ToUpper(), 2084);
					addKeyword(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(3242).ToUpper(), 2085);
					addKeyword(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(3248).ToUpper(), 2063);
					addKeyword(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(3254).ToUpper(), 2064);
					addKeyword(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(3260).ToUpper(), 2114);
				}			
				else if (lexerName.Equals(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(3266))) 
				{
					addKeyword(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2092).ToUpper(), 2051);
				}
				else if (lexerName.Equals(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(3302))) 
				{
					addKeyword(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2092).ToUpper(), 2051);
				}
				else if (lexerName.Equals(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(1162))) 
				{
					// This table holds two keywords: one with code 2105, and the same 2051 entry
					// that the other tables use.
					addKeyword(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(3340).ToUpper(), 2105);
					addKeyword(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2092).ToUpper(), 2051);
				}
			}
		}
	}
}
