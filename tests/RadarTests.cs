/*
 * Runs the radar sweep of the example's scene for whole antenna turns and checks the Color32 image
 * it paints, 1024 pixels to a row, counting the pixels whose alpha is above zero. The own ship
 * sits at pixel (512, 384), and 512 pixels span the selected range. Most tests switch one source
 * of echo or clutter on, run Volta frames, then switch a filter or stand-by on, clear the image
 * and run another turn to see that nothing is painted.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class RadarTests : Mundo
{
    [Fact]
    public void UmaVoltaPintaOEcoOndeRumoEDistanciaOPoem_EStandByNaoPintaNada()
    {
        Cena cena = CenaComUmNavio();
        Rodar(Volta);

        // The hull's near face lies 940 m north: 512 px + 0 east, 384 px + 940 m at 512 px per range.
        float alcance = cena.radar.range_list[cena.radar.range_atual];
        // For a range of 1852 m, for example, y = 384 + (int)(940 × 512 / 1852) = 384 + 259 = 643.
        int x = 512, y = 384 + (int)(940f * 512f / alcance);
        Color32[] imagem = cena.radar.imagem_radar;
        // Index x + y × 1024 is the layout that Distancia reads back; every painted pixel must lie
        // within 8 px of the echo point.
        Assert.True(imagem[x + y * 1024].a > 0);
        for (int i = 0; i < imagem.Length; i++)
        {
            if (imagem[i].a > 0) Assert.InRange(Distancia(i, x, y), 0f, 8f);
        }

        cena.radar.stand_by = true;
        // The image is cleared first, so any pixel found afterwards was painted during stand-by;
        // the bearing must also not move.
        Array.Clear(imagem);
        float rumo = cena.varredura.GetCurrentBearing();
        Rodar(Volta);
        Assert.Equal(rumo, cena.varredura.GetCurrentBearing());
        Assert.Equal(0, Pintados(imagem));
    }

    [Fact]
    public void GanhoZeroNaoPintaEco()
    {
        Cena cena = CenaComUmNavio();
        cena.varredura.SetGain(0f);
        Rodar(Volta);
        Assert.Equal(0, Pintados(cena.radar.imagem_radar));
    }

    [Fact]
    public void OndasPintamMarPertoDoNavio_EOFiltroDeMarRemove()
    {
        Cena cena = CenaVazia();
        cena.radar.waves = 0.65f;
        Rodar(Volta);
        Color32[] imagem = cena.radar.imagem_radar;
        Assert.True(Pintados(imagem) > 1000);
        // Sea clutter reaches seaClutterRange x waves from the own ship, at 512 px per range.
        float raio = cena.varredura.seaClutterRange * 0.65f * 512f / cena.radar.range_list[cena.radar.range_atual];
        for (int i = 0; i < imagem.Length; i++)
        {
            if (imagem[i].a > 0) Assert.InRange(Distancia(i, 512, 384), 0f, raio + 2f);
        }

        Array.Clear(imagem);
        // The sea filter at 6000 is expected to remove all of the clutter that waves of 0.65
        // produce.
        cena.radar.erro_prob = 6000f;
        Rodar(Volta);
        Assert.Equal(0, Pintados(imagem));
    }

    [Fact]
    public void ChuvaPinta_EOFiltroDeChuvaRemove()
    {
        Cena cena = CenaVazia();
        cena.radar.chuva_selecionada = 3;
        Rodar(Volta);
        Assert.True(Pintados(cena.radar.imagem_radar) > 1000);

        Array.Clear(cena.radar.imagem_radar);
        // A rain filter of 20 is expected to remove all of the rain painted at setting 3.
        cena.radar.cluter_rain_float = 20f;
        Rodar(Volta);
        Assert.Equal(0, Pintados(cena.radar.imagem_radar));
    }

    [Fact]
    public void RadarDatNaPastaDeTrabalhoAjustaOsCamposQueNomeia()
    {
        string pasta = Directory.CreateTempSubdirectory().FullName;
        string anterior = Directory.GetCurrentDirectory();
        // The file holds an unknown key, a line with no separator, a decimal comma and a value
        // with an extra field; only the known named fields change, "3,5" reads as 3.5, and the
        // value 40 is taken from "40;resto".
        File.WriteAllLines(Path.Combine(pasta, "radar.dat"), new[] {
            "chaveDesconhecida;7", "linha sem separador", "horizontalBeamwidth;3,5", "antennaRPM;48",
            "pulseLength;40;resto", "usarPolar;false" });
        Cena cena;
        try
        {
            // The working directory belongs to the whole process, so it is restored in finally
            // even if Montar throws; the file takes effect while Montar runs.
            Directory.SetCurrentDirectory(pasta);
            cena = Cena.Montar();
        }
        finally
        {
            Directory.SetCurrentDirectory(anterior);
        }

        Assert.Equal(3.5f, cena.varredura.horizontalBeamwidth);
        Assert.Equal(48, cena.varredura.antennaRPM);
        Assert.Equal(40f, cena.varredura.pulseLength);
        Assert.Equal(13f, cena.varredura.verticalBeamwidth);
        Assert.False(cena.radar.usarVarreduraV2);

        Rodar(Volta);
        Assert.Equal(0f, cena.varredura.GetCurrentBearing());
        Assert.Equal(0, Pintados(cena.radar.imagem_radar));
    }

    [Fact]
    public void EcoCarimbaOIconeAISDoNavioAtingido()
    {
        Cena cena = CenaComUmNavio();
        // DateTime.Now before the turn is a lower bound for the hit time; the ship that was not
        // hit keeps the default DateTime.
        DateTime antes = DateTime.Now;
        Rodar(Volta);
        Assert.True(cena.navios[0].ais_relacionado.GetComponent<Click_Alvo_Script>().tempo_ultimo_hit >= antes);
        Assert.Equal(default(DateTime), cena.navios[1].ais_relacionado.GetComponent<Click_Alvo_Script>().tempo_ultimo_hit);
    }

    [Fact]
    public void EcoDoSartLigaAsLinhas_StandByApaga_ELargurasSeguemOAlcance()
    {
        Cena cena = CenaVazia();
        cena.sart.gameObject.SetActive(true);
        Rodar(Volta);
        Assert.All(cena.sart.linhas, l => Assert.True(l.gameObject.activeSelf));

        cena.radar.stand_by = true;
        Rodar(1);
        Assert.All(cena.sart.linhas, l => Assert.False(l.gameObject.activeSelf));

        cena.radar.range_atual = 8;
        Rodar(1);
        // The lines' width follows the range index: 8 gives 350, and 6 gives 87.
        Assert.Equal(350f, cena.sart.linhas[1].widthMultiplier);
        cena.radar.range_atual = 6;
        Rodar(1);
        Assert.Equal(87f, cena.sart.linhas[1].widthMultiplier);
        // Ranges outside 3 to 9 leave the width as it was.
        cena.radar.range_atual = 2;
        Rodar(1);
        Assert.Equal(87f, cena.sart.linhas[1].widthMultiplier);
    }
}
