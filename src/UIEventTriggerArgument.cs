/*
 * Plain holder of inspector-set values, one field per type, with no behaviour of its own.
 */
using UnityEngine;

public class UIEventTriggerArgument : MonoBehaviour
{
    public byte byteValue;
    public int intValue;
    public float floatValue;
    public double doubleValue;
    public bool boolValue;
    public string stringValue;
    public GameObject gameObjectValue;
    public MonoBehaviour monoBehaviourValue;
}
