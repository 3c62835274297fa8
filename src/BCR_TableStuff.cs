/// <summary>
/// Unity component that only holds serialized data: a kind value, price display references and a
/// sound clip.
/// </summary>
public class BCR_TableStuff : UnityEngine.MonoBehaviour {
    public App.Models.TableStuffKind tableStuffValue;
    public UnityEngine.GameObject priceObject;
    public UILabel priceLabel;
    public UnityEngine.AudioClip sound;
    public BCR_TableStuff() { }
}
