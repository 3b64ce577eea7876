using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of the skin screen: the skin's icon with its locked and equipped marks. Tapping an unlocked
/// skin equips it.
/// </summary>
public class SkinItem : UIBase
{
    private Image picIcon;
    private GameObject picLock;
    private GameObject picEquip;
    private ActorDataItem data;

    protected override void InitView()
    {
        base.InitView();
        picIcon = GetChildElement<Image>("picIcon");
        picLock = GetChildElement<Transform>("picLock").gameObject;
        picEquip = GetChildElement<Transform>("picEquip").gameObject;
        GetComponent<Button>().SetBtnFunc(OnBtnClick);
    }

    protected override void OnActive()
    {
        base.OnActive();
        EventManager.Add("OnSkinEquip", OnSkinChange);
        EventManager.Add("OnSkinUnLock", OnSkinChange);
    }

    protected override void OnDisActive()
    {
        base.OnDisActive();
        EventManager.Remove("OnSkinEquip", OnSkinChange);
        EventManager.Remove("OnSkinUnLock", OnSkinChange);
    }

    public void OnRefreshItem(ActorDataItem data)
    {
        this.data = data;
        // Named by the skin's ID, so each row can be told apart, e.g. "SkinItem2".
        gameObject.name = "SkinItem" + data.DataTemp.ID;
        picIcon.sprite = ResourcesManager.GetSprite(data.DataTemp.Icon, true);
        picLock.SetActive(data.IsLock);
        picEquip.SetActive(data.IsEquip);
    }

    private void OnSkinChange(object v)
    {
        if (data != null)
            OnRefreshItem(data);
    }

    private void OnBtnClick()
    {
        if (!data.IsLock)
            PlayerInfo.getInstance.OnSkinEquip(data.DataTemp.ID);
    }
}
