/*
 * Keeps two five-slot tables of board cards, one per side, rebuilt from the scene.
 * UpdateBoardCardMob files each tagged CardMob that is placing or placed under its isHost flag at
 * its positionInBoard index. The lookups then answer whether a slot is filled and return its
 * transform. CardMob refreshes the tables after a placement and before resolving an attack.
 */
using Unity.Netcode;
using UnityEngine;

public class Board : MonoBehaviour
{
    public GameObject[] CardsMobsHost;
    public GameObject[] CardsMobsClient;




    // Start is called before the first frame update
    void Start()
    {
        CardsMobsHost = new GameObject[5];
        CardsMobsClient = new GameObject[5];
    }

    /// <summary>
    /// Unity's object-to-bool test is false for both null and destroyed objects. The placement must
    /// lie in 0 to 4.
    /// </summary>
    public bool ifCardMobHostExist(int placement)
    {
        if (CardsMobsHost[placement])
            return true;
        else
            return false;
    }
    public bool ifCardMobClientExist(int placement)
    {
        if (CardsMobsClient[placement])
            return true;
        else
            return false;
    }

    public void UpdateBoardCardMob()
    {
        GameObject[] cards = GameObject.FindGameObjectsWithTag("CardMob");
        foreach(GameObject card in cards)
        {
            CardMob script = card.GetComponent<CardMob>();
            if(script.statCard.Value == statuCard.place || script.statCard.Value == statuCard.placing)
            {
                if (script.isHost.Value)
                {
                    CardsMobsHost[script.positionInBoard.Value] = card;
                }
                else
                {
                    CardsMobsClient[script.positionInBoard.Value] = card;
                }
            }
        }
    }


    public Transform GetCardHost(int placement)
    {
        return CardsMobsHost[placement].transform;
    }
    public Transform GetCardClient(int placement)
    {
        return CardsMobsClient[placement].transform;
    }
}
