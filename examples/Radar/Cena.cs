/*
 * Montar is the only public entry point: it makes a Cena, fills its public fields with the
 * components it creates and returns it. It first puts the manager scripts on one object, then the
 * canvas, the range tables and the route, and only then the ships. Navio builds each ship and also
 * registers each NPC with the geolocation and AIS components, so geo, ais and referencia must be
 * set before the first Navio call. Icone builds the clickable icon objects that Navio and Montar
 * hang on ships.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds in code the objects that the simulator's scene holds: the Manager and its scripts, the
/// canvas, the own ship with the radar camera above it, three NPC ships with their AIS icons (one on
/// a closed route, one also with a radar-target icon) and a SART. North is +z and east +x.
/// </summary>
public class Cena
{
    public GameObject manager;
    public Raycast_Radar_Script radar;
    public PolarRadarSweep varredura;
    public Ajuste_Simulacao ajuste;
    public Server servidor;
    public Ship_Script proprio;
    public List<Ship_Script> navios = new List<Ship_Script>();
    public SART_Script sart;

    private Geolocalidade_Script geo;
    private AIS_Script ais;
    private Transform referencia;

    public static Cena Montar()
    {
        Cena cena = new Cena();
        // Tagged so that other code can find this object by its tag rather than through a
        // reference.
        cena.manager = new GameObject("Manager") { tag = "Manager" };
        cena.radar = cena.manager.AddComponent<Raycast_Radar_Script>();
        cena.varredura = cena.manager.AddComponent<PolarRadarSweep>();
        cena.geo = cena.manager.AddComponent<Geolocalidade_Script>();
        cena.ais = cena.manager.AddComponent<AIS_Script>();
        Lines_Control linhas = cena.manager.AddComponent<Lines_Control>();
        cena.ajuste = cena.manager.AddComponent<Ajuste_Simulacao>();
        cena.manager.AddComponent<Multiplayer_script>();
        cena.servidor = cena.manager.AddComponent<Server>();

        GameObject canvas = new GameObject("Canvas");
        // Adding a RectTransform replaces the object's plain Transform; 1600 x 1200 keeps the 4:3
        // shape of the radar picture.
        canvas.AddComponent<RectTransform>().sizeDelta = new Vector2(1600f, 1200f);
        cena.radar.canvas_1 = canvas;
        cena.radar.modo_simulacao = canvas.AddComponent<Toggle>();
        cena.radar.modo_simulacao.isOn = true;
        cena.geo.seletor_localidade = canvas.AddComponent<Dropdown>();
        // Decimal degrees, negative for south and west, for the scene point (x_origem, z_origem),
        // which stays at its default of 0, 0.
        cena.geo.lat_base = -22.9f;
        cena.geo.long_base = -43.15f;

        // Ranges from 1/8 to 48 NM, and a vector width for each.
        float[] milhas = { 0.125f, 0.25f, 0.5f, 0.75f, 1.5f, 3f, 6f, 12f, 24f, 48f };
        linhas.tabela_aneis_tamanho = new float[milhas.Length];
        for (int i = 0; i < milhas.Length; i++)
        {
            // Both tables are filled in the same loop, so index i of range_list (metres) and of
            // tabela_aneis_tamanho always refer to the same range.
            cena.radar.range_list.Add(milhas[i] * 1852f);
            linhas.tabela_aneis_tamanho[i] = milhas[i] * 10f;
        }
        // Index 5 is 3 NM, so 3 × 1852 = 5556 m, with a vector width of 3 × 10 = 30.
        cena.radar.range_atual = 5;
        cena.radar.waves = 0.3f;

        linhas.linha_proa = new GameObject("Linha_Proa");
        linhas.linha_proa.AddComponent<LineRenderer>();
        // The template stays inactive, so it is neither updated nor hit by raycasts; copies made
        // with Instantiate keep that inactive state.
        linhas.linha_proa.SetActive(false);
        cena.ais.vel_ref = new GameObject("Vetores");
        cena.referencia = new GameObject("Referencia").transform;

        cena.ajuste.current_spd = 1f;
        cena.ajuste.current_dir = 90f;
        // Route 0: its last point repeats the first, which closes the loop; Navio_B below starts
        // on that first point and is bound to this route by rota = 0.
        cena.ajuste.rota_list.Add(new List<Vector3> {
            new Vector3(-2500f, 0f, -1000f), new Vector3(-2500f, 0f, 1500f), new Vector3(-800f, 0f, 1500f), new Vector3(-2500f, 0f, -1000f) });
        cena.ajuste.play = true;

        // The name must match the "OnwShip" check in Navio, or the own ship would be registered as
        // an NPC with an AIS icon.
        cena.proprio = cena.Navio("OnwShip", new Vector3(0f, 0f, 0f), 0f, 8f);
        // Layer 8 is bit 1 << 8 = 256 in a raycast layer mask, so a mask without that bit passes
        // through the own ship's hull.
        cena.proprio.gameObject.layer = 8;
        GameObject camera = new GameObject("Camera");
        camera.transform.SetParent(cena.proprio.transform);
        // The camera sits 1000 m above the own ship, pitched 90° about X so that its forward axis
        // points straight down. As a child of the ship, it follows the ship's position and
        // heading.
        camera.transform.localPosition = new Vector3(0f, 1000f, 0f);
        camera.transform.localRotation = Quaternion.Euler(90f, 0f, 0f);
        cena.radar.main_camera = camera.AddComponent<Camera>();
        cena.radar.navio = cena.proprio.gameObject;

        Ship_Script a = cena.Navio("Navio_A", new Vector3(1500f, 0f, 2500f), 270f, 10f);
        // Only Navio_A gets a radar-target icon besides its AIS icon, and this second icon is not
        // added to ais.alvo_list.
        a.alvo_relacionado = cena.Icone("Alvo_A", a.gameObject);
        cena.Navio("Navio_B", new Vector3(-2500f, 0f, -1000f), 0f, 12f).rota = 0;
        cena.Navio("Navio_C", new Vector3(3000f, 0f, -2000f), 45f, 6f);

        GameObject sart = new GameObject("SART") { tag = "SART" };
        sart.transform.position = new Vector3(-1500f, 0f, -2500f);
        sart.AddComponent<BoxCollider>().size = new Vector3(30f, 30f, 30f);
        cena.sart = sart.AddComponent<SART_Script>();
        // Twelve line objects, children of the SART, stay inactive until ProcessarRaconSart turns
        // them on after a ray hits the SART's 30 m box.
        cena.sart.linhas = new LineRenderer[12];
        for (int i = 0; i < 12; i++)
        {
            GameObject linha = new GameObject("Linha_SART_" + i);
            linha.transform.SetParent(sart.transform);
            linha.SetActive(false);
            cena.sart.linhas[i] = linha.AddComponent<LineRenderer>();
        }
        return cena;
    }

    /// <summary>
    /// A ship at the position, on the course at the speed, with a 20 x 20 x 120 m hull box, 6-minute
    /// vectors and, for NPCs, an AIS icon.
    /// </summary>
    private Ship_Script Navio(string nome, Vector3 posicao, float cog, float sog)
    {
        GameObject navio = new GameObject(nome);
        navio.transform.position = posicao;
        BoxCollider casco = navio.AddComponent<BoxCollider>();
        casco.center = new Vector3(0f, 5f, 0f);
        // The box is 120 m long on the ship's local z axis and 20 m wide, and its centre sits 5 m
        // up, so it spans y from −5 to 15 m.
        casco.size = new Vector3(20f, 20f, 120f);
        Ship_Script ship = navio.AddComponent<Ship_Script>();
        ship.nome = nome;
        ship.cog_comando = cog;
        ship.hdg = cog;
        ship.sog = sog;
        ship.reference = referencia;
        ship.anterar_tempo_vel(5);
        // Only NPCs are registered here. The three lists are appended together, so an NPC has the
        // same index in geo.navios_npc, ais.alvo_list and navios.
        if (nome != "OnwShip")
        {
            ship.ais_relacionado = Icone("AIS_" + nome, navio);
            geo.navios_npc.Add(navio);
            ais.alvo_list.Add(ship.ais_relacionado);
            navios.Add(ship);
        }
        return ship;
    }

    private GameObject Icone(string nome, GameObject navio)
    {
        GameObject icone = new GameObject(nome);
        icone.AddComponent<Image>();
        // Click_Alvo_Script moves the icon to the ship's position on each Update, so
        // navio_relacionado must be set before the first frame. The child Text holds the name
        // label.
        Click_Alvo_Script clique = icone.AddComponent<Click_Alvo_Script>();
        clique.navio_relacionado = navio;
        GameObject texto = new GameObject(nome + "_Nome");
        texto.transform.SetParent(icone.transform);
        clique.nome_txt = texto.AddComponent<Text>();
        return icone;
    }
}
