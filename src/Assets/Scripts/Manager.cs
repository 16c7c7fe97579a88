/*
 * Places the camera on the host or client side, starts Netcode in that role, then waits for both
 * players' information objects before giving DeckHand a deck. Pressing Space spawns a card.
 */
using Unity.Netcode;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Manager : MonoBehaviour
{
    public Transform camera;
    public Board Board;
    public DeckHand Deck;

    // Start is called before the first frame update
    void Start()
    {
        if (Global.HostPlayer)
        {
            camera.position = new Vector3(0, 7.5f, -9.5f);
            camera.eulerAngles = new Vector3(45, 0, 0);

            NetworkManager.Singleton.StartHost();
        }
        else
        {
            camera.position = new Vector3(0, 7.5f, 9.5f);
            camera.eulerAngles = new Vector3(45, 180, 0);

            NetworkManager.Singleton.StartClient();
        }

        StartCoroutine(SearchPlayer());
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            Deck.InstantiateCard();
        }
    }

    IEnumerator SearchPlayer()
    {
        // The list is taken before the one-second wait. The coroutine restarts until exactly two
        // tagged objects exist, then copies DeckToPlay from any player whose first slot is filled;
        // if several qualify, the last one wins.
        GameObject[] players = GameObject.FindGameObjectsWithTag("informationsPlayer");

        yield return new WaitForSeconds(1);

        if (players.Length != 2)
        {
            StartCoroutine(SearchPlayer());
        }
        else
        {
            foreach(GameObject P in players)
            {
                if (P.GetComponent<InformationPlayer>().DeckToPlay[0] != null)
                {
                    Deck.Cards = P.GetComponent<InformationPlayer>().DeckToPlay;
                }
            }
            
        }
    }
}
