// Stand-in of small Unity plug-ins: UniPasteBoard (an in-memory clipboard), the image picker
// (ImageVideoContactPicker.AndroidPicker, PickerEvents.PickerEventListener: browsing answers "cancelled" in the next
// frame), AndroidRuntimePermissions (every permission denied) and Standard Assets' BlurEffect (an image effect: only its
// enabled flag). SpriteSlicer2D is in SpriteSlicer2D.cs.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class UniPasteBoard
{
    static string text = "";
    public static string GetClipBoardString() => text;
    public static void SetClipBoardString(string value) => text = value ?? "";
}

namespace PickerEvents
{
    public static class PickerEventListener
    {
        public static event Action<string> onImageSelect;
        public static event Action<string, Texture2D> onImageLoad;
        public static event Action<string> onError;
        public static event Action onCancel;

        internal static void Cancel() => onCancel?.Invoke();
    }
}

namespace ImageVideoContactPicker
{
    public static class AndroidPicker
    {
        public static void BrowseImage() => LibRunner.Post(PickerEvents.PickerEventListener.Cancel);
    }
}

public static class AndroidRuntimePermissions
{
    public enum Permission { Denied = 0, Granted = 1 }
    public static Permission CheckPermission(string permission) => Permission.Denied;
    public static Permission RequestPermission(string permission) => Permission.Denied;
}

public class BlurEffect : MonoBehaviour { }
