// Stand-in of small Unity plug-ins: UniPasteBoard (an in-memory clipboard), the image picker
// (ImageVideoContactPicker.AndroidPicker, PickerEvents.PickerEventListener: browsing answers "cancelled" in the next
// frame), AndroidRuntimePermissions (every permission denied), SpriteSlicer2D (+SpriteSlicer2DSliceInfo: nothing is
// sliced, no sprite meshes exist here) and Standard Assets' BlurEffect (an image effect: only its enabled flag).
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

public class SpriteSlicer2DSliceInfo
{
    public GameObject SlicedObject;
    public Vector2 SliceEnterWorldPosition;
    public Vector2 SliceExitWorldPosition;
}

public static class SpriteSlicer2D
{
    public static void SliceAllSprites(Vector3 worldStartPoint, Vector3 worldEndPoint, bool destroySlicedObjects,
        ref List<SpriteSlicer2DSliceInfo> slicedObjectInfo, string tag, bool special)
    {
        if (slicedObjectInfo == null) slicedObjectInfo = new List<SpriteSlicer2DSliceInfo>();
        slicedObjectInfo.Clear();
    }
}

public class BlurEffect : MonoBehaviour { }
