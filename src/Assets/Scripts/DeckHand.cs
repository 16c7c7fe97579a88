/*
 * Creates hand cards over the network and lays each side's hand out in a row. InstantiateCard runs
 * on either peer: the host spawns directly and a client asks the server through the RPC. The
 * server then draws a random entry from Cards, spawns the CardMob prefab owned by the requester
 * and marks the card's side. ActuHand rebuilds the local player's hand positions from every tagged
 * card still in idleHand.
 */
using Unity.Netcode;
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;

public class DeckHand : NetworkBehaviour
{
    public ScriptableObject[] Cards;
    public GameObject CardMob;


    public void InstantiateCard()
    {
        if (IsServer)
            InstantiateCardServer(true);
        else
            InstantiateCardServerRPC();

        StartCoroutine(ActuHand());
    }

    public void InstantiateCardServer(bool isHost, ulong idClient = 0)
    {
        // Random.Range with int bounds excludes the maximum, so only Cards[0] to Cards[4] can be
        // drawn and Cards needs at least five entries. A draw that is not a BaseCardMob spawns
        // nothing.
        int nbCard = UnityEngine.Random.Range(0, 5);
        ScriptableObject card = Cards[nbCard];

        if (card as BaseCardMob)
        {
            BaseCardMob Base = card as BaseCardMob;

            GameObject newCard;
            // Cards appear below the table at y -5, and ActuHand later moves them into the hand
            // row.
            if(isHost)
                newCard = Instantiate(CardMob, new Vector3(0, -5, 0), new Quaternion(-0.38268f, 0, 0, 0.92388f));
            else
                newCard = Instantiate(CardMob, new Vector3(0, -5, 0), new Quaternion(0, 0.92388f, 0.38268f, 0));

            CardMob scriptCard = newCard.GetComponent<CardMob>();
            // Network variable values written before SpawnWithOwnership go out with the spawn, so
            // CardMob.Start on each peer reads the right catalogue index.
            scriptCard.nbBase.Value = Base.nbBase;
            
            if(isHost)
                scriptCard.isHost.Value = true;
            else
                scriptCard.isHost.Value = false;

            // The host passes the default id 0, which is the host's own client id in Netcode; a
            // client's request passes the sender id.
            newCard.GetComponent<NetworkObject>().SpawnWithOwnership(idClient);
        }
    }

    [ServerRpc(RequireOwnership = false)]
    public void InstantiateCardServerRPC(ServerRpcParams serverRpcParams = default)
    {
        ulong idClient = serverRpcParams.Receive.SenderClientId;
        InstantiateCardServer(false, idClient);
    }

    public IEnumerator ActuHand()
    {
        // The short wait lets freshly spawned or newly re-stated cards arrive before the scan.
        yield return new WaitForSeconds(0.1f);
        List<Transform> CardInHandHost = new List<Transform>();
        List<Transform> CardInHandClient = new List<Transform>();

        GameObject[] AllCard = GameObject.FindGameObjectsWithTag("CardMob");
        foreach (GameObject C in AllCard)
        {
            CardMob CScript = C.GetComponent<CardMob>();

            if (CScript.statCard.Value == statuCard.idleHand)
            {
                if (CScript.isHost.Value)
                    CardInHandHost.Add(C.transform);
                else
                    CardInHandClient.Add(C.transform);
            }
        }

        if (IsHost)
        {
            // Cards are spaced 1 apart, centred on x 0, and each sits 0.01 higher than the last.
            // With three host cards, x runs -1, 0, 1 and y runs 1.5, 1.51, 1.52. The client row
            // runs the other way, 1, 0, -1, at z 7.5.
            float positionCardX = 0.5f + CardInHandHost.Count * -0.5f;
            float positionCardY = 1.5f;
            foreach (Transform C in CardInHandHost)
            {
                C.position = new Vector3(positionCardX, positionCardY, -7.5f);
                C.gameObject.GetComponent<CardMob>().lastPositionCard = C.position;
                positionCardX = positionCardX + 1;
                positionCardY = positionCardY + 0.01f;
            }
        }
        else
        {
            float positionCardX = -0.5f + (CardInHandClient.Count) * 0.5f;
            float positionCardY = 1.5f;
            foreach (Transform C in CardInHandClient)
            {
                C.position = new Vector3(positionCardX, positionCardY, 7.5f);
                C.gameObject.GetComponent<CardMob>().lastPositionCard = C.position;
                positionCardX = positionCardX - 1;
                positionCardY = positionCardY + 0.01f;
            }
        }
    }
}
