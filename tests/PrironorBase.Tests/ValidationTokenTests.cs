/*
 * Checks the server-side validation tokens set up by InstallServerValidationTokensManagement. A
 * token issued for a subject validates through both the store and the facade, a token with its
 * last character altered or checked against another subject is invalid, and a revoked token
 * reports Revoked. NoContextFinder stands in for a call context.
 */
using System.Collections;
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Registration;
using Castle.Windsor;
using PRIRONOR.TD.Contracts.Tokens;
using PRIRONOR.TD.Contracts.Windsor;
using Xunit;

namespace PrironorBase.Tests
{
    public class ValidationTokenTests
    {
        /// <summary>
        /// Always yields an empty sequence, so no token context is found from the surroundings.
        /// </summary>
        private sealed class NoContextFinder : IValidationTokenContextFinder
        {
            public IEnumerable FindTokenContext() => new object[0];
        }

        [Fact]
        public void A_token_made_by_the_sha_algorithm_validates_and_a_changed_token_does_not()
        {
            using (var container = new WindsorContainer())
            {
                container.AddFacility<TypedFactoryFacility>();
                container.InstallServerValidationTokensManagement();
                // The DSM service registers its WCF header finder; no call context here.
                container.Register(Component.For<IValidationTokenContextFinder>().ImplementedBy<NoContextFinder>());

                var store = container.Resolve<IValidationTokenStore>();
                var factory = container.Resolve<IValidationTokenFactory>();
                var facade = container.Resolve<IValidationTokenFacade>();

                var token = store.IssueToken("DSM");
                // The token is rebuilt from its string value alone before validating.
                Assert.Equal(TokenValidationResult.Valid, store.Validate(factory.CreateToken(token.Value)));
                Assert.Equal(TokenValidationResult.Valid, facade.Validate("DSM", token.Value));
                Assert.Equal("DSM", store.GetTokenData(token).Subject);

                // One character changed in the signed part.
                var changed = token.Value.Substring(0, token.Value.Length - 1)
                              + (token.Value[token.Value.Length - 1] == 'A' ? 'B' : 'A');
                Assert.Equal(TokenValidationResult.Invalid, store.Validate(factory.CreateToken(changed)));
                Assert.Equal(TokenValidationResult.Invalid, facade.Validate("DSM", changed));

                // A token issued for another subject is not valid for this one.
                Assert.Equal(TokenValidationResult.Invalid, facade.Validate("BELDAVIK", token.Value));

                // Revocation is checked last because the token stays revoked; the original token,
                // valid above, now reports Revoked rather than Invalid.
                store.RevokeToken(token);
                Assert.Equal(TokenValidationResult.Revoked, store.Validate(token));
            }
        }
    }
}
