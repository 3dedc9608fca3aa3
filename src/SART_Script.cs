/*
 * Each frame, hides every line in linhas while the manager is in stand-by. It then sets each
 * line's width multiplier to its width_base entry, scaled by the manager's current range: range 9
 * doubles it, 8 uses it as is, and 7, 6, 5, 4 and 3 divide it by 2, 4, 8, 12 and 16. Any other
 * range leaves the widths unchanged.
 */
using UnityEngine;


public class SART_Script : MonoBehaviour
{
    public LineRenderer[] linhas;
    /// <summary>
    /// There is one base width per line, so linhas can hold at most twelve entries. The divisions
    /// below are integer divisions: at range 4, 350 / 12 gives 29.
    /// </summary>
    private int[] width_base = { 300, 350, 400, 450, 500, 550, 600, 650, 700, 900, 1100, 1300 };

    private Raycast_Radar_Script manager;


    // Start is called before the first frame update
    void Start()
    {
        manager = GameObject.FindGameObjectWithTag("Manager").GetComponent<Raycast_Radar_Script>();   
    }

    // Update is called once per frame
    void Update()
    {
        // Nothing in this script sets the lines active again once they are hidden here.
        if (manager.stand_by)
        {
            for (int i = 0; i < linhas.Length; i++)
            {

                linhas[i].gameObject.SetActive(false);
            }
        }


        for (int i = 0; i < linhas.Length; i++)
        {
            

            if (manager.range_atual == 8)
            {

                linhas[i].GetComponent<LineRenderer>().widthMultiplier = width_base[i];
            }
            else if (manager.range_atual == 7)
            {
                linhas[i].GetComponent<LineRenderer>().widthMultiplier = width_base[i] / 2;

            }
            else if (manager.range_atual == 6)
            {
                linhas[i].GetComponent<LineRenderer>().widthMultiplier = width_base[i] / 4;

            }
            else if (manager.range_atual == 5)
            {
                linhas[i].GetComponent<LineRenderer>().widthMultiplier=width_base[i] / 8;

            }
            else if (manager.range_atual == 4)
            {
                linhas[i].GetComponent<LineRenderer>().widthMultiplier = width_base[i] / 12;

            }
            else if (manager.range_atual == 3)
            {
                linhas[i].GetComponent<LineRenderer>().widthMultiplier = width_base[i] / 16;
            }
            else if (manager.range_atual == 9)
            {
                linhas[i].GetComponent<LineRenderer>().widthMultiplier = width_base[i]*2;
            }

        }
    }
}
