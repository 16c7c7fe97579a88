// Une courte partie depuis le menu : dotnet run --project example -- host 1 (côté host ou client, deck 1 ou 2)
using System;
using System.Linq;
using UnityEngine;

// Any first argument other than "client", or no argument at all, plays the host side.
bool host = args.FirstOrDefault() != "client";
// Only a second argument of exactly "2" picks deck 2; anything else, or nothing, gives deck 1.
int deck = args.Skip(1).FirstOrDefault() == "2" ? 2 : 1;

void Show(string step)
{
    Console.WriteLine($"--- {step}");
    foreach (CardMob c in Game.Cards())
    {
        // A card counts as on the board only when its object is in the board list of its own side,
        // host or client.
        bool onBoard = (c.isHost.Value ? Game.Manager.Board.CardsMobsHost : Game.Manager.Board.CardsMobsClient).Contains(c.gameObject);
        Console.WriteLine($"{(c.isHost.Value ? "hôte" : "client")} {c.nameUI.text} coût {c.costUI.text} attaque {c.attackUI.text} armure {c.armorUI.text} vie {c.healthUI.text}"
            + $" : {c.statCard.Value} en {c.transform.position}{(onBoard ? $", case {c.positionInBoard.Value} du plateau" : "")}");
    }
}

Game.StartMatch(host, deck);
Console.WriteLine($"--- match \"{UnityEngine.SceneManagement.SceneManager.GetActiveScene().name}\", {(Global.HostPlayer ? "hôte" : "client")}, deck de {Game.Manager.Deck.Cards.Length} {Game.Manager.Deck.Cards[0].name}");
CardMob card = Game.Draw(3)[0];
Show("trois cartes piochées (Espace)");

card.MouseEnter();
Application.Frames(30);
Show("survol de la première carte");
card.MouseExit();
Application.Frames(30);

card.MouseEnter();
card.PressMouse();
card.UnpressMouse();
Application.Frames(60);
Show("clic : la carte en grand");
// The click stays pressed only until the end of the next frame, when Input clears pressed keys.
Input.Press(KeyCode.Mouse0);
Application.Frames(60);
Show("clic suivant : retour en main");

Game.Drag(card, Game.Slot(host, 2));
Show("glissée sur la case 2");

CardMob enemy = Game.OtherDraws();
Game.OtherPlaces(enemy, 2);
Application.Frames(1);
Show("l'autre joueur pose sa carte sur sa case 2");

// Slot 2 on the other side holds the enemy card placed just above, so this drag targets it.
Game.Drag(card, Game.Slot(!host, 2));
Show("attaque de la carte adverse");

Console.WriteLine("--- console à l'écran (ConsoleToGUI)");
Console.WriteLine(GUI.shown);
