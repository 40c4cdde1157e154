/*
 * Checks whether free-text invoice notes mention a given work-order number or a vehicle plate.
 * Both methods treat empty notes as no match and an empty target as a match, and both upper-case
 * the notes before searching. The order check needs a keyword from the lazily built static list
 * and the number anywhere in the text. The plate check tries the plate as given, then with a
 * hyphen, a space or a dot between its prefix and suffix.
 */
using Infra.TypeExtension;
using System;
using System.Collections.Generic;

namespace Infra.Service
{
    public class ObservacoesDeNotaFiscalParser
    {
        /// <summary>
        /// Filled on first read of PalavrasChave and then reused; entries may repeat and some
        /// contain others, for example every ORDEM variant contains ORDEM.
        /// </summary>
        private static List<string> palavrasChave;
        private static List<string> PalavrasChave
        {
            get
            {
                if (palavrasChave != null)
                    return palavrasChave;

                // Entries are upper case because the notes are upper-cased before searching; the
                // surrounding spaces and punctuation on the OS and OC forms limit where those
                // short codes count.
                palavrasChave = new List<string>()
                {
                    "ORDEM DE SERVIÇO",
                    "ORDEM DE SERVIÇOS",
                    "ORDEM DE SERVICO",
                    "ORDEM DE SERVICOS",
                    "ORDEM SERVIÇO",
                    "ORDEM SERVIÇOS",
                    "ORDEM SERVICO",
                    "ORDEM SERVICOS",
                    "ORDEM",
                    " OS.",
                    " OS:",
                    " OS-",
                    " OS ",
                    "OS ",
                    ";OS ",
                    ",OS ",
                    ".OS ",
                    "-OS ",
                    "O.S.",
                    "O.S:",
                    "O.S-",
                    "OS-",
                    "O.S ",
                    "AUTORIZAÇÃO SERVIÇO",
                    "AUTORIZAÇÃO SERVIÇOS",
                    "AUTORIZAÇÃO DE SERVIÇO",
                    "AUTORIZAÇÃO DE SERVIÇOS",
                    "AUT. DE SERVIÇO",
                    "AUT. DE SERVIÇOS",
                    "AUT.DE SERVIÇO",
                    "AUT.DE SERVIÇOS",
                    "AUT.DE SERVIÇO",
                    "AUT.DE SERVIÇOS",
                    "AUT. DE SERVIÇO",
                    "AUT. DE SERVIÇOS",
                    "AUT.SERVIÇO",
                    "AUT.SERVIÇOS",
                    "AUT. SERVIÇO",
                    "AUT. SERVIÇOS",
                    "AUT.SERV.",
                    "AUT. SERV.",
                    "AUTORIZACÃO SERVICO",
                    "AUTORIZACÃO SERVICOS",
                    "AUTORIZACÃO DE SERVICO",
                    "AUTORIZACÃO DE SERVICOS",
                    "AUT. DE SERVICO",
                    "AUT. DE SERVICOS",
                    "AUT.DE SERVICO",
                    "AUT.DE SERVICOS",
                    "AUT.DE SERVICO",
                    "AUT.DE SERVICOS",
                    "AUT. DE SERVICO",
                    "AUT. DE SERVICOS",
                    "AUT.SERVICO",
                    "AUT.SERVICOS",
                    "AUT. SERVICO",
                    "AUT. SERVICOS",
                    "ORDEM DE COMPRA",
                    "ORDEM DE COMPRAS",
                    "ORDEM COMPRA",
                    "ORDEM COMPRAS",
                    " OC.",
                    " OC:",
                    " OC-",
                    " OC ",
                    ";OC ",
                    ",OC ",
                    ".OC ",
                    "-OC ",
                    "O.C.",
                    "O.C:",
                    "O.C-",
                    "OC-",
                    "O.C "
                };

                return palavrasChave;
            }
        }

        public bool ContemNumeroDaOrdemDeServico(string observacoes, string numeroDaOS)
        {
            if (string.IsNullOrEmpty(observacoes))
                return false;

            // An empty number counts as present, so callers with no order to check get true as
            // long as there are notes.
            if (string.IsNullOrEmpty(numeroDaOS))
                return true;

            observacoes = observacoes.ToUpper();
            var indexPalavraChaveEncontrada = observacoes.IndexOf(PalavrasChave);

            if (indexPalavraChaveEncontrada < 0)
                return false;

            // The number is searched independently of where the keyword was found and is not
            // upper-cased, so in the notes 'OC 55 - NF 123' the number 123 is found even though it
            // follows a different code.
            var indexOSEncontrada = observacoes.IndexOf(numeroDaOS, StringComparison.Ordinal);

            if (indexOSEncontrada < 0)
                return false;

            return true;
        }

        public bool ContemPlacaDoVeiculo(string observacoes, string placa)
        {
            if (string.IsNullOrEmpty(observacoes))
                return false;

            if (string.IsNullOrEmpty(placa))
                return true;

            observacoes = observacoes.ToUpper();

            // The plate itself is not upper-cased, so lowercase letters in it cannot match the
            // upper-cased notes.
            if (observacoes.Contains(placa))
                return true;

            // Left(3) and Right(4) supply the parts joined by hyphen, space and dot below; each
            // variant is tried in turn and the first hit returns.
            var prefixo = placa.Left(3);
            var sufixo = placa.Right(4);

            var placaHifen = prefixo + "-" + sufixo;

            if (observacoes.Contains(placaHifen))
                return true;

            var placaEspaco = prefixo + " " + sufixo;

            if (observacoes.Contains(placaEspaco))
                return true;

            var placaPonto = prefixo + "." + sufixo;

            if (observacoes.Contains(placaPonto))
                return true;

            return false;
        }
    }
}
