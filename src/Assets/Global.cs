/*
 * Holds a static boolean readable anywhere, plus the statuCard enum of card states.
 */
using UnityEngine;
using Unity.Netcode;

public static class Global
{
    public static bool HostPlayer;
}

public enum statuCard
{
    idleHand,
    displayInHuge,
    moveToPlace,
    rotateToAttack,
    attacking,
    attacked,
    placing,
    place
}
