using System;
using System.Collections.Generic;


namespace Infra.NFe
{
    public class VerificadorDeVersaoDeNFe
    {
        readonly List<Type> versoesSuportadas = new List<Type>() {
            typeof(nfe200.TNFeInfNFe),
            typeof(nfe310.TNFeInfNFe),
            typeof(nfe400.TNFeInfNFe)
        };


        public bool IsVersaoSuportada(Type versao)
        {
            return versoesSuportadas.Contains(versao);
        }

    }
}
