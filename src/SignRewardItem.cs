using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One day of the sign-in screen: the day's name and reward and whether it was collected. Tapping it
/// selects the day.
/// </summary>
public class SignRewardItem : UIBase
{
    private Text lblDay;
    private Image picIcon;
    private Text lblNum;
    private GameObject picCollect;
    private SignInDataItem data;

    protected override void InitView()
    {
        base.InitView();
        lblDay = GetChildElement<Text>("lblDay");
        picIcon = GetChildElement<Image>("picIcon");
        lblNum = GetChildElement<Text>("lblNum");
        picCollect = GetChildElement<Transform>("picCollect").gameObject;
        GetComponent<Button>().SetBtnFunc(OnBtnClick);
    }

    protected override void OnActive()
    {
        base.OnActive();
        EventManager.Add("OnRefreshSignInItem", OnRefreshSignInItem);
    }

    protected override void OnDisActive()
    {
        base.OnDisActive();
        EventManager.Remove("OnRefreshSignInItem", OnRefreshSignInItem);
    }

    public void Refresh(SignInDataItem data)
    {
        this.data = data;
        lblDay.text = data.DataTemp.Name.ToLangeuage();
        picIcon.sprite = ResourcesManager.GetSprite(data.DataTemp.RewardIcon, true);
        // A skin day shows only its icon.
        lblNum.text = data.ItemType == ItemType.Gold ? GameTool.GoldToString(GameTool.ToDouble(data.DataTemp.RewardValue)) : "";
        picCollect.SetActive(data.IsCollect);
    }

    /// <summary>
    /// Collecting one day moves the index, so every day refreshes.
    /// </summary>
    private void OnRefreshSignInItem(object v)
    {
        if (data != null)
            Refresh(data);
    }

    private void OnBtnClick()
    {
        EventManager.Call("OnSelectSignRewardItem", data.DataTemp.ID);
    }
}
