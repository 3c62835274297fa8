// Stand-in of the video-ad service (the project's VungleAdSystem over the Vungle SDK): no ad service is reached, so no
// ad is ever ready: IsValid stays false and Play shows nothing (the shop then tells the user).
using System;
using UnityEngine;

public class VungleAdSystem : MonoBehaviour
{
    static VungleAdSystem instance;

    public static VungleAdSystem Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject holder = new GameObject(typeof(VungleAdSystem).FullName);
                DontDestroyOnLoad(holder);
                instance = holder.AddComponent<VungleAdSystem>();
            }
            return instance;
        }
    }

    public static bool IsActive => instance != null;

    /// <summary>Raised with the ad's id when an ad has been watched to the end.</summary>
    public Action<string> OnPlayComplete;

    public bool IsValid => false;

    public void Play() { }
}
