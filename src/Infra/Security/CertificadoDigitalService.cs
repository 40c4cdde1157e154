using System;
using System.Net;
using System.Security.Cryptography.X509Certificates;

namespace Infra.Security
{

    public class CertificadoDigitalService
    {
        /// <summary>
        /// Recupera um certificado a partir do número de série informado
        /// </summary>
        public X509Certificate2 RecuperaCertificado(string numeroCertificadoNFSe)
        {

            #region [ valida certificado]

            // Null input and input that is empty after removing spaces get the same message asking
            // for a serial number.
            if (numeroCertificadoNFSe == null)
                throw new Exception("Para esta operação é necessário um Certificado Digital.\nApós sua instalação neste computador, informe seu número de série na tela de cadastro da empresa!");

            // Only spaces are removed, so "01 a2 ff" becomes "01a2ff". Tabs, colons or dashes are
            // kept and will not match.
            numeroCertificadoNFSe = numeroCertificadoNFSe.Replace(" ", "");

            if (numeroCertificadoNFSe.Length == 0)
                throw new Exception("Para esta operação é necessário um Certificado Digital.\nApós sua instalação neste computador, informe seu número de série na tela de cadastro da empresa!");

            // Recupera no registro das configurações de emissão NFSe, o serial do certificado cadastrado  
            X509Certificate2 Certificado = buscaCertificadoPeloNumeroDeSerie(numeroCertificadoNFSe);

            if (Certificado == null)
                throw new Exception("Certificado " + numeroCertificadoNFSe + " não localizado!");

            // This changes ServicePointManager for the whole process and allows TLS 1.0, 1.1 and
            // 1.2 for every later connection.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;


            #endregion

            return Certificado;
        }



        /// <summary>
        /// Busca um certificado a partir do numero de série
        /// </summary>
        private X509Certificate2 buscaCertificadoPeloNumeroDeSerie(string numeroDeSerie)
        {
            // The CurrentUser Personal store is searched first, so a match there wins over one in
            // LocalMachine.
            X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);  // we use My MS ... Personal on java, and CurrentUser because we want our certificate
            // OpenExistingOnly throws if the store does not exist instead of creating it.
            store.Open(OpenFlags.OpenExistingOnly);

            foreach (X509Certificate2 x509Certificate2 in store.Certificates)
            {
                // The comparison ignores case, so hex serials match in either letter case. The
                // first match is returned even if several certificates share the serial.
                if (string.Compare(x509Certificate2.SerialNumber,
                                   numeroDeSerie,
                                   StringComparison.InvariantCultureIgnoreCase) != 0)
                    continue;

                return x509Certificate2;
            }

            // no StoreLocation.CurrentUser, tentar no LocalMachine
            store = new X509Store(StoreName.My, StoreLocation.LocalMachine);  // we use My MS ... Personal on java, and LocalMachine for certificates installed for all users
            store.Open(OpenFlags.OpenExistingOnly);

            foreach (X509Certificate2 x509Certificate2 in store.Certificates)
            {
                if (string.Compare(x509Certificate2.SerialNumber,
                                   numeroDeSerie,
                                   StringComparison.InvariantCultureIgnoreCase) != 0)
                    continue;

                return x509Certificate2;
            }

            // Null here makes RecuperaCertificado raise the not-found error.
            return null;
        }
    }
}
