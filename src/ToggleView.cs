/*
 * Acts as one tab of a ToggleGroupView. When the inspector leaves them unset, it finds the group
 * on its parent and the Toggle on itself. It then passes every value change of that toggle to the
 * group, which decides whether the selection really moved.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// 多选项卡单项
/// </summary>
public class ToggleView : MonoBehaviour
{
    public Text titleTxt;
    public Toggle toggle;
    public ToggleGroupView toggleGroupView;

    void Awake()
    {
        if (toggleGroupView == null)
        {
            toggleGroupView = transform.parent.GetComponent<ToggleGroupView>();
        }
        if (toggle == null)
        {
            toggle = GetComponent<Toggle>();
        }
        // Changes both on and off are forwarded, and the group ignores the off ones.
        toggle.onValueChanged.AddListener(OnValueChanged);
    }

    void OnDestroy()
    {
        toggle.onValueChanged.RemoveAllListeners();
    }

    public void SetTitle(string value)
    {
        // A tab with no title label ignores SetTitle.
        if (titleTxt != null)
        {
            titleTxt.text = value;
        }
    }

    public void OnValueChanged(bool isOn)
    {
        toggleGroupView.OnToggleValueChanged(this);
    }
}
