/*
 * Tests XML signing with AssinadorDeXml and certificate lookup with CertificadoDigitalService,
 * both using the test PFX from the Data folder. verifica reloads each signed text, checks that the
 * Signature element sits under the expected parent and validates it against the certificate. The
 * lookup test adds the certificate to the My store of the current user and then of the machine,
 * looks it up by serial number, and removes it in finally, so the lookups after the loop must
 * fail.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Xml;
using Infra.Security;
using Xunit;

namespace Tests
{
    public class SecurityTests
    {
        /// <summary>
        /// InfRps with Id r1 is the reference target; the empty Rps is an alternative parent for
        /// the signature.
        /// </summary>
        const string Lote = "<Lote><InfRps Id=\"r1\"><Numero>1</Numero></InfRps><Rps /></Lote>";

        static X509Certificate2 certificado() =>
            new X509Certificate2(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "teste.pfx"), "1234");

        [Fact]
        public void AssinadorDeXmlAssinaOndeTagNameToSignIndica()
        {
            var cert = certificado();
            var assinador = new AssinadorDeXml();
            var documento = new XmlDocument { PreserveWhitespace = true };
            documento.LoadXml(Lote);
            // The in-place overload signs the XmlDocument itself; its OuterXml is verified with
            // the others below.
            assinador.SignXmlNFSeGif(documento, cert, "Rps");

            // Without a tag name the signature lands under the root Lote; with one it lands under
            // that tag; SignXmlNFSeGif with null also uses the root.
            verifica(assinador.SignXml(Lote, cert, "r1"), cert, "Lote");
            verifica(assinador.SignXml(Lote, cert, "r1", "Rps"), cert, "Rps");
            verifica(assinador.SignXmlPadraoBethaSistemas(Lote, cert, "r1", "InfRps"), cert, "InfRps");
            verifica(assinador.SignXmlNFSeGif(Lote, cert, null), cert, "Lote");
            verifica(documento.OuterXml, cert, "Rps");
        }

        static void verifica(string xml, X509Certificate2 cert, string pai)
        {
            var documento = new XmlDocument { PreserveWhitespace = true };
            documento.LoadXml(xml);
            // Takes the first Signature element in the XML-DSig namespace; if none exists the
            // indexer gives null and the cast still succeeds, so the next line fails.
            var assinatura = (XmlElement)documento.GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl)[0];
            Assert.Equal(pai, assinatura.ParentNode.Name);
            var signedXml = new SignedXml(documento);
            signedXml.LoadXml(assinatura);
            // Passing true checks only the signature value, not the certificate chain, so the
            // self-signed test certificate passes.
            Assert.True(signedXml.CheckSignature(cert, true));
        }

        [Fact]
        public void CertificadoDigitalServiceAchaPeloNumeroDeSerie()
        {
            const string semCertificado = "Para esta operação é necessário um Certificado Digital.\nApós sua instalação neste computador, informe seu número de série na tela de cadastro da empresa!";
            var cert = certificado();
            var servico = new CertificadoDigitalService();
            // Turns the hex serial into space-separated lower-case pairs, so "0A1B2C" becomes "0a
            // 1b 2c"; the final message shows the service reporting it without the spaces.
            var serie = string.Join(" ", Enumerable.Range(0, cert.SerialNumber.Length / 2).Select(i => cert.SerialNumber.Substring(i * 2, 2))).ToLowerInvariant();
            foreach (var local in new[] { StoreLocation.CurrentUser, StoreLocation.LocalMachine })
            {
                // Under Mono, an open that may create also makes the machine's My store, which Windows always has.
                var store = new X509Store(StoreName.My, local);
                store.Open(OpenFlags.ReadWrite);
                store.Add(cert);
                try
                {
                    Assert.Equal(cert.Thumbprint, servico.RecuperaCertificado(serie).Thumbprint);
                    // After a lookup SSL 3 must not be among the enabled protocols.
                    Assert.False(ServicePointManager.SecurityProtocol.HasFlag(SecurityProtocolType.Ssl3));
                }
                finally
                {
                    store.Remove(cert);
                    store.Close();
                }
            }

            // Null and blank serials both give the message asking for a certificate to be
            // installed.
            Assert.Equal(semCertificado, Assert.Throws<Exception>(() => servico.RecuperaCertificado(null)).Message);
            Assert.Equal(semCertificado, Assert.Throws<Exception>(() => servico.RecuperaCertificado("  ")).Message);
            // With the certificate removed from both stores, the same serial now fails with a
            // message naming it.
            Assert.Equal("Certificado " + cert.SerialNumber.ToLowerInvariant() + " não localizado!", Assert.Throws<Exception>(() => servico.RecuperaCertificado(serie)).Message);
        }
    }
}
