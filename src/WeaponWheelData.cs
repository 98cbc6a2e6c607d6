/*
 * A singleton holding the weapon wheel's GameObject and its list of items. On Start it copies each
 * item's angle pair into menuItemStartEndAngles and then hides the wheel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WeaponWheelData : MonoBehaviour
{
    public static WeaponWheelData singleton;

    [Header("Wheel Menu Setup")]
    public GameObject wheelMenu;
    public List<MenuItem> listOfMenuItems = new List<MenuItem>();
    [ReadOnly]
    public List<Vector2> menuItemStartEndAngles = new List<Vector2>();

    private void Awake()
    {
        // if singleton instance was already instantiated
        // then Destroy this gameObject, else make this gameobject as the singleton instance.
        if (singleton == null)
        {
            singleton = this;
        }
        else if (singleton != this)
        {
            // Only this component is removed; its GameObject stays.
            Destroy(this);
        }
    }

    void Start()
    {
        foreach (MenuItem menuItem in listOfMenuItems)
        {
            // Indices match listOfMenuItems in list order, and items added after Start get no
            // angle entry.
            menuItemStartEndAngles.Add(menuItem.StartAndEndPosAngle);
        }

        wheelMenu.SetActive(false);
    }
}

/// <summary>
/// Marked serializable so lists of these show in the inspector and are saved with it.
/// </summary>
[System.Serializable]
public class MenuItem
{
    public Image normalImage;
    public Image higlightedImage;

    public Image notSelectedImage;
    public Image selectedImage;

    /// <summary>
    /// This stays at (0, 0) unless it is set in the inspector.
    /// </summary>
    public Vector2 StartAndEndPosAngle = Vector2.zero;
}
