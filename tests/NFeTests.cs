/*
 * Tests the Infra.NFe readers of NF-e XML and text: the version-dispatching NFeDeserializer, the
 * typed string deserializers, Torig digits, the import declaration reader, and the parsed
 * distribution and event replies. Helpers build minimal documents in the portalfiscal namespace;
 * RetDist, ResNFe and ResEvento also serve MelvaRoTests.
 */
using Infra.NFe;
using Infra.NFe.Conector;
using Infra.NFe.Services;
using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using Xunit;

namespace Tests
{
    public class NFeTests
    {
        /// <summary>
        /// Default namespace put on each root, so the elements fall in the namespace the NF-e
        /// classes are read in.
        /// </summary>
        internal const string Ns = "xmlns=\"http://www.portalfiscal.inf.br/nfe\"";
        /// <summary>
        /// A 44-digit access key; Id attributes put "NFe" or "ID110111" in front of it.
        /// </summary>
        const string Chave = "35261212345678000195550010000000011000000010";

        /// <summary>
        /// Minimal NFe with only Id, versao and cUF, so each reader must accept a document missing
        /// most elements.
        /// </summary>
        static string NFe(string versao) =>
            $"<NFe {Ns}><infNFe Id=\"NFe{Chave}\" versao=\"{versao}\"><ide><cUF>35</cUF></ide></infNFe></NFe>";

        /// <summary>
        /// Wraps the NFe with an empty protNFe, giving the same versao to nfeProc, infNFe and
        /// protNFe.
        /// </summary>
        internal static string NfeProc(string versao) =>
            $"<nfeProc versao=\"{versao}\" {Ns}>{NFe(versao)}<protNFe versao=\"{versao}\"/></nfeProc>";

