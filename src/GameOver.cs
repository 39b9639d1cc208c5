/*
 * Holds a private TornaAlMenu method that loads the Menu scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOver : MonoBehaviour {


    void TornaAlMenu()
    {
        Application.LoadLevel("Menu");
    }

}
