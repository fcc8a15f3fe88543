/*
 * Exercises the rules and profiles endpoints over HTTP with fresh users logged in through
 * ServiceFixture. Most calls return a CResult wrapping the user's profile with its Rules, so each
 * step is checked against the rule list it sends back. Helpers build a user with an active Office
 * profile, and a colleague whose rules a second user may view through a group named in a
 * parameter. Other tests check the top forwarding rule by priority, the sync between rules and PBX
 * forwards through the Toolkit endpoints, the single active profile with its out number, and
 * refusals when one user acts on another's data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using TWS_Constants;
using TWS_Context;
using TWS_Database;
using TWS_Interfaces;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// The rules and profiles of api/TWS_RulesWebApi, held by the local rules controller (no script service runs).
    /// </summary>
    [Collection("service")]
    public class RulesTests
    {
        /// <summary>
        /// Prefix of every rules endpoint; the action name and query string are appended.
        /// </summary>
        const string Api = "api/TWS_RulesWebApi/";
        readonly ServiceFixture m_service;

        public RulesTests(ServiceFixture service) { m_service = service; }

        /// <summary>
        /// A new user with an active profile, its token and the query of its TWS-CAL rules in that profile.
        /// </summary>
        async Task<(CContact User, CProfile Profile, string Token, string Query)> NewUserWithProfile(string domainGuid = null)
        {
            // A null domainGuid leaves the domain to NewUser; passing one puts two users in the
            // same domain.
            var user = ServiceFixture.NewUser(domainGuid: domainGuid);
            var profile = CContext.Controllers.User.SaveProfile(user.Guid, new CProfile { Name = "Office", IsActive = true }).Result;
            string token = await m_service.Login(user);
            // guidProfile is left empty, and the service then works on the active profile: the
            // save below returns this profile's Guid. Rules are kept per application, named by
            // applicationShortName.
            return (user, profile, token, "?applicationShortName=TWS-CAL&guidProfile=&guidToken=" + token);
        }

        /// <summary>
        /// Posts the rule as the body, or no body when none is given, and returns the profile with
        /// its full rule list.
        /// </summary>
        Task<CResult<CProfile>> Rules(string action, string query, CRule rule = null) => m_service.PostJson<CResult<CProfile>>(Api + action + query, rule);

        /// <summary>
        /// Changes one rule's activation state, found by its guid in the user's active profile.
        /// </summary>
        Task<CResult<CProfile>> SetState(string query, CRule rule, ERuleActivationState state) => Rules("TWS_SetActivationState", query + "&guidRule=" + rule.Guid + "&state=" + state);

        [Fact]
        public async Task UserRules()
        {
            var me = await NewUserWithProfile();
            // A new rule comes back in the active profile, with UserGuid set to the caller.
            var saved = await Rules("TWS_SaveRule", me.Query, new CRule { Name = "Meeting", ForwardNumber = "202" });
            Assert.Equal(me.Profile.Guid, saved.Result.Guid);
            CRule rule = Assert.Single(saved.Result.Rules);
            Assert.Equal(me.User.Guid, rule.UserGuid);
            // The action name without the TWS_ prefix is accepted as well. Saving with an existing
            // Guid renames the rule in place, so the list still holds one rule.
            Assert.Equal("Lunch", Assert.Single((await Rules("SaveRule", me.Query, new CRule { Guid = rule.Guid, Name = "Lunch" })).Result.Rules).Name);
            Assert.Equal(ERuleActivationState.Forward, Assert.Single((await SetState(me.Query, rule, ERuleActivationState.Forward)).Result.Rules).ActivationState);
            Assert.Equal("Lunch", Assert.Single((await Rules("TWS_GetUserRules", me.Query)).Result.Rules).Name);
            // Asking for another application's rules gives an empty list.
            Assert.Empty((await Rules("TWS_GetUserRules", me.Query.Replace("TWS-CAL", "TWS-PHP"))).Result.Rules);

            // DeleteRule removes the one rule, and DeleteRules clears the two added after it.
            Assert.Empty((await Rules("TWS_DeleteRule", me.Query + "&guidRule=" + rule.Guid)).Result.Rules);
            await Rules("TWS_SaveRule", me.Query, new CRule { Name = "A" });
            await Rules("TWS_SaveRule", me.Query, new CRule { Name = "B" });
            Assert.Empty((await Rules("TWS_DeleteRules", me.Query)).Result.Rules);

            // Of two model rules, only the one in the user's domain is returned for that domain.
            CContext.Database.Save(new CRule { IsModel = true, DomainGuid = me.User.DomainGuid, Name = "Holidays" });
            CContext.Database.Save(new CRule { IsModel = true, DomainGuid = Guid.NewGuid().ToString(), Name = "Elsewhere" });
            var models = await m_service.PostJson<CResult<CRule[]>>(Api + "TWS_GetModelRules?guidToken=" + me.Token + "&domainGuid=" + me.User.DomainGuid);
            Assert.Equal("Holidays", Assert.Single(models.Result).Name);
        }

        /// <summary>
        /// A colleague whose rules the user may see: in the group the user's AuthorizeShareRulesGroup names.
        /// </summary>
        async Task<(string Query, CRule[] Rules, string ViewerQuery)> NewSharedColleague(params CRule[] rules)
        {
            var colleague = await NewUserWithProfile();
            var viewer = ServiceFixture.NewUser();
            // A unique group name keeps tests from finding each other's sharing groups.
            string group = "Sharing" + Guid.NewGuid().ToString("N");
            // The viewer's parameter names the group, and the group holds the colleague, so the
            // viewer may read the colleague's rules.
            CContext.Controllers.Parameters.SetParameter(viewer.Guid, new CMiniParameter { Name = "AuthorizeShareRulesGroup", Value = group });
            CContext.Database.Save(new CGroup { Name = group, UsersGuids = new List<string> { colleague.User.Guid } });
            var saved = new List<CRule>();
            foreach (CRule rule in rules)
                saved.Add((await Rules("TWS_SaveRule", colleague.Query, rule)).Result.Rules.Single(r => r.Name == rule.Name));
            // The viewer's query pairs the viewer's token with the colleague as guidUserContact.
            return (colleague.Query, saved.ToArray(), "?guidToken=" + await m_service.Login(viewer) + "&guidUserContact=" + colleague.User.Guid);
        }

        [Fact]
        public async Task SharedRuleViews()
        {
            var shared = await NewSharedColleague(new CRule { Name = "Meeting", ForwardNumber = "202", ActivationState = ERuleActivationState.Forward });
            // The top rule is shown as its name, an arrow and its forward number.
            Assert.Equal("Meeting -> 202", (await m_service.PostJson<CResult<string>>(Api + "TWS_GetTopUserRuleSharedName" + shared.ViewerQuery)).Result);
            // The rule state comes back as a JSON string and is compared field by field once
            // deserialized.
            var state = JsonConvert.DeserializeObject<SRuleState>((await m_service.PostJson<CResult<string>>(Api + "TWS_GetTopUserRuleState" + shared.ViewerQuery)).Result);
            Assert.Equal(new SRuleState(shared.Rules[0].Guid, "Meeting", "202", ERuleActivationState.Forward), state);

            var outsider = await NewUserWithProfile();
            // A user with no sharing group, asking about himself, is refused with the error's name
            // followed by '#'.
            var refused = await m_service.PostJson<CResult<string>>(Api + "TWS_GetTopUserRuleState?guidToken=" + outsider.Token + "&guidUserContact=" + outsider.User.Guid);
            Assert.Equal(EError.VAERR_USER_NOT_IN_ADMIN_GROUPS + "#", refused.ErrorMessage);
        }

        [Fact]
        public async Task ActivationAndOrder_TopRuleIsTheFirstForwardingOneByPriority()
        {
            // Unset has no priority and gets 6, one above the highest given (5). The list is
            // ordered High (2), Low (5), Unset (6).
            var shared = await NewSharedColleague(new CRule { Name = "Low", Priority = 5, ForwardNumber = "205" },
                new CRule { Name = "High", Priority = 2, ForwardNumber = "202" }, new CRule { Name = "Unset", ForwardNumber = "206" });
            var rules = (await Rules("TWS_GetUserRules", shared.Query)).Result.Rules;
            Assert.Equal(new[] { "High", "Low", "Unset" }, rules.Select(r => r.Name));
            Assert.Equal(6, rules[2].Priority);

            string top = Api + "TWS_GetTopUserRuleSharedName" + shared.ViewerQuery;
            // No rule is in the Forward state yet (new rules are Activated), so there is no top
            // rule and an error comes back.
            Assert.Equal(EError.VAERR_NO_AUTHORIZATION + "#", (await m_service.PostJson<CResult<string>>(top)).ErrorMessage);
            await SetState(shared.Query, shared.Rules[2], ERuleActivationState.Forward);
            // With Unset (6) and Low (5) both forwarding, the lower priority number wins: Low.
            // High (2) then takes over, and Low returns once High is deactivated.
            await SetState(shared.Query, shared.Rules[0], ERuleActivationState.Forward);
            Assert.Equal("Low -> 205", (await m_service.PostJson<CResult<string>>(top)).Result);
            await SetState(shared.Query, shared.Rules[1], ERuleActivationState.Forward);
            Assert.Equal("High -> 202", (await m_service.PostJson<CResult<string>>(top)).Result);
            await SetState(shared.Query, shared.Rules[1], ERuleActivationState.Deactivated);
            Assert.Equal("Low -> 205", (await m_service.PostJson<CResult<string>>(top)).Result);
            Assert.False((await SetState(shared.Query, new CRule { Guid = "unknown" }, ERuleActivationState.Activated)).Ok);
        }

        [Fact]
        public async Task VerifyUserPBXForwards_WithoutMonitorThePbxCannotBeReached()
        {
            var me = await NewUserWithProfile();
            // The new user's device is not on a CSTA link, so there is no open connection to reach
            // the PBX.
            var result = await m_service.PostJson<CResult>(Api + "TWS_VerifyUserPBXForwards?guidToken=" + me.Token);
            Assert.Equal(EError.EER_NO_OPENED_CONNEXION.ToString(), result.ErrorMessage);
        }

        /// <summary>
        /// A user whose device is on a CSTA link, so that the Toolkit's monitors reach its forwards.
        /// </summary>
        async Task<(CContact User, CProfile Profile, string Token, string Query)> NewUserOnPbx()
        {
            var me = await NewUserWithProfile();
            // Uses the first device of the new user and saves the change so that the service sees
            // the CSTA protocol.
            me.User.Devices[0].Protocole = EProtocol.CSTA_PROTOCOL;
            CContext.Database.Save(me.User);
            return me;
        }

        [Fact]
        public async Task VerifyUserPBXForwards_TopForwardRuleSetsThePbx_APbxForwardBecomesARule()
        {
            const string toolkit = "api/TWS_ToolkitWebApi/";
            var me = await NewUserOnPbx();
            await Rules("TWS_SaveRule", me.Query, new CRule { Name = "Meeting", ForwardNumber = "202", ActivationState = ERuleActivationState.Forward });
            // Verifying pushes the top forwarding rule to the PBX, and the Toolkit then reports
            // 202 as the device's forward number.
            Assert.True((await m_service.PostJson<CResult>(Api + "TWS_VerifyUserPBXForwards?guidToken=" + me.Token)).Ok);
            var forward = await m_service.PostJson<CForwardInfo>(toolkit + "TWS_QueryDeviceForwardInfo?tokenGuid=" + me.Token + "&userGuid=" + me.User.Guid);
            Assert.Equal("202", forward.ForwardNumber);

            var other = await NewUserOnPbx();
            // A forward set directly on the PBX (reply "0") becomes, on verify, the single rule of
            // that user, with number 305 and state Forward.
            Assert.Equal("0", await m_service.Post(toolkit + "TWS_SetForwardOn?tokenGuid=" + other.Token + "&userGuid=" + other.User.Guid + "&szTo=305&intType=1"));
            Assert.True((await m_service.PostJson<CResult>(Api + "TWS_VerifyUserPBXForwards?guidToken=" + other.Token)).Ok);
            CRule created = Assert.Single((await Rules("TWS_GetUserRules", other.Query)).Result.Rules);
            Assert.Equal(("305", ERuleActivationState.Forward), (created.ForwardNumber, created.ActivationState));
        }

        [Fact]
        public async Task Profiles()
        {
            var user = ServiceFixture.NewUser();
            string token = "?guidToken=" + await m_service.Login(user);
            var home = await m_service.PostJson<CResult<CProfile>>(Api + "TWS_SaveProfile" + token, new CProfile { Name = "Home" });
            await m_service.PostJson<CResult<CProfile>>(Api + "TWS_SaveProfile" + token, new CProfile { Name = "Office" });
            // Both saved profiles are listed; they are sorted by name because the service's order
            // is not checked.
            Assert.Equal(new[] { "Home", "Office" }, (await m_service.PostJson<CResult<CProfile[]>>(Api + "TWS_GetProfiles" + token)).Result.Select(p => p.Name).OrderBy(n => n));

            string guidProfile = "&guidProfile=" + home.Result.Guid;
            // Deleting Home leaves Office as the only profile.
            Assert.True((await m_service.PostJson<CResult>(Api + "TWS_DeleteProfile" + token + guidProfile)).Ok);
            Assert.Equal("Office", Assert.Single((await m_service.PostJson<CResult<CProfile[]>>(Api + "TWS_GetProfiles" + token)).Result).Name);
        }

        [Fact]
        public async Task OneActiveProfileAtATime_TheOutNumberFollowsIt()
        {
            var me = await NewUserWithProfile();
            string token = "?guidToken=" + me.Token;
            // Saving Mobile as active leaves it as the only active profile, and the actual out
            // number becomes Mobile's 0611.
            await m_service.PostJson<CResult<CProfile>>(Api + "TWS_SaveProfile" + token, new CProfile { Name = "Mobile", IsActive = true, OutNumber = "0611" });
            Func<Task<string>> active = async () => Assert.Single((await m_service.PostJson<CResult<CProfile[]>>(Api + "TWS_GetProfiles" + token)).Result, p => p.IsActive).Name;
            Assert.Equal("Mobile", await active());
            Assert.Equal("0611", CContext.Controllers.User.GetActualOutNumber(me.User.Guid));

            // Switching back to Office, which has no out number, makes the actual out number null.
            await m_service.PostJson<CResult<CProfile>>(Api + "TWS_SetActiveProfile" + token + "&guidProfile=" + me.Profile.Guid);
            Assert.Equal("Office", await active());
            Assert.Null(CContext.Controllers.User.GetActualOutNumber(me.User.Guid));
            // An empty guidProfile sets the out number on the active profile, Office, which gives
            // 0100.
            await m_service.PostJson<CResult<CProfile>>(Api + "TWS_SetOutNumberInProfile" + token + "&guidProfile=&outNumber=0100");
            Assert.Equal("0100", CContext.Controllers.User.GetActualOutNumber(me.User.Guid));
            // An unknown profile is refused, Office stays active, and Mobile keeps its own out
            // number.
            Assert.False((await m_service.PostJson<CResult<CProfile>>(Api + "TWS_SetActiveProfile" + token + "&guidProfile=unknown")).Ok);
            Assert.Equal("Office", await active());
            Assert.Equal("0611", Assert.Single((await m_service.PostJson<CResult<CProfile[]>>(Api + "TWS_GetProfiles" + token)).Result, p => p.Name == "Mobile").OutNumber);
        }

        [Fact]
        public async Task AUserCannotTouchAnothersRulesOrProfiles()
        {
            var owner = await NewUserWithProfile();
            CRule rule = (await Rules("TWS_SaveRule", owner.Query, new CRule { Name = "Mine", ForwardNumber = "202" })).Result.Rules[0];
            var intruder = await NewUserWithProfile(owner.User.DomainGuid);
            // The intruder, in the same domain, puts the owner's profile guid into the empty
            // guidProfile slot.
            string onOwners = intruder.Query.Replace("guidProfile=", "guidProfile=" + owner.Profile.Guid);

            Assert.False((await Rules("TWS_GetUserRules", onOwners)).Ok);
            Assert.False((await Rules("TWS_SaveRule", onOwners, new CRule { Guid = rule.Guid, Name = "Taken" })).Ok);
            Assert.False((await SetState(onOwners, rule, ERuleActivationState.Deactivated)).Ok);
            // The rule is not reached through the intruder's own profile either.
            Assert.False((await SetState(intruder.Query, rule, ERuleActivationState.Deactivated)).Ok);
            Assert.False((await Rules("TWS_DeleteRule", intruder.Query + "&guidRule=" + rule.Guid)).Ok);
            Assert.False((await Rules("TWS_DeleteRules", onOwners)).Ok);
            string profile = "?guidToken=" + intruder.Token + "&guidProfile=" + owner.Profile.Guid;
            // Posting the owner's profile object with the intruder's token is refused, and so is a
            // save made with an invalid token.
            Assert.False((await m_service.PostJson<CResult<CProfile>>(Api + "TWS_SaveProfile?guidToken=" + intruder.Token, owner.Profile)).Ok);
            Assert.False((await m_service.PostJson<CResult<CProfile>>(Api + "TWS_SetOutNumberInProfile" + profile + "&outNumber=0999")).Ok);
            Assert.False((await m_service.PostJson<CResult<CProfile>>(Api + "TWS_SetActiveProfile" + profile)).Ok);
            Assert.False((await m_service.PostJson<CResult>(Api + "TWS_DeleteProfile" + profile)).Ok);
            Assert.False((await m_service.PostJson<CResult<CProfile>>(Api + "TWS_SaveProfile?guidToken=invalid", new CProfile { Name = "Orphan" })).Ok);

            // After all those attempts the owner's rule keeps its name and its default Activated
            // state, and the profile is still active with no out number.
            var kept = (await Rules("TWS_GetUserRules", owner.Query)).Result;
            Assert.Equal(("Mine", ERuleActivationState.Activated), (kept.Rules.Single().Name, kept.Rules.Single().ActivationState));
            Assert.True(kept.IsActive);
            Assert.Null(kept.OutNumber);
        }
    }
}
