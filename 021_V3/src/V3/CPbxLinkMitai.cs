/*
 * A distinct subtype of CPbxLink that adds no members and carries only the inherited settings.
 */
namespace V3
{
    public class CPbxLinkMitai : CPbxLink
    {

    }
}
