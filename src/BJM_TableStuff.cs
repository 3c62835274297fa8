/*
 * Unity component storing a TableStuff value, its price display objects and an audio clip.
 */
using App.Models;
using UnityEngine;


public class BJM_TableStuff : MonoBehaviour
{
    public TableStuff tableStuffValue;
    public GameObject priceObject;
    public UILabel priceLabel;    
    public AudioClip sound;
}