        [Theory]
        [InlineData("2.00", typeof(nfe200.TNFeInfNFe))]
        [InlineData("3.10", typeof(nfe310.TNFeInfNFe))]
        [InlineData("4.00", typeof(nfe400.TNFeInfNFe))]
        public void NFeDeserializer_ReadsInfNFeOfItsVersao(string versao, Type tipo)
        {
            // Deserialize(string) takes a file path, so the XML goes to a temporary file, removed
            // in finally.
            string file = Path.GetTempFileName();
            try
            {
                File.WriteAllText(file, NfeProc(versao));
                object infNFe = new Infra.NFe.NFeDeserializer().Deserialize(file);

                Assert.IsType(tipo, infNFe);
                // Read by reflection because the expected type changes with each case.
                Assert.Equal("NFe" + Chave, (string)tipo.GetProperty("Id").GetValue(infNFe));
                Assert.True(new VerificadorDeVersaoDeNFe().IsVersaoSuportada(infNFe.GetType()));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void NFeDeserializer_RefusesOtherVersao()
        {
            var stream = new MemoryStream(Encoding.UTF8.GetBytes(NfeProc("1.10")));
            // The stream overload refuses versao 1.10 with a message naming it.
            var e = Assert.Throws<Exception>(() => new Infra.NFe.NFeDeserializer().Deserialize(stream));
            Assert.Equal("XML versão 1.10 não suportada!", e.Message);
            // The TNFeInfNFe of Infra.NFe.Types.NFe is not a supported version type, unlike the
            // nfe200, nfe310 and nfe400 ones.
            Assert.False(new VerificadorDeVersaoDeNFe().IsVersaoSuportada(typeof(Infra.NFe.Types.NFe.TNFeInfNFe)));
        }

        [Fact]
        public void TypedDeserializers_ReadTheirDocuments()
        {
            Assert.Equal("7", EnviNFeDeserializer.Deserialize(
                $"<enviNFe versao=\"4.00\" {Ns}><idLote>7</idLote><indSinc>1</indSinc>{NFe("4.00")}</enviNFe>").idLote);
            // Infra.NFe.NFeDeserializer reads a file or stream and returns infNFe, while this
            // Services one reads a string and returns the NFe; both namespaces are imported, hence
            // the full names.
            Assert.Equal("4.00", Infra.NFe.Services.NFeDeserializer.Deserialize(NFe("4.00")).infNFe.versao);
            Assert.Equal("NFe" + Chave, NFeProcDeserializer.Deserialize(NfeProc("4.00")).NFe.infNFe.Id);
            Assert.Equal("4.00", ProcNFeDeserializer.Deserialize(NfeProc("4.00")).NFe.infNFe.versao);

            var proc = ProcEventoNFeDeserializer.Deserialize(
                $"<procEventoNFe versao=\"1.00\" {Ns}><evento versao=\"1.00\"><infEvento Id=\"ID110111{Chave}01\"/></evento></procEventoNFe>");
            Assert.Equal("1.00", proc.versao);
            Assert.Equal($"ID110111{Chave}01", proc.evento.infEvento.Id);

            var res = ResEventoDeserializer.Deserialize(
                $"<resEvento versao=\"1.01\" {Ns}><cOrgao>35</cOrgao><chNFe>{Chave}</chNFe><tpEvento>110111</tpEvento></resEvento>");
            Assert.Equal(Chave, res.chNFe);
            Assert.Equal("110111", res.tpEvento);
        }

        [Fact]
        public void TorigExtensions_WriteTheDigit()
        {
            for (int i = 0; i <= 8; i++)
            {
                // Each origin value 0 to 8 is written as its digit in all three versions.
                Assert.Equal(i.ToString(), ((nfe200.Torig)i).ConvertToString());
                Assert.Equal(i.ToString(), ((nfe310.Torig)i).ConvertToString());
                Assert.Equal(i.ToString(), ((nfe400.Torig)i).ConvertToString());
            }
            // 9 is no defined origin and gives null, checked here for 4.00 only.
            Assert.Null(((nfe400.Torig)9).ConvertToString());
        }

        [Fact]
        public void DeclaracaoDeImportacaoDeserializer_ReadsDeclarations()
        {
            using (new PtBr())
            {
                var leitor = new DeclaracaoDeImportacaoDeserializer();
                // Lines starting with # open a section and key=value lines fill the open one; the
                // blank line and unknown key xyz are skipped, #ADI and #adi both start an
                // addition, #II sets the current DI's tax, and each #DI starts a new declaration.
                var dis = leitor.DesserializaDeclaracoes(new[] {
                    "#DI", "nDI=2612345", "dDI=2026-12-01", "UFDesemb=SP", "",
                    "#ADI", "nAdicao=1", "nSeqAdic=1", "cFabricante=FAB1",
                    "#adi", "nAdicao=2", "nSeqAdic=1", "vDescDI=5.00",
                    "#II", "vBC=100.00", "vII=10.00", "vIOF=1.00", "xyz=1",
                    "#DI", "nDI=2612346" });

                Assert.Equal(2, dis.Count);
                Assert.Equal("2612345", dis[0].nDI);
                Assert.Equal("SP", dis[0].UFDesemb);
                Assert.Equal(new[] { "1", "2" }, dis[0].Adicoes.ConvertAll(a => a.nAdicao));
                Assert.Equal("FAB1", dis[0].Adicoes[0].cFabricante);
                Assert.Equal("5.00", dis[0].Adicoes[1].vDescDI);
                Assert.Equal("100.00", dis[0].Imposto.vBC);
                Assert.Equal("10.00", dis[0].Imposto.vII);
                Assert.Equal("2612346", dis[1].nDI);
                // The second DI had no #ADI or #II, so it ends with an empty addition list and a
                // null Imposto.
                Assert.Empty(dis[1].Adicoes);
                Assert.Null(dis[1].Imposto);
                Assert.Empty(leitor.DesserializaDeclaracoes(new string[0]));

                // A key before any #DI is refused.
                Assert.EndsWith("Falta a tag #DI", Assert.Throws<Exception>(
                    () => leitor.DesserializaDeclaracoes(new[] { "nDI=1", "#DI" })).Message);
                // Additions are opened per DI: after the second #DI, nAdicao needs its own #ADI.
                Assert.EndsWith("Falta a tag #adi", Assert.Throws<Exception>(
                    () => leitor.DesserializaDeclaracoes(new[] { "#DI", "#ADI", "#DI", "nAdicao=1" })).Message);
                // vBC inside an addition is refused, since it belongs to the #II section.
                Assert.EndsWith("Falta a tag #II", Assert.Throws<Exception>(
                    () => leitor.DesserializaDeclaracoes(new[] { "#DI", "#ADI", "vBC=1" })).Message);
            }
        }

        internal static string GZipBase64(string text)
        {
            var ms = new MemoryStream();
            using (var gz = new GZipStream(ms, CompressionMode.Compress))
            {
                var bytes = Encoding.UTF8.GetBytes(text);
                gz.Write(bytes, 0, bytes.Length);
            }
            return Convert.ToBase64String(ms.ToArray());
        }

        /// <summary>
        /// No namespace and an accented name, so the Documento checks prove the decompressed UTF-8
        /// text comes back unchanged.
        /// </summary>
        internal const string ResNFe = "<resNFe><xNome>Ação Ltda</xNome></resNFe>";
        internal const string ResEvento = "<resEvento><tpEvento>110111</tpEvento></resEvento>";

        /// <summary>
        /// A distribution reply with cStat and xMotivo from the caller: ultNSU 102, maxNSU 250 and
        /// two docZip entries, each gzip in base64.
        /// </summary>
        internal static string RetDist(int cStat, string xMotivo) =>
            $"<retDistDFeInt versao=\"1.01\" {Ns}><tpAmb>1</tpAmb><verAplic>1.5.11</verAplic>" +
            $"<cStat>{cStat}</cStat><xMotivo>{xMotivo}</xMotivo><dhResp>2026-12-14T10:20:30-03:00</dhResp>" +
            "<ultNSU>000000000000102</ultNSU><maxNSU>000000000000250</maxNSU><loteDistDFeInt>" +
            $"<docZip NSU=\"000000000000101\" schema=\"resNFe_v1.01.xsd\">{GZipBase64(ResNFe)}</docZip>" +
            $"<docZip NSU=\"000000000000102\" schema=\"resEvento_v1.01.xsd\">{GZipBase64(ResEvento)}</docZip>" +
            "</loteDistDFeInt></retDistDFeInt>";

        [Fact]
        public void RetDistDFeInt_DecompressesEachDocument()
        {
            using (new PtBr())
            {
                var ret = new RetDistDFeInt(RetDist(138, "Documento localizado"));

                Assert.Equal(138, ret.CStat);
                Assert.Equal(new DateTime(2026, 12, 14, 10, 20, 30), ret.DhResp);
                Assert.Equal(102, ret.UltNsu);
                Assert.Equal(250, ret.MaxNsu);
                Assert.False(ret.IsRejeicao);
                Assert.Equal(2, ret.Lote.DocsZip.Count);
                Assert.Equal("000000000000101", ret.Lote.DocsZip[0].Nsu);
                Assert.Equal("resNFe_v1.01.xsd", ret.Lote.DocsZip[0].Schema);
                Assert.Equal(ResNFe, ret.Lote.DocsZip[0].Documento);
                Assert.Equal("000000000000102", ret.Lote.DocsZip[1].Nsu);
                Assert.Equal(ResEvento, ret.Lote.DocsZip[1].Documento);

                // 137 leaves Lote null even though the XML still holds two docZip.
                Assert.Null(new RetDistDFeInt(RetDist(137, "Nenhum documento localizado")).Lote);
                // A 589 reply is read, not refused: IsRejeicao is set and Lote stays null.
                var rejeitada = new RetDistDFeInt(RetDist(589, "Rejeicao: NSU informado superior ao maior NSU"));
                Assert.True(rejeitada.IsRejeicao);
                Assert.Null(rejeitada.Lote);
            }
        }

        /// <summary>
        /// An event reply as the result element of the NFeRecepcaoEvento4 call: the lot has cStat
        /// 128 and its one event cStat 573, with only xMotivo varying.
        /// </summary>
        static string RetEvento(string xMotivo) =>
            $"<nfeRecepcaoEventoNFResult xmlns=\"http://www.portalfiscal.inf.br/nfe/wsdl/NFeRecepcaoEvento4\">" +
            $"<retEnvEvento versao=\"1.00\" {Ns}><idLote>42</idLote><tpAmb>2</tpAmb><verAplic>SVRS</verAplic>" +
            "<cOrgao>91</cOrgao><cStat>128</cStat><xMotivo>Lote de evento processado</xMotivo>" +
            "<retEvento versao=\"1.00\"><infEvento><tpAmb>2</tpAmb><verAplic>SVRS</verAplic><cOrgao>35</cOrgao>" +
            $"<cStat>573</cStat><xMotivo>{xMotivo}</xMotivo><chNFe>{Chave}</chNFe><tpEvento>110111</tpEvento>" +
            "<xEvento>Cancelamento</xEvento><nSeqEvento>1</nSeqEvento><dhRegEvento>2026-12-14T10:20:30-03:00</dhRegEvento>" +
            "</infEvento></retEvento></retEnvEvento></nfeRecepcaoEventoNFResult>";

        [Theory]
        [InlineData(false, "Rejeição: Duplicidade de evento", true, true)]
        [InlineData(true, "Rejeicao: Chave de acesso inexistente", true, false)]
        [InlineData(true, "Evento registrado e vinculado a NF-e", false, false)]
        public void RetEnvEvento_ReadsReplyAndEvent(bool soap, string xMotivo, bool rejeicao, bool duplicidade)
        {
            // The same reply is read bare or inside a SOAP 1.2 envelope, so RetEnvEvento finds
            // retEnvEvento at either depth.
            string xml = soap
                ? "<s:Envelope xmlns:s=\"http://www.w3.org/2003/05/soap-envelope\"><s:Header/><s:Body>" + RetEvento(xMotivo) + "</s:Body></s:Envelope>"
                : RetEvento(xMotivo);
            var ret = new RetEnvEvento(xml);

            Assert.Equal(42, ret.IdLote);
            Assert.Equal(91, ret.COrgao);
            Assert.Equal(128, ret.CStat);
            Assert.Equal("Lote de evento processado", ret.XMotivo);
            var ev = ret.Evento.InfEvento;
            Assert.Equal(35, ev.COrgao);
            Assert.Equal(573, ev.CStat);
            Assert.Equal(Chave, ev.ChNFe);
            Assert.Equal("110111", ev.TpEvento);
            Assert.Equal("Cancelamento", ev.XEvento);
            Assert.Equal(1, ev.NSeqEvento);
            Assert.Equal(new DateTime(2026, 12, 14, 10, 20, 30), ev.DhRegEvento);
            // cStat is 573 in every case, so IsRejeicao follows xMotivo: it holds for "Rejeição"
            // and the unaccented "Rejeicao" alike, and IsRejeicaoPorDuplicidade only for the
            // duplicate-event text.
            Assert.Equal(rejeicao, ev.IsRejeicao);
            Assert.Equal(duplicidade, ev.IsRejeicaoPorDuplicidade);
        }
    }
}
