/*
 * Drives one networked creature card through its life. The catalogue entry picked by nbBase fills
 * its UI, and mouse presses and drags take it from the hand to a board slot or aim it at an enemy
 * slot. FixedUpdate eases the card toward whichever target the current flags name. The owner
 * writes the state in statCard and every peer reads it, while click, shouldMove, goNewPosition,
 * resetPosition and stepPlacing choose the motion on each physics step. On release the drop point
 * is mapped to a slot and checked against Board, and the card then places, attacks or goes back to
 * its saved pose.
 */
using Unity.Netcode;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CardMob : NetworkBehaviour
{
    public AllCards allCards;
    public BaseCardMob Base;
    public Manager manager;
    public GameObject canvasCard;

    // Variables gestion globales des Cartes
    public NetworkVariable<int> nbBase = new NetworkVariable<int>(0,
        NetworkVariableReadPermission.Everyone,
        NetworkVariableWritePermission.Server);
    /// <summary>
    /// Owner-writable so the controlling player advances the card's state itself; other peers only
    /// read it, and Board and DeckHand sort cards by this value.
    /// </summary>
    public NetworkVariable<statuCard> statCard = new NetworkVariable<statuCard>(statuCard.idleHand,
        NetworkVariableReadPermission.Everyone,
        NetworkVariableWritePermission.Owner);
    /// <summary>
    /// DeckHand sets this on the server before spawning; Board and ActuHand use it to tell which
    /// side the card belongs to.
    /// </summary>
    public NetworkVariable<bool> isHost = new NetworkVariable<bool>(false,
        NetworkVariableReadPermission.Everyone,
        NetworkVariableWritePermission.Owner);

    // Variables gestion lors du déplacement des Cartes
    private bool click = false;
    /// <summary>
    /// shouldMove makes the card follow the cursor during a hand drag, and shouldRotate turns a
    /// placed card toward the cursor while aiming; both switch on only after the mouse actually
    /// moves while the button is held.
    /// </summary>
    private bool shouldMove = false;
    private bool shouldRotate = false;
    /// <summary>
    /// Becomes true when the card lands on the board and is not cleared anywhere in this class;
    /// cancels and the exit from the enlarged view use it to choose between place and idleHand.
    /// </summary>
    private bool place = false;
    public bool resetPosition;
    /// <summary>
    /// Home pose for resets and hover offsets; ActuHand rewrites it when it lays out the hand, and
    /// CardPlace pins it to the slot at height 1.
    /// </summary>
    public Vector3 lastPositionCard;
    private Quaternion lastRotationCard;
    private bool goNewPosition;
    public Vector3 newPositionCard;
    private Quaternion newRotationCard;
    /// <summary>
    /// 0 means no placement is running; 1 to 3 are the three legs of the placement animation in
    /// FixedUpdate, which ends by calling CardPlace.
    /// </summary>
    private int stepPlacing;
    private Vector3 placingPositionCard;

    // Variables gestion Placement des Cartes
    public NetworkVariable<int> positionInBoard = new NetworkVariable<int>(0,
        NetworkVariableReadPermission.Everyone,
        NetworkVariableWritePermission.Server);

    // Variables gestion Attaque des Cartes
    public Transform targetAttack;
    /// <summary>
    /// Point the card pulls back to at the start of an attack animation.
    /// </summary>
    public Transform backAttack;


    [Header("UI")]
    public Image backgroundUI;
    public Text nameUI;
    public Text actifPassifUI;
    public Text costUI;
    public Text attackUI;
    public Text armorUI;
    public Text healthUI;



    /// <summary>
    /// Copies the card data's picture, texts and numbers into the canvas widgets, so Base must be
    /// assigned first. Unity also calls a method with this name in the editor when the component is
    /// added or reset.
    /// </summary>
    public void Reset()
    {
        backgroundUI.sprite = Base.PictureCard;
        nameUI.text = Base.NameText;
        actifPassifUI.text = Base.PassifActifText;
        costUI.text = Base.CoutValue.ToString();
        attackUI.text = Base.AttackTotal.ToString();
        armorUI.text = Base.ArmorTotal.ToString();
        healthUI.text = Base.HealthValue.ToString();
    }

    public void Start()
    {
        allCards = GameObject.FindGameObjectWithTag("All Cards").GetComponent<AllCards>();

        // nbBase indexes the persistent catalogue. Because DeckHand copies it from the card data's
        // own nbBase, each BaseCardMob's nbBase must equal its position in AllCard.
        Base = allCards.AllCard[nbBase.Value] as BaseCardMob;
        
        Reset();

        shouldMove = false;

        // Only the owner may write statCard; the other peers keep the replicated value.
        if (IsOwner)
            statCard.Value = statuCard.idleHand;
        // The spawn pose is the first home pose until ActuHand lays out the hand.
        lastPositionCard = transform.position;
        lastRotationCard = transform.rotation;

        manager = GameObject.Find("Manager").GetComponent<Manager>();

        // La carte du joueur arrivée du serveur, sa main se range
        if (IsOwner)
            StartCoroutine(manager.Deck.ActuHand());
    }

    // Gère les déplacements avec la souris de la carte
    public void FixedUpdate()
    {
        // Déplacement engendré par la souris
        if (click)
        {
            // A held press turns into a drag or an aim only once the mouse moves. A press and
            // release without movement leaves the card in idleHand, and UnpressMouse treats that
            // as a request to show the card large.
            if (Input.GetAxis("Mouse Y") != 0 || Input.GetAxis("Mouse X") != 0)
            {
                if(statCard.Value == statuCard.idleHand)
                {
                    statCard.Value = statuCard.moveToPlace;
                    shouldMove = true;
                }
                else if(statCard.Value == statuCard.place)
                {
                    statCard.Value = statuCard.rotateToAttack;
                    shouldRotate = true;
                }
            }

            if (shouldMove)
            {
                // The card follows the point where the cursor ray hits a collider, held at height
                // 1.3 and eased 30% per step; with no hit it stays where it is.
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(ray, out RaycastHit raycastHit))
                {
                    transform.position = Vector3.Lerp(transform.position, new Vector3(raycastHit.point.x, 1.3f, raycastHit.point.z), 0.3f);

                    // Rotation eases toward identity for the host and toward a half turn about the
                    // vertical axis for the client, matching the two camera placements in Manager.
                    if (Global.HostPlayer)
                        transform.rotation = Quaternion.Lerp(transform.rotation, new Quaternion(0, 0, 0, 1), 0.3f);
                    else
                        transform.rotation = Quaternion.Lerp(transform.rotation, new Quaternion(0, 1, 0, 0), 0.3f);
                }
            }

            if (shouldRotate)
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(ray, out RaycastHit raycastHit))
                {
                    // targetAttack is parked under the cursor; UnpressMouse later reads its x and
                    // z to choose the victim slot.
                    targetAttack.position = new Vector3(raycastHit.point.x, 1.3f, raycastHit.point.z);
                    Vector3 targetDir = targetAttack.position - transform.position;
                    // Zeroing y keeps the look direction horizontal, so the card only turns about
                    // its vertical axis.
                    targetDir.y = 0.0f;
                    Quaternion rotation = Quaternion.LookRotation(targetDir);

                    transform.rotation = Quaternion.Slerp(transform.rotation, rotation, 0.3f);
                }
            }
        }

        // Remet la carte à sa position et à sa rotation enregitré
        if (resetPosition)
        {
            // Each step halves the gap. Unity's == on Vector3 and Quaternion is approximate, so a
            // gap of 1 unit counts as reached after about 17 steps (0.5^17 is about 7.6e-6).
            transform.position = Vector3.Lerp(transform.position, lastPositionCard, 0.5f);
            transform.rotation = Quaternion.Lerp(transform.rotation, lastRotationCard, 0.5f);

            if (transform.position == lastPositionCard && transform.rotation == lastRotationCard)
            {
                resetPosition = false;
                // Leaving the enlarged view restores the earlier state: place if the card already
                // sits on the board, otherwise idleHand.
                if (statCard.Value == statuCard.displayInHuge)
                {
                    if (place)
                        statCard.Value = statuCard.place;
                    else
                        statCard.Value = statuCard.idleHand;
                }
            }
        }

        // Vas à la nouvelle position renseignée
        if (goNewPosition)
        {
            // Serves hover offsets, the enlarged view and attack lunges; the flag clears once both
            // position and rotation match.
            transform.position = Vector3.Lerp(transform.position, newPositionCard, 0.5f);
            transform.rotation = Quaternion.Lerp(transform.rotation, newRotationCard, 0.5f);

            if (transform.position == newPositionCard && transform.rotation == newRotationCard)
                goNewPosition = false;
        }

        // Déplacment de la carte lors du placement sur le plateau
        if (stepPlacing == 1)
        {
            // Leg 1 eases to the slot at height 1.5, for example (-2, 1.5, -2) for host slot 1.
            // Each leg ends when approximate equality holds and then builds the next target from
            // the current x and z.
            transform.position = Vector3.Lerp(transform.position, placingPositionCard, 0.4f);

            if (transform.position == placingPositionCard)
            {
                placingPositionCard = new Vector3(transform.position.x, 2, transform.position.z);
                stepPlacing = 2;
            }
        }
        else if (stepPlacing == 2)
        {
            // Leg 2 rises slowly, 20% per step, to height 2.
            transform.position = Vector3.Lerp(transform.position, placingPositionCard, 0.2f);

            if (transform.position == placingPositionCard)
            {
                placingPositionCard = new Vector3(transform.position.x, 1, transform.position.z);
                stepPlacing = 3;
            }
        }
        else if (stepPlacing == 3)
        {
            // Leg 3 drops quickly to height 1, after which CardPlace records the result.
            transform.position = Vector3.Lerp(transform.position, placingPositionCard, 0.6f);

            if (transform.position == placingPositionCard)
            {
                stepPlacing = 0;
                CardPlace();
            }
        }
    }

    // Annule l'affichage en grand de la carte avec les clics gauche ou droit de la souris
    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.Backspace))
            Debug.Log(transform.position.x - 2);

        // A left or right click while the card is enlarged sends it home, and FixedUpdate restores
        // its earlier state once it arrives.
        if (statCard.Value == statuCard.displayInHuge && (Input.GetKeyDown(KeyCode.Mouse0) || Input.GetKeyDown(KeyCode.Mouse1)))
        {
            resetPosition = true;
            goNewPosition = false;
        }
    }

    // La carte se déplace vers le placement de base et attends pour arriver à sa position
    public void placeCard(float z, float x, int positionBoard)
    {
        // positionInBoard is server-writable, so the host sets it directly and a client asks the
        // server through the RPC.
        if (IsHost)
        {
            positionInBoard.Value = positionBoard;
        }
        else
        {
            setPositionBoardServerRPC(positionBoard);
        }

        // Setting placing first stops PressMouse from grabbing the card mid-animation. It also
        // keeps the card out of the hand layout, since ActuHand only collects idleHand cards.
        statCard.Value = statuCard.placing;
        // z comes first in the argument list, so placeCard(-2, -4, 0) targets x -4, z -2.
        placingPositionCard = new Vector3(x, 1.5f, z);
        stepPlacing = 1;
        // Re-lays the remaining hand cards so the gap closes.
        StartCoroutine(manager.Deck.ActuHand());
    }
    /// <summary>
    /// Ownership is not required, so any client may call this; the server writes the value and it
    /// replicates to every peer.
    /// </summary>
    [ServerRpc(RequireOwnership = false)]
    public void setPositionBoardServerRPC(int positionBoard)
    {
        positionInBoard.Value = positionBoard;
    }

    // La carte est placé devient posable et attaquable
    public void CardPlace()
    {
        place = true;

        // Home is pinned to height 1 so later resets and hovers come back to the board surface.
        lastPositionCard = new Vector3(transform.position.x, 1, transform.position.z);
        lastRotationCard = transform.rotation;

        statCard.Value = statuCard.place;

        // Registers this card, and any others now placing or placed, in the board tables.
        manager.Board.UpdateBoardCardMob();
    }

    // La carte attaque une carte adverse
    public void AttackCard(float x, float z, Transform target)
    {
        Debug.Log("ATTAQUE !");
        shouldRotate = false;
        // While the state is attacking, FocusTarget keeps re-aiming every frame;
        // AttackCardAnimation ends that by switching the state to attacked.
        statCard.Value = statuCard.attacking;

        StartCoroutine(FocusTarget(target));
        StartCoroutine(AttackCardAnimation(target));
    }
    // Animation d'attaque
    public IEnumerator AttackCardAnimation(Transform target)
    {
        // Pulls back for 0.5 s, lunges for 1 s toward where the target stood when the lunge began,
        // then heads home, about 1.5 s in all.
        newPositionCard = backAttack.position;
        goNewPosition = true;
        yield return new WaitForSeconds(0.5f);

        newPositionCard = target.position;
        yield return new WaitForSeconds(1);

        goNewPosition = false;
        resetPosition = true;

        statCard.Value = statuCard.attacked;
    }
    // Regarde la cible
    public IEnumerator FocusTarget(Transform target)
    {
        // WaitForSeconds(0) still yields to a later frame. Each pass then starts a fresh coroutine
        // while the old one ends, so the re-aim runs once per frame for as long as the state stays
        // attacking.
        transform.LookAt(target);
        yield return new WaitForSeconds(0);
        if (statCard.Value == statuCard.attacking)
            StartCoroutine(FocusTarget(target));
    }

    // Annule le placement actuelle de la carte
    public void CancelHand()
    {
        // The home pose is unchanged, so the reset sends a hand card back to its hand spot and a
        // board card back to its slot.
        if (place)
            statCard.Value = statuCard.place;
        else
            statCard.Value = statuCard.idleHand;

        resetPosition = true;
    }
    // Annule l'attaque actuelle de la carte
    public void CancelAttack()
    {
        // Only cards on the board can aim, so cancelling an aim always returns the card to place.
        statCard.Value = statuCard.place;
        resetPosition = true;
        shouldRotate = false;
    }

    // Fonction de souris pour la carte
    public void PressMouse()
    {
        // Presses are ignored while the card is enlarged or mid-placement. Otherwise every
        // automatic motion stops so the drag alone controls the transform.
        if (statCard.Value != statuCard.displayInHuge && statCard.Value != statuCard.placing)
        {
            click = true;
            shouldMove = false;
            shouldRotate = false;
            resetPosition = false;
            goNewPosition = false;
        }

    }
    public void UnpressMouse()
    { 
        click = false;
        // A hand card must be dropped inside its player's own row, with z between -3 and -1.5 for
        // the host or between 1.5 and 3 for the client. It must also lie within 0.5 of a slot
        // centre on x. Any other drop, a drop onto a filled slot, or a drop of a card already
        // placed is cancelled.
        if (statCard.Value == statuCard.moveToPlace)
        {
            // Placement de la carte sur le bord gauche pour l'hôte
            if (IsHost)
            {
                // Case 1
                if (transform.position.z < -1.5f && transform.position.z > -3f && !place)
                {
                    // Host slots run 0 to 4 from x -4 to x 4, so a drop at x -1.8, z -2.2 lands in
                    // slot 1 at x -2. A value exactly on a window edge, such as -2.5, matches no
                    // slot and cancels.
                    if (transform.position.x > -4.5f && transform.position.x < -3.5f)
                    {
                        if (!manager.Board.ifCardMobHostExist(0))
                            placeCard(-2, -4, 0);
                        else
                            CancelHand();
                    }
                    else if (transform.position.x > -2.5f && transform.position.x < -1.5f)
                    {
                        if (!manager.Board.ifCardMobHostExist(1))
                            placeCard(-2, -2, 1);
                        else
                            CancelHand();
                    }
                    else if (transform.position.x > -0.5f && transform.position.x < 0.5f)
                    {
                        if (!manager.Board.ifCardMobHostExist(2))
                            placeCard(-2, 0, 2);
                        else
                            CancelHand();
                    }
                    else if (transform.position.x < 2.5f && transform.position.x > 1.5f)
                    {
                        if (!manager.Board.ifCardMobHostExist(3))
                            placeCard(-2, 2, 3);
                        else
                            CancelHand();
                    }
                    else if (transform.position.x < 4.5f && transform.position.x > 3.5f)
                    {
                        if (!manager.Board.ifCardMobHostExist(4))
                            placeCard(-2, 4, 4);
                        else
                            CancelHand();
                    }
                    else
                        CancelHand();
                }
                else
                    CancelHand();
            }
            // Placement de la carte sur le bord gauche pour le client
            else
            {
                // Case 1
                if (transform.position.z > 1.5f && transform.position.z < 3f && !place)
                {
                    // The client's slots are mirrored: slot 0 sits at x 4 and slot 4 at x -4, all
                    // at z 2.
                    if (transform.position.x < 4.5f && transform.position.x > 3.5f)
                    {
                        if (!manager.Board.ifCardMobClientExist(0))
                            placeCard(2, 4, 0);
                        else
                            CancelHand();
                    }
                    else if (transform.position.x < 2.5f && transform.position.x > 1.5f)
                    {
                        if (!manager.Board.ifCardMobClientExist(1))
                            placeCard(2, 2, 1);
                        else
                            CancelHand();
                    }
                    else if (transform.position.x < 0.5f && transform.position.x > -0.5f)
                    {
                        if (!manager.Board.ifCardMobClientExist(2))
                            placeCard(2, 0, 2);
                        else
                            CancelHand();
                    }
                    else if (transform.position.x > -2.5f && transform.position.x < -1.5f)
                    {
                        if (!manager.Board.ifCardMobClientExist(3))
                            placeCard(2, -2, 3);
                        else
                            CancelHand();
                    }
                    else if (transform.position.x > -4.5f && transform.position.x < -3.5f)
                    {
                        if (!manager.Board.ifCardMobClientExist(4))
                            placeCard(2, -4, 4);
                        else
                            CancelHand();
                    }
                    else
                        CancelHand();
                }
                else
                    CancelHand();

                shouldMove = false;
            }
        }
        else if (statCard.Value == statuCard.rotateToAttack)
        {
            // Les cartes posées par l'autre joueur arrivent par le réseau : le plateau se met à jour
            manager.Board.UpdateBoardCardMob();

            // Attaque de la carte pour l'hôte
            if (IsHost)
            {
                // Case 1
                if (targetAttack.position.z > 1.4f && targetAttack.position.z < 3.8f)
                {
                    // The host aims into the client row, z between 1.4 and 3.8, with wider x
                    // windows than for placement. Because the client rows are mirrored, aiming at
                    // x near -2 picks client slot 3, which the client placed at x -2.
                    if (targetAttack.position.x > -5 && targetAttack.position.x < -3.5f)
                    {
                        if (manager.Board.ifCardMobClientExist(4))
                            AttackCard(-4, 2, manager.Board.GetCardClient(4));
                        else
                            CancelAttack();
                    }
                    else if (targetAttack.position.x > -2.8f && targetAttack.position.x < -1.3f)
                    {
                        if (manager.Board.ifCardMobClientExist(3))
                            AttackCard(-2, 2, manager.Board.GetCardClient(3));
                        else
                            CancelAttack();
                    }
                    else if (targetAttack.position.x > -0.8f && targetAttack.position.x < 0.8f)
                    {
                        if (manager.Board.ifCardMobClientExist(2))
                            AttackCard(0, 2, manager.Board.GetCardClient(2));
                        else
                            CancelAttack();
                    }
                    else if (targetAttack.position.x > 1.3f && targetAttack.position.x < 2.8f)
                    {
                        if (manager.Board.ifCardMobClientExist(1))
                            AttackCard(2, 2, manager.Board.GetCardClient(1));
                        else
                            CancelAttack();
                    }
                    else if (targetAttack.position.x > 3.5f && targetAttack.position.x < 5)
                    {
                        if (manager.Board.ifCardMobClientExist(0))
                            AttackCard(4, 2, manager.Board.GetCardClient(0));
                        else
                            CancelAttack();
                    }
                    else
                        CancelAttack();
                }
                else
                    CancelAttack();
            }
            // Attaque de la carte pour le client
            else
            {
                // Case 1
                if (targetAttack.position.z < -1.4f && targetAttack.position.z > -3.8f)
                {
                    // The client aims into the host row, z between -3.8 and -1.4; host slots are
                    // not mirrored, so x near 4 picks host slot 4.
                    if (targetAttack.position.x < 5 && targetAttack.position.x > 3.5f)
                    {
                        if (manager.Board.ifCardMobHostExist(4))
                            AttackCard(4, 2, manager.Board.GetCardHost(4));
                        else
                            CancelAttack();
                    }
                    else if (targetAttack.position.x < 2.8f && targetAttack.position.x > 1.3f)
                    {
                        if (manager.Board.ifCardMobHostExist(3))
                            AttackCard(2, 2, manager.Board.GetCardHost(3));
                        else
                            CancelAttack();
                    }
                    else if (targetAttack.position.x < 0.8f && targetAttack.position.x > -0.8f)
                    {
                        if (manager.Board.ifCardMobHostExist(2))
                            AttackCard(0, 2, manager.Board.GetCardHost(2));
                        else
                            CancelAttack();
                    }
                    else if (targetAttack.position.x < -1.3f && targetAttack.position.x > -2.8f)
                    {
                        if (manager.Board.ifCardMobHostExist(1))
                            AttackCard(-2, 2, manager.Board.GetCardHost(1));
                        else
                            CancelAttack();
                    }
                    else if (targetAttack.position.x < -3.5f && targetAttack.position.x > -5)
                    {
                        if (manager.Board.ifCardMobHostExist(0))
                            AttackCard(-4, 2, manager.Board.GetCardHost(0));
                        else
                            CancelAttack();
                    }
                    else
                        CancelAttack();
                }
                else
                    CancelAttack();
            }
        }
        else if (statCard.Value == statuCard.idleHand)
        {
            // A release on a hand card with no drag enlarges it in front of the player's camera,
            // at z -7.5 for the host or 7.5 for the client.
            statCard.Value = statuCard.displayInHuge;
            if (IsHost)
                newPositionCard = new Vector3(0, 5.5f, -7.5f);
            else
                newPositionCard = new Vector3(0, 5.5f, 7.5f);
            goNewPosition = true;
        }
    }
    public void ChangeStatuCard()
    {
        
    }


    /// <summary>
    /// Hovering lifts a hand card by 1 and nudges it 0.5 toward the board: +z for the host, whose
    /// hand sits at z -7.5, and -z for the client. A placed card lifts by 0.1, and other states
    /// ignore hover.
    /// </summary>
    public void MouseEnter()
    {
        // Position carte en main lors d'un survol de la souris
        if (statCard.Value == statuCard.idleHand)
        {
            if (Global.HostPlayer)
                newPositionCard = new Vector3(lastPositionCard.x, lastPositionCard.y + 1, lastPositionCard.z + 0.5f);
            else
                newPositionCard = new Vector3(lastPositionCard.x, lastPositionCard.y + 1, lastPositionCard.z - 0.5f);

            newRotationCard = lastRotationCard;
            goNewPosition = true;
        }
        // Position carte posé lors d'un survol de la souris
        if (statCard.Value == statuCard.place)
        {
            newPositionCard = new Vector3(lastPositionCard.x, lastPositionCard.y + 0.1f, lastPositionCard.z);
            newRotationCard = lastRotationCard;
            goNewPosition = true;
        }
    }
    /// <summary>
    /// Both hover cases go back to the exact home pose.
    /// </summary>
    public void MouseExit()
    {
        // Reset Position carte en main après survol de la souris
        if (statCard.Value == statuCard.idleHand)
        {
            newPositionCard = lastPositionCard;
            newRotationCard = lastRotationCard;
            goNewPosition = true;
        }
        // Reset Position carte posé après survol de la souris 
        if (statCard.Value == statuCard.place)
        {
            newPositionCard = new Vector3(lastPositionCard.x, lastPositionCard.y, lastPositionCard.z);
            newRotationCard = lastRotationCard;
            goNewPosition = true;
        }
    }
}
