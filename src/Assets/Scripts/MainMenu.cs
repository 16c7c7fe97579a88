/*
 * Switches between menu panels by index. Starting a game records the host or client choice in
 * Global, writes the chosen deck to file and loads the match scene.
 */
using Unity.Netcode;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    public InformationPlayer player;
    public GameObject[] AllMenu;

    public void ChangeMenu(int menu)
    {
        foreach(GameObject M in AllMenu)
        {
            M.SetActive(false);
        }
        AllMenu[menu].SetActive(true);
    }

    public void StartGame(bool Hoster)
    {
        if (Hoster)
            Global.HostPlayer = true;
        else
            Global.HostPlayer = false;

        player.SaveInformations();

        SceneManager.LoadScene("1 vs 1 Player");
    }

    public void Quit() => Application.Quit();
}
