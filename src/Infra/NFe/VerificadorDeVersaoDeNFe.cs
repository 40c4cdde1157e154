/*
 * Tells whether a Type is one of the three infNFe types that NFeDeserializer can return; Contains
 * compares types exactly, so a subclass or null gives false.
 */
using System;
using System.Collections.Generic;


namespace Infra.NFe
{
    public class VerificadorDeVersaoDeNFe
    {
        readonly List<System.Type> versoesSuportadas = new List<System.Type>() {
            typeof(nfe200.TNFeInfNFe),
            typeof(nfe310.TNFeInfNFe),
            typeof(nfe400.TNFeInfNFe)
        };


        public bool IsVersaoSuportada(System.Type versao)
        {
            return versoesSuportadas.Contains(versao);
        }

    }
}
