using System.Security.Cryptography.Xml;
using System.Security.Cryptography.X509Certificates;
using System.Xml;
using System.Runtime;

namespace Infra.Security
{

    /// <summary>
    /// classe responsável por assinar  documento xml
    /// </summary>
    public class AssinadorDeXml
    {
        // ##############################################################
        /// <summary>
        /// Assina documento no padrao Sistemas WWW ABRASF V2
        /// </summary>
        /// <param name="xmlString">conteúdo do documento xml</param>
        /// <param name="certificado">certificado</param>
        /// <param name="id">identificador</param>
        /// <returns>documento xml assinado</returns>
        public string SignXml(string xmlString, X509Certificate2 certificado, string id) { return SignXml(xmlString, certificado, id, null); }

        // ##############################################################
        /// <summary>
        /// Assina documento no padrao Sistemas WWW ABRASF V2
        /// </summary>
        /// <param name="xmlString">conteúdo do documento xml</param>
        /// <param name="certificado">certificado</param>
        /// <param name="id">identificador</param>
        /// <returns>documento xml assinado</returns>
        public string SignXml(string xmlString, X509Certificate2 certificado, string id, string tagNameToSign)
        {
            // Cria um documento XML a partir da string XML
            XmlDocument xmlDoc = new XmlDocument();
            // Whitespace must stay exactly as loaded. Reformatting after signing changes the
            // digest and breaks verification.
            xmlDoc.PreserveWhitespace = true;
            xmlDoc.LoadXml(xmlString);

            // Cria uma referência ao elemento Signature
            Reference reference = new Reference();
            // A null id signs the whole document through an empty URI. Otherwise "#id" points at
            // the element whose Id attribute equals id.
            reference.Uri = id == null ? string.Empty : "#" + id;
            reference.DigestMethod = System.Security.Cryptography.Xml.SignedXml.XmlDsigSHA1Url;

            // Cria o objeto SignedXml
            SignedXml signedXml = new SignedXml(xmlDoc);
            // GetRSAPrivateKey returns null when the certificate has no usable RSA private key,
            // and ComputeSignature then throws.
            signedXml.SigningKey = certificado.GetRSAPrivateKey();
            signedXml.AddReference(reference);

            // Cria um objeto KeyInfo e adiciona a chave pública
            KeyInfo keyInfo = new KeyInfo();
            // Embeds the signer's certificate in X509Data so the receiver can verify with the key
            // it carries.
            keyInfo.AddClause(new KeyInfoX509Data(certificado));
            // The signature is computed first and inserted afterwards. With tagNameToSign set, it
            // goes into the first element of that name in document order. A name that is not found
            // makes the append throw NullReferenceException.
            signedXml.KeyInfo = keyInfo;

            // Define o algoritmo de assinatura como RSA-SHA1
            signedXml.SignedInfo.SignatureMethod = SignedXml.XmlDsigRSASHA1Url;

            // Computa a assinatura
            signedXml.ComputeSignature();

            // Obtém a assinatura do documento XML como um elemento XmlElement
            XmlElement xmlDigitalSignature = signedXml.GetXml();

            // Adiciona a tag Signature no elemento raiz do XML
            if (tagNameToSign == null)
                xmlDoc.DocumentElement.AppendChild(xmlDoc.ImportNode(xmlDigitalSignature, true));
            else
                xmlDoc.GetElementsByTagName(tagNameToSign)[0].AppendChild(xmlDoc.ImportNode(xmlDigitalSignature, true));

            // Retorna o XML assinado
            return xmlDoc.OuterXml;
        }

