// Un test par tâche du jeu, par les scènes de l'exemple, ses frames et ses entrées, puis les branches de chaque côté.
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test drives the example's scenes through Game, advancing frames and faking input, then
/// checks the resulting objects, files or positions. The constructor moves the process into a new
/// temporary directory, so every test starts without a MainDeck.txt left by another test. Parallel
/// runs are disabled because Game, the menu, the manager and the current directory are shared
/// static state. The Theory tests run once as host and once as client to cover both sides'
/// branches.
/// </summary>
public class JobTests
{
    // Chaque test a son dossier : MainDeck.txt s'écrit dans le dossier courant
    public JobTests() => Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory().FullName);

    [Fact]
    public void MenuShowsOnlyTheChosenPanel()
    {
        Game.Start();
        Game.Menu.ChangeMenu(1);
        Assert.Null(GameObject.Find("Menu principal"));
        Assert.NotNull(GameObject.Find("Decks"));
    }

    [Fact]
    public void ChosenDeckIsSavedAndTheMatchStartsOnTheClientSide()
    {
        Game.Start();
        // Only building the menu scene has run here, so the save file must already be written
        // before any deck is chosen.
        Assert.True(File.Exists("MainDeck.txt"));
        Game.Menu.player.Changement2();
        Game.Menu.StartGame(false);
        Application.Frames(1);
        // Choosing the second deck overwrites the file with 40 Skeleton lines; the first deck
        // gives Zombie (checked below).
        Assert.Equal(Enumerable.Repeat("Skeleton", 40), File.ReadAllLines("MainDeck.txt"));
        Assert.False(Global.HostPlayer);
        Assert.Equal("1 vs 1 Player", SceneManager.GetActiveScene().name);
        // On the client side the camera is expected at z 9.5.
        Assert.Equal(9.5f, Camera.main.transform.position.z);
    }

    [Fact]
    public void DeckReachesTheMatchOnceBothPlayersExist()
    {
        Game.Start();
        Game.Menu.player.Changement1();
        Game.Menu.StartGame(true);
        Application.Frames(120);
        // With only the host's player object spawned, the deck has not been filled yet.
        Assert.Null(Game.Manager.Deck.Cards);
        Game.OtherJoins();
        Application.Frames(120);
        Assert.Equal(Enumerable.Repeat("Zombie", 40), Game.Manager.Deck.Cards.Select(c => c.name));
    }

    [Fact]
    public void SpaceDrawsCardsIntoTheHandRow()
    {
        Game.StartMatch(true, 2);
        CardMob[] hand = Game.Draw(2);
        Assert.All(hand, c => Assert.Equal(new[] { "Skeleton", "3", "4", "0", "20" }, new[] { c.nameUI.text, c.costUI.text, c.attackUI.text, c.armorUI.text, c.healthUI.text }));
        Assert.All(hand, c => Assert.True(c.isHost.Value));
        // The first card sits at x -0.5 and the second at x 0.5, 0.01 higher, both in the host's
        // hand row at z -7.5.
        Assert.True(hand[0].transform.position == new Vector3(-0.5f, 1.5f, -7.5f));
        Assert.True(hand[1].transform.position == new Vector3(0.5f, 1.51f, -7.5f));
        // Une carte de l'autre joueur démarre aussi ici, sans en être le propriétaire
        Assert.Same(Game.Manager, Game.OtherDraws().manager);
    }

    [Fact]
    public void ClientCardArrivingAfterTheHandLayoutJoinsTheHandRow()
    {
        Game.StartMatch(false, 1);
        // La carte piochée par le client arrive du serveur après le rangement de la main qui suit la pioche
        Game.Manager.Deck.InstantiateCardServer(false, 1);
        Application.Frames(10);
        // A single client card is centred at x 0 in the client's hand row at z 7.5.
        Assert.True(Game.Cards()[0].transform.position == new Vector3(0, 1.5f, 7.5f));
    }

    [Fact]
    public void HoveredCardRisesAndGoesBack()
    {
        Game.StartMatch(true, 1);
        CardMob card = Game.Draw(1)[0];
        Vector3 inHand = card.transform.position;
        card.MouseEnter();
        Application.Frames(30);
        // In hand, hovering lifts the card by 1 and pushes it 0.5 toward the board.
        Assert.True(card.transform.position == inHand + new Vector3(0, 1, 0.5f));
        card.MouseExit();
        Application.Frames(30);
        Assert.True(card.transform.position == inHand);

        Game.Drag(card, Game.Slot(true, 1));
        card.MouseEnter();
        Application.Frames(30);
        // Slot(true, 1) is (-2, 0, -2); the placed card rests 1 higher, and hovering adds only
        // 0.1.
        Assert.True(card.transform.position == new Vector3(-2, 1.1f, -2));
    }

    [Fact]
    public void ClickShowsTheCardLargeAndTheNextClickSendsItBack()
    {
        Game.StartMatch(true, 1);
        CardMob card = Game.Draw(1)[0];
        Vector3 inHand = card.transform.position;
        card.MouseEnter();
        card.PressMouse();
        card.UnpressMouse();
        Application.Frames(60);
        Assert.Equal(statuCard.displayInHuge, card.statCard.Value);
        Assert.True(card.transform.position == new Vector3(0, 5.5f, -7.5f));
        Input.Press(KeyCode.Mouse0);
        Application.Frames(60);
        Assert.Equal(statuCard.idleHand, card.statCard.Value);
        Assert.True(card.transform.position == inHand);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void CardIsPlacedOnAFreeSlotOnly(bool host)
    {
        Game.StartMatch(host, 1);
        CardMob[] hand = Game.Draw(3);
        // For the host, slot 2 is (0, 0, -2); for the client, it is (0, 0, 2).
        Game.Drag(hand[0], Game.Slot(host, 2));
        Assert.Equal(statuCard.place, hand[0].statCard.Value);
        Assert.True(hand[0].transform.position == Game.Slot(host, 2) + new Vector3(0, 1, 0));
        Assert.Same(hand[0].gameObject, (host ? Game.Manager.Board.CardsMobsHost : Game.Manager.Board.CardsMobsClient)[2]);

        // Slot 2 is already taken and slot 5 lies off the board, so both drops must send the cards
        // back to the hand row.
        Game.Drag(hand[1], Game.Slot(host, 2));
        Game.Drag(hand[2], Game.Slot(host, 5));
        Assert.All(hand.Skip(1), c => Assert.Equal(statuCard.idleHand, c.statCard.Value));
        Assert.All(hand.Skip(1), c => Assert.Equal(host ? -7.5f : 7.5f, c.transform.position.z, 3));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void PlacedCardAttacksAnEnemyCardPlacedAfterIt(bool host)
    {
        Game.StartMatch(host, 1);
        CardMob[] hand = Game.Draw(2);
        Game.Drag(hand[0], Game.Slot(host, 2));
        // The other side draws and places a card on its own slot 2, facing hand[0].
        Game.OtherPlaces(Game.OtherDraws(), 2);
        // Dropping a placed card onto an occupied enemy slot attacks it; the attacker then stays
        // on its own slot.
        Game.Drag(hand[0], Game.Slot(!host, 2));
        Assert.Equal(statuCard.attacked, hand[0].statCard.Value);
        Assert.False(hand[0].resetPosition);
        Assert.True(hand[0].transform.position == Game.Slot(host, 2) + new Vector3(0, 1, 0));

        Game.Drag(hand[1], Game.Slot(host, 3));
        // Enemy slot 3 is empty, so the card stays placed without attacking.
        Game.Drag(hand[1], Game.Slot(!host, 3));
        Assert.Equal(statuCard.place, hand[1].statCard.Value);
    }

    [Fact]
    public void LogLinesGoOnTopOfTheScreenConsole()
    {
        Game.StartMatch(true, 1);
        CardMob card = Game.Draw(1)[0];
        Input.Press(KeyCode.Backspace);
        Application.Frames(1);
        // Backspace logs a line built from the drawn card's x minus 2, which must appear first in
        // the on-screen console.
        Assert.StartsWith((card.transform.position.x - 2) + "\n", GUI.shown);
    }

    [Fact]
    public void QuitEndsTheGame()
    {
        Game.Start();
        Game.Menu.Quit();
        // After Quit, advancing a frame reports that the game is no longer running.
        Assert.False(Application.Frames(1));
    }
}
