// La part de Unity : construit les scènes et le prefab CardMob en code, charge les cartes de src/Assets/Cards,
// et joue l'autre pair comme le réseau le livrerait. L'exemple et les tests passent par ici.
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using DebugStuff;
using Unity.Netcode;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Static Menu and Manager are overwritten each time a scene is built, so only one game runs per
/// process.
/// </summary>
public static class Game
{
    public static MainMenu Menu;
    public static Manager Manager;

    // Lance le jeu sur la scène "MainMenu"
    public static void Start()
    {
        SceneManager.AddScene("MainMenu", BuildMainMenu);
        SceneManager.AddScene("1 vs 1 Player", BuildMatch);
        Application.Play("MainMenu");
        // Menu is only set once BuildMainMenu has run for the scene.
        Application.Frames(1);
    }

    // Du menu au match : le deck choisi, le côté choisi, puis l'autre pair rejoint
    public static void StartMatch(bool host, int deck)
    {
        Start();
        Menu.ChangeMenu(1);
        // Any deck value other than 1 picks the second deck.
        if (deck == 1)
            Menu.player.Changement1();
        else
            Menu.player.Changement2();
        Menu.StartGame(host);
        Application.Frames(5);
        // The deck stays null until both player objects exist, so the other peer must join before
        // the 120 frames.
        OtherJoins();
        Application.Frames(120);
    }

    static void BuildMainMenu()
    {
        // IncludeFields lets the card data sit in public fields, and enums are read from their
        // names.
        var options = new JsonSerializerOptions { IncludeFields = true, Converters = { new JsonStringEnumConverter() } };
        new GameObject("All Cards") { tag = "All Cards" }.AddComponent<AllCards>().AllCard = Directory
            .GetFiles(Path.Combine(System.AppContext.BaseDirectory, "Assets", "Cards"), "*.json")
            .Select(file =>
            {
                var card = JsonSerializer.Deserialize<BaseCardMob>(File.ReadAllText(file), options);
                // The card name comes from the file name, not from the JSON.
                card.name = Path.GetFileNameWithoutExtension(file);
                card.PictureCard = new Sprite();
                return card;
            })
            .OrderBy(card => card.nbBase).ToArray();
        Menu = new GameObject("MainMenu").AddComponent<MainMenu>();
        Menu.AllMenu = new[] { new GameObject("Menu principal"), new GameObject("Decks") };
        Menu.player = new GameObject("Player").AddComponent<InformationPlayer>();
    }

    static void BuildMatch()
    {
        Camera camera = new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        GameObject deck = new GameObject("DeckHand");
        deck.AddComponent<NetworkObject>();
        Manager = new GameObject("Manager").AddComponent<Manager>();
        Manager.camera = camera.transform;
        Manager.Board = new GameObject("Board").AddComponent<Board>();
        Manager.Deck = deck.AddComponent<DeckHand>();
        Manager.Deck.CardMob = CardPrefab();
        GameObject player = new GameObject("InformationsPlayer", false) { tag = "informationsPlayer" };
        player.AddComponent<InformationPlayer>();
        player.AddComponent<NetworkObject>();
        // StartHost, StartClient and OtherJoins all instantiate this prefab.
        new GameObject("NetworkManager").AddComponent<NetworkManager>().PlayerPrefab = player;
        new GameObject("Console").AddComponent<ConsoleToGUI>();
    }

    static GameObject CardPrefab()
    {
        GameObject prefab = new GameObject("CardMob", false) { tag = "CardMob" };
        prefab.AddComponent<NetworkObject>();
        CardMob card = prefab.AddComponent<CardMob>();
        card.backgroundUI = Child<Image>(prefab, "backgroundUI");
        card.nameUI = Child<Text>(prefab, "nameUI");
        card.actifPassifUI = Child<Text>(prefab, "actifPassifUI");
        card.costUI = Child<Text>(prefab, "costUI");
        card.attackUI = Child<Text>(prefab, "attackUI");
        card.armorUI = Child<Text>(prefab, "armorUI");
        card.healthUI = Child<Text>(prefab, "healthUI");
        card.targetAttack = Child<Transform>(prefab, "targetAttack");
        card.backAttack = Child<Transform>(prefab, "backAttack");
        card.backAttack.position = new Vector3(0, 0, -1);
        return prefab;
    }

    static T Child<T>(GameObject parent, string name) where T : Component, new()
    {
        GameObject child = new GameObject(name, false);
        child.transform.SetParent(parent.transform);
        // Every GameObject already has a Transform, so for Transform the existing one is reused
        // instead of a second being added.
        return child.GetComponent<T>() ?? child.AddComponent<T>();
    }

    /// <summary>
    /// OtherDraws and the tests index this array, so they depend on the order
    /// FindGameObjectsWithTag returns.
    /// </summary>
    public static CardMob[] Cards() => GameObject.FindGameObjectsWithTag("CardMob").Select(c => c.GetComponent<CardMob>()).ToArray();

    // Espace, count fois : une carte piochée à chaque fois
    public static CardMob[] Draw(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Input.Press(KeyCode.Space);
            Application.Frames(10);
        }
        return Cards();
    }

    // Un point de la table sur une case (0 à 4) d'un côté ; 5 est hors des cases
    public static Vector3 Slot(bool host, int slot) => host ? new Vector3(-4 + 2 * slot, 0, -2) : new Vector3(4 - 2 * slot, 0, 2);

    // La souris pressée sur la carte glisse vers un point de la table, puis relâchée
    public static void Drag(CardMob card, Vector3 point)
    {
        Input.mousePosition = Camera.main.WorldToScreenPoint(card.transform.position);
        card.MouseEnter();
        card.PressMouse();
        // The press must be seen at the card's own position before the mouse moves away.
        Application.Frames(1);
        Input.mousePosition = Camera.main.WorldToScreenPoint(point);
        Application.Frames(40);
        card.UnpressMouse();
        Application.Frames(150);
    }

    /// <summary>
    /// The host is client 0 and the client is client 1, so the other peer is always the opposite
    /// id.
    /// </summary>
    static ulong OtherClientId => Global.HostPlayer ? 1UL : 0UL;

    // L'objet joueur de l'autre pair apparaît
    public static void OtherJoins() =>
        Object.Instantiate(NetworkManager.Singleton.PlayerPrefab, new Vector3(), new Quaternion(0, 0, 0, 1)).GetComponent<NetworkObject>().SpawnWithOwnership(OtherClientId);

    // L'autre pair pioche : l'hôte reçoit son RPC, le client reçoit la carte que l'hôte a créée
    public static CardMob OtherDraws()
    {
        if (Global.HostPlayer)
            Manager.Deck.InstantiateCardServerRPC(new ServerRpcParams { Receive = { SenderClientId = OtherClientId } });
        else
            Manager.Deck.InstantiateCardServer(true);
        Application.Frames(1);
        // The card just created is taken to be the last one found.
        return Cards().Last();
    }

    // L'autre pair pose sa carte : son RPC, son statCard et sa position arrivent
    public static void OtherPlaces(CardMob card, int slot)
    {
        card.setPositionBoardServerRPC(slot);
        // Receive skips the owner check, which the Value setter would fail on a card the local
        // peer does not own.
        card.statCard.Receive(statuCard.place);
        // The y offset of 1 is the height a placed card stands at.
        card.transform.position = Slot(!Global.HostPlayer, slot) + new Vector3(0, 1, 0);
    }
}
