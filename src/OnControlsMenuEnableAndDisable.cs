/*
 * Puts the assigned scrollbar back to value 1 whenever this object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnControlsMenuEnableAndDisable : MonoBehaviour
{
    [Header("Scroll Bar Manipulation")]
    [SerializeField]
    private Scrollbar scrollbar;

    private void OnEnable()
    {
        scrollbar.value = 1;
    }
}