        // ##############################################################
        /// <summary>
        /// Assina documento no padrao Sistemas WWW ABRASF V2
        /// </summary>
        /// <param name="xmlString">conteúdo do documento xml</param>
        /// <param name="certificado">certificado</param>
        /// <param name="id">identificador</param>
        /// <returns>documento xml assinado</returns>
        public string SignXmlPadraoBethaSistemas(string xmlString, X509Certificate2 certificado, string id, string tagNameToSign)
        {
            // Cria um documento XML a partir da string XML
            XmlDocument xmlDoc = new XmlDocument();
            // Whitespace must stay exactly as loaded, or the digest computed here no longer
            // matches the output.
            xmlDoc.PreserveWhitespace = true;
            xmlDoc.LoadXml(xmlString);

            // Cria uma referência ao elemento Signature
            Reference reference = new Reference();
            // A null id signs the whole document; otherwise "#id" selects the element whose Id
            // attribute equals id.
            reference.Uri = id == null ? string.Empty : "#" + id;
            // The same SHA-1 digest URI as SignedXml.XmlDsigSHA1Url, written out as a literal.
            reference.DigestMethod = "http://www.w3.org/2000/09/xmldsig#sha1";

            // The enveloped transform leaves the Signature element out of the digest, so appending
            // it afterwards keeps the reference valid.
            XmlDsigEnvelopedSignatureTransform envelopedSignatureTransform = new XmlDsigEnvelopedSignatureTransform();
            reference.AddTransform(envelopedSignatureTransform);

            // Transforms run in the order they are added: the signature is dropped first, then
            // inclusive C14N without comments is applied.
            XmlDsigC14NTransform c14NTransform = new XmlDsigC14NTransform();
            reference.AddTransform(c14NTransform);



            // Cria o objeto SignedXml
            SignedXml signedXml = new SignedXml(xmlDoc);
            signedXml.SigningKey = certificado.GetRSAPrivateKey();
            signedXml.AddReference(reference);

            // Cria um objeto KeyInfo e adiciona a chave pública
            KeyInfo keyInfo = new KeyInfo();
            keyInfo.AddClause(new KeyInfoX509Data(certificado));
            signedXml.KeyInfo = keyInfo;

            // Define o algoritmo de assinatura como RSA-SHA1
            signedXml.SignedInfo.SignatureMethod = SignedXml.XmlDsigRSASHA1Url;
            // SignedInfo is canonicalized with exclusive C14N while the reference uses inclusive
            // C14N. Both URIs go into the signature, and a verifier must apply the same ones.
            signedXml.SignedInfo.CanonicalizationMethod = SignedXml.XmlDsigExcC14NTransformUrl;

            // Computa a assinatura
            signedXml.ComputeSignature();

            // Obtém a assinatura do documento XML como um elemento XmlElement
            XmlElement xmlDigitalSignature = signedXml.GetXml();

            // Adiciona a tag Signature no elemento raiz do XML
            if (tagNameToSign == null)
                xmlDoc.DocumentElement.AppendChild(xmlDoc.ImportNode(xmlDigitalSignature, true));
            else
                xmlDoc.GetElementsByTagName(tagNameToSign)[0].AppendChild(xmlDoc.ImportNode(xmlDigitalSignature, true));

            // Retorna o XML assinado
            return xmlDoc.OuterXml;
        }

