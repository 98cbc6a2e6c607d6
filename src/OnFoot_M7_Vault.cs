/*
 * Stores the chosen vault type and caches the sibling CharacterController as a Collider when
 * awakened.
 */
using UnityEngine;

public class OnFoot_M7_Vault : MonoBehaviour
{
    [Header("Vault Type")]
    [SerializeField]
    vaultType currentVaultType;

    Collider controllerCollider;

    private void Awake()
    {
        controllerCollider = GetComponent<CharacterController>();
    }

    public enum vaultType { walking_Vault, running_Vault };


}
