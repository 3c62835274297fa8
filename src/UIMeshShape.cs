using UnityEngine;

/// <summary>Shapes the mesh of the widget on its object (an icon's outline); turned on and off with enabled.</summary>
public class UIMeshShape : MonoBehaviour
{
}
