// Stand-in de Unity Netcode for GameObjects (pas la bibliothèque) : un processus est un pair, sans réseau réel.
// L'autre pair, ses objets et ses appels sont donnés par l'exemple, comme le réseau les livrerait.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Unity.Netcode
{
    public enum NetworkVariableReadPermission { Everyone, Owner }
    public enum NetworkVariableWritePermission { Server, Owner }

    public abstract class NetworkVariableBase
    {
        internal NetworkBehaviour behaviour;
        internal abstract void CopyFrom(NetworkVariableBase other);
    }

    public class NetworkVariable<T> : NetworkVariableBase
    {
        T value;
        readonly NetworkVariableWritePermission writePerm;

        /// <summary>
        /// readPerm is ignored in this stub; in Netcode, Owner read permission keeps the value from
        /// other clients.
        /// </summary>
        public NetworkVariable(T value, NetworkVariableReadPermission readPerm, NetworkVariableWritePermission writePerm)
        {
            this.value = value;
            this.writePerm = writePerm;
        }

        // Une fois l'objet apparu, une variable du propriétaire ne s'écrit que chez lui (les ServerRpc s'exécutant sur place, la permission Server n'est pas vérifiée)
        public T Value
        {
            get => value;
            set
            {
                if (writePerm == NetworkVariableWritePermission.Owner && behaviour != null && !behaviour.IsOwner)
                    throw new InvalidOperationException("Seul le propriétaire de l'objet écrit cette NetworkVariable");
                this.value = value;
            }
        }

        // La valeur écrite par l'autre pair, livrée par le réseau
        public void Receive(T value) => this.value = value;

        internal override void CopyFrom(NetworkVariableBase other) => value = ((NetworkVariable<T>)other).value;
    }

    public class NetworkObject : MonoBehaviour
    {
        public ulong OwnerClientId { get; private set; }

        // L'objet apparaît : ses NetworkVariable connaissent leur NetworkBehaviour
        public void SpawnWithOwnership(ulong clientId)
        {
            OwnerClientId = clientId;
            foreach (NetworkBehaviour b in gameObject.components.OfType<NetworkBehaviour>())
                foreach (FieldInfo f in b.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                    if (f.GetValue(b) is NetworkVariableBase variable)
                        variable.behaviour = b;
        }
    }

    public class NetworkBehaviour : MonoBehaviour
    {
        public bool IsHost => NetworkManager.Singleton.IsHost;
        public bool IsServer => NetworkManager.Singleton.IsServer;
        public bool IsOwner => GetComponent<NetworkObject>().OwnerClientId == NetworkManager.Singleton.LocalClientId;
        public bool IsLocalPlayer => IsOwner;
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
        ulong? sender;
        // Sans expéditeur donné, l'appel vient du client local
        public ulong SenderClientId { get => sender ?? NetworkManager.Singleton.LocalClientId; set => sender = value; }
    }

    // Un ServerRpc appelé sur un client s'exécute sur place : pas de serveur où l'envoyer
    public struct ServerRpcParams
    {
        public ServerRpcReceiveParams Receive;
    }
}
