/*
 * Moves one ship in the scene each frame and draws its speed vectors on the radar picture. Start
 * fetches the Manager object and copies two line renderers from the Lines_Control template, one
 * for the AIS vector and one for the target vector, then loads a route when rota is set. In
 * simulation, Update steers the ship along the route and adds current drift. While sog is nonzero,
 * it turns the ship by rot towards cog_comando and advances it sog knots per second. Last, it
 * sizes the vectors and shows or hides them. anterar_tempo_vel sets the vector length in seconds.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Biblioteca_VDE;
using UnityEngine.UI;

public class Ship_Script : MonoBehaviour
{
    /// <summary>
    /// The scene object tagged "Manager", looked up in Start. Every other component this script
    /// reads (radar, AIS, lines, simulation, server, multiplayer, geolocation) is taken from it.
    /// </summary>
    public GameObject manager;
    /// <summary>
    /// The own ship, taken from Raycast_Radar_Script.navio. Relative vectors subtract its sog and
    /// cog from this ship's.
    /// </summary>
    public GameObject shipref;

    /// <summary>
    /// Heading in degrees. The end of Update sets the object's yaw to hdg+180 after the ship has
    /// moved.
    /// </summary>
    public float hdg;
    public float cog;

    ///<summary>
    ///SOG (Speed Over Ground) é fornecida pelo receptor [knots].
    ///</summary>
    public float sog;

    public float rot;
    /// <summary>
    /// Commanded course. The ship snaps to it when rot is 0, or turns towards it at rot when rot is
    /// nonzero.
    /// </summary>
    public float cog_comando;

    ///<summary>
    ///Variável para armazenar ultimo CoG que navio foi movimentado
    ///</summary>
    public float ultimo_cog;

    public bool ais_on = true; //Ship esta on

    public bool ais_existe = true; //INATIVO -> Tem mensagem AIS
    public LineRenderer vel_line_ais;
    public LineRenderer vel_line_target;
    /// <summary>
    /// Index into Ajuste_Simulacao.rota_list. With -1, rota_pos stays unset and route steering in
    /// Update is skipped.
    /// </summary>
    public int rota = -1;

    public bool ais_vector_on= true;

    /// <summary>
    /// Seconds of travel the speed vectors represent. At 0 both vectors are hidden.
    /// </summary>
    public float tempo_vel;
    /// <summary>
    /// Scratch transform: it is placed and rotated, then translated, and its position is read back.
    /// Both the current drift and the vector end points are computed through it.
    /// </summary>
    public Transform reference;

    public string nome;
    public string lat_txt;
    public string long_txt;
    public string hdg_txt;
    public string sog_txt;
    public string cog_txt;
    public string mmsi_txt;
    public string lat_long_graus_txt;
    
    public string rot_txt;

    public bool ativo;
    /// <summary>
    /// When true on a ship other than the own ship, the vectors show motion relative to shipref
    /// instead of true motion.
    /// </summary>
    public bool relativo;

    public float fator_vel = 0.05f;

    /// <summary>
    /// Se estiver na simulação
    /// </summary>
    public bool modo_simulacao;

    public GameObject ais_relacionado;
    public GameObject alvo_relacionado;

    /// <summary>
    /// Valor atual de velocidade da correnteza
    /// </summary>
    private float current_spd;

    /// <summary>
    /// Valor atual de direção da correnteza
    /// </summary>
    private float current_dir;

    public float comprimento;
    public float largura;

    private Geolocalidade_Script geo_script;

    /// <summary>
    /// Waypoint being steered to, starting at the first entry of rota_pos.
    /// </summary>
    private int rota_atual;
    private List<Vector3> rota_pos;

    /// <summary>
    /// Position of ais_relacionado at the last AIS vector redraw. Other ships' AIS lines are only
    /// redrawn once that marker has moved.
    /// </summary>
    private Vector3 ultima_pos_ais;
    /// <summary>
    /// When true, the next Update on the own ship stores cog in ultimo_curso once, for head-up mode
    /// 3.
    /// </summary>
    public bool primeira_cup;
    private float ultimo_curso;

    // Use this for initialization
    void Start()
    {
        manager = GameObject.FindGameObjectWithTag("Manager");

        // The own ship keeps its AIS line as a child so the line moves with it. Other ships put
        // theirs under AIS_Script.vel_ref.
        vel_line_ais = Instantiate(manager.GetComponent<Lines_Control>().linha_proa).GetComponent<LineRenderer>();
        if (this.name.Contains("OnwShip"))
        {
            vel_line_ais.gameObject.transform.SetParent(this.transform);
        }
        else
        {
            vel_line_ais.gameObject.transform.SetParent(manager.GetComponent<AIS_Script>().vel_ref.transform);
        }
        vel_line_ais.gameObject.SetActive(false);
        vel_line_ais.gameObject.name = "Velocidade - " + this.name + "_AIS";

        // Two points: the start at the local origin and the end at the vector tip, both set in
        // Update.
        vel_line_ais.positionCount = 2;

        vel_line_ais.transform.localScale = new Vector3(1,1,1);

        // Yellow by default. Update switches both lines to cyan while the radar colour is 1.
        vel_line_ais.SetColors(new UnityEngine.Color(1, 1, 0), new UnityEngine.Color(1, 1, 0));

        shipref = manager.GetComponent<Raycast_Radar_Script>().navio;

        vel_line_target = Instantiate(manager.GetComponent<Lines_Control>().linha_proa).GetComponent<LineRenderer>();
        vel_line_target.gameObject.transform.SetParent(manager.GetComponent<AIS_Script>().vel_ref.transform);
        vel_line_target.gameObject.SetActive(false);
        vel_line_target.gameObject.name = "Velocidade - " + this.name + "_Target";

        vel_line_target.positionCount = 2;

        vel_line_target.transform.localScale = new Vector3(1, 1, 1);
        vel_line_target.SetColors(new UnityEngine.Color(1, 1, 0), new UnityEngine.Color(1, 1, 0));
        shipref = manager.GetComponent<Raycast_Radar_Script>().navio;

        // Read once here, so toggling simulation mode later does not affect this ship. geo_script
        // is otherwise fetched lazily in Update.
        modo_simulacao = manager.GetComponent<Raycast_Radar_Script>().modo_simulacao.isOn;

        if (modo_simulacao)
        {
            geo_script = manager.GetComponent<Geolocalidade_Script>();
        }

       

        if(rota != -1)
        {
            rota_pos = manager.GetComponent<Ajuste_Simulacao>().rota_list[rota];

        }
        // The first AIS redraw happens once the marker's position differs from the ship's starting
        // position.
        ultima_pos_ais = this.transform.position;

        cog = cog_comando;
    }

    // Update is called once per frame
    void Update()
    {
        // Without an AIS message, the marker image and name label are hidden and ais_on is
        // cleared, which later hides the AIS vector. This script never turns them back on.
        if (!ais_existe)
        {
            ais_relacionado.GetComponent<Image>().enabled=false;
            ais_relacionado.GetComponent<Click_Alvo_Script>().nome_txt.gameObject.SetActive(false);
            ais_on = false;

        }



        // A multiplayer client copies the commanded course into cog every frame. The rot branch
        // below then finds cog inside the ±0.1 band and only holds it.
        if (manager.GetComponent<Multiplayer_script>().multiplayer_on == true && manager.GetComponent<Multiplayer_script>().servidor == false )
        {
            cog=cog_comando; 
        }


        // Runs before the pause check, so lat/long texts of non-own ships keep updating while the
        // simulation is paused. lat_long[1] holds "lat,long", split on the comma; lat_long[0] is
        // the degrees text.
        if (manager.GetComponent<Server>().enabled == true && !this.name.Contains("OnwShip"))
        {
            if(!geo_script)
            {
                geo_script = manager.GetComponent<Geolocalidade_Script>();
            }
            string[] lat_long = Biblioteca_Utilidades.converter_xz_Lat_Long(transform.position, geo_script.x_origem, geo_script.z_origem, geo_script.lat_base, geo_script.long_base, geo_script.seletor_localidade.value);
            this.lat_txt = lat_long[1].Split(',')[0];
            this.long_txt = lat_long[1].Split(',')[1];
            this.lat_long_graus_txt = lat_long[0];
        }

        //Simulação de movimento da embarcação em movimento para o fator de tempo pré definido
        if (modo_simulacao == true && manager.GetComponent<Ajuste_Simulacao>().play == false)
        {
            // While paused, nothing below runs, so movement, colours and vector visibility stay as
            // they were.
            return;
        }

        ais_vector_on = manager.GetComponent<AIS_Script>().vector_ais_on;

        if (modo_simulacao == true)
        {
            if (!geo_script)
            {
                geo_script = manager.GetComponent<Geolocalidade_Script>();
            }

            // Route steering only happens while moving. The ship looks at the waypoint, and cog,
            // cog_comando and hdg all take the resulting yaw.
            if (rota != -1 && sog != 0f)
            {
                this.transform.LookAt(rota_pos[rota_atual]);
                cog = this.transform.eulerAngles.y;
                this.cog_comando = cog;
                hdg = this.transform.eulerAngles.y;

                // Within 20 units, the waypoint counts as reached.
                if (Vector3.Distance(transform.position, rota_pos[rota_atual]) < 20f)
                {
                    rota_atual++;
                }

                // Past the last waypoint, a closed route (first point equal to last) wraps to
                // index 0. Otherwise the ship stops with sog 0 on the last waypoint. Example: 4
                // points with point 0 equal to point 3 go 3 → 4 → 0.
                if (rota_atual >= rota_pos.Count)
                {
                    if (rota_pos[0] == rota_pos[rota_pos.Count - 1])
                    {
                        rota_atual = 0;
                    }
                    else
                    {
                        sog = 0;
                        rota_atual = rota_pos.Count - 1;
                    }
                }

            }



            string[] lat_long = Biblioteca_Utilidades.converter_xz_Lat_Long(transform.position, geo_script.x_origem, geo_script.z_origem, geo_script.lat_base, geo_script.long_base, geo_script.seletor_localidade.value);
            this.lat_txt = lat_long[1].Split(',')[0];
            this.long_txt = lat_long[1].Split(',')[1];
            this.lat_long_graus_txt = lat_long[0];


            // The current is copied from Ajuste_Simulacao only while this ship's own value is
            // still 0. Once nonzero, later changes to the setting are not picked up.
            if (current_spd == 0 && manager.GetComponent<Ajuste_Simulacao>().current_spd != 0)
            {
                current_spd = manager.GetComponent<Ajuste_Simulacao>().current_spd;
                current_dir = manager.GetComponent<Ajuste_Simulacao>().current_dir;
            }

            // Drift applies only while the ship moves. Knots times 0.51444 gives metres per
            // second: at 2 knots the ship drifts about 1.03 units per second along current_dir.
            if (sog != 0 && current_spd != 0)
            {
                reference.transform.position = this.transform.position;
                reference.transform.eulerAngles = new Vector3(0, current_dir, 0);
                reference.transform.Translate(new Vector3(0, 0, current_spd*0.51444f* Time.deltaTime));
                this.transform.position = reference.transform.position;
            }

        }

        if (manager.GetComponent<Raycast_Radar_Script>().cor_atual_radar == 1)
        {
            vel_line_ais.SetColors(new UnityEngine.Color(0, 1, 1), new UnityEngine.Color(0, 1, 1));
            vel_line_target.SetColors(new UnityEngine.Color(0, 1, 1), new UnityEngine.Color(0, 1, 1));
        }
        else
        {
            vel_line_ais.SetColors(new UnityEngine.Color(1, 1, 0), new UnityEngine.Color(1, 1, 0));
            vel_line_target.SetColors(new UnityEngine.Color(1, 1, 0), new UnityEngine.Color(1, 1, 0));

        }

        //checar se SOG existe
        if (sog != 0)
        {
            //Existe o caso de que em algum momento sog seja !0 mas cog===cog_comando
            if (rot == 0)
            {
                this.transform.eulerAngles = new Vector3(this.transform.eulerAngles.x, cog_comando, this.transform.eulerAngles.z);
                cog = cog_comando;
                hdg = cog;
                this.hdg_txt = cog.ToString("#0.0");
                this.cog_txt = cog.ToString("#0.0");
                rot_txt = "0";
            }
            else
            {
                // Turns while cog modulo 360 lies outside cog_comando ±0.1. Each second adds
                // rot/60 degrees, so rot 30 turns 0.5° per second. The sign of rot alone sets the
                // direction of the turn.
                if (Mathf.Abs(cog%360) > cog_comando + 0.1f || Mathf.Abs(cog%360) < cog_comando - 0.1f)
                {
                    this.transform.eulerAngles = new Vector3(this.transform.eulerAngles.x, cog + rot / 60 * Time.deltaTime, this.transform.eulerAngles.z);
                    rot_txt = rot.ToString();
                    hdg = transform.eulerAngles.y;
                    cog = transform.eulerAngles.y;
                    ultimo_cog = cog;
                    this.hdg_txt = transform.eulerAngles.y.ToString("#0.0");
                    this.cog_txt = transform.eulerAngles.y.ToString("#0.0");

                }
                else
                {
                    // Inside the band the course is held and stops changing.
                    this.transform.eulerAngles = new Vector3(this.transform.eulerAngles.x, cog, this.transform.eulerAngles.z);
                }
            }
           
            // Moves along the course yaw set just above, before the hdg+180 yaw below replaces it.
            // At 10 knots the ship covers about 5.14 units per second.
            this.transform.Translate(new Vector3(0f, 0f, sog * 0.51444f * Time.deltaTime));
         
        }

        // Applied after the translation, so movement used the course direction and only the
        // displayed yaw uses hdg+180.
        this.transform.eulerAngles = new Vector3(this.transform.eulerAngles.x, hdg+180, this.transform.eulerAngles.z);

        if (this.name.Contains("OnwShip"))
        {
            if (primeira_cup)
            {

                ultimo_curso = cog;
                primeira_cup=false;
            }

            // For the own ship, the yaw is then replaced by the head-up mode: zero for 0, heading
            // for 1 or 2, and the course captured once for 3.
            if (manager.GetComponent<Raycast_Radar_Script>().headUp == 0)
            {
                this.transform.eulerAngles = new Vector3(0, 0, 0);
            }
            else if (manager.GetComponent<Raycast_Radar_Script>().headUp == 1 || manager.GetComponent<Raycast_Radar_Script>().headUp==2)
            {
                this.transform.eulerAngles = new Vector3(0, hdg, 0);
            }
            else if (manager.GetComponent<Raycast_Radar_Script>().headUp == 3)
            {
                this.transform.eulerAngles = new Vector3(0, ultimo_curso, 0);
            }

            


        }



        //Desenho dos vetores de velocidade
        if (tempo_vel > 0)
        {
            // True-motion vectors, used for other ships when relativo is false and always for the
            // own ship.
            if (relativo == false || this.name.Contains("OnwShip"))
            {
                /// offset eh a translacao em z em questao ao navio vertical
                float offset_x = manager.GetComponent<Raycast_Radar_Script>().offset_img_x;
                float offset_y = manager.GetComponent<Raycast_Radar_Script>().offset_img_y;

                float rot_ship = manager.GetComponent<Raycast_Radar_Script>().main_camera.transform.eulerAngles.y;

                // Sine and cosine of the camera yaw rotate the image offset, so a line starts at
                // its marker shifted by the rotated offset. The own ship uses sin 0 and cos 1
                // because its line is its child.
                float sin = Mathf.Sin(rot_ship * Mathf.Deg2Rad);
                float cos = Mathf.Cos(rot_ship * Mathf.Deg2Rad);

                if (this.name.Contains("OnwShip"))
                {
                    sin = 0f; cos = 1f;
                    this.vel_line_ais.transform.localPosition = new Vector3(offset_x * (cos) + offset_y * sin, 0, offset_y * (cos) + offset_x * (-sin));

                }
                else
                {
                    this.vel_line_ais.transform.localPosition = new Vector3(0, 0, 0);
                }

                this.vel_line_target.transform.localPosition = new Vector3(0, 0, 0);

                reference.transform.position = new Vector3(0, 0, 0);
                if (this.name.Contains("OnwShip"))
                {
                    // The own ship's line is its child, so the ship's yaw is subtracted to point
                    // the vector along cog.
                    reference.transform.eulerAngles = new Vector3(0, cog - this.transform.eulerAngles.y, 0);

                }
                else
                {
                    reference.transform.eulerAngles = new Vector3(0, cog, 0);
                    this.vel_line_ais.transform.eulerAngles = new Vector3(0, 0, 0);
                    vel_line_target.transform.eulerAngles=new Vector3(0,0,0);
                    vel_line_ais.transform.position = new Vector3(0, 0, 0);
                    Vector3 new_AIS_pos = ais_relacionado.GetComponent<Click_Alvo_Script>().pos_atual;
                    vel_line_ais.transform.position = new Vector3(new_AIS_pos.x + (offset_x * (cos) + offset_y * sin), 0, new_AIS_pos.z + (offset_y * (cos) + offset_x * (-sin)));

                    if (alvo_relacionado)
                    {
                        new_AIS_pos = alvo_relacionado.GetComponent<Click_Alvo_Script>().pos_atual;
                        vel_line_target.transform.position = new Vector3(new_AIS_pos.x + (offset_x * (cos) + offset_y * sin), 0, new_AIS_pos.z + (offset_y * (cos) + offset_x * (-sin)));
                    }

                }

                // Tip distance is sog in metres per second times tempo_vel seconds: 12 knots over
                // 360 s gives about 2222 units.
                reference.transform.Translate(0f, 0f, sog * 0.51444f * tempo_vel);

                // The own ship's AIS line is redrawn every frame just below, whether or not this
                // check passes.
                if (ais_relacionado && ultima_pos_ais != ais_relacionado.transform.position)
                {
                    vel_line_ais.SetPosition(0, new Vector3(0f,0f,0f));
                    vel_line_ais.SetPosition(1, new Vector3(reference.position.x, 0, reference.position.z));
                    ultima_pos_ais = ais_relacionado.transform.position;
                }


                if (this.name.Contains("OnwShip"))
                {
                    vel_line_ais.SetPosition(0, new Vector3(0f, 0f, 0f));
                    vel_line_ais.SetPosition(1, new Vector3(reference.position.x, 0, reference.position.z));
                }

                vel_line_target.SetPosition(0, new Vector3(0f, 0f, 0f));
                vel_line_target.SetPosition(1, new Vector3(reference.position.x, 0, reference.position.z));
                
                

                // Width comes from Lines_Control.tabela_aneis_tamanho indexed by the current
                // range, so range_atual must lie within that table.
                vel_line_ais.widthMultiplier = manager.GetComponent<Lines_Control>().tabela_aneis_tamanho[manager.GetComponent<Raycast_Radar_Script>().range_atual];
                vel_line_target.widthMultiplier = manager.GetComponent<Lines_Control>().tabela_aneis_tamanho[manager.GetComponent<Raycast_Radar_Script>().range_atual];

            }
            else
            {

                // Relative-motion vectors for a ship other than the own ship.
                float offset_x = manager.GetComponent<Raycast_Radar_Script>().offset_img_x;
                float offset_y = manager.GetComponent<Raycast_Radar_Script>().offset_img_y;

                float rot_ship = manager.GetComponent<Raycast_Radar_Script>().main_camera.transform.eulerAngles.y;

                float sin = Mathf.Sin(rot_ship * Mathf.Deg2Rad);
                float cos = Mathf.Cos(rot_ship * Mathf.Deg2Rad);

                Vector3 new_AIS_pos = ais_relacionado.GetComponent<Click_Alvo_Script>().pos_atual;


                //Posicao do passado
                vel_line_ais.transform.position = new Vector3(new_AIS_pos.x + (offset_x * cos + offset_y * sin), 0, new_AIS_pos.z + (offset_y * cos + offset_x * (-sin)));

                if (alvo_relacionado)
                {
                    new_AIS_pos = alvo_relacionado.GetComponent<Click_Alvo_Script>().pos_atual;

                    //Posicao do passado
                    vel_line_target.transform.position = new Vector3(new_AIS_pos.x + (offset_x * cos + offset_y * sin), 0, new_AIS_pos.z + (offset_y * cos + offset_x * (-sin)));
                }

                reference.transform.position = new Vector3(0f, 0f, 0f);


                reference.transform.eulerAngles = new Vector3(0, 0,0);

                vel_line_ais.transform.eulerAngles = new Vector3(0, 0, 0);
                vel_line_target.transform.eulerAngles = new Vector3(0, 0, 0);

                //X -> Leste Oeste -> SIN do Angulo
                //Y -> Norte Sul -> COS do Angulo

                ///Vx = sin(rad)*sog(m/s)
                ///Vy = cos(rad)*sog(m/s)

                /// RELETIVVAMENTE

                ///Vx= Vxalvo - Vxownship
                ///Vy= Vyalvo - Vyownship

                float componente_x = sog * Mathf.Cos(cog * Mathf.Deg2Rad) - shipref.GetComponent<Ship_Script>().sog * Mathf.Cos(shipref.GetComponent<Ship_Script>().cog * Mathf.Deg2Rad);
                // componente_x is the north part, from cosines, and componente_y the east part,
                // from sines, each as this ship minus the own ship. The Translate below swaps them
                // onto x and z. Example: this ship at 10 kn on 0°, own ship at 10 kn on 90°: x =
                // 10, y = −10, so the tip goes north-west.
                float componente_y = sog * Mathf.Sin(cog * Mathf.Deg2Rad) - shipref.GetComponent<Ship_Script>().sog * Mathf.Sin(shipref.GetComponent<Ship_Script>().cog * Mathf.Deg2Rad);


                ///m/s *tempo(s) 

                ////TIVE QUE TROCAR O X PELO Z, pq remete a posicao e o calculo contido no forwardVector,utilizado pelo Unity
                reference.transform.Translate((componente_y) * 0.51444f * tempo_vel, 0f, (componente_x) * 0.51444f * tempo_vel);

                // Same redraw rule as in true motion: the AIS line only changes after its marker
                // has moved.
                if (ais_relacionado  && ultima_pos_ais != ais_relacionado.transform.position)
                {
                    vel_line_ais.SetPosition(0, new Vector3(0f, 0f, 0f));
                    vel_line_ais.SetPosition(1, new Vector3(reference.position.x, 0, reference.position.z));
                    ultima_pos_ais = ais_relacionado.transform.position;
                }

                if (this.name.Contains("OnwShip"))
                {
                    vel_line_ais.SetPosition(0, new Vector3(0f, 0f, 0f));
                    vel_line_ais.SetPosition(1, new Vector3(reference.position.x, 0, reference.position.z));
                }
                vel_line_target.SetPosition(0, new Vector3(0f, 0f, 0f));
                vel_line_target.SetPosition(1, new Vector3(reference.position.x, 0, reference.position.z));
                


                vel_line_ais.widthMultiplier = manager.GetComponent<Lines_Control>().tabela_aneis_tamanho[manager.GetComponent<Raycast_Radar_Script>().range_atual];
                vel_line_target.widthMultiplier = manager.GetComponent<Lines_Control>().tabela_aneis_tamanho[manager.GetComponent<Raycast_Radar_Script>().range_atual];


            }


        }


        //Desenho vetores
        if (this.name == "OnwShip")
        {
            // This check needs the exact name "OnwShip", while the other checks only need the name
            // to contain it.
            vel_line_ais.gameObject.SetActive(true);
        }
        else if (ais_on == true && ais_vector_on==true)
        {
            // Other ships show the AIS vector only while they have AIS and vectors are switched on
            // in AIS_Script.
            vel_line_ais.gameObject.SetActive(true);
        }
        else
        {
            vel_line_ais.gameObject.SetActive(false);
        }

        if (alvo_relacionado)
        {
            vel_line_target.gameObject.SetActive(true);

        }
        else
        {
            vel_line_target.gameObject.SetActive(false);

        }

        // A target that is no longer valid hides its vector even though one is linked.
        if (alvo_relacionado && !alvo_relacionado.GetComponent<Click_Alvo_Script>().alvo_valido)
        {
            vel_line_target.gameObject.SetActive(false);

        }
            // && binds before ||, so both vectors hide when tempo_vel is 0, or when the ship is
            // stopped and not relative. A stopped ship in relative mode still shows its relative
            // vector. These checks come last so they override earlier SetActive(true) calls.
            if (sog == 0 && relativo==false || tempo_vel == 0)
        {
            vel_line_ais.gameObject.SetActive(false);
            vel_line_target.gameObject.SetActive(false);
        }

        // The own ship never shows a target vector.
        if (this.name.Contains("OnwShip"))
        {
            vel_line_target.gameObject.SetActive(false);

        }
    }


    /// <summary>
    /// Maps a menu index to vector seconds: 0, 15, 30, 60, 180, 360, 720, 900 for indexes 0 to 7.
    /// Any other value leaves tempo_vel unchanged.
    /// </summary>
    public void anterar_tempo_vel(int valor)
    {
        switch (valor)
        {
            case 0:
                tempo_vel = 0f;
                break;

            case 1:
                tempo_vel = 15f;
                break;

            case 2:
                tempo_vel = 30f;
                break;

            case 3:
                tempo_vel = 60f;
                break;

            case 4:
                tempo_vel = 180f;
                break;

            case 5:
                tempo_vel = 360f;
                break;

            case 6:
                tempo_vel = 720f;
                break;

            case 7:
                tempo_vel = 900f;
                break;

        }
    }



}
