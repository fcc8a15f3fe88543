/*
 * Groups three 16-bit signed integers into one value type, copied on each assignment.
 */
namespace MXAPI
{
    public struct DNGINFO
    {
        public short LPT_Nr;
        public short LPT_Adr;
        public short DNG_Cnt;
    }
}
