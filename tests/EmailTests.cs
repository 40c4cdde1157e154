/*
 * Tests the attachment factory and Gmail sign-in over XOAUTH2, the latter by running MailKit's
 * SmtpClient against a local XOAuth2SmtpServer that accepts one user and one token.
 */
using System;
using System.IO;
using System.Text;
using Google.Apis.Auth.OAuth2;
using Google.Apis.Auth.OAuth2.Flows;
using Google.Apis.Auth.OAuth2.Responses;
using Infra.Email;
using MailKit.Net.Smtp;
using MailKit.Security;
using Stubs.Smtp;
using Xunit;

namespace Tests
{
    public class EmailTests
    {
        [Fact]
        public void EmailAttachmentFactoryCriaAnexoComNomeTipoEConteudo()
        {
            var anexo = new EmailAttachmentFactory().Create(new PrototipoDeAnexo { Nome = "nota.xml", Tipo = "text/xml", Conteudo = "<a>ação</a>" });

            Assert.Equal("nota.xml", anexo.ContentDisposition.FileName);
            Assert.Equal("text/xml", anexo.ContentType.MediaType);
            // Reading back with Encoding.Default means the accented text matches only if the
            // factory stored the content in that same encoding.
            Assert.Equal("<a>ação</a>", new StreamReader(anexo.ContentStream, Encoding.Default).ReadToEnd());
        }

        [Fact]
        public void GmailAuthenticatorUsaOTokenEmCacheNoXOAuth2()
        {
            var flow = new GoogleAuthorizationCodeFlow(new GoogleAuthorizationCodeFlow.Initializer { ClientSecrets = new ClientSecrets { ClientId = "id", ClientSecret = "segredo" } });
            // The second entry for ana replaces the first: the latest token wins.
            foreach (var (usuario, token) in new[] { ("ana@exemplo.com", "antigo"), ("ana@exemplo.com", "token-ana"), ("bia@exemplo.com", "token-bia") })
                GmailCredentialCache.RefreshCredential(new UserCredential(flow, usuario,
                    new TokenResponse { AccessToken = token, ExpiresInSeconds = 3600, IssuedUtc = DateTime.UtcNow }));

            // The server holds the first user's latest token, so the first assertion fails if the
            // cache kept the older one.
            using (var servidor = new XOAuth2SmtpServer("ana@exemplo.com", "token-ana"))
            {
                Assert.True(autentica(servidor.Port, "ana@exemplo.com"));
                // The second user's cached token is not the one the server expects, so it answers
                // 535 and MailKit throws AuthenticationException.
                Assert.Throws<AuthenticationException>(() => autentica(servidor.Port, "bia@exemplo.com"));
            }
        }

        static bool autentica(int porta, string usuario)
        {
            using (var client = new SmtpClient())
            {
                client.Connect("127.0.0.1", porta, SecureSocketOptions.None);
                // Token carries "refresh", which the server never accepts, so success shows the
                // authenticator sends the cached access token rather than this value.
                new GmailAuthenticator().Authenticate(client, new ParametrosParaEMail { NomeDoUsuario = usuario, Token = "refresh" });
                return client.IsAuthenticated;
            }
        }
    }
}
