/*
 * Clears every saved PlayerPrefs key when this component's object wakes.
 */
using UnityEngine;

public class DeleteSavedPlayerPrefs : MonoBehaviour
{
    private void Awake()
    {
        PlayerPrefs.DeleteAll();
    }
}
