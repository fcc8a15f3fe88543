/*
 * Issues OAuth bearer tickets for the resource-owner password grant. Every client passes
 * validation. The user name and password are then checked against the token store before a claims
 * identity is built and validated.
 */
namespace DranoNex
{
    using Microsoft.Owin.Security.OAuth;
    using System.Security.Claims;
    using System.Threading.Tasks;
    using System;
    using TWS_Context;

    public class AuthorizationServerProvider : OAuthAuthorizationServerProvider
    {
        public override Task ValidateClientAuthentication(OAuthValidateClientAuthenticationContext context)
        {
            // Marks the client validated without reading any client id or secret, so every request
            // reaches GrantResourceOwnerCredentials.
            context.Validated();
            return Task.FromResult<object>(null);
        }

        public override Task GrantResourceOwnerCredentials(OAuthGrantResourceOwnerCredentialsContext context)
        {
            context.OwinContext.Response.Headers.Add("Access-Control-Allow-Origin", new[] { "*" });

            // Auth the stored user by its password.
            if (CContext.Controllers.Tokens.GetMyToken(context.UserName, context.Password) == null)
            {
                // A null token from the credential lookup ends the grant here with the
                // invalid_grant error and no ticket.
                context.SetError("invalid_grant", "The user name or password is incorrect.");
                return Task.FromResult<object>(null);
            }

            // Compose session
            ClaimsIdentity oAuthIdentity = new ClaimsIdentity(context.Options.AuthenticationType);
            // Every authenticated user gets the Admin role, and NameIdentifier is a fresh GUID for
            // each issued ticket rather than a stored id.
            oAuthIdentity.AddClaim(new Claim(ClaimTypes.Role, "Admin"));
            oAuthIdentity.AddClaim(new Claim(ClaimTypes.Name, context.UserName));
            oAuthIdentity.AddClaim(new Claim(ClaimTypes.NameIdentifier, Guid.NewGuid().ToString()));

            context.Validated(new Microsoft.Owin.Security.AuthenticationTicket(oAuthIdentity, new Microsoft.Owin.Security.AuthenticationProperties() { }));
            return Task.FromResult<object>(null);
        }
    }


}