        // ##############################################################
        /// <summary>
        /// Assina documento no padrao NFSe GIF
        /// </summary>
        /// <param name="xmlString">conteúdo do documento xml</param>
        /// <param name="certificado">certificado</param>
        /// <returns>documento xml assinado</returns>
        public string SignXmlNFSeGif(string xmlString, X509Certificate2 certificado, string tagNameToSign)
        {
            // Cria um documento XML a partir da string XML
            XmlDocument xmlDoc = new XmlDocument();
            // Whitespace must stay exactly as loaded, or the signed digest no longer matches the
            // returned text.
            xmlDoc.PreserveWhitespace = true;
            xmlDoc.LoadXml(xmlString);

            // Cria uma referência ao elemento Signature
            Reference reference = new Reference();
            // This variant takes no id, so the reference always covers the whole document.
            reference.Uri = string.Empty;
            reference.DigestMethod = System.Security.Cryptography.Xml.SignedXml.XmlDsigSHA1Url;

            // Order matters: the Signature element is excluded first, then the rest is
            // canonicalized with inclusive C14N.
            reference.AddTransform(new System.Security.Cryptography.Xml.XmlDsigEnvelopedSignatureTransform());
            reference.AddTransform(new System.Security.Cryptography.Xml.XmlDsigC14NTransform());


            // Cria o objeto SignedXml
            SignedXml signedXml = new SignedXml(xmlDoc);
            signedXml.SigningKey = certificado.GetRSAPrivateKey();
            signedXml.AddReference(reference);

            // Cria um objeto KeyInfo e adiciona a chave pública
            KeyInfo keyInfo = new KeyInfo();
            KeyInfoX509Data x509d = new KeyInfoX509Data(certificado);
            // Adds an X509SubjectName beside the certificate in X509Data, taken from
            // certificado.Subject.
            x509d.AddSubjectName(certificado.Subject);
            keyInfo.AddClause(x509d);
            signedXml.KeyInfo = keyInfo;

            // Define o algoritmo de assinatura como RSA-SHA1
            signedXml.SignedInfo.SignatureMethod = SignedXml.XmlDsigRSASHA1Url;

            // Computa a assinatura
            signedXml.ComputeSignature();

            // Obtém a assinatura do documento XML como um elemento XmlElement
            XmlElement xmlDigitalSignature = signedXml.GetXml();

            // Adiciona a tag Signature no elemento raiz do XML
            if (tagNameToSign == null)
                xmlDoc.DocumentElement.AppendChild(xmlDoc.ImportNode(xmlDigitalSignature, true));
            else
                xmlDoc.GetElementsByTagName(tagNameToSign)[0].AppendChild(xmlDoc.ImportNode(xmlDigitalSignature, true));

            // Retorna o XML assinado
            return xmlDoc.OuterXml;
        }


        /// <summary>
        /// Signs the caller's document in place and returns nothing. Unlike the string overload,
        /// whitespace handling depends on how the caller loaded the document. The signature is
        /// always appended to the root or to the first tagNameToSign element.
        /// </summary>
        public void SignXmlNFSeGif(XmlDocument xmlDoc, X509Certificate2 certificado, string tagNameToSign)
        {
            // Cria uma referência ao elemento Signature
            Reference reference = new Reference();
            reference.Uri = string.Empty;
            reference.DigestMethod = System.Security.Cryptography.Xml.SignedXml.XmlDsigSHA1Url;

            reference.AddTransform(new System.Security.Cryptography.Xml.XmlDsigEnvelopedSignatureTransform());
            reference.AddTransform(new System.Security.Cryptography.Xml.XmlDsigC14NTransform());

            // Cria o objeto SignedXml
            SignedXml signedXml = new SignedXml(xmlDoc);
            signedXml.SigningKey = certificado.GetRSAPrivateKey();
            signedXml.AddReference(reference);

            // Cria um objeto KeyInfo e adiciona a chave pública
            KeyInfo keyInfo = new KeyInfo();
            KeyInfoX509Data x509d = new KeyInfoX509Data(certificado);
            x509d.AddSubjectName(certificado.Subject);
            keyInfo.AddClause(x509d);
            signedXml.KeyInfo = keyInfo;

            // Define o algoritmo de assinatura como RSA-SHA1
            signedXml.SignedInfo.SignatureMethod = SignedXml.XmlDsigRSASHA1Url;

            // Computa a assinatura
            signedXml.ComputeSignature();

            // Obtém a assinatura do documento XML como um elemento XmlElement
            XmlElement xmlDigitalSignature = signedXml.GetXml();

            // Adiciona a tag Signature no elemento raiz do XML
            if (tagNameToSign == null)
                xmlDoc.DocumentElement.AppendChild(xmlDoc.ImportNode(xmlDigitalSignature, true));
            else
                xmlDoc.GetElementsByTagName(tagNameToSign)[0].AppendChild(xmlDoc.ImportNode(xmlDigitalSignature, true));

        }


    }
}
