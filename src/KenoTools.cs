/*
 * Converts card numbers to two-digit sprite names and back, and creates the Keno prefab from
 * Resources. CreateKeno returns null when the asset, the instance or its Keno component is
 * missing.
 */
using UnityEngine;

public static class KenoTools {
    static public string MiniCardSpriteName(int index) {
        return "minicards_" + index.ToString("00");
    }

    static public int MiniCardSpriteIndex(string name) {
        // Skips the ten-character "minicards_" prefix, so "minicards_07" gives 7.
        return int.Parse(name.Substring(10));
    }

    static public string CardSpriteName(int index) {
        return "cards_" + index.ToString("00");
    }

    static public int CardSpriteIndex(string name) {
        return int.Parse(name.Substring(6));
    }

    static public Keno CreateKeno(Object kenoObject) {
        var gameObject = Object.Instantiate(kenoObject) as GameObject;
        if (gameObject == null)
            return null;
        var keno = gameObject.GetComponent<Keno>();
        if (keno == null)
            return null;
        return keno;
    }

    static public Keno CreateKeno() {
        var kenoObject = Resources.Load("Keno");
        if (kenoObject == null)
            return null;
        return CreateKeno(kenoObject);
    }
}
