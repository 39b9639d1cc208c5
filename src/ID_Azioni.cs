/*
 * Hashes the animator parameter and state names once in Awake, so other scripts read the integer
 * IDs from this component.
 */
using UnityEngine;

public class ID_Azioni : MonoBehaviour {

    //parametri animator
    public int SuTerrenoBool;
    public int VelocitàFloat;
    public int SaltoFloat;
    public int GattonaFloat;
    public int MortoBool;

    //stati animator
    public int StatoSalta;

    void Awake()
    {
        SuTerrenoBool = Animator.StringToHash("SuTerreno");
        VelocitàFloat = Animator.StringToHash("Velocità");
        SaltoFloat = Animator.StringToHash("Salto");
        GattonaFloat = Animator.StringToHash("Gattona");
        MortoBool = Animator.StringToHash("Morto");

        // A state name, compared with state hashes rather than used as a parameter.
        StatoSalta = Animator.StringToHash("Salta");
    }
}
