/*
 * Checks the static tables and list functions of CRuleForwardPBXLimit. A 2D bool table gives, for
 * each PBX type, the forward types it offers, and two functions give the origins and short forward
 * choices for a PBX and a set of rights. No service or database is involved.
 */
using System;
using System.Linq;
using DaldaLia.ViewModels.Profiles;
using TWS_Constants;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// The client's PBX forward limits (010 CRuleForwardPBXLimit): which forwards, origins and short
    /// forwards each PBX offers.
    /// </summary>
    public class ForwardPbxLimitTests
    {
        /// <summary>
        /// The table is indexed by the position of each enum value in Enum.GetValues, which sorts
        /// by underlying value, and not by the numeric value itself.
        /// </summary>
        static bool Allowed(EPbxType pbx, EForwardType forward) =>
            CRuleForwardPBXLimit.Values[Array.IndexOf(Enum.GetValues(typeof(EPbxType)), pbx), Array.IndexOf(Enum.GetValues(typeof(EForwardType)), forward)];

        [Fact]
        public void ForwardsAllowedByPbx()
        {
            Assert.True(Allowed(EPbxType.AASTRA, EForwardType.PBX_CONDITIONNAL));
            Assert.False(Allowed(EPbxType.AASTRA, EForwardType.ALL_EXTERNAL));
            Assert.True(Allowed(EPbxType.VIRTUAL, EForwardType.SERVICE));
            Assert.False(Allowed(EPbxType.ZOOM, EForwardType.SERVICE));
            Assert.True(Allowed(EPbxType.ZOOM, EForwardType.NoAnswer));
            // a PBX without a rule of its own gets the default forwards
            Assert.True(Allowed(EPbxType.ASTERISK, EForwardType.BLOCK_EXTERNAL));
            Assert.False(Allowed(EPbxType.ASTERISK, EForwardType.ALL_INTERNAL));
        }

        [Fact]
        public void OriginsFollowPbxAndRights()
        {
            // With authInternal false, AASTRA offers the ALL and EXTERNAL origins, while SIP
            // offers only ALL with the default rights.
            Assert.Equal(new[] { EForwardTypeOrigin.ALL, EForwardTypeOrigin.EXTERNAL }, CRuleForwardPBXLimit.ForwardTypeOriginList(EPbxType.AASTRA, authInternal: false).ToArray());
            Assert.Equal(new[] { EForwardTypeOrigin.ALL }, CRuleForwardPBXLimit.ForwardTypeOriginList(EPbxType.SIP).ToArray());
            // no right at all still leaves ALL to choose
            Assert.Equal(new[] { EForwardTypeOrigin.ALL }, CRuleForwardPBXLimit.ForwardTypeOriginList(EPbxType.ALCATEL, false, false, false).ToArray());
        }

        [Fact]
        public void ShortForwardsFollowPbxAndRights()
        {
            // With the default rights, AASTRA gets the immediate and no-answer defaults, SIP gets
            // the immediate default and EXPERT, and TIGASE gets only the immediate default. EASY
            // with all four rights false keeps only the immediate default.
            Assert.Equal(new[] { EForwardTypeShort.DEFAULT_IMMEDIATE, EForwardTypeShort.DEFAULT_NOANSWER }, CRuleForwardPBXLimit.ForwardTypeShortListByPBX(EPbxType.AASTRA).ToArray());
            Assert.Equal(new[] { EForwardTypeShort.DEFAULT_IMMEDIATE, EForwardTypeShort.EXPERT }, CRuleForwardPBXLimit.ForwardTypeShortListByPBX(EPbxType.SIP).ToArray());
            Assert.Equal(new[] { EForwardTypeShort.DEFAULT_IMMEDIATE }, CRuleForwardPBXLimit.ForwardTypeShortListByPBX(EPbxType.TIGASE).ToArray());
            Assert.Equal(new[] { EForwardTypeShort.DEFAULT_IMMEDIATE }, CRuleForwardPBXLimit.ForwardTypeShortListByPBX(EPbxType.EASY, false, false, false, false).ToArray());
        }
    }
}
