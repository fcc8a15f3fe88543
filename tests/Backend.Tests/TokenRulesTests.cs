/*
 * Checks the token controller directly: which tokens and logins are accepted, how a token close to
 * expiry is extended, and how an expired token is replaced at the next login.
 */
using System;
using System.Linq;
using TWS_Context;
using TWS_Database;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// The rules the account jobs rest on: tokens (unknown, expired, renewed), passwords and disabled accounts.
    /// </summary>
    [Collection("service")]
    public class TokenRulesTests
    {
        [Fact]
        public void UnknownAndExpiredTokensAreRefused_ValidOnesAreRenewed()
        {
            var tokens = CContext.Controllers.Tokens;
            var user = ServiceFixture.NewUser();
            CToken token = tokens.GetMyToken(user.UserInfos.Username, "secret");

            Assert.False(tokens.CheckToken("unknown").Ok);
            // With the second argument true, an unknown token gives null; without it, the same
            // lookup throws.
            Assert.Null(tokens.GetUserGuidByToken("unknown", true));
            Assert.Throws<CTwsException>(() => tokens.GetUserGuidByToken("unknown"));
            Assert.Equal(user.Guid, tokens.GetUserByToken(token.Guid).Guid);

            // A token one minute from expiry is still valid, and checking it moves ExpiresOn to
            // more than an hour from now.
            token.ExpiresOn = DateTime.UtcNow.AddMinutes(1);
            CContext.Database.Save(token);
            Assert.True(tokens.CheckToken(token.Guid).Ok);
            Assert.True(CContext.Database.Queryable<CToken>().First(t => t.Guid == token.Guid).ExpiresOn > DateTime.UtcNow.AddHours(1));

            // Once the token has expired, the check fails, the user has no current token, and a
            // new login issues a different Guid.
            token.ExpiresOn = DateTime.UtcNow.AddMinutes(-1);
            CContext.Database.Save(token);
            Assert.False(tokens.CheckToken(token.Guid).Ok);
            Assert.Null(tokens.GetTokenByUser(user.Guid));
            Assert.NotEqual(token.Guid, tokens.GetMyToken(user.UserInfos.Username, "secret").Guid);
        }

        [Fact]
        public void WrongPasswordOrDisabledAccountGetsNoToken()
        {
            var tokens = CContext.Controllers.Tokens;
            var user = ServiceFixture.NewUser();
            Assert.Null(tokens.GetMyToken(user.UserInfos.Username, "wrong"));
            Assert.Null(tokens.GetMyToken("nobody" + user.Guid, "secret"));
            // The username matches regardless of case.
            Assert.NotNull(tokens.GetMyToken(user.UserInfos.Username.ToUpper(), "secret"));

            // A disabled account is refused even with the right password.
            user.UserInfos.Enabled = false;
            CContext.Database.Save(user);
            Assert.Null(tokens.GetMyToken(user.UserInfos.Username, "secret"));
        }
    }
}
