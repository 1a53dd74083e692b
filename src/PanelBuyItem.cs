/*
 * A purchase dialog for three items. OnEnable looks up its child labels and buttons each time it
 * is shown. refreshInfo fills the name, cost and description for an item key. btnYes in OnClick
 * charges for the item stored in GameData.cBuyItem, not the one passed to refreshInfo, so both
 * must be set. On success it calls TouchGame.itemBought; when coins are short it opens the gold
 * panel and leaves isLock at 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelBuyItem : MonoBehaviour
{
    /// <summary>
    /// Selects the description language; Start sets "en", and refreshDetail uses the Chinese text
    /// only when this equals "TIP_CN".
    /// </summary>
    private string lang = string.Empty;
    /// <summary>
    /// Costs are 200 for allfit, 125 for bomb and 250 for shove.
    /// </summary>
    private int allmatchcost = 200;
    private int bombcost = 125;
    private int shovecost = 250;



    private TouchGame touchGame;
    private Text lbName;
    private Text lbCost;
    private Text lbbuyTitle;
    private Text lbDetail;
    private GameObject btnBuy;
    private GameObject btnYes;
    private GameObject btnNo;
    public GameObject panelGold;
    public Text panelGoldTitle;

    // Use this for initialization
    void Start()
    {
        //这个用于国际化
        GameManager.getInstance().initLocalize();
        lang = "en";
        // The TouchGame reference comes from the object named "gridbg" and is used only when a
        // purchase succeeds.
        touchGame = GameObject.Find("gridbg").GetComponent<TouchGame>();
    }

    private void OnEnable()
    {
        initView();
    }

    private void initView()
    {
        // These lookups repeat on every activation, so each child name must exist under this panel
        // or the lookup throws.
        lbName = transform.Find("lbName").gameObject.GetComponent<Text>();
        lbCost = transform.Find("coin").Find("lbCost").gameObject.GetComponentInChildren<Text>();
        btnBuy = transform.Find("btnMoneyBuy").gameObject;
        btnYes = transform.Find("btnYes").gameObject;
        btnNo = transform.Find("btnNo").gameObject;
        lbbuyTitle = transform.Find("lbbuyTitle").GetComponentInChildren<Text>();
        if (btnBuy)
        {
            btnBuy.GetComponentInChildren<Text>().text = "Buy Coin";
        }
        btnYes.GetComponentInChildren<Text>().text = "Yes";
        btnNo.GetComponentInChildren<Text>().text = "No";
        lbbuyTitle.text = "Title";
        lbDetail = transform.Find("lbDetail").GetComponent<Text>();
    }
    /// <summary>
    /// 刷新时传入左侧的名字
    /// </summary>
    /// <param name="itemName"></param>
    public void refreshInfo(string itemName)
    {
        // An unknown key leaves the cost at 0 and the name label unchanged.
        int cost = 0;
        switch (itemName)
        {
            case "allfit":
                lbName.text = "All Match";
                cost = allmatchcost;
                break;
            case "bomb":
                lbName.text = "Bomb";
                cost = bombcost;
                break;
            case "shove":
                lbName.text = "Shove";
                cost = shovecost;
                break;

        }
        // Detail view: the buy-coin button is hidden and Yes is shown.
        btnBuy.SetActive(false);
        btnYes.SetActive(true);
        lbCost.text = cost.ToString();
        refreshDetail(itemName);

    }

    void Update()
    {

    }

    /// <summary>
    /// 点击检测 
    /// </summary>
    /// <param name="g"></param>
    public void OnClick(string g)
    {
        // Clicks are ignored once the level is won or lost.
        if (GameData.getInstance().isWin || GameData.getInstance().isFail)
        {
            return;
        }
        GameManager.getInstance().playSfx("select");
        switch (g)
        {
            case "btnYes":
                //检测够不够钱


                bool noMoney = false;
                // Each branch compares cCoin with that item's cost. If it is enough, it increments
                // the owned count, writes 1 under the item's PlayerPrefs key and subtracts the
                // cost; for example, 300 coins buying a bomb leaves 175, while 200 coins buying a
                // shove sets noMoney. A key that matches no branch leaves noMoney false, so
                // itemBought still runs.
                switch (GameData.getInstance().cBuyItem)
                {
                    case "allfit":  //全匹配模式
                        if (GameData.getInstance().cCoin < allmatchcost)
                        {
                            //提示金币不足

                            noMoney = true;

                        }
                        else
                        {
                            GameData.getInstance().nAllFit += 1;
                            PlayerPrefs.SetInt("nAllFit", 1);
                            GameData.getInstance().cCoin = GameData.getInstance().cCoin - allmatchcost;
                        }
                        break;
                    case "bomb":  //炸弹
                        if (GameData.getInstance().cCoin < bombcost)
                        {
                            //提示金币不足
                            noMoney = true;

                        }
                        else
                        {
                            GameData.getInstance().nBomb += 1;
                            PlayerPrefs.SetInt("nBomb", 1);
                            GameData.getInstance().cCoin = GameData.getInstance().cCoin - bombcost;
                        }
                        break;
                    case "shove":  //挪开
                        if (GameData.getInstance().cCoin < shovecost)
                        {
                            //提示金币不足
                            noMoney = true;

                        }
                        else
                        {
                            GameData.getInstance().nShove += 1;
                            PlayerPrefs.SetInt("nShove", 1);
                            GameData.getInstance().cCoin = GameData.getInstance().cCoin - shovecost;
                        }
                        break;



                }
                // The lock is cleared first and set back to 1 only when coins are short, which
                // keeps input blocked while the gold panel is open.
                GameData.getInstance().isLock = 0;



                if (!noMoney)
                {
                    touchGame.itemBought(GameData.getInstance().cBuyItem);  //购买时使用

                }
                else
                {
                    panelGold.SetActive(true);
                    panelGoldTitle.text = "金币不足";
                    GameData.getInstance().isLock = 1;
                }
                //购买 完初始化状态
                GameData.getInstance().cBuyItem = string.Empty;
                break;
            case "btnNo":   //如果点击了否则初始化状态
                // Cancelling clears the selection, hides this dialog and releases the lock.
                GameData.getInstance().cBuyItem = string.Empty;
                this.gameObject.SetActive(false);
                GameData.getInstance().isLock = 0;
                break;
            case "btnMoneyBuy":
                break;
        }
    }

    /// <summary>
    /// 设置详情
    /// </summary>
    /// <param name="itemname"></param>
    private void refreshDetail(string itemname)
    {
        // Each item has Chinese and English text chosen by lang; an unknown key leaves the
        // previous description in place.
        switch (itemname)
        {
            case "allfit":
                if (lang == "TIP_CN")
                {
                    lbDetail.text = "可以搭配任何对象组合。\n如果没有可以合成的对象，\n则种植一棵1级植物。";
                }
                else
                {
                    lbDetail.text = "Can be combined with any item.\n If nothing can be combined,\nput down a level 1 plant.";
                }

                break;
            case "bomb":
                if (lang == "TIP_CN")
                {
                    lbDetail.text = "移除任何物体。如果是一个动物，\n则把动物变成小坟墓。";
                }
                else
                {
                    lbDetail.text = "Remove any object. \nIf it was an animal,\nturn it to be a tomb.";
                }
                break;
            case "shove":
                if (lang == "TIP_CN")
                {
                    lbDetail.text = "挖掉所选物体，并把它作为当前物件，\n可被下次使用。";
                }
                else
                {
                    lbDetail.text = "Remove the object selected,\n then pick it up as current object\n and can be used next time.";
                }
                break;
        }
    }



}
