/*
 * Shows the end-of-level result: the level number, the gold earned and a randomly chosen bonus
 * multiplier. Collect pays the base gold and shows an interstitial ad, while finishing the
 * rewarded video pays the gold times the multiplier. Either path returns the game to the Ready
 * state and closes the view.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameResultUI : UIBase
{
    private Text lblLevel;
    private Text lblGold;
    private Button btnVideo;
    private Button btnCollect;
    private Text lblMupile;
    private Image picMupile;

    private int mupile;
    private double rewardGold;

    protected override void InitView()
    {
        base.InitView();

        lblLevel = GetChildElement<Text>("lblLevel");
        lblGold = GetChildElement<Text>("lblGold");
        btnVideo = GameTool.SetBtnFunc(GetChildElement<Button>("btnVideo"), OnBtnVideoClick);
        btnCollect = GameTool.SetBtnFunc(GetChildElement<Button>("btnCollect"), OnBtnCollectClick);
        lblMupile = GetChildElement<Text>("lblMupile");
        picMupile = GetChildElement<Image>("PicDouble");

    }

    protected override void Open()
    {
        base.Open();
    }

    /// <summary>
    /// Every value in randomPool needs a sprite entry here, or the lookup in Show throws.
    /// </summary>
    Dictionary<int, string> dicMupile = new Dictionary<int, string>
    {
       {2,"U_J_jiesuan04" },
       {3,"U_J_jiesuan05" },
       {5,"U_J_jiesuan06" },
       {7,"U_J_jiesuan07" }
    };

    readonly int[] randomPool = new int[] { 2, 3, 5, 7 };

    public void Show(LevelItem levelItem)
    {
        // The X in localized text 1004 is replaced with the level's ID.
        lblLevel.text = GameTool.ToLangeuage(1004).Replace("X", levelItem.DataTemp.DataTemp.ID.ToString());
        rewardGold = levelItem.RewardGold;
        lblGold.text = "+" + GameTool.GoldToString(rewardGold);

        // The integer Range excludes its upper bound, so each of the four multipliers is equally
        // likely.
        int index = UnityEngine.Random.Range(0, randomPool.Length);
        mupile = randomPool[index];

        picMupile.sprite = ResourcesManager.GetSprite(dicMupile[mupile], true);

        btnVideo.gameObject.SetActive(SDKManager.IsEnabledAd(ADTrigger.GameResult));
    }

    private void OnBtnCollectClick()
    {
        DoReward(1);
        SDKManager.ShowInsertVideo(true);
    }

    private void OnBtnVideoClick()
    {
        SDKManager.ShowVideo(ADTrigger.GameResult, () => { DoReward(this.mupile); });
    }

    private void DoReward(int mupile)
    {
        // For example, 150 gold with multiplier 5 pays 750; Collect passes 1 to pay the base
        // amount.
        double reward = rewardGold * mupile;
        PlayerInfo.getInstance.SendReward(ItemType.Gold, reward, false);

        GameManager.Instance.ChangeState(GameState.Ready);
        UIManager.getInstance.Close<GameResultUI>(null);
    }
}
