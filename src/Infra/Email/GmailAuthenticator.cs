/*
 * Logs a MailKit SMTP client in to Gmail with OAuth2. A credential is taken from the shared static
 * cache by user name. If none is cached, one is built from the refresh token in the parameters. An
 * expired token is refreshed synchronously and the credential is stored in the cache. The access
 * token is then sent as a SASL OAuth2 login.
 */
using System.Threading;
using System.Threading.Tasks;
using Google.Apis.Auth.OAuth2;
using Google.Apis.Auth.OAuth2.Flows;
using Google.Apis.Auth.OAuth2.Responses;
using Google.Apis.Util.Store;
using MailKit;
using MailKit.Net.Smtp;
using MailKit.Security;

namespace Infra.Email{
    public class GmailAuthenticator {
        public void Authenticate(SmtpClient client,ParametrosParaEMail parametros) {
            var credential=getCredential();
            if(credential.Token.IsExpired(Google.Apis.Util.SystemClock.Default)) {
                // Blocks until the asynchronous refresh finishes, since the SASL mechanism below
                // needs the current access token.
                Task.WaitAll(Task.Run(refreshToken));
                // Only this refresh path writes to the cache, so a credential whose token never
                // expired is not stored.
                GmailCredentialCache.RefreshCredential(credential);
            }
            var oauth2=new SaslMechanismOAuth2(credential.UserId,credential.Token.AccessToken);
            client.Authenticate(oauth2);

            UserCredential getCredential() {
                var credentialAnterior=GmailCredentialCache.GetCredential(parametros.NomeDoUsuario);
                if(credentialAnterior!=null)
                    return credentialAnterior;
                var clientSecrets=new ClientSecrets {ClientId="YOUR_CLIENT_ID.apps.googleusercontent.com",ClientSecret="YOUR_CLIENT_SECRET"};

                var initializer=new GoogleAuthorizationCodeFlow.Initializer {
                    DataStore=new FileDataStore("CredentialCacheFolder",false),
                    Scopes=new[] {"https://mail.google.com/","https://www.googleapis.com/auth/gmail.send"},
                    ClientSecrets=clientSecrets
                };
                var flow=new GoogleAuthorizationCodeFlow(initializer);
                // Carries only the refresh token from the parameters; no access token is set here.
                var tokenResponse=new TokenResponse() {RefreshToken=parametros.Token};

                // The user ID is the user name, matching the key the cache uses for lookup and
                // storage.
                return new UserCredential(flow,parametros.NomeDoUsuario,tokenResponse);
            }

            async Task refreshToken() {
                await credential.RefreshTokenAsync(CancellationToken.None);
            }

        }
    }
}
