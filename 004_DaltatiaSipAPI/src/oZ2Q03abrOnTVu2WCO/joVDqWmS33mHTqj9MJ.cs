// Stand-in for the string hider the obfuscator left behind: 004's own strings (Lexer.cs's keyword
// tables, NameMap.cs's names, some separators and messages) are called up from it by number, and the
// class itself is not in the sources. It decodes nothing and holds no table of the real values: each
// call gives back a marker naming the number asked for, e.g. "<hidden 304>".
// Why a marker and not a throw or one fixed text: every Lexer looks up its keyword table through it
// while it is built, so a throw would stop every parser; and NameMap's static table adds each name
// under its own key, so one fixed text would break it on its second entry. A marker holds '<', ' '
// and '>', which no SIP token holds, so it never matches a keyword, a lexer name or a separator in
// SIP text: the lexer recognises no SIP keyword here (see the README).
namespace oZ2Q03abrOnTVu2WCO
{
    internal static class joVDqWmS33mHTqj9MJ
    {
        internal static string LcHmT3bUY5(int id)
        {
            return "<hidden " + id + ">";
        }
    }
}
