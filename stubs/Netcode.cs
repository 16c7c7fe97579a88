// Stand-in de Unity Netcode for GameObjects (pas la bibliothèque) : un processus est un pair, sans réseau réel.
// L'autre pair, ses objets et ses appels sont donnés par l'exemple, comme le réseau les livrerait.
using System;
using UnityEngine;

namespace Unity.Netcode
{
    public enum NetworkVariableReadPermission { Everyone, Owner }
    public enum NetworkVariableWritePermission { Server, Owner }

    public abstract class NetworkVariableBase
    {
        internal abstract void CopyFrom(NetworkVariableBase other);
    }

    public class NetworkVariable<T> : NetworkVariableBase
    {
        public T Value;

        public NetworkVariable(T value, NetworkVariableReadPermission readPerm, NetworkVariableWritePermission writePerm) => Value = value;

        internal override void CopyFrom(NetworkVariableBase other) => Value = ((NetworkVariable<T>)other).Value;
    }

    public class NetworkObject : MonoBehaviour
    {
        public ulong OwnerClientId { get; private set; }

        public void SpawnWithOwnership(ulong clientId) => OwnerClientId = clientId;
    }

    public class NetworkBehaviour : MonoBehaviour
    {
        public bool IsHost => NetworkManager.Singleton.IsHost;
        public bool IsServer => NetworkManager.Singleton.IsServer;
        public bool IsLocalPlayer => GetComponent<NetworkObject>().OwnerClientId == NetworkManager.Singleton.LocalClientId;
    }

    public class NetworkManager : MonoBehaviour
    {
        public static NetworkManager Singleton;
        public GameObject PlayerPrefab;
        public bool IsHost { get; private set; }
        public bool IsServer { get; private set; }
        public ulong LocalClientId { get; private set; }

        void Awake() => Singleton = this;

        // Hôte et serveur, client local 0
        public bool StartHost()
        {
            IsHost = IsServer = true;
            return SpawnPlayer(0);
        }

        // Client, client local 1
        public bool StartClient() => SpawnPlayer(1);

        bool SpawnPlayer(ulong clientId)
        {
            LocalClientId = clientId;
            Instantiate(PlayerPrefab, new Vector3(), new Quaternion(0, 0, 0, 1)).GetComponent<NetworkObject>().SpawnWithOwnership(clientId);
            return true;
        }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ServerRpcAttribute : Attribute
    {
        public bool RequireOwnership = true;
    }

    public struct ServerRpcReceiveParams
    {
        public ulong SenderClientId;
    }

    // Un ServerRpc appelé sur un client s'exécute sur place : pas de serveur où l'envoyer
    public struct ServerRpcParams
    {
        public ServerRpcReceiveParams Receive;
    }
}
