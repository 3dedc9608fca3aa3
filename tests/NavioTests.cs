/*
 * Drives the example's ships frame by frame through the Mundo base, whose constructor clears the
 * player loop so that each test builds its scene afresh with Cena.Montar. The tests set speeds,
 * turn rates, routes, current and display modes on Ship_Script objects, run 1/60 s frames with
 * Rodar, and compare positions, courses, text fields and velocity line geometry against values
 * worked out from knots times 0.51444 m/s. Most tests start from CenaSemCorrente, so motion
 * follows only sog, cog and rot.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Xunit;

public class NavioTests : Mundo
{
    /// <summary>
    /// Metres per second in one knot: 1852 m / 3600 s ≈ 0.51444.
    /// </summary>
    const float Nos = 0.51444f;

    /// <summary>
    /// The example's scene running, with no radar sweep and no current.
    /// </summary>
    static Cena CenaSemCorrente()
    {
        Cena cena = Cena.Montar();
        cena.radar.usarVarreduraV2 = false;
        cena.ajuste.current_spd = 0f;
        return cena;
    }

    /// <summary>
    /// Allows 0.05 units between the points, which absorbs float error from summing 60 or more
    /// frame steps.
    /// </summary>
    static void Perto(Vector3 esperado, Vector3 real)
    {
        Assert.InRange(Vector3.Distance(esperado, real), 0f, 0.05f);
    }

    /// <summary>
    /// Moves both line points into world space with the line's own transform before subtracting, so
    /// the result is the drawn vector whatever the line object's position or rotation.
    /// </summary>
    static Vector3 Vetor(LineRenderer linha)
    {
        return linha.transform.TransformPoint(linha.GetPosition(1)) - linha.transform.TransformPoint(linha.GetPosition(0));
    }

    [Fact]
    public void EmLinhaRetaAndaSogVezes0_51444PorSegundoNoCog()
    {
        Ship_Script c = CenaSemCorrente().navios[2];
        Vector3 inicio = c.transform.position;
        Rodar(60);
        // The expected step assumes the ship at index 2 makes 6 knots on course 45°: one second
        // gives 6 × 0.51444 × sin 45° ≈ 2.18 m both east (x) and north (z).
        float passo = 6f * Nos * Mathf.Sin(45f * Mathf.Deg2Rad);
        Perto(inicio + new Vector3(passo, 0f, passo), c.transform.position);
    }

    [Fact]
    public void CorrenteDerivaONavio()
    {
        Cena cena = CenaSemCorrente();
        cena.ajuste.current_spd = 2f;
        cena.ajuste.current_dir = 90f;
        Ship_Script c = cena.navios[2];
        Vector3 inicio = c.transform.position;
        Rodar(60);
        float passo = 6f * Nos * Mathf.Sin(45f * Mathf.Deg2Rad);
        // With current_dir 90 the drift goes along +x: 2 × 0.51444 ≈ 1.03 m more east in the same
        // second, added to the ship's own step.
        Perto(inicio + new Vector3(passo + 2f * Nos, 0f, passo), c.transform.position);
    }

    [Fact]
    public void PausadoNadaSeMove()
    {
        Cena cena = Cena.Montar();
        cena.ajuste.play = false;
        // The positions are kept as Vector3 values, and the comparison is exact, so any motion at
        // all while play is false fails the test.
        List<Vector3> antes = cena.navios.ConvertAll(n => n.transform.position);
        Vector3 proprio = cena.proprio.transform.position;
        Rodar(60);
        Assert.Equal(antes, cena.navios.ConvertAll(n => n.transform.position));
        Assert.Equal(proprio, cena.proprio.transform.position);
    }

    [Fact]
    public void GuinadaComRotParaNoCogComando()
    {
        Ship_Script c = CenaSemCorrente().navios[2];
        c.rot = 60f;
        Rodar(1);
        c.cog_comando = 50f;
        // 1° a second: 5° take 300 frames.
        Rodar(200);
        // Starting from 45°, 200 frames (about 3.33 s) at 1° a second put cog near 48.3, still
        // turning; 200 more must stop it at 50 rather than overshoot.
        Assert.InRange(c.cog, 47f, 49f);
        Rodar(200);
        Assert.InRange(c.cog, 49.9f, 50.1f);
    }

    [Fact]
    public void RotaAvanca_RecomecaQuandoFechada_EParaNoFimQuandoAberta()
    {
        Ship_Script b = NavioNaRota(true);
        bool voltando = false, recomecou = false;
        // Up to 1500 frames, 25 s. The closed route's last leg runs from p0 + (100, 0, 100) back
        // to p0, a cog of 225°, so a cog between 200 and 250 marks it, and a later cog near 0°
        // marks the restart on the first, northbound leg.
        for (int i = 0; i < 1500 && !recomecou; i++)
        {
            Rodar(1);
            if (b.cog > 200f && b.cog < 250f) voltando = true;
            else if (voltando && (b.cog > 330f || b.cog < 30f)) recomecou = true;
        }
        Assert.True(recomecou);
        // The closed route keeps the ship at its 30 knots after the restart.
        Assert.Equal(30f, b.sog);

        // Clearing the loop drops the first scene before NavioNaRota builds a new one.
        PlayerLoop.Clear();
        b = NavioNaRota(false);
        Rodar(1500);
        Assert.Equal(0f, b.sog);
        // With the open route the ship stops near its last point, p0 + (100, 0, 100) = (-2400, 0,
        // -900), within 20 m.
        Assert.InRange(Vector3.Distance(b.transform.position, new Vector3(-2400f, 0f, -900f)), 0f, 20f);
    }

    /// <summary>
    /// Navio_B at 30 knots on a route 100 m north, then 100 m east, and back to the start if closed.
    /// </summary>
    static Ship_Script NavioNaRota(bool fechada)
    {
        Cena cena = CenaSemCorrente();
        Vector3 p0 = new Vector3(-2500f, 0f, -1000f);
        List<Vector3> rota = new List<Vector3> { p0, p0 + new Vector3(0f, 0f, 100f), p0 + new Vector3(100f, 0f, 100f) };
        if (fechada) rota.Add(p0);
        cena.ajuste.rota_list[0] = rota;
        cena.navios[1].sog = 30f;
        return cena.navios[1];
    }

    [Fact]
    public void LatLongSegueAPosicao()
    {
        Ship_Script c = CenaSemCorrente().navios[2];
        c.sog = 0f;
        // One minute of latitude north of the origin, at lat -22.9, long -43.15.
        c.transform.position = new Vector3(0f, 0f, 1852f);
        Rodar(1);
        // 1852 m north is one minute of latitude: -22.9 + 1/60 ≈ -22.88333, which is 22°53.000'S;
        // 43.15° is 43°09.000'W.
        Grau(-22.9 + 1.0 / 60.0, c.lat_txt);
        Grau(-43.15, c.long_txt);
        Assert.Equal("22°53.000'S 043°09.000'W", c.lat_long_graus_txt);

        // 1000 m east there, a minute of longitude being 1852 m x cos(22.8833°).
        c.transform.position = new Vector3(1000f, 0f, 1852f);
        Rodar(1);
        // cos 22.8833° ≈ 0.9213, so 1000 m is 1000 / 1706.3 ≈ 0.586 minutes, about 0.00977°,
        // giving roughly -43.14023.
        Grau(-43.15 + 1000.0 / (1852.0 * System.Math.Cos(22.883333 * System.Math.PI / 180.0)) / 60.0, c.long_txt);
    }

    static void Grau(double esperado, string texto)
    {
        // The invariant culture expects a decimal point whatever the machine's locale; 1e-5° of
        // latitude is about a metre.
        Assert.InRange(double.Parse(texto, CultureInfo.InvariantCulture), esperado - 1e-5, esperado + 1e-5);
    }

    [Fact]
    public void HeadUpGiraONavioProprio()
    {
        Cena cena = CenaSemCorrente();
        Ship_Script proprio = cena.proprio;
        proprio.cog_comando = proprio.hdg = 30f;
        // With headUp 0 the own ship's model stays at 0°; with 1 and 2 it turns to its 30°
        // heading.
        cena.radar.headUp = 0;
        Rodar(1);
        Assert.Equal(0f, proprio.transform.eulerAngles.y, 2);
        cena.radar.headUp = 1;
        Rodar(1);
        Assert.Equal(30f, proprio.transform.eulerAngles.y, 2);
        cena.radar.headUp = 2;
        Rodar(1);
        Assert.Equal(30f, proprio.transform.eulerAngles.y, 2);

        // Course up keeps the course of its first frame.
        cena.radar.headUp = 3;
        proprio.primeira_cup = true;
        Rodar(1);
        proprio.cog_comando = proprio.hdg = 60f;
        Rodar(1);
        Assert.Equal(30f, proprio.transform.eulerAngles.y, 2);
    }

    [Fact]
    public void VetorVerdadeiroTemCorELarguraDoRadar()
    {
        Cena cena = CenaSemCorrente();
        Ship_Script a = cena.navios[0];
        Rodar(1);
        // The AIS icon follows the ship after one frame; the velocity lines are checked after a
        // second frame, once they have followed the icon.
        Vector3 icone = a.ais_relacionado.GetComponent<Click_Alvo_Script>().pos_atual;
        Perto(a.transform.position, icone);
        Rodar(1);
        Perto(icone, a.vel_line_ais.transform.position);
        // 10 knots west for 6 minutes, from the AIS icon and from the target icon.
        Perto(new Vector3(-10f * Nos * 360f, 0f, 0f), Vetor(a.vel_line_ais));
        Perto(new Vector3(-10f * Nos * 360f, 0f, 0f), Vetor(a.vel_line_target));
        Assert.True(a.vel_line_ais.gameObject.activeSelf);
        Assert.True(a.vel_line_target.gameObject.activeSelf);
        Assert.Equal(new Color(1f, 1f, 0f), a.vel_line_ais.startColor);
        Assert.Equal(30f, a.vel_line_ais.widthMultiplier);

        cena.radar.cor_atual_radar = 1;
        cena.radar.range_atual = 7;
        Rodar(1);
        Assert.Equal(new Color(0f, 1f, 1f), a.vel_line_target.startColor);
        Assert.Equal(120f, a.vel_line_target.widthMultiplier);

        // The AIS vector is redrawn as its icon moves with the ship.
        a.sog = 20f;
        Rodar(1);
        Perto(new Vector3(-20f * Nos * 360f, 0f, 0f), Vetor(a.vel_line_ais));
    }

    [Fact]
    public void VetorRelativoDescontaOMovimentoDoNavioProprio()
    {
        Cena cena = CenaSemCorrente();
        Ship_Script a = cena.navios[0];
        a.relativo = true;
        Rodar(1);
        // Navio_A makes 10 knots west, the own ship 8 north.
        Perto(new Vector3(-10f * Nos * 360f, 0f, -8f * Nos * 360f), Vetor(a.vel_line_target));
        Perto(new Vector3(-10f * Nos * 360f, 0f, -8f * Nos * 360f), Vetor(a.vel_line_ais));
    }

    [Fact]
    public void TempoDeVetorZeroNaoMostraVetor_EAnterarTempoVelMapeiaDe0A7()
    {
        Cena cena = CenaSemCorrente();
        // Adding the own ship to the list lets the same loops check its lines too.
        cena.navios.Add(cena.proprio);
        foreach (Ship_Script navio in cena.navios) navio.anterar_tempo_vel(0);
        Rodar(1);
        foreach (Ship_Script navio in cena.navios)
        {
            Assert.False(navio.vel_line_ais.gameObject.activeSelf);
            Assert.False(navio.vel_line_target.gameObject.activeSelf);
        }

        // Indices 0 to 7 map to these seconds; index 8 still yields 900.
        float[] segundos = { 0f, 15f, 30f, 60f, 180f, 360f, 720f, 900f };
        for (int i = 0; i < segundos.Length; i++)
        {
            cena.proprio.anterar_tempo_vel(i);
            Assert.Equal(segundos[i], cena.proprio.tempo_vel);
        }
        cena.proprio.anterar_tempo_vel(8);
        Assert.Equal(900f, cena.proprio.tempo_vel);
    }
}
