/*
 * Builds import declarations from text lines in a tagged format. Lines are read in order: #DI
 * opens a new declaration, #ADI opens an addition inside it and #II gives it a tax object. Every
 * other line is read as key=value and stored on the declaration, its latest addition or its tax
 * object, chosen by the key. Lines with no '=' and unknown keys are skipped, but addition and tax
 * keys throw when their tag has not come first.
 */
using Infra.NFe.Conector;
using System;
using System.Collections.Generic;

namespace Infra.NFe.Services
{
    public class DeclaracaoDeImportacaoDeserializer
    {
        /// <summary>
        /// Returns the declarations in the order their #DI lines appear, and an empty array gives
        /// an empty list. Any line before the first #DI, even a blank one, throws.
        /// </summary>
        public List<DeclaracaoDeImportacao> DesserializaDeclaracoes(string[] linhas)
        {
            var lstRetorno = new List<DeclaracaoDeImportacao>();
            // The declaration and addition that key lines write into; only tag lines change them.
            DeclaracaoDeImportacao dDI = null;
            DeclaracaoDeImportacao.adi dAdicao = null;
            char[] charSeparador = new char[] { '=' };

            foreach (string strLinhaDados in linhas)
            {
                // Tags are compared on the upper-cased line, so #di or #Adi also match.
                string strLinhaDados_Upper = strLinhaDados.ToUpper();

                if (strLinhaDados_Upper == "#DI")
                {
                    //Zerar o ID e com isso cria uma nova declaração 
                    dDI = new DeclaracaoDeImportacao();
                    dDI.Adicoes = new List<DeclaracaoDeImportacao.adi>();
                    // Clearing the addition makes addition keys after a new #DI throw until a
                    // fresh #ADI appears. The #DI line itself is not skipped here; with no '=' it
                    // is dropped by the part-count check below.
                    dAdicao = null;
                    lstRetorno.Add(dDI);
                }

                if (dDI == null)
                    throw new Exception("Erro na leitura do arquivo que contém a Declaração de Importação: Falta a tag #DI");

                if (strLinhaDados_Upper == "#ADI")
                {
                    dAdicao = new DeclaracaoDeImportacao.adi();
                    dDI.Adicoes.Add(dAdicao);
                    continue;
                }
                else if(strLinhaDados_Upper == "#II")
                {
                    // A second #II in the same declaration replaces the earlier tax object along
                    // with its values.
                    dDI.Imposto = new DeclaracaoDeImportacao.II();
                    continue;
                }

                // Split has no limit, so "vII=1=2" gives the parts vII, 1 and 2, and only "1" is
                // stored.
                var lstCampos = strLinhaDados.Split(charSeparador);

                // A line without '=' gives a single part and is ignored, as is an empty line after
                // the first #DI.
                if (lstCampos.Length < 2)
                {
                    continue;
                }

                // Keys keep their original casing, unlike tags, so "ndi=123" reaches the default
                // case and is ignored.
                switch (lstCampos[0])
                {
                    case "nDI":
                        dDI.nDI = lstCampos[1];
                        break;
                    case "dDI":
                        dDI.dDI = lstCampos[1];
                        break;
                    case "xLocDesemb":
                        dDI.xLocDesemb = lstCampos[1];
                        break;
                    case "UFDesemb":
                        dDI.UFDesemb = lstCampos[1];
                        break;
                    case "dDesemb":
                        dDI.dDesemb = lstCampos[1];
                        break;
                    case "tpViaTransp":
                        dDI.tpViaTransp = lstCampos[1];
                        break;
                    case "vAFRMM":
                        dDI.vAFRMM = lstCampos[1];
                        break;
                    case "tpIntermedio":
                        dDI.tpIntermedio = lstCampos[1];
                        break;
                    case "CNPJ":
                        dDI.CNPJ = lstCampos[1];
                        break;
                    case "UFTerceiro":
                        dDI.UFTerceiro = lstCampos[1];
                        break;
                    case "cExportador":
                        dDI.cExportador = lstCampos[1];
                        break;

                    //Adições
                    case "nAdicao":
                        // Addition keys go to the most recent #ADI of the current declaration.
                        if (dAdicao == null)
                            throw new Exception("Erro na leitura do arquivo que contém a Declaração de Importação: Falta a tag #adi");
                        dAdicao.nAdicao = lstCampos[1];
                        break;
                    case "nSeqAdic":
                        if (dAdicao == null)
                            throw new Exception("Erro na leitura do arquivo que contém a Declaração de Importação: Falta a tag #adi");
                        dAdicao.nSeqAdic = lstCampos[1];
                        break;
                    case "cFabricante":
                        if (dAdicao == null)
                            throw new Exception("Erro na leitura do arquivo que contém a Declaração de Importação: Falta a tag #adi");
                        dAdicao.cFabricante = lstCampos[1];
                        break;
                    case "vDescDI":
                        if (dAdicao == null)
                            throw new Exception("Erro na leitura do arquivo que contém a Declaração de Importação: Falta a tag #adi");
                        dAdicao.vDescDI = lstCampos[1];
                        break;
                    case "nDraw":
                        if (dAdicao == null)
                            throw new Exception("Erro na leitura do arquivo que contém a Declaração de Importação: Falta a tag #adi");
                        dAdicao.nDraw = lstCampos[1];
                        break;

                    //Informações dos tributos
                    case "vBC":
                        // The check is on the current declaration: an #II read for an earlier
                        // declaration does not set this one's Imposto.
                        if (dDI.Imposto == null)
                            throw new Exception("Erro na leitura do arquivo que contém a Declaração de Importação: Falta a tag #II");
                        dDI.Imposto.vBC = lstCampos[1];
                        break;
                    case "vDespAdu":
                        if (dDI.Imposto == null)
                            throw new Exception("Erro na leitura do arquivo que contém a Declaração de Importação: Falta a tag #II");
                        dDI.Imposto.vDespAdu = lstCampos[1];
                        break;
                    case "vII":
                        if (dDI.Imposto == null)
                            throw new Exception("Erro na leitura do arquivo que contém a Declaração de Importação: Falta a tag #II");
                        dDI.Imposto.vII = lstCampos[1];
                        break;
                    case "vIOF":
                        if (dDI.Imposto == null)
                            throw new Exception("Erro na leitura do arquivo que contém a Declaração de Importação: Falta a tag #II");
                        dDI.Imposto.vIOF = lstCampos[1];
                        break;
                    // Unknown keys are skipped without error.
                    default:
                        continue;
                }
            }
            return lstRetorno;
        }
    }
}
