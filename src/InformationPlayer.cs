/*
 * Carries a player's deck choice across scenes through the MainDeck.txt file. In the main menu it
 * prepares two fixed decks, each 40 copies of catalogue entry 0 or entry 1. Changement1 or
 * Changement2 picks one and SaveInformations writes it out. In the match scene the local player
 * reads the file back into the 40-slot DeckToPlay array, which Manager hands to DeckHand.
 */
using Unity.Netcode;
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class InformationPlayer : NetworkBehaviour
{
    public bool isHosting;
    public AllCards allCards;
    public ScriptableObject[] DeckToPlay;

    public Dictionary<ScriptableObject, int> Deck;
    public Dictionary<ScriptableObject, int> DeckChangement1 = new Dictionary<ScriptableObject, int>();
    public Dictionary<ScriptableObject, int> DeckChangement2 = new Dictionary<ScriptableObject, int>();

    private void Start()
    {
        isHosting = Global.HostPlayer;
        DeckToPlay = new ScriptableObject[40];

        allCards = GameObject.FindGameObjectWithTag("All Cards").GetComponent<AllCards>();

        if (SceneManager.GetActiveScene().name == "MainMenu")
        {
            if (!File.Exists("MainDeck.txt"))
                File.Create("MainDeck.txt").Close();

            DeckChangement1.Add(allCards.AllCard[0], 40);
            DeckChangement2.Add(allCards.AllCard[1], 40);
        }
        else
        {
            if (IsLocalPlayer)
                LoadInformations();
        }
    }

    public void SaveInformations()
    {
        string filePath = "MainDeck.txt";
        File.WriteAllText(filePath, "");
        StreamWriter sw = new StreamWriter(filePath, true);

        // Deck must first be set by Changement1 or Changement2, because enumerating a null Deck
        // throws. Each copy becomes one line holding the asset name, so 40 copies give 40 lines.
        foreach (KeyValuePair<ScriptableObject, int> cardDeck in Deck)
        {
            for(int i = 0; i < cardDeck.Value; i++)
            {
                sw.WriteLine(cardDeck.Key.name);
            }
        }

        sw.Close();
    }

    public void LoadInformations()
    {
        int nbCard = 0;
        string filePath = "MainDeck.txt";
        StreamReader sr = new StreamReader(filePath);

        while (!sr.EndOfStream)
        {
            string valueRead = sr.ReadLine();

            int nbCardTotal = 0;
            bool same = false;

            // Each line is matched by name against the catalogue in order. Unmatched lines are
            // skipped without using a slot, and a 41st match would make SetValue throw.
            while (nbCardTotal < allCards.AllCard.Length && !same)
            {
                if (allCards.AllCard[nbCardTotal].name == valueRead)
                {
                    DeckToPlay.SetValue(allCards.AllCard[nbCardTotal], nbCard);
                    nbCard = nbCard + 1;
                    same = true;
                }
                else
                    nbCardTotal = nbCardTotal + 1;
            }
        }
        sr.Close();
    }

    public void Changement1()
    {
        Deck = DeckChangement1;
    }

    public void Changement2()
    {
        Deck = DeckChangement2;
    }
}
