/*
 * One category button created at runtime. It stores its slot number in channelSrl, writes the
 * display name into both labels and its GameObject name, and reads or sets its checked state
 * through its own UICheckbox. Start enlarges the hover and pressed scale targets relative to the
 * button's current scale.
 */
using UnityEngine;

public class SelectCategoryChannelBtn : MonoBehaviour 
{
    [SerializeField] UILabel channelNameLabel;
    [SerializeField] UILabel channelNameClickLabel;
    
    public int channelSrl;

    void Start()
    {
        UIButtonScale btnScale = GetComponent<UIButtonScale>();
        if (btnScale != null)
        {
            //UIButtonScale 이값을 초과하긴되나, 일단 방지책으로 위치 몇칸 움직여줌
            btnScale.hover = new Vector3(transform.localScale.x + 0.1f, transform.localScale.y + 0.1f, transform.localScale.z);
            // The pressed scale stays below the hover scale. For a scale of 1, hover becomes 1.1
            // and pressed 1.05 on x and y, with z unchanged.
            btnScale.pressed = new Vector3(transform.localScale.x + 0.05f, transform.localScale.y + 0.05f, transform.localScale.z);
        }
    }

    void Update()
    {
    }

    /// <summary>
    /// 채널 slot값과 이름을 셋팅합니다.
    /// </summary>
    /// <param name="channelNum">슬롯</param>
    /// <param name="channelName">이름</param>
    public void SetChannelInfo(int channelNum, string channelName)
    {
        // A public field, because SelectCategoryEx's click delegate reads it by field name when
        // the button is clicked.
        channelSrl = channelNum;
        channelNameLabel.text = channelName;
        channelNameClickLabel.text = channelName;
        // The object name equals the shown text, and SelectCategoryEx compares it with "NO LIMIT"
        // to pick the tracking event.
        gameObject.name = channelName;
    }

    /// <summary>
    /// 체크 상태를 확인합니다.
    /// </summary>
    public bool IsChecked()
    {
        // A missing UICheckbox reads as unchecked, and SetChecked then does nothing.
        UICheckbox checkBox = GetComponent<UICheckbox>();
        if(checkBox != null)
        {
            if (checkBox.isChecked == true)
                return true;
        }

        return false;
    }

    /// <summary>
    /// 체크 상태를 설정합니다.
    /// </summary>
    public void SetChecked(bool check)
    {
        UICheckbox checkBox = GetComponent<UICheckbox>();
        if(checkBox != null)
        {
            checkBox.isChecked = check;
        }
    }
}
