/*
 * Runs a single level scene and tracks its outcome. Start resets the shared GameData state,
 * registers this script as GameData.main, fades the black mask out and starts a per-second timer
 * that counts until isWin is set. gameFailed does nothing once either outcome flag is set, and
 * gameWin does nothing after a failure. gameWin turns the elapsed seconds into a score and stars
 * and stores them per level in PlayerPrefs. buttonHandler dispatches UI buttons by GameObject name
 * to fades, scene reloads, pause and the coin panel. The coin and reward methods set
 * GameData.isLock and cBuyItem and request a Polymer rewarded ad, showing a timed notice when none
 * is ready.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Polymer;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class MainScript : MonoBehaviour
{
    /// <summary>
    /// Seconds elapsed in this level, incremented by waitAsecond; gameWin derives both the score
    /// and the star count from it.
    /// </summary>
    public int timeCount;
    private int clevel;
    public GameObject panelBuyCoins;
    public GameObject panelBuyItems;
    public GameObject panelHelp;
    private int un;
    private GameObject nodeOrigin;
    private GameObject linkLine;
    public string[] lvAnswerData;  //关卡数据
    private string[] lvLinkData;   //关卡数据（关联起点终点类）
    private GameObject gameContainer;
    private GameObject panelWin;
    private WinPanel winpanel;      //win 弹出窗口
    /// <summary>
    /// Static, so the count survives scene reloads and adds up across retries; every fourth failure
    /// shows an interstitial and resets it to 0.
    /// </summary>
    static int nFail = 0;
    public GameObject mask;
    private int nstep;
    public TouchGame touchGame;
    public Text panelGoldTitle;
    public GameObject advertisingButton;
    public Text totalScoreText;
    public long bonus;
    public GameObject advertisingFailedImage;
    public Text text1;
    public Text text2;
    void Start()
    {
        // initData must run before the timer starts, because resetData runs there and waitAsecond
        // reads isWin.
        GameData.lastWindow = "game";
        initData();
        initView();
        StartCoroutine("waitAsecond");
        fadeOut();
    }

    private void initView()
    {
        GameManager.getInstance().setBannerVisible(true);  //设置底部banner显示
        GameManager.getInstance().initInterestitial();      //初始化插页式广告
        GameManager.getInstance().initLocalize();      //国际化初始化
    }

    IEnumerator waitAsecond()
    {

        // WaitForSeconds uses scaled time, so while btnPause holds timeScale at 0 the count stops.
        yield return new WaitForSeconds(1f);
        // The coroutine restarts itself by name after each wait instead of looping, and it stops
        // once isWin is true, which freezes timeCount at the winning second.
        if (!GameData.getInstance().isWin)
        {
            timeCount++;
            StartCoroutine("waitAsecond");
        }

    }

    // Update is called once per frame
    void Update()
    {
        // Right mouse button logs GameData.itemUsed to the console.
        if (Input.GetMouseButtonDown(1))
        {
            Debug.Log(GameData.getInstance().itemUsed);
        }
    }

    /// <summary>
    /// 刷新界面数据
    /// </summary>
    public void refreshView()
    {

    }

    void initData()
    {
        GameData.isInGame = true;
        GameData.getInstance().resetData();
        GameData.getInstance().main = this;
        // timeScale is global and outlives scene loads, so a pause left over from the previous
        // scene is cleared here.
        Time.timeScale = 1;
        gameContainer = GameObject.Find("gameContainer");

    }

    void clearGame()
    {



    }

    /// <summary>
    /// 游戏胜利
    /// </summary>
    /// <param name="directWin">是否直接进入下一关</param>
    public void gameWin(bool directWin = false)
    {
        if (GameData.getInstance().isFail)
        {
            return;
        }
        GameManager.getInstance().playSfx("applaud");
        GameData.getInstance().isWin = true;

        // Interstitial schedule: below level 10 it shows only on even levels above 0 (2, 4, 6, 8);
        // from level 10 on it shows on every win.
        if (GameData.getInstance().cLevel < 10)
        {
            if (GameData.getInstance().cLevel % 2 == 0 && GameData.getInstance().cLevel > 0)
            {
                GameManager.getInstance().showInterestitial(true);
            }
        }
        else
        {
            GameManager.getInstance().showInterestitial(true);
        }


        GameObject[] obj = GameObject.FindGameObjectsWithTag("game");
        foreach (GameObject g in obj)
        {
        }

        GameObject panel = GameObject.Find("PanelWin");
        if (!directWin)
        {
        }

        disableAll();
        // Score is 600 minus the elapsed seconds, floored at 0: 250 s gives 350 and 700 s gives 0.
        int score = 600 - timeCount;
        if (score < 0)
        {
            score = 0;
        }

        // Star thresholds: up to 300 s gives 3, 301 to 305 gives 2, 306 to 310 gives 1, and
        // anything slower gives 0.
        int staronetime = 300;

        int star = 0;
        if (timeCount <= staronetime)
        {
            star = 3;
        }
        else if (timeCount <= staronetime + 5)
        {
            star = 2;
        }
        else if (timeCount <= staronetime + 10)
        {
            star = 1;
        }
        else
        {
            star = 0;
        }

        for (int i = 1; i <= 3; i++)
        {
            GameObject gostar = GameObject.Find("star_" + i);

        }
        int levelpassed = 0;
        // levelpassed is the index of the next level; on the last level it stays 0, so the stored
        // progress below is never lowered.
        if (GameData.getInstance().cLevel < GameData.totalLevel - 1)
        {
            levelpassed = GameData.getInstance().cLevel + 1;
        }
        else
        {

        }

        if (GameData.getInstance().levelPassed < levelpassed)
        {
            print("saving..");
            PlayerPrefs.SetInt("levelPassed", levelpassed);
            GameData.getInstance().levelPassed = levelpassed;
        }


        int score_save = PlayerPrefs.GetInt("levelScore_" + GameData.getInstance().cLevel, 0);

        // This runs only when the score beats the stored best for this level. It then records the
        // stars, sums levelScore_ over every level into bestScore and submits. An empty lvStar
        // returns from the method here, which also skips the star save and the directWin load.
        if (score_save < score)
        {
            PlayerPrefs.SetInt("levelScore_" + GameData.getInstance().cLevel, score);
            if (GameData.getInstance().lvStar.Count == 0)
            {
                return;
            }
            GameData.getInstance().lvStar[GameData.getInstance().cLevel] = star;
            int best = 0;
            for (int i = 0; i < GameData.totalLevel; i++)
            {
                int l = PlayerPrefs.GetInt("levelScore_" + i.ToString(), 0);

                best += l;
            }
            GameData.getInstance().bestScore = best;

            GameManager.getInstance().submitGameCenter();
        }


        // Stars are stored separately and can only rise; this does not depend on whether the score
        // improved.
        int star_save = PlayerPrefs.GetInt("levelStar_" + GameData.getInstance().cLevel, 0);

        if (star_save < star)
        {
            PlayerPrefs.SetInt("levelStar_" + GameData.getInstance().cLevel, star);
            for (int i = 1; i <= star; i++)
            {
            }
        }
        // Scene names are 1-based, so after advancing, cLevel 3 becomes 4 and "level5" loads.
        // cLevel is capped at totalLevel - 1, and the last scene, "level" + totalLevel, goes to
        // mainMenu instead.
        if (directWin)
        {
            if (GameData.getInstance().cLevel < GameData.totalLevel - 1)
            {
                GameData.getInstance().cLevel = GameData.getInstance().cLevel + 1;

            }
            if (Application.loadedLevelName == "level" + GameData.totalLevel)
            {
                Application.LoadLevel("mainMenu");
            }
            else
            {
                Application.LoadLevel("level" + (GameData.getInstance().cLevel + 1));
            }
            GameManager.getInstance().playSfx("click");
        }
    }
    /// <summary>
    /// 游戏失败
    /// </summary>
    public void gameFailed()
    {
        if (GameData.getInstance().isWin || GameData.getInstance().isFail)
        {
            return;
        }
        GameManager.getInstance().playSfx("gamelose");
        GameData.getInstance().isFail = true;
        nFail++;
        if (nFail == 4)
        {
            GameManager.getInstance().showInterestitial(true);
            nFail = 0;
        }
        GameObject[] obj = GameObject.FindGameObjectsWithTag("panels");
        foreach (GameObject g in obj)
        {
        }

        GameObject panel = GameObject.Find("PanelFail");
        disableAll();

    }

    /// <summary>
    /// 按钮回调方法
    /// </summary>
    /// <param name="g"></param>
    public void buttonHandler(GameObject g)
    {

        // Dispatch uses the clicked object's name, so renaming a button in the scene silently
        // removes its action.
        switch (g.name)
        {
            case "btnMain":
                GameManager.getInstance().playSfx("click");
                fadeIn("MainMenu");
                break;
            case "btnLevel":
                fadeIn("LevelMenu");
                GameManager.getInstance().playSfx("click");
                GameData.isInGame = false;

                break;
            case "btnRewind":
            case "btnRestart":
                Application.LoadLevel(Application.loadedLevelName);
                GameManager.getInstance().playSfx("click");
                break;
            case "btnRetry":
                Application.LoadLevel(Application.loadedLevelName);
                GameManager.getInstance().playSfx("click");
                break;
            case "btnContinue":
                // Same 1-based mapping as gameWin; on the last level cLevel does not advance, so
                // the same scene reloads.
                if (GameData.getInstance().cLevel < GameData.totalLevel - 1)
                {
                    GameData.getInstance().cLevel = GameData.getInstance().cLevel + 1;

                }
                Application.LoadLevel("level" + (GameData.getInstance().cLevel + 1));
                GameManager.getInstance().playSfx("click");
                break;
            case "btnAction":
                // Sends "action" to the GameData.maing object and all its children.
                GameData.getInstance().maing.BroadcastMessage("action");

                break;
            case "btnPauseClose":
                Time.timeScale = 1;
                break;
            case "btnHelp":
                // isTutorial is static and survives the reload, so the scene restarts in tutorial
                // mode; a second press while it is already set is ignored.
                if (GameData.isTutorial)
                {
                    break;
                }
                GameData.isTutorial = true;
                Application.LoadLevel(Application.loadedLevelName);
                break;

            case "btnTitle":
                fadeIn("MainMenu");
                GameManager.getInstance().playSfx("click");
                GameData.isInGame = false;
                // Shows an interstitial when back2main is a multiple of 3, and increments the
                // counter only in that case.
                if (GameData.back2main % 3 == 0)
                {
                    GameManager.getInstance().showInterestitial(true);
                    GameData.back2main++;
                }
                break;
            case "btnPause":
                // The pause freezes the scaled-time timer and tweens; btnPauseClose and fadeIn set
                // timeScale back to 1.
                Time.timeScale = 0;
                if (GameData.getInstance().isWin || GameData.getInstance().isFail)
                {
                    return;
                }
                break;
            case "btnTip":
                break;
            case "btnMoneyBuy":
                // Opens the coin panel and hides the item and help panels. It is blocked during
                // the tutorial and after a win or fail, and it sets isLock to 3.
                if (GameData.isTutorial)
                {
                    break;
                }
                if (GameData.getInstance().isWin || GameData.getInstance().isFail)
                {
                    return;
                }
                panelBuyCoins.SetActive(true);
                panelBuyItems.SetActive(false);
                panelHelp.SetActive(false);
                GameData.getInstance().isLock = 3;
                GameManager.getInstance().playSfx("select");
                break;
            case "btnBuyCoinClose":
                GameManager.getInstance().playSfx("select");
                panelBuyCoins.SetActive(false);
                GameData.getInstance().isLock = 0;
                break;


        }
    }




    /// <summary>
    /// 
    /// </summary>
    /// <param name="levelname"></param>
    public void fadeIn(string levelname)
    {
        // The mask is shown first so it covers the screen for the whole fade. The scene loads only
        // after the 1 s tween to opaque completes, so a pause from btnPause is lifted first.
        Time.timeScale = 1;
        mask.SetActive(true);
        mask.GetComponent<Image>().color = new Color(0, 0, 0, 0);
        mask.GetComponent<Image>().DOColor(new Color(0, 0, 0, 1), 1f).OnComplete(() =>
        {
            loadnewlevel(levelname);

        });
    }

    /// <summary>
    /// Called only from fadeIn's tween callback, once the mask is fully opaque.
    /// </summary>
    void loadnewlevel(string levelname)
    {
        Application.LoadLevel(levelname);
    }



    /// <summary>
    /// The mask starts fully black and clears over 1 s, then it is deactivated so it no longer
    /// covers the screen.
    /// </summary>
    public void fadeOut()
    {

        mask.SetActive(true);
        mask.GetComponent<Image>().color = new Color(0, 0, 0, 1);
        mask.GetComponent<Image>().DOColor(new Color(0, 0, 0, 0), 1f).OnComplete(() =>
        {
            mask.SetActive(false);

        });
    }


    public void activeUndo(bool isactive)
    {

    }

    /// <summary>
    /// Only stores the step count; nothing in this class reads nstep.
    /// </summary>
    public void setLbStep(int _step)
    {
        nstep = _step;

    }

    private void disableAll()
    {

        GameObject help = GameObject.Find("panelHelp");

        if (help != null)  // 如果提示页面存在
        {
        }




    }

    public void PlayClickSound()
    {
        GameManager.getInstance().playSfx("click");
    }

    /// <summary>
    /// Only sets the lock, the cBuyItem key "coin" and the title; it does not activate the panel
    /// itself.
    /// </summary>
    public void ShowBuyCoinPanel()
    {
        GameData.getInstance().isLock = 1;
        GameData.getInstance().cBuyItem = "coin";
        panelGoldTitle.text = "金币";
    }
    /// <summary>
    /// Clears the purchase state and sets isGoldPlusButton to true on the StartSplash component of
    /// the object named "music". GameOverAdvertising sets the same flag to false before the same
    /// Advertising call, so the two requests differ only in that flag.
    /// </summary>
    public void BuyCoin()
    {
        GameData.getInstance().cBuyItem = string.Empty;
        GameData.getInstance().isLock = 0;
        GameObject.Find("music").GetComponent<StartSplash>().isGoldPlusButton =true;
        Advertising();
    }
    public void GoldPlus()
    {
        // Adds 125 coins, saves the total as a string under "coin" and updates the TouchGame
        // label.
        GameData.getInstance().cCoin += 125;
        PlayerPrefs.SetString("coin",GameData.getInstance().cCoin.ToString());
         touchGame.lb_coin.text = GameData.getInstance().cCoin.ToString();
    }
    public void unLock ()
    {
        GameData.getInstance().isLock = 0;
    }

    public void GameOverAdvertising()
    {
        GameObject.Find("music").GetComponent<StartSplash>().isGoldPlusButton = false;
        Advertising();

    }
    public void Advertising()
    {
        
        // Shows the rewarded ad only when Polymer reports it ready; otherwise it runs the failure
        // notice.
        if (PolyBaseApi.isRewardReady())
        {
            PolyBaseApi.showRewardAd("REWARD_VIDEO");
        }
        else
        {

            StartCoroutine("showFailedMessage");

        }
    }

    public void ReceiveAward()
    {
        // Hides the ad button, sets the total label to twice bonus, and adds bonus once to the
        // saved coin total.
        advertisingButton.SetActive(false);
        totalScoreText.text = (bonus*2).ToString();
        GameData.getInstance().cCoin += bonus;
        PlayerPrefs.SetString("coin", GameData.getInstance().cCoin.ToString());
    }


    //展示信息一段时间
    IEnumerator showFailedMessage()
    {
        
      while(true)
        {
            // Timeline: 0.5 s fade in, held until the 2 s wait ends, a 1 s fade out, then
            // deactivation, about 3 s in all; the loop exits on its first pass.
            advertisingFailedImage.SetActive(true);
            advertisingFailedImage.GetComponent<Image>().DOFade(1, 0.5f);
            text1.DOFade(1, 0.5f);
            text2.DOFade(1, 0.5f);
            yield return new WaitForSeconds(2f);
            advertisingFailedImage.GetComponent<Image>().DOFade(0, 1f);
            text1.DOFade(0, 1f);
            text2.DOFade(0, 1f);
            yield return new WaitForSeconds(1f);
            advertisingFailedImage.SetActive(false);
           
            yield break;
                    }
    }
    public void TableScreen()
    {
        // Requests a Polymer interstitial with the placement name "INTERSTITIAL".
        PolyBaseApi.showIntersitialAd("INTERSTITIAL");
    }
}
