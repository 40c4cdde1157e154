/*
 * Tests MelvaRo's RetDistDFeInt on replies built by NFeTests.RetDist, and IcmsService's
 * value-added margin. Unlike Infra.NFe's RetDistDFeInt, which flags rejections and leaves Lote
 * null, this one throws with "cStat - xMotivo" for 589 and for 137 alike.
 */
using MelvaRo.Conector;
using MelvaRo.Services;
using System;
using Xunit;

namespace Tests
{
    public class MelvaRoTests
    {
        [Fact]
        public void RetDistDFeInt_DecompressesOrThrowsOnRejection()
        {
            using (new PtBr())
            {
                var ret = new RetDistDFeInt(NFeTests.RetDist(138, "Documento localizado"));

                // The time is kept as written, 10:20:30, with the -03:00 offset not applied.
                Assert.Equal(new DateTime(2026, 12, 14, 10, 20, 30), ret.DhResp);
                // Parsed from the zero-padded "000000000000250", while each Nsu below stays text.
                Assert.Equal(250, ret.MaxNsu);
                Assert.Equal(2, ret.Lote.DocsZip.Count);
                Assert.Equal("000000000000101", ret.Lote.DocsZip[0].Nsu);
                Assert.Equal("resNFe_v1.01.xsd", ret.Lote.DocsZip[0].Schema);
                Assert.Equal(NFeTests.ResNFe, ret.Lote.DocsZip[0].Documento);
                Assert.Equal("resEvento_v1.01.xsd", ret.Lote.DocsZip[1].Schema);
                Assert.Equal(NFeTests.ResEvento, ret.Lote.DocsZip[1].Documento);

                var e = Assert.Throws<Exception>(() => new RetDistDFeInt(NFeTests.RetDist(589, "Rejeição: NSU informado superior ao maior NSU")));
                Assert.Equal("589 - Rejeição: NSU informado superior ao maior NSU", e.Message);
                Assert.Equal("137 - Nenhum documento localizado",
                    Assert.Throws<Exception>(() => new RetDistDFeInt(NFeTests.RetDist(137, "Nenhum documento localizado"))).Message);
            }
        }

        [Fact]
        public void IcmsService_CalculaMargemDeValorAgregado()
        {
            var icms = new IcmsService();
            // (130 - 100) / 100 × 100 = 30; a zero base yields 100 when the final value is above
            // zero and 0 when both are zero.
            Assert.Equal(30m, icms.CalculaPercentualDeMargemDeValorAgregado(100m, 130m));
            Assert.Equal(100m, icms.CalculaPercentualDeMargemDeValorAgregado(0m, 50m));
            Assert.Equal(0m, icms.CalculaPercentualDeMargemDeValorAgregado(0m, 0m));
        }
    }
}
