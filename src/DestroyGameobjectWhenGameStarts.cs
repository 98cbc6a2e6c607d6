/*
 * Destroys its own GameObject as soon as it wakes in play.
 */
using UnityEngine;

public class DestroyGameobjectWhenGameStarts : MonoBehaviour
{
    private void Awake()
    {
        Destroy(gameObject);
    }
}
