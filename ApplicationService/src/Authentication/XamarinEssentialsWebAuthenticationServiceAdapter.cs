/*
 * Runs a browser-based sign-in through Xamarin.Essentials' WebAuthenticator and hands back the
 * decoded result. The callback URL fixed at construction is paired with each authentication URL
 * the caller supplies. The JSON carried back in the callback is exposed unparsed through
 * IAuthenticationResult.
 */
using ApplicationService.Contract.Authentication;
using Common.Extension;
using Microsoft.IdentityModel.Tokens;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace ApplicationService.Authentication
{
    public class XamarinEssentialsWebAuthenticationServiceAdapter : IWebAuthenticationService
    {
        private readonly string _authenticationCallbackURL;

        public XamarinEssentialsWebAuthenticationServiceAdapter(string authenticationCallbackURL)
        {
            authenticationCallbackURL.AssertNotNull(nameof(authenticationCallbackURL));

            _authenticationCallbackURL = authenticationCallbackURL;
        }

        public async Task<IAuthenticationResult> AuthenticateAsync(string authenticationURL)
        {
            try
            {
                var webAuthenticatorResult = await WebAuthenticator.AuthenticateAsync(new Uri(authenticationURL),
                                                                                      new Uri(_authenticationCallbackURL));
                // The callback must carry an "authn_result" value encoded as base64url, which is
                // decoded to a UTF-8 string holding the JSON.
                var encodedAuthenticationResult = webAuthenticatorResult.Get("authn_result");
                var decodedAuthenticationResult = Base64UrlEncoder.Decode(encodedAuthenticationResult);

                return new AuthenticationResult(decodedAuthenticationResult);
            }
            catch(Exception e)
            {
                // Every failure inside the try, including a malformed URI, the user cancelling or
                // a bad payload, surfaces as WebAuthenticationFailedException, with the cause kept
                // as the inner exception.
                throw new WebAuthenticationFailedException(string.Empty, e);
            }
        }

        private class AuthenticationResult : IAuthenticationResult
        {
            public string JsonAuthenticationResult { get; }

            public AuthenticationResult(string jsonAuthenticationResult)
            {
                JsonAuthenticationResult = jsonAuthenticationResult;
            }
        }
    }
}
