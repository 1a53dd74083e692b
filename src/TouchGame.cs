/*
 * Runs a 6x6 merge board: the player puts the current queue piece on an empty cell with one tap,
 * confirms it with a second tap on the same cell, and three or more orthogonally connected equal
 * values merge into the next value, sometimes chaining through several levels. mapData, indexed
 * [x][y] with y 0 at the top, holds the board; board objects are found again by their names
 * "jew_x_y" and by the "jew" and "monster" tags, so names, tags and mapData must change together.
 * On_TouchStart drives each move: checkCombine fills combineObjects, cCombineResult and
 * combineScore on the preview tap, and combineJews uses them on the confirming tap. The queue then
 * advances through ClearCreateNew and generateNew, and checkMonster turns enclosed values of 1000
 * or more into 200. Items 101 to 103, two hold slots and a scripted tutorial use the same flow,
 * and the board, queue, score and coins are saved in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using Spine.Unity;
using Spine;
using AnimationState = Spine.AnimationState;

public class TouchGame : MonoBehaviour 
{
    /// <summary>
    /// While true, Start's test coroutine keeps firing synthetic taps, and waitlastjewadded reloads
    /// the scene after each game over so the automated play continues.
    /// </summary>
    public bool testmode = true;
    /// <summary>
    /// Counts synthetic taps. Even counts pick a new random point and odd counts repeat
    /// lastTestPos, so each random cell gets a preview tap followed by a confirming tap.
    /// </summary>
    private int nTestTap = 0;
    private int glinktime = 0;
    /// <summary>
    /// Board object for the current queue number before it is confirmed. After a placement that
    /// merges nothing it stays as the board piece, and the reference is set to null so the next tap
    /// creates a new one.
    /// </summary>
    private GameObject cJew;
    private Vector3 lastTestPos = Vector3.zero;
    //横向和纵向的间隔	
    private float gridwidth = 1f;
    /// <summary>
    /// Cell size in world units. initView sets both to 0.512 before any cell maths runs, and the
    /// half-cell offset (size - 0.64) / 2 + 0.32 used throughout reduces to size / 2, which is
    /// 0.256 at that size.
    /// </summary>
    private float gridheight = 1f;
    /// <summary>
    /// Key "x_y" of the cell that holds the unconfirmed preview. A tap on the same key confirms the
    /// placement, and string.Empty means no preview is waiting.
    /// </summary>
    private string cBlock = string.Empty;
    private int isCrazy = 0;
    //进行动画资源对象
    private GameObject container;//所有的jew和grid会放在这里
    private GameObject itemSection;
    private GameObject allmatch;
    private GameObject bg;//底盘
    private GameObject groundbg;//底盘
    /// <summary>
    /// Objects checkCombine found for the pending merge. combineJews uses the list and then
    /// replaces it, so the list filled on a preview tap must survive until the confirming tap.
    /// </summary>
    private List<GameObject> combineObjects;
    private GameObject grideage;
    private GameObject selected;//制造拿起来的缩放效果
    private GameObject combineAnim;//合成动画
    private GameObject combineAnim2;//合成动画
    private GameObject explodeAnim;//爆炸动画
    /// <summary>
    /// Queue display objects. readyJew0 is the piece to be placed next and sits at ready0,
    /// readyJew1 and readyJew2 are held pieces shown at 0.8 scale, and previewJew is the upcoming
    /// piece shown at the preview anchor.
    /// </summary>
    private GameObject readyJew0;
    private GameObject readyJew1;
    private GameObject readyJew2;
    private GameObject previewJew;//预览不能玩
    private GameObject ready0;
    private GameObject ready1;
    private GameObject ready2;
    private GameObject preview;//下一个
    private GameObject readySection;
    private GameObject lbcScoreg0;
    private GameObject lbcScoreg1;
    private GameObject lbcScoreg2;
    private Text lbcScore0;
    private Text lbcScore1;
    private Text lbcScore2;
    private GameObject redplus1;
    private GameObject redplus2;
    private GameObject redplus3;
	//物品按钮都放这里面
    private GameObject buyItemContainer;
    private GameObject moneyC;
    //item id
    private int cJewNo = 0;
    /// <summary>
    /// Number that generateNew moves into cJewNo next. A value of 0 or less makes generateNew roll
    /// a new one.
    /// </summary>
    private int cPreviewNo = 0;
    /// <summary>
    /// Numbers of the pieces held in slots 1 and 2, 0 when a slot is empty. They are saved together
    /// with the queue.
    /// </summary>
    private int ready1No = 0;
    private int ready2No = 0;
    //临时记录的检查过的jew编号
    private Dictionary<string, int> checkedDic;
    /// <summary>
    /// Value the pending merge produces. checkCombine sets it, and it goes back to 0 once a merge
    /// result has been placed.
    /// </summary>
    private int cCombineResult;
    /// <summary>
    /// Points for the pending merge, summed over each chained level as level x 100 x group size.
    /// </summary>
    private int combineScore = 0;
    /// <summary>
    /// Counts of grouped pieces, indexed directly by piece value, so every value counted must stay
    /// below the array length of 2000.
    /// </summary>
    private int[] cCombinedJews;
    /// <summary>
    /// Breadth-first queue of {x, y} cells that check4 found holding the value being searched for.
    /// </summary>
    private List<int[]> wait4check;
    /// <summary>
    /// Board values indexed [x][y]. x grows to the right and y grows downward, so [x][0] is the top
    /// row. initData fills it with 6x6 zeros before anything reads it.
    /// </summary>
    public List<List<int>> mapData = new List<List<int>>();
	private GameObject finger;
	public Text tutorContext;
	/// <summary>
	/// Tutorial progress. Odd steps wait for the preview tap and even steps for the confirming tap
	/// on the same cell. Step 9 accepts any tap on the board.
	/// </summary>
	private int tutorStep = 1;
    /// <summary>
    /// bg's y plus 0.1, the vertical shift of the board. On_TouchStart, initView, createJews and
    /// setPos recompute it from bg; createAnGrid reads the stored value.
    /// </summary>
    private float cameraOffstY;
    public GameObject buyItemPanel;
    public GameObject panelGod;
    public GameObject panelHammer;
    public GameObject panelShovel;
	private GameObject energybarC;
	private GameObject detailC;
	private GameObject scoreTxtTitle;
	private GameObject scoreTxt;
	public Text lb_scoreTxt;
    public Text lb_coin;
	//game over
	public GameObject panelScoreBoard;
	public GameObject spHelp;
	private GameObject splashfx;
    public PanelBuyItem panelBuyItemS;

    private string lang = "";
    /// <summary>
    /// Runs before Start and records in PlayerPrefs that a game is in progress.
    /// </summary>
    void Awake(){
    	PlayerPrefs.SetInt("continueGame", 1);
    }
	/**
	 * 系统相关数据初始化
	 */
    private void initData()
    {
        // The 6x6 zero board is built first because the loader below and every later method index
        // mapData[x][y].
        GameManager.getInstance().initLocalize();
        lang = "TIP_CN";
        // A saved board is 36 values joined by underscores, as written by saveAllJew. An empty
        // string keeps the all-zero board, and initView then seeds it through createJews.
        string jewMap = PlayerPrefs.GetString("jewMap",string.Empty);
		for(int i=0;i<6;i++){
			List<int> col = new List<int>();
			for(int j=0;j<6;j++){
				col.Add(0);
			}
			mapData.Add(col);
		}
		//首次游戏 
		if(PlayerPrefs.GetInt("firstPlay",0) == 0){
			// Only the first launch sets this flag, so the tutorial starts once. Later launches
			// keep GameData.isTutorial as it is.
			PlayerPrefs.SetInt("firstPlay",1);
			GameData.isTutorial = true;
		}
		// The tutorial always starts from this fixed layout, whatever board was saved. Saving is
		// skipped during the tutorial, so the saved board is left untouched.
		if(GameData.isTutorial){
			jewMap = "0_0_0_0_1_1_0_0_0_0_0_0_0_0_0_0_2_0_0_0_0_0_0_0_2_3_1_2_3_0_0_0_3_0_0_0";
		}
		if(jewMap!=string.Empty){
			string[] jewArr = jewMap.Split(new char[]{'_'});
			// Index i maps to x = i / 6 and y = i % 6, the same order saveAllJew writes. Only the
			// first 36 parts are read, which skips the empty part after the trailing underscore
			// that saveAllJew leaves.
			for(int i=0;i<36;i++){
				int row = Mathf.FloorToInt(i/6);
				int col = i%6;
				mapData[row][col] = int.Parse(jewArr[i]);
			}
		}
        // Score and coins are stored as strings because PlayerPrefs has no setter for long. Coins
        // start at 200 when nothing is saved.
        GameData.getInstance().cScore = long.Parse(PlayerPrefs.GetString("score", "0"));
        GameData.getInstance().cCoin = long.Parse(PlayerPrefs.GetString("coin", "200"));
        GameData.getInstance().nAllFit = PlayerPrefs.GetInt("nAllFit", 0);
        GameData.getInstance().nBomb = PlayerPrefs.GetInt("nBomb", 0);
        GameData.getInstance().nShove = PlayerPrefs.GetInt("nShove", 0);
        isCrazy = 0;
    }

    void Start()
    {
        // initData must run before initView, because initView reads mapData, the item counts and
        // the tutorial flag to build the scene.
        initData();
        initView();
        StartCoroutine("test");
    }
    /// <summary>
    /// Test driver: calls On_TouchStart every 0.01 s with random screen points, x from 0 to 499 and
    /// y from 100 to 799. The gesture's pickObject is this object, so the taps only take effect
    /// when this object is named "gridbg".
    /// </summary>
    private IEnumerator test()
    {
        while (testmode)
        {
            yield return new WaitForSeconds(0.01f);
            Gesture g = new Gesture();
            g.pickObject = this.gameObject;
            int tposx = Random.Range(0, 500);
            int tposy = Random.Range(100, 800);
            if (nTestTap % 2 == 0)
            {
                g.position = new Vector3(tposx, tposy, 0);
            }else{
                g.position = lastTestPos;
            }
            On_TouchStart(g);
            lastTestPos = g.position;
            nTestTap++;
        }
    }
    void Update()
    {
        // Maps a click to the 2D collider under it and dispatches by the collider's name. The
        // board, the three queue slots and the three item buttons are the only names handled; any
        // other hit is ignored.
        if (Input.GetMouseButtonDown(0))
        {
            // Assigning to a Vector2 drops z, so OverlapPoint tests the click against colliders in
            // the 2D plane.
            Vector2 mousePos2D = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Collider2D col = Physics2D.OverlapPoint(mousePos2D);
            if (col)
            {
                switch (col.name)
                {
                    case "gridbg":
                        Gesture g = new Gesture();
                        g.pickObject = col.gameObject;
                        // The raw screen position is passed on, and On_TouchStart converts it to
                        // world space itself.
                        g.position = Input.mousePosition;
                        On_TouchStart(g);
                        break;
                    case "ready0":
                        touchReady(0);
                        break;
                    case "ready1":
                        touchReady(1);
                        break;
                    case "ready2":
                        touchReady(2);
                        break;
                    case "bomb":
                        touchItems("bomb");
                        break;
                    case "shove":
                        touchItems("shove");
                        break;
                    case "allfit":
                        touchItems("allfit");
                        break;
                }
            }
        }
    }
    void FixedUpdate()
    {
    }
    
    /** 
    * 点击屏幕空白时最先执行
    *
    */
    public void On_TouchStart(Gesture gesture)
    {
    	// Taps are ignored once the game is won or failed. Below, they are also ignored while
    	// isLock is not 0, for example 1 while a buy panel is open.
    	if(GameData.getInstance().isWin || GameData.getInstance().isFail){
    		return;
    	}
        if (gesture.pickObject != null && gesture.pickObject.name == "gridbg")
        {
            //点击其他位置，判断是否在板块范围
            if(GameData.getInstance().isLock != 0){
                return;
            }
            // Both offsets equal half a cell, 0.256 at the 0.512 cell size. They move a cell's
            // lower-left corner, which is what npos holds, to the cell's centre.
            float gapoffstx = (gridwidth - 0.64f) / 2f + 0.32f;
            float gapoffsty = (gridheight - 0.64f) / 2f + 0.32f;
            Vector3 tscreenPos = Camera.main.ScreenToWorldPoint(gesture.position);
            cameraOffstY = bg.transform.position.y + 0.1f;
            // Inverts the cell-centre formula: gridx = floor(x / w) + 3 and gridy = -floor((y - 3h
            // - offset) / h). With w = 0.512, x = 0.3 gives floor(-2.41) + 6 = 3. A point above
            // the top row gives a gridy below 0 and is rejected next.
            int gridx = Mathf.FloorToInt((tscreenPos.x -gridwidth*3)/gridwidth)+6;
            int gridy = -1*Mathf.FloorToInt((tscreenPos.y - gridheight * 3-cameraOffstY) / gridheight);
            if (gridx < 0 || gridx > 5 || gridy < 0 || gridy > 5)
            {
                return;
            }
			//引导步骤,点击不是指定位置，返回不执行
			if(GameData.isTutorial){
				// A tap off the expected cell returns before any state changes. A matching tap
				// advances tutorStep and falls through to the normal code, so each step performs a
				// real preview or confirmation.
				bool canNext = false;
				switch(tutorStep){
					case 1:	if(gridx!=1 || gridy!=5){
								return;
							}else{
								tutorStep++;
							}break;
					case 2:	if(gridx!=1 || gridy!=5){
								return;
							}else{
								tutorStep++;
								// Steps 2 and 4 complete a placement, so the finger moves on to
								// the next target cell.
								finger.transform.position = setPos(finger,2,5,true);
							}break;
					case 3:	if(gridx!=2 || gridy!=5){
								return;
							}else{
								tutorStep++;
							}break;
					case 4:	if(gridx!=2 || gridy!=5){
								return;
							}else{
								tutorStep++;
								finger.transform.position = setPos(finger,5,0,true);
							}break;
					case 5:	if(gridx!=5 || gridy!=0){
								return;
							}else{
								tutorStep++;
							}break;
					case 6:	if(gridx!=5 || gridy!=0){
								return;
							}else{
								tutorStep++;
							}break;
					case 7:	if(gridx!=5 || gridy!=0){
								return;
							}else{
								tutorStep++;
							}break;
					case 8:if(gridx!=5 || gridy!=0){
								return;
							}else{
								tutorStep++;
								// Column 115 places the finger far to the right of the board, at x
								// = 112 x 0.512 + 0.256 = 57.6, because step 9 accepts a tap on
								// any cell.
								finger.transform.position = setPos(finger,115,0,true);
							}break;
					case 9:
								tutorStep++;
								GameData.isTutorial = false;
								// Ending the tutorial reloads the scene so that initData and
								// initView start a normal game. Because the tutorial board was
								// never saved, the game uses whatever board was saved before, or a
								// fresh createJews board when none was.
								Application.LoadLevel(Application.loadedLevelName);return;
					default:return;
				}
				setTutorText();
			}
            // Occupied cell: a 202 is opened for coins first. After that, only items 102 and 103
            // act on pieces, and any other current piece cancels its pending preview.
            if (mapData[gridx][gridy] != 0)
            {
				// A 202 is cleared on any tap. Its object plays "open", rises 0.15 over 0.5 s and
				// is destroyed, and 100 coins are added and saved at once.
				if(mapData[gridx][gridy] == 202){
					GameObject ttjew = GameObject.Find("jew_" + gridx + "_" + gridy);
					ttjew.GetComponent<Animator>().SetTrigger("open");
					ttjew.transform.DOMoveY(ttjew.transform.position.y+0.15f,0.5f);
					Destroy(ttjew,0.5f);
					mapData[gridx][gridy] = 0;
					removeCGrid(gridx,gridy);
					refreshEage();
					
					// Type 2 shows the string as given and leaves the score unchanged.
					showScore("+100", moneyC.transform.position , 2);
					GameData.getInstance().cCoin += 100;
					PlayerPrefs.SetString("coin", GameData.getInstance().cCoin.ToString());
                    lb_coin.text = GameData.getInstance().cCoin.ToString();
					GameManager.getInstance().playSfx("getcoin");
				}
                // Items 102 and 103 target a filled cell and use the same two-tap pattern. The
                // first tap creates the item preview over the cell, and a later tap on the cell
                // under the highlight applies the item.
                if (cJewNo == 102 || cJewNo == 103)
                {
                    Vector3 tnpos =  new Vector3((gridx-6) * gridwidth+gridwidth*3, -gridheight * gridy + gridheight * 3+cameraOffstY, 0);
                    if (cJew == null)
                    {
                        GameObject j = Resources.Load("j" + cJewNo + "_" + GameData.mapType) as GameObject;
                        // The item preview is zoomed and the highlight is placed over the target
                        // cell. The cell's own object is untouched until the confirming tap.
                        cJew = GameObject.Instantiate(j, tnpos, Quaternion.identity);
                        cJew.transform.parent = this.container.transform;
                        cJew.GetComponent<Jew>().setZoom(true);
                        selected.transform.position = tnpos;
                        selected.transform.Translate(new Vector3(gapoffstx, gapoffsty, 0));
                    }
                    else {
                        GameObject tt = GameObject.Find("jew_" + gridx + "_" + gridy);
                        // Unity's Vector3 == compares within a small tolerance, and both positions
                        // come from the same cell arithmetic, so this holds only when the tapped
                        // cell is the highlighted one.
                        if (tt.transform.position == selected.transform.position)
                        {
						    GameObject boomAnim = Instantiate(explodeAnim, tt.transform.position, Quaternion.identity);
						    boomAnim.name = "texplode";//DestryoAnim
						    Destroy(boomAnim, 1f);
                            Destroy(cJew);
                            GameData.getInstance().addStep();
                            GameData.getInstance().addItemUse();
                            removeCGrid(gridx, gridy);
                            bool useHammer = false;
                            // Item 102 destroys the piece and advances the queue. Item 103 instead
                            // moves the piece into slot 0 and makes its board value the current
                            // number, so it can be placed elsewhere.
                            if (cJewNo == 102 )
                            {
                                Destroy(readyJew0);
                                ClearCreateNew();
                                DestroyImmediate(tt);
                                useHammer = true ;
                            }
                            else if (cJewNo == 103 )
                            {
                                Destroy(readyJew0);
                                // The picked-up object is untagged and unparented, so tag searches
                                // and container broadcasts skip it while it sits in slot 0.
                                tt.transform.DOMove(ready0.transform.position, 0.2f).SetLoops(1);
                                readyJew0 = tt;
                                readyJew0.tag = "Untagged";
                                readyJew0.name = "readyJew0";
                                readyJew0.transform.parent = null;
                                // The value is read here, before the branch below zeroes the cell,
                                // so the picked-up number survives.
                                cJewNo = mapData[gridx][gridy];
                                GameManager.getInstance().playSfx("useItem");
                            }
                            // Item 102 used on a value of 1000 or more leaves a 200 in that cell,
                            // records the kill and tries at once to merge the 200 with
                            // neighbouring 200s. Only a group of three or more is combined.
                            if (useHammer && mapData[gridx][gridy] >= 1000)
                            {
								GameManager.getInstance().playSfx("hammer");
                                GameData.getInstance().addKill(mapData[gridx][gridy], 1);
                                GameObject tjew = Resources.Load("j" + 200 + "_" + GameData.mapType) as GameObject;
                                tjew = GameObject.Instantiate(tjew, Vector3.zero, Quaternion.identity);
                                tjew.transform.position = setPos(tjew, gridx, gridy, true);
                                createAnGrid(gridx, gridy);
                                mapData[gridx][gridy] = 200;
                                tjew.tag = "jew";
                                tjew.name = "jew_" + gridx + "_" + gridy;
                                checkCombine(gridx, gridy, 200, false);
                                GameData.getInstance().addJewNo(200);
                                // The result object is built after combineJews has animated and
                                // cleared the group, using the cCombineResult that checkCombine
                                // computed.
                                if (combineObjects.Count >= 3)
                                {
                                    combineJews(tjew);
                                    GameObject tejew = Resources.Load("j" + cCombineResult + "_" + GameData.mapType) as GameObject;
                                    tejew = GameObject.Instantiate(tejew, tjew.transform.position, Quaternion.identity);
                                    tejew.transform.parent = this.container.transform;
                                    tejew.tag = "jew";
                                    tejew.name = "jew_" + gridx + "_" + gridy;
                                    mapData[gridx][gridy] = cCombineResult;
                                    createAnGrid(gridx, gridy);
                                    GameData.getInstance().addJewNo(cCombineResult);
                                    Vector3 pos1 = new Vector3(tejew.transform.position.x / Camera.main.orthographicSize - 0.1f, tejew.transform.position.y / Camera.main.orthographicSize, 0);
                                    showScore(combineScore.ToString(), pos1);
                                    combineObjects.Clear();
                                    this.refreshEage();

                                }
                                this.checkMonster();
                            }
                            else
                            {
                                mapData[gridx][gridy] = 0;
                                GameManager.getInstance().playSfx("useItem");
                            }
                            // When no tagged pieces are left, six new random pieces are placed.
                            // The removed object is not counted, because it was either destroyed
                            // immediately or untagged.
                            GameObject[] obj0 = GameObject.FindGameObjectsWithTag("jew");
                            GameObject[] obj2 = GameObject.FindGameObjectsWithTag("monster");
                            if (obj0.Length + obj2.Length == 0)
                            {
                                this.createJews();
                            }
                            cBlock = string.Empty;
                            cJew = null;
                            // Moving the highlight to x = -1000 puts it off screen. The same
                            // position is used wherever the highlight is hidden.
                            selected.transform.position = new Vector3(-1000, 0, 0);
                        }
                        else
                        {
                            selected.transform.position = tnpos;
                            selected.transform.Translate(new Vector3(gapoffstx, gapoffsty, 0));
                        }
                    }
                    if (cJew != null)
                    {
                        cJew.transform.position = tnpos;
                        cJew.transform.Translate(new Vector3(gapoffstx, gapoffsty, 0));
                    }
                }
                else
                {
                    // A normal piece tapped onto a filled cell cancels the pending preview and
                    // places nothing.
                    if (cJew != null)
                    {
                        Jew j = cJew.GetComponent<Jew>();
                        if (j)
                        {
                            j.setZoom(false);
                        }
                        GameObject.DestroyObject(cJew);
                        selected.transform.position = new Vector3(-1000, 0, 0);
                        cJew = null;
                        cBlock = string.Empty;
                    }
                    this.stopZooms();
                }
            }
            else
            {
                // Empty cell: the preview object is created once and then moved and renamed to the
                // tapped cell. At most one preview exists, and GameObject.Find with the cell name
                // locates it during checkCombine.
                Vector3 npos =  new Vector3((gridx-6) * gridwidth+gridwidth*3, -gridheight * gridy+ gridheight * 3+cameraOffstY, 0);
                if (cJew == null)
                {
                    GameObject j = Resources.Load("j" + cJewNo+"_"+GameData.mapType) as GameObject;
                    cJew = GameObject.Instantiate(j, npos, Quaternion.identity);
                    cJew.transform.parent = this.container.transform;
                }
                cJew.name = "jew_" + gridx + "_" + gridy;
                cJew.transform.position = npos;
                cJew.transform.Translate(new Vector3(gapoffstx, gapoffsty, 0));
                cJew.tag = "jew";
                // Values of 1000 or more get the monster tag so that checkMonster and the board
                // counts find them.
                if (cJewNo >= 1000) {
                    cJew.tag = "monster";
                }
                this.stopZooms();
                // A second tap on the previewed cell confirms the placement. A tap on any other
                // empty cell only moves the preview and recomputes the group highlight.
                if (cBlock == gridx + "_" + gridy)
                {
                    // Items 102 and 103 cannot be placed on an empty cell; confirming one there
                    // only drops its preview.
                    if (cJewNo == 102 || cJewNo == 103)
                    {
                        if (cJew != null)
                        {
                            cJew.GetComponent<Jew>().setZoom(false);
                            GameObject.DestroyObject(cJew);
                            selected.transform.position = new Vector3(-1000, 0, 0);
                            cJew = null;
                            cBlock = string.Empty;
                        }
                        this.stopZooms();
                        return;
                    }
                    // Sends "touched" to every object under the container before the new piece is
                    // finalised. Objects without a receiver are allowed.
                    this.container.BroadcastMessage("touched", SendMessageOptions.DontRequireReceiver);
                    selected.transform.position = new Vector3(-1000, 0, 0);
                    if (cJewNo < 1000)
                    {
                        cJew.GetComponent<Jew>().setZoom(false);
                    }
                    else {
                        // A placed value of 1000 or more passes this board and its cell
                        // coordinates to its MonsterAction.
                        MonsterAction mact = cJew.GetComponentInChildren<MonsterAction>();
                        mact.touchGame = this;
                        mact.xx = gridx;
                        mact.yy = gridy;
                    }
                    GameManager.getInstance().playSfx("select");
                    // Uses the group that checkCombine stored on the preview tap. Example: a 1
                    // placed next to a connected pair of 1s gives nCombined 3, cCombineResult 2
                    // and combineScore 300, and the three objects are destroyed after their
                    // tweens.
                    int nCombined = combineJews();
                    if(cJewNo < 1000){
                    	createAnGrid(gridx,gridy);
                    }
                    if (nCombined > 0)
                    {
                        // The merged piece appears in the placed cell. Its value replaces whatever
                        // combineJews wrote to mapData there, and cCombineResult is reset so later
                        // checks start from 0.
                        GameObject t1 = Resources.Load("j" + cCombineResult+"_"+GameData.mapType) as GameObject;
                        t1 = GameObject.Instantiate(t1, cJew.transform.position, Quaternion.identity);
                        t1.transform.parent = this.container.transform;
                        t1.GetComponent<Jew>().delayShow();
                        Vector3 pos = new Vector3(t1.transform.position.x , t1.transform.position.y, 0);
                        this.showScore(combineScore.ToString(), pos + new Vector3(0f, 0.1f, 0f));
                        mapData[gridx][gridy] = cCombineResult; GameData.getInstance().addJewNo(cCombineResult);
                        t1.name = "jew_" + gridx + "_" + gridy;
                        cCombineResult = 0;
                        t1.tag = "jew";
                    }
                    else
                    {
                        // An item 101 that found no group still lands, but as a level 1 piece. The
                        // item object is swapped for a j1 object, and the item use is counted.
                        if (cJewNo == 101)
                        {//任意门 实际结果是小沙雕一级
                            GameObject t1 = Resources.Load("j" + 1 + "_" + GameData.mapType) as GameObject;
                            GameObject t101 = GameObject.Instantiate(t1, cJew.transform.position, Quaternion.identity);
                            cJewNo = 1;
                            t101.name = "jew_" + gridx + "_" + gridy;
                            t101.tag = "jew";
                            cJew.tag = "Untagged";
                            GameObject.Destroy(cJew);
                            GameData.getInstance().addItemUse();
                        }
                        GameData.getInstance().addJewNo(cJewNo);
                        GameData.getInstance().addStep();
                        cJew = null;
                        // With no merge, cJew stays on the board as the placed piece. Clearing the
                        // reference makes the next tap create a fresh preview.
                        mapData[gridx][gridy] = cJewNo;
                    }
                    // The used piece leaves the queue: the preview number moves up, and
                    // generateNew rolls a new preview.
                    Destroy(readyJew0);
                    readyJew0 = null;
                    this.ClearCreateNew();
                    // Runs after every placement so that monsters enclosed by the new piece are
                    // converted at once. It also clears cJew and cBlock.
                    checkMonster();
                    GameObject[] obj = GameObject.FindGameObjectsWithTag("jew");
                    GameObject[] obj1 = GameObject.FindGameObjectsWithTag("monster");
                    // A full board of 36 tagged pieces after a move that merged nothing ends the
                    // game. combineJews untags merged pieces, so they are not counted even before
                    // their delayed destroy.
                    if(obj.Length + obj1.Length == 36 && nCombined == 0){
                    	gameOver();
                    }
                }
                else {
                    selected.transform.position = npos;
                    selected.transform.Translate(new Vector3(gapoffstx, gapoffsty, 0));
                    cBlock = gridx + "_" + gridy;
                    if (cJewNo < 1000)
                    {
                        cJew.GetComponent<Jew>().setZoom(true);
                    }
                    if (cJewNo < 1000 || cJewNo == 101)
                    {
                        this.checkCombine(gridx, gridy);
                    }
                }
            }
            // The edge overlay and the save run after every board tap that passed the bounds and
            // lock checks, including taps that changed nothing.
            this.refreshEage();
            this.saveAllJew();
        }
    }

    public void touchReady(int type)
    {
        // Handles taps on the three queue slots. A tap on slot 0 stashes the current piece in the
        // first empty hold slot and advances the queue. A tap on slot 1 or 2 stashes the piece
        // there when the slot is empty, or otherwise swaps the current piece with the held one.
        // syncCJew drops any board preview so that it is recreated with the new number.
        if (GameData.getInstance().isLock == 1)
        {
            return;
        }
		//新手引导阶段 
		if(GameData.isTutorial){
			return;
		}
        if (type == 0)
        {
            // With both hold slots full, a tap on slot 0 changes nothing.
            if (readyJew1 == null || readyJew2 == null)
            {
                if (readyJew1 == null)
                {
                    // The held copy is cloned from the current piece's object and tweened from
                    // slot 0 to slot 1 at 0.8 scale. ClearCreateNew then destroys the original.
                    readyJew1 = GameObject.Instantiate(readyJew0, this.ready0.transform.position, Quaternion.identity);
                    readyJew1.transform.DOMove(this.ready1.transform.position, 0.2f);
                    readyJew1.transform.DOScale(new Vector3(0.8f, 0.8f, 1), 0.2f);
                    ready1No = cJewNo;
                }
                else if (readyJew2 == null)
                {
                    readyJew2 = GameObject.Instantiate(readyJew0, this.ready0.transform.position, Quaternion.identity);
                    readyJew2.transform.DOMove(this.ready2.transform.position, 0.2f);
                    readyJew2.transform.DOScale(new Vector3(0.8f, 0.8f, 1), 0.2f);
                    ready2No = cJewNo;
                }
                this.syncCJew();
                this.ClearCreateNew();
            }
        }
        else if (type == 1)
        {
            if (readyJew1 == null)
            {
                readyJew1 = GameObject.Instantiate(readyJew0, this.ready0.transform.position, Quaternion.identity);
                readyJew1.transform.DOMove(this.ready1.transform.position, 0.2f);
                readyJew1.transform.DOScale(new Vector3(0.8f, 0.8f, 1), 0.2f);
                ready1No = cJewNo;
                this.syncCJew();
                this.ClearCreateNew();
            }
            else {
                // Swap: both objects tween to each other's slots, then their references and
                // numbers are exchanged. The queue does not advance.
                readyJew1.transform.DOMove(this.ready0.transform.position, 0.2f);
                readyJew1.transform.DOScale(new Vector3(1f, 1f, 1), 0.2f);
                readyJew0.transform.DOMove(this.ready1.transform.position, 0.2f);
                readyJew0.transform.DOScale(new Vector3(0.8f, 0.8f, 1), 0.2f);
                GameObject tt = readyJew1;
                readyJew1 = readyJew0;
                readyJew0 = tt;
                int n = ready1No;
                ready1No = cJewNo;
                cJewNo = n;
                this.syncCJew();
            }

        }
        else if (type == 2)
        {
            if (readyJew2 == null)
            {
                readyJew2 = GameObject.Instantiate(readyJew0, this.ready0.transform.position, Quaternion.identity);
                readyJew2.transform.DOMove(this.ready2.transform.position, 0.2f);
                readyJew2.transform.DOScale(new Vector3(0.8f, 0.8f, 1), 0.2f);
                ready2No = cJewNo;
                this.syncCJew();
                this.ClearCreateNew();
            }
            else {
                readyJew2.transform.DOMove(this.ready0.transform.position, 0.2f);
                readyJew2.transform.DOScale(new Vector3(1f, 1f, 1), 0.2f);
                readyJew0.transform.DOMove(this.ready2.transform.position, 0.2f);
                readyJew0.transform.DOScale(new Vector3(0.8f, 0.8f, 1), 0.2f);


                GameObject tt = readyJew2;
                readyJew2 = readyJew0;
                readyJew0 = tt;
                int n = ready2No;
                ready2No = cJewNo;
                cJewNo = n;
                this.syncCJew();
            }
        }
        // The queue numbers are saved on every slot tap, including taps that changed nothing.
        this.saveReadyJew();
    }
    public void touchItems(string itemName) {
		// With isLock at 0, an item whose stored count is 0 opens its buy panel and sets isLock to
		// 1, which blocks board taps. An owned item becomes the current piece through
		// generateSpecial, its count is set to 0 in memory and in PlayerPrefs, and its red plus
		// marker shows again.
		if(GameData.isTutorial){
			return;
		}
        if (GameData.getInstance().isWin || GameData.getInstance().isFail)
        {
            return;
        }
        if (GameData.getInstance().isLock >= 3) {
            return;
        }
		GameManager.getInstance().playSfx("select");
        switch (itemName) {
            case "allfit":
                {
                    //锁定之后，が除选择界面外的操作  
                    if (GameData.getInstance().isLock == 0)
                    {
                        if (GameData.getInstance().nAllFit == 0)
                        {
                            panelGod.SetActive(true);
                            GameData.getInstance().isLock = 1;
                            GameData.getInstance().cBuyItem = "allfit";
                            this.refreshItemIcon("allfit");
                        }
                        else {
                            this.generateSpecial(101);
                            GameData.getInstance().nAllFit = 0;
                            PlayerPrefs.SetInt("nAllFit", 0);
                            this.redplus1.SetActive(true);
                        }
                    }
                }
                break;
            case "bomb":
                {
                    //锁定之后，が除选择界面外的操作  
                    if (GameData.getInstance().isLock == 0)
                    {
                        if (GameData.getInstance().nBomb == 0)
                        {
                            panelHammer.SetActive(true);
                            GameData.getInstance().isLock = 1;
                            GameData.getInstance().cBuyItem = "bomb";
                            this.refreshItemIcon("bomb");
                        }
                        else {
                            this.generateSpecial(102);
                            GameData.getInstance().nBomb = 0;
                            PlayerPrefs.SetInt("nBomb", 0);
                            this.redplus2.SetActive(true);
                        }
                    }
                }
                break;
            case "shove":
                {
                    //锁定之后，が除选择界面外的操作  
                    if (GameData.getInstance().isLock == 0)
                    {
                        if (GameData.getInstance().nShove == 0)
                        {
                            panelShovel.SetActive(true);
                            GameData.getInstance().isLock = 1;
                            GameData.getInstance().cBuyItem = "shove";
                            this.refreshItemIcon("shove");
                        }
                        else {
                            this.generateSpecial(103);
                            GameData.getInstance().nShove = 0;
                            PlayerPrefs.SetInt("nShove", 0);
                            this.redplus3.SetActive(true);
                        }
                    }
                }
                break;
        }
        saveReadyJew();
    }

    public void itemBought(string itemName) {
        // Closes the buy panel for the given item and hides its red plus marker. It then saves and
        // shows the coin total, which it reads from GameData without changing.
        switch (itemName) {
            case "allfit":
                {
                    panelGod.SetActive(false);
                    redplus1.SetActive(false);
                }
                break;
            case "bomb":
                {
                    panelHammer.SetActive(false);
                    redplus2.SetActive(false);
                }
                break;
            case "shove":
                {
                    panelShovel.SetActive(false);
                    redplus3.SetActive(false);
                }
                break;
        }
        PlayerPrefs.SetString("coin",GameData.getInstance().cCoin.ToString());
        this.lb_coin.text = GameData.getInstance().cCoin.ToString();
    }

    /// <summary>
    /// Shows only the icon of the item being bought, and hands it to the buy panel.
    /// </summary>
    private void refreshItemIcon(string itemName) {
        panelBuyItemS.refreshInfo(itemName);
        foreach (Transform group in this.buyItemContainer.transform) {
            if (group.name != itemName)
            {
                group.GetComponent<Image>().enabled=false;
            }else{
				group.GetComponent<Image>().enabled=true;
            }
        }
    }

    public void refreshCoin() {
        // Shows GameData's coin total without saving it.
        this.lb_coin.text = GameData.getInstance().cCoin.ToString();
    }
    private void ClearCreateNew() {
        // Advances the queue by destroying the current and preview queue objects and letting
        // generateNew move cPreviewNo up to the current number and roll a new preview. cJew is
        // cleared only when a preview object existed.
        if (readyJew0 != null)
        {
            Destroy(readyJew0);
            readyJew0 = null;
        }
        if(previewJew != null){
        	Destroy(previewJew);
        	previewJew = null;
        	cJew = null;
        }
        generateNew();
    }

    private void syncCJew() {
        // Drops the board preview, hides the highlight and clears cBlock, so the next board tap
        // starts a fresh two-tap placement. Callers use it whenever the current number changes.
        if (cJew != null)
        {
            Jew j = cJew.GetComponent<Jew>();
            if (j != null)
            {
                j.setZoom(false);
            }
            GameObject.DestroyObject(cJew);
            selected.transform.position = new Vector3(-1000, 0, 0);
            cJew = null;
            cBlock = string.Empty;
        }
        this.stopZooms();
    }

    private void initView()
    {
        // Looks up scene objects by exact name. It then restores the queue and hold slots from
        // PlayerPrefs, or fixed values during the tutorial, builds an object for every non-zero
        // mapData cell, seeds six random pieces when the board is empty, and places the tutorial
        // finger.
        this.energybarC = GameObject.Find("engerybarC");
        GameObject mainbg = GameObject.Find("mainbg");
        this.moneyC = GameObject.Find("moneyC");
        bg = GameObject.Find("gridbg");
        this.grideage = GameObject.Find("grideage");
        this.itemSection = GameObject.Find("itemSection");
        this.allmatch = this.itemSection.transform.Find("allfit").gameObject;
        selected = GameObject.Find("selected");
		this.scoreTxtTitle = GameObject.Find("scoreTxtTitle");
		this.scoreTxt = GameObject.Find("scoreTxt");
		this.scoreTxtTitle.GetComponentInChildren<Text>().text = "Game Score: " ;
        lb_scoreTxt = this.scoreTxt.GetComponentInChildren<Text>();
        lb_scoreTxt.text = GameData.getInstance().cScore.ToString();
        this.lb_coin = GameObject.Find("money").GetComponentInChildren<Text>();
        this.lb_coin.text = GameData.getInstance().cCoin.ToString();
        if(Camera.main.orthographicSize ==4){
            gridwidth = 0.512f;
        }else{
            gridwidth = 0.512f;
        }
        gridheight = 0.512f;
        container = GameObject.Find("jcontainer");
        combineAnim = GameObject.Find("combineanim");
        combineAnim2 = GameObject.Find("combineanim2");
        explodeAnim = GameObject.Find("explodeanim");
        ready0 = GameObject.Find("ready0");
        ready1 = GameObject.Find("ready1");
        ready2 = GameObject.Find("ready2");
        preview = GameObject.Find("preview");
        lbcScoreg0 = GameObject.Find("lbcScore0");
        lbcScore0 = lbcScoreg0.GetComponent<Text>();
        lbcScoreg1 = GameObject.Find("lbcScore1");
        lbcScore1 = lbcScoreg1.GetComponent<Text>();
        lbcScoreg2 = GameObject.Find("lbcScore2");
        lbcScore2 = lbcScoreg2.GetComponent<Text>();
        moneyC = GameObject.Find("moneyC");
        redplus1 = GameObject.Find("redplus1");
        redplus2 = GameObject.Find("redplus2");
        redplus3 = GameObject.Find("redplus3");
        // A red plus marker stays visible only for an item with a stored count of 0. touchItems
        // and itemBought toggle it later.
        if (GameData.getInstance().nAllFit != 0)
        {
            redplus1.SetActive(false);
        }
        if (GameData.getInstance().nBomb != 0)
        {
            redplus2.SetActive(false);
        }
        if (GameData.getInstance().nShove != 0)
        {
            redplus3.SetActive(false);
        }
        this.buyItemPanel.SetActive(false);
        this.buyItemContainer = this.buyItemPanel.transform.Find("buyItemContainer").gameObject;
		this.detailC  = GameObject.Find("detailContainer");
        this.splashfx = GameObject.Find("fx_light");
        cJewNo = PlayerPrefs.GetInt("cjew", 0);
        cPreviewNo = PlayerPrefs.GetInt("cpreview", 0);
        int rd1 = PlayerPrefs.GetInt("ready1", 0);
        int rd2 = PlayerPrefs.GetInt("ready2", 0);
		// The tutorial always starts with a 1 in hand, a 2 as the preview and both hold slots
		// empty.
		if(GameData.isTutorial){
			cPreviewNo = 2;
			cJewNo = 1;
			rd1 = 0;
			rd2=0;
		}
        if (rd1 != 0)
        {
            readyJew1 = Resources.Load("j" + rd1+"_"+GameData.mapType) as GameObject;
            readyJew1 = GameObject.Instantiate(readyJew1, this.ready1.transform.position, Quaternion.identity);
            ready1No = rd1;
            readyJew1.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        }
        if (rd2 != 0)
        {
            readyJew2 = Resources.Load("j" + rd2+"_"+GameData.mapType) as GameObject;
            readyJew2 = GameObject.Instantiate(readyJew2, this.ready2.transform.position, Quaternion.identity);
            ready2No = rd2;
            readyJew2.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        }
        // A current number of 0 means no queue was saved, so the queue is generated from scratch.
        // Otherwise the saved current and preview pieces are rebuilt without a new roll.
        if (cJewNo == 0)
        {
            this.ClearCreateNew();
        }
        else {
            readyJew0 = Resources.Load("j" + cJewNo+"_"+GameData.mapType) as GameObject;
            readyJew0 = GameObject.Instantiate(readyJew0, this.ready0.transform.position, Quaternion.identity);
            previewJew = Resources.Load("j"+cPreviewNo+"_"+GameData.mapType)as GameObject;
        	previewJew = GameObject.Instantiate(previewJew,preview.transform.position,Quaternion.identity);
			previewJew.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        }
        // Rebuilds board objects from mapData, naming each one "jew_x_y" so later Find calls
        // locate it. Values of 1000 and above are tagged monster and given this board and their
        // cell.
        for (int i = 0; i < 36; i++)
        {
            int row = Mathf.FloorToInt(i / 6);
            int col = i % 6;
            int jewType = mapData[row][col];
            if (jewType != 0)
            {
                cameraOffstY = bg.transform.position.y + 0.1f;
                float gapoffstx0 = (gridwidth - 0.64f) / 2f + 0.32f;
                float gapoffsty0 = (gridheight - 0.64f) / 2f + 0.32f;

                Vector3 npos = new Vector3((row - 6) * gridwidth + gridwidth*3, -gridheight * col + gridheight * 3 + cameraOffstY, 0);
                GameObject jew0 = Resources.Load("j" + jewType + "_" + GameData.mapType) as GameObject;
                jew0 = GameObject.Instantiate(jew0, npos + new Vector3(gapoffstx0, gapoffsty0, 0), Quaternion.identity);
                jew0.name = "jew_" + row + "_"+col;
                jew0.tag = "jew";
                jew0.transform.parent = this.container.transform;
                if (jewType >= 1000)
                {
                    jew0.tag = "monster";
                    MonsterAction ma = jew0.GetComponentInChildren<MonsterAction>();
                    ma.touchGame = this;
                    ma.xx = row;
                    ma.yy = col;
                }
                mapData[row][col] = jewType;
            }
        }
		GameObject[] obj0 = GameObject.FindGameObjectsWithTag("jew");
		GameObject[] obj1 = GameObject.FindGameObjectsWithTag("monster");
		// An empty board, from a fresh save or a missing saved map, gets six random pieces.
		if(obj0.Length + obj1.Length == 0) {
		    this.createJews();
		}
		initGrid();
		refreshEage();
		finger = GameObject.Find("hand");
		if(GameData.isTutorial){
			finger.transform.position = setPos(finger,1,5,true);
			spHelp.SetActive(true);
		}
		setTutorText();
    }
    /**
	 * 进行网格制作
	 */
	private void initGrid(){
		for(int i=0;i<36;i++){
			int row = Mathf.FloorToInt(i/6);
			int col = i%6;
			if(mapData[row][col] >0 && mapData[row][col]<1000){
				createAnGrid(row,col);
			}
		}
	}
	private void createAnGrid(int trow,int tcol){
	    float gapoffstx = (gridwidth - 0.64f) / 2f+0.32f;
	    float gapoffsty = (gridheight-0.64f)/ 2f + 0.32f;
		Vector3 npos = new Vector3((trow -6) * gridwidth + gridwidth*3, -gridheight * tcol + gridheight * 3 + cameraOffstY, 0);
	}

	private void removeCGrid(int cx,int cy){
	}
	
	private void createAnEage(int type,int cx,int cy,int rotation){
	}

	/// <summary>
	/// Rebuilds the overlay under grideage from scratch. The old children are destroyed. Then each
	/// cell that is 0 or above 1000 gets a four-side mask, where a side counts as filled when it
	/// borders a value from 1 to 999 or the board edge. The mask, plus the diagonal checks, selects
	/// the createAnEage type and rotation.
	/// </summary>
	private void refreshEage(){
		foreach(Transform tchild in this.grideage.transform){
			GameObject.Destroy(tchild.gameObject);
		}
		for(int i=0;i<36;i++){
			int row = Mathf.FloorToInt(i/6);
			int col = i%6;
			int jewType = mapData[row][col];
			if(jewType == 0 || jewType > 1000){
					// ings[0] is the cell above (y - 1), ings[1] the cell below (y + 1), ings[2]
					// the cell to the left (x - 1) and ings[3] the cell to the right (x + 1).
					// Example: an empty top-left cell with empty neighbours gets "1010" and type
					// 7.
					int[] ings = new int[]{0,0,0,0};
					if(col>0 && mapData[row][col-1]!=0 && mapData[row][col-1]<1000){
						ings[0] = 1;
					}else if(col == 0){
						ings[0] = 1;
					}
					if(col<5 && mapData[row][col+1]!=0 && mapData[row][col+1]<1000){
						ings[1] = 1;
					}else if(col ==5){
						ings[1] = 1;
					}
					if(row>0 && mapData[row-1][col]!=0 && mapData[row-1][col]<1000){
						ings[2] = 1;
					}else if(row == 0){
						ings[2] = 1;
					}
					if(row<5 && mapData[row+1][col]!=0 && mapData[row+1][col]<1000){
						ings[3] = 1;
					}else if(row == 5){
						ings[3] = 1;
					}
					switch(ings[0].ToString() + ings[1].ToString()+ings[2].ToString()+ings[3].ToString()){
						case "0000":break;
						case "1000":createAnEage(13,row,col,-90);break;
						case "0100":createAnEage(16,row,col,-90);break;
						case "0010":createAnEage(13,row,col,0);break;
						case "0001":createAnEage(13,row,col,180);break;
						case "1100":createAnEage(14,row,col,0);break;
						case "1010":createAnEage(7,row,col,0);break;
						case "1001":createAnEage(2,row,col,0);break;
						case "0110":createAnEage(5,row,col,0);break;
						case "0101":createAnEage(2,row,col,-90);break;
						case "0011":createAnEage(11,row,col,0);break;
						case "0111":createAnEage(6,row,col,90);break;//镜面问题
						case "1101":createAnEage(1,row,col,0);break;
						case "1110":createAnEage(6,row,col,0);break;
						case "1011":createAnEage(6,row,col,-90);break;
						case "1111":createAnEage(3,row,col,0);break;
					}
					// Inner corners: when both sides next to a diagonal are open but the diagonal
					// cell holds a value from 1 to 999, a corner of type 111 or 112 is added,
					// rotated according to which diagonal it is.
					if(ings[0]==0 &&ings[0]<1000 && ings[2]==0 && ings[2]<1000 && row>0 && col>0 && mapData[row-1][col-1]!=0 && mapData[row-1][col-1]<1000){
						createAnEage(111,row,col,0);
					}
					if(ings[0] ==0 && ings[0]< 1000 && ings[3] == 0 && ings[3]<1000 && row < 5 && col >0 && mapData[row+1][col-1]!=0 && mapData[row+1][col-1]<1000){
						createAnEage(112,row,col,0);
					}
					if(ings[1] ==0 && ings[1]<1000 && ings[2]==0 && ings[2]<1000 && row>0 && col <5 && mapData[row - 1][col + 1]!=0 && mapData[row - 1][col + 1]<1000){
						createAnEage(111,row,col,90);
					}
					if(ings[1] ==0 && ings[1]<1000 && ings[3]==0 && ings[3]<1000 && row<5 && col <5 && mapData[row+1][col+1]!=0 && mapData[row+1][col+1]<1000){
						createAnEage(112,row,col,-90);
					}
				} 
		}
	}
	
	private void saveReadyJew() {
		// Stores the current, preview and held numbers. It is skipped during the tutorial, so the
		// tutorial's fixed queue never overwrites the saved one.
		if(GameData.isTutorial){return;}
        PlayerPrefs.SetInt("cpreview", cPreviewNo);
        PlayerPrefs.SetInt("cjew", cJewNo);
        PlayerPrefs.SetInt("ready1", ready1No);
        PlayerPrefs.SetInt("ready2", ready2No);
    }
    public void saveAllJew() 
    {
		if(GameData.isTutorial){return;}
        this.saveReadyJew();
        this.saveOthers();
        string jewMapStr = string.Empty;
        for (int i = 0; i < 36; i++)
        {
            int row = Mathf.FloorToInt(i / 6);
            int col = i % 6;
            // Each of the 36 values is followed by "_". Example: a board whose [0][0] is 1 and
            // every other cell empty saves as "1_0_..._0_", which initData splits back in the same
            // order.
            jewMapStr += mapData[row][col] + "_";
        }
        PlayerPrefs.SetString("jewMap", jewMapStr);
    }
    private void saveOthers() {
		if(GameData.isTutorial){return;}
        PlayerPrefs.SetString("score", GameData.getInstance().cScore.ToString());
        PlayerPrefs.SetString("coin", GameData.getInstance().cCoin.ToString());
    }
    /// <summary>
    /// Highest merge level. checkCombine caps chains from values up to 12 at this level, and an
    /// item 101 search that passes it jumps to 200.
    /// </summary>
    public static int maxN = 12;
    private int getRnd() {
        // Rolls an integer from 1 to 99, because Random.Range excludes the upper bound. 1 to 29
        // give a 1, 30 to 49 a 2, 50 to 59 a 1001, 60 to 62 a 3, 4 or 5, 63 a 101 or 102, and 64
        // to 99 a 1, so a 1 comes out 65 times in 99.
        int nn = Random.Range(1, 100);
        if (nn < 30)
        {
            nn = 1;
        }
        else if (nn < 50)
        {//20%
            nn = 2;
        }
        else if (nn < 60)
        {//10%
            // Each tagged monster already on the board gives a 1 in 3 chance of turning the 1001
            // into a 1. With two monsters, the 1001 survives (2/3)^2 = 4/9 of the time.
            GameObject[] obj2 = GameObject.FindGameObjectsWithTag("monster");
            nn = 1001;
            for (int i=0;i<obj2.Length;i++){
                int rr = Random.Range(0,3);
                if(rr==0){
                   nn = 1;break;
                }
            }
        }
        else if (nn < 63)
        {
            nn = Random.Range(3, 6);
        }
        else if (nn < 64)
        {//100图
            nn = Random.Range(101, 103);
        }
        else
        {
            nn = 1;
        }
		// During the tutorial, every roll is a 1001, which supplies the monster steps.
		if(GameData.isTutorial && tutorStep<10){
			nn = 1001;
		}
        return nn;

    }
    private void createJews() {
        // Places six pieces of value 1, 2 or 3 on the cells named by the first six entries of the
        // list that Util.ListRandomInt returns, then saves the board. Here x is j % 6 and y is j /
        // 6, the transpose of initView's order, which still covers every index from 0 to 35.
        List<int> tl = new List<int>();
        for (int i = 0; i < 36; i++)
        {
            tl.Add(i);
        }
        tl = Util.ListRandomInt(tl);
        for (int i = 0; i < 6; i++)
        {
            int j = tl[i];
            int row = j % 6;
            int col = Mathf.FloorToInt(j / 6);
            cameraOffstY = bg.transform.position.y + 0.1f;
            float gapoffstx0 = (gridwidth - 0.64f) / 2f + 0.32f;
            float gapoffsty0 = (gridheight - 0.64f) / 2f + 0.32f;
            Vector3 npos = new Vector3((row - 6) * gridwidth + gridwidth*3, -gridheight * col + gridheight * 3 + cameraOffstY, 0);
            int jewType = Random.Range(1, 4);
            GameObject jew0 = Resources.Load("j" + jewType + "_" + GameData.mapType) as GameObject;
            jew0 = GameObject.Instantiate(jew0, npos + new Vector3(gapoffstx0, gapoffsty0, 0), Quaternion.identity);
            jew0.name = "jew_" + row + "_" + col;
            jew0.tag = "jew";
            if (jewType >= 1000)
            {
                jew0.tag = "monster";
            }
            mapData[row][col] = jewType;
        }
        this.saveAllJew();
    }
    public void generateNew()
    {
        // Acts only when readyJew0 is null. The preview number becomes the current number, and its
        // object is tweened from the preview anchor to ready0. A new preview is then rolled and
        // kept inactive by showPreview for 0.2 s, the length of the move tween.
        if (readyJew0 == null)
        {
        	if(cPreviewNo <=0){
            	cPreviewNo = this.getRnd();
            }
            // Prefabs load from "j" + number + "_" + GameData.mapType, so every number the queue
            // can hold needs a prefab for the current map type.
            GameObject j0 = Resources.Load("j" + cPreviewNo + "_" + GameData.mapType) as GameObject;
            j0 = GameObject.Instantiate(j0, this.preview.transform.position, Quaternion.identity);
            readyJew0 = j0;
            cJewNo = cPreviewNo;
			readyJew0.transform.localScale = new Vector3(0.5f,0.5f,1);
			readyJew0.transform.DOMove(this.ready0.transform.position, 0.2f);
            readyJew0.transform.DOScale(Vector3.one, 0.2f);
            int cpv = this.getRnd();
            GameObject j00 = Resources.Load("j" + cpv + "_" + GameData.mapType) as GameObject;
            previewJew = GameObject.Instantiate(j00, this.preview.transform.position, Quaternion.identity);
            previewJew.transform.localScale = new Vector3(0.5f,0.5f,1);
            cPreviewNo = cpv;
            previewJew.SetActive(false);
            StartCoroutine("showPreview", previewJew);
            cJew = null;
        }
    }

    private void showScore(string tscore, Vector3 pos, int type = 0)
    {

        if (type <2){
            int jewn = int.Parse(tscore);
            if(jewn > 3) {
                jewn = cCombineResult * jewn;
            }
        }
        // Floats a clone of one of three label templates at pos. Type 0 adds tscore to the score
        // and shows "+tscore", type 1 shows "+tscore" without scoring, and type 2 shows tscore as
        // given.
        GameObject t1 = null;
        if (type == 0)
        {
            lbcScore0.text = "+" + tscore;
            t1 = lbcScoreg0;
            // int.Parse requires tscore to be a plain integer string for type 0.
            GameData.getInstance().cScore += int.Parse(tscore);
        }
        else if (type == 1)
        {
            lbcScore1.text = "+" + tscore;
            t1 = lbcScoreg1;
        }
        else if (type == 2)
        {
            lbcScore2.text = tscore;
            t1 = lbcScoreg2;
        }
        Transform parent = t1.transform.parent;
        t1 = GameObject.Instantiate(t1, pos, Quaternion.identity);
        t1.transform.parent = parent;
        // The clone keeps the template's parent and shrinks by a factor of 70 in x and y. It then
        // rises 0.1 over 1.2 s and is destroyed at 1.3 s.
        t1.transform.localScale = new Vector3(t1.transform.localScale.x / 70, t1.transform.localScale.y / 70, t1.transform.localScale.z);
        t1.transform.DOMove(new Vector3(t1.transform.position.x,t1.transform.position.y + 0.1f,0),1.2f);
        lb_scoreTxt.text = GameData.getInstance().cScore.ToString();
        Destroy(t1, 1.3f);
    }

    IEnumerator showPreview(GameObject tjew)
    {
        // Activates the hidden preview after 0.2 s, unless it was destroyed in the meantime;
        // Unity's null check catches destroyed objects.
        yield return new WaitForSeconds(0.2f);
        if (tjew != null)
        {
            tjew.SetActive(true);
        }
    }
    private void generateSpecial(int itemNo)
    {
        // Replaces the current queue piece in slot 0 with item itemNo and drops any board preview.
        // The replaced piece's number is overwritten, and the preview number is unchanged.
        GameObject j0 = Resources.Load("j" + itemNo + "_" + GameData.mapType) as GameObject;
        GameObject j1 = GameObject.Instantiate(j0, this.ready0.transform.position, Quaternion.identity);
        Destroy(readyJew0);
        readyJew0 = j1;
        cJewNo = itemNo;
	    GameObject boomAnim = Instantiate(explodeAnim, ready0.transform.position, Quaternion.identity);
	    boomAnim.name = "texplode";//DestryoAnim
	    Destroy(boomAnim, 1f);
        this.syncCJew();
    }

    /**
     * 有些怪物开始时就在棋盘上， 且不会被选中， 直接检查消除。
     */
    void checkMonster()
    {
        // For each monster, checkCombine runs with the monster's own value as specialType, so
        // groups of any size qualify. The group is collected only when every member passes
        // checkDead, so a single enclosed monster is enough.
        GameObject[] monsters = GameObject.FindGameObjectsWithTag("monster");

        foreach (GameObject t in monsters)
        {
            // Objects destroyed earlier in this loop compare equal to null, and the tag test skips
            // objects that are already untagged.
            if (t != null && t.tag == "monster")
            {
                string[] nameParts = t.name.Split(new char[] { '_' });
                int nx = int.Parse(nameParts[1]);
                int ny = int.Parse(nameParts[2]);
                this.checkCombine(nx, ny, mapData[nx][ny], true);
                GameObject anchor = null;
                int killedType = 0;
                foreach (GameObject td in combineObjects)
                {
                    if (td != null && td.tag != "Untagged")
                    {
                        nameParts = td.name.Split(new char[] { '_' });
                        nx = int.Parse(nameParts[1]);
                        ny = int.Parse(nameParts[2]);
                        if (mapData[nx][ny] < 1000)
                        {
                            continue;
                        }
                        // Each collected value of 1000 or more becomes a 200 object in its cell.
                        // The first one becomes the anchor for the follow-up merge.
                        killedType = mapData[nx][ny];
                        GameObject nobj = Resources.Load("j" + 200 + "_" + GameData.mapType) as GameObject;
                        nobj = GameObject.Instantiate(nobj, td.transform.position, Quaternion.identity);
                        nobj.transform.position = setPos(nobj, nx, ny, true);
                        nobj.transform.parent = container.transform;
                        nobj.name = td.name;
                        nobj.tag = "jew";
                        if (anchor == null)
                        {
                            anchor = nobj;
                        }
                        mapData[nx][ny] = 200;
                        createAnGrid(nx, ny);
						// DestroyImmediate ensures that GameObject.Find with this name, which the
						// new 200 object now shares, finds only the new object in the checks
						// below.
						DestroyImmediate(td);
                        GameData.getInstance().addJewNo(200);
                    }
                }
                if (killedType >= 1000)
                {
                    // The kill is recorded with the size of the whole collected group.
                    GameData.getInstance().addKill(killedType, combineObjects.Count);
                }
                combineObjects.Clear();
                cCombineResult = 0;

                if (anchor != null)
                {
                    nameParts = anchor.name.Split(new char[] { '_' });
                    nx = int.Parse(nameParts[1]);
                    ny = int.Parse(nameParts[2]);
                    // Tries to merge the new 200 with neighbouring 200s. A lone 200 is collected,
                    // but only a group of three or more is combined, giving cCombineResult 201 and
                    // 300 points.
                    this.checkCombine(nx, ny, mapData[nx][ny], true);
                    if (combineObjects.Count >= 3)
                    {
                        GameObject tejew = Resources.Load("j" + cCombineResult + "_" + GameData.mapType) as GameObject;
                        tejew = GameObject.Instantiate(tejew, anchor.transform.position, Quaternion.identity);
                        tejew.transform.position = setPos(tejew, nx, ny, true);
                        tejew.transform.parent = container.transform;
                        tejew.tag = "jew";
                        mapData[nx][ny] = cCombineResult;
                        GameData.getInstance().addJewNo(cCombineResult);
                        //播放动画
                        combineJews(anchor);
                        tejew.name = anchor.name;
                        Jew jj = tejew.GetComponent<Jew>();
                        if (jj)
                        {
                            jj.delayShow();
                        }
                        createAnGrid(nx, ny);
                        combineObjects.Clear();
                        //合併成為新遊戲物件後, 將cCombineResult 歸零
                        cCombineResult = 0;
                        Vector3 pos1 = new Vector3(anchor.transform.position.x / Camera.main.orthographicSize - 0.1f, anchor.transform.position.y / Camera.main.orthographicSize, 0);
                        this.showScore(combineScore.ToString(), pos1);
                    }
                }
            }
        }
        // Clears the preview state for every caller, so after a placement the next tap starts a
        // new two-tap cycle.
        cJew = null;
        cBlock = string.Empty;
        this.refreshEage();
        this.stopZooms();
    }

	/// <summary>
	/// Flood-fills the same-value group around (xx, yy) into combineObjects and sets cCombineResult
	/// and combineScore. specialType gives the value to test instead of cJewNo. isAutoCheck
	/// suppresses the highlight.
	/// </summary>
	void checkCombine(int xx,int yy, int specialType = -1, bool isAutoCheck = false){
			combineScore = 0;
			int n = 0;
			if (specialType == -1) {
			    n = cJewNo;
			} else {
			    n = specialType;
			    }//如果是道具，那么会进行多继续，注销本次选择...
			// All scratch state is rebuilt on each call, so results from an earlier check do not
			// carry over.
			checkedDic = new Dictionary<string, int>();
			cCombinedJews = new int[2000];
			wait4check =  new List<int[]>();
			// stopZooms runs before combineObjects is replaced, so the previous group's highlight
			// is switched off.
			stopZooms() ;
			combineObjects = new List<GameObject>();
		    GameObject tobj = GameObject.Find("jew_" + xx + "_" + yy);
			bool isAllFit = false;
			// Item 101 searches as a 1 and, when that finds no group, tries each higher level in
			// turn in the isAllFit branch below.
			if(n == 101){//时空塔按 小沙雕
				n = 1;
				isAllFit = true;
			}
			int maxIndex ;//核心根据itemNo确定最高jew级别 有些特别的会超过0200，
			// maxIndex bounds the chain. Values up to 12 stop at 12, and other values that give a
			// bound below 1000, such as 200, stop at 202. A 1001 gets 1006 here but switches to
			// 200 with a bound of 202 once it merges.
			if(n <= maxN){
				maxIndex = maxN;//通用最高等级
			}else{
				maxIndex = n +5;
				if(maxIndex<1000)maxIndex = 202;//平时最高到了0200
			}
			bool merged = false;
			while (n < maxIndex) {
			    List<GameObject> jList = new List<GameObject>();
				//防止切换 leftobj 格局变化后的问题
			    check4(xx, yy, n);
			    bool hasNeighbours = false;
			    while (wait4check != null && wait4check.Count > 0) {
			        hasNeighbours = true;
			        int nx = wait4check[0][0];
			        int ny = wait4check[0][1];
			        int ntype = mapData[nx][ny];
			        check4(nx, ny, ntype);
			        wait4check.RemoveAt(0);
			        GameObject cobj = GameObject.Find("jew_"+nx+"_"+ny) ;
			        if (!jList.Contains(cobj)) {
			            jList.Add(cobj);
			        }
			    }
			    //如果一个都没有 至少本料型对照数显示白色了...
			    if (hasNeighbours || specialType != -1)  {//如果有结果 或者是道具生产的结果
			    	jList.Add(tobj);
			    }
			    //至少要有三个物品合并...暂时认为一个物品无效。
			    int mlength = 3;
			    if (specialType != -1) {
			        mlength = 1;
			    }
			    if (jList.Count >= mlength) {
			        //如果一种有有胀,不输出这个结果.
			        foreach (GameObject t2 in jList) {
			            if (t2 != null) {
			                string[] nameParts = t2.name.Split(new char[] { '_' });
			                int nx = int.Parse(nameParts[1]);
			                int ny = int.Parse(nameParts[2]);

			                // checkDead is true for any value below 1000, and for a monster only
			                // when it has no empty orthogonal neighbour. One free monster cancels
			                // the whole result, including levels already merged in this call.
			                bool ret = checkDead(nx, ny, mapData[nx][ny]);
			                if (ret) {
			                    // After a merge, a one- or two-item group at the next level is
			                    // counted here but not added.
			                    if (merged == true && jList.Count < 3) {

			                    }
			                    else {
			                        combineObjects.Add(t2);
			                    }
			                    cCombinedJews[n] = cCombinedJews[n] + 1;

			                }
			                else {
								combineObjects = new List<GameObject>();
								return;
			                }
			            }
			        }
			        // Groups under three, which only specialType calls can reach, stop here
			        // without scoring or chaining.
			        if (jList.Count < 3) {
			            return;
			        }
				    //添加数值
					int level = n;
					if(n>=200){
						level = level - 200 + 1;
					}
			      	combineScore += level * 100 *jList.Count;
			        //如果是魔兽.判断是否死掉了
			        if (n == 1001)
			        {
			            n = 200;
			            maxIndex = 202;
			        }
			        n = n + 1;
			        // 合城關卡項目
			        checkedDic[xx + "_" + yy] = 0;
			        cCombineResult = n;
			        merged = true;
			    }
			    else if (isAllFit) {
			        //说明是时间塔，如果数量不够，直接继续，n是转变结果
			        if (combineObjects.Count < 3) {
			            // Item 101 climbs one level after each failed search. After level 11 the
			            // search jumps to 200 and then 201, and it ends with no merge when none of
			            // them forms a group.
			            n = n + 1;
			            checkedDic[xx + "_" + yy] = 0;
			            //如果打死怪物.maxIndex增大
			            //先手动消除...
			            if (n == maxN && combineObjects.Count < 3) {
			                maxIndex = 202;
			                n = 200;
			            }
			        }
			        else {
			            break;
			        }
			    }
			    else {
			        break;
			    }
			}
			// Highlights the full group when it can merge; otherwise only the target object is
			// highlighted.
			if (combineObjects != null && combineObjects.Count >= 3)
			{
			    foreach (GameObject o in combineObjects)
			    {
			        if (o) { 
			            Jew j = o.GetComponent<Jew>();
			            if (j != null && isAutoCheck == false) {
			                j.setZoom(true);
			            }
			        }
			    }
			}
			else
			{
					Jew j = tobj.GetComponent<Jew>();
					if (j != null && isAutoCheck == false) {
					    j.setZoom(true);
					}
			}
	}

    void stopZooms() {
        // Turns off the zoom effect on every object in the last checked group. Objects already
        // destroyed fail the null check and are skipped.
        if (combineObjects != null)
        {
            foreach (GameObject o in combineObjects)
            {
                if (o != null)
                {
                    Jew j = o.GetComponent<Jew>();
                    if (j != null)
                    {
                        j.setZoom(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Reports the fail to the level screen, which marks the game failed and so blocks further
    /// taps, and shows the game-over art and the score board.
    /// </summary>
    void gameOver()
    {
    	GameObject go = GameObject.Find("gameover");
    	go.transform.position = Vector3.zero;
    	go.transform.localScale = new Vector3(0.5f,0.5f,0.5f);
    	go.transform.DOScale(new Vector3(0.75f,0.75f,0.75f),2f).SetEase(Ease.OutElastic).OnComplete(gameovered);
    	GameData.getInstance().main.gameFailed();
    	StartCoroutine("waitlastjewadded");
    	GameManager.getInstance().playSfx("gameover");
    }
    
    IEnumerator waitlastjewadded(){
    	// Shows and refreshes the score board 0.1 s after the fail, then has GameData clear the
    	// game. In test mode, the scene reloads.
    	yield return new WaitForSeconds(0.1f);
		panelScoreBoard.SetActive(true);
		panelScoreBoard.GetComponent<PanelScoreBoard>().refreshView();
		GameData.getInstance().clearGame();
		if(testmode){  
			Application.LoadLevel(Application.loadedLevelName);
		}
    }
    
    void gameovered(){
		// Called when the 2 s game-over scale tween completes.
		panelScoreBoard.SetActive(true);
    }

    /**
     * 如果cenJew != null,说明是手动点击的新添加物体。
     * 如果没有，说明发生其他变化需要执行合成操作
     */
    private int combineJews(GameObject desJew_ = null)
    {
        // Animates the stored group into desJew_, or into cJew when none is given. The member at
        // the destination's position floats up 0.5 at half opacity and is destroyed after 0.5 s;
        // the others slide to it over 0.2 s and are destroyed then. Members are untagged at once,
        // so tag searches stop counting them while the delayed Destroy is pending. Returns the
        // list size, 0 when under three, and always leaves combineObjects empty.
        int combineN = 0;
        if (combineObjects != null && combineObjects.Count >= 3)
        {
            GameManager.getInstance().playSfx("synthetic");

            GameObject desJew = cJew;
            if (desJew_ != null)
            {
                desJew = desJew_;
            }
            foreach (GameObject t in combineObjects)
            {
                if (t)
                {
                    string[] nameParts = t.name.Split(new char[] { '_' });
                    int nx = int.Parse(nameParts[1]);
                    int ny = int.Parse(nameParts[2]);
                    t.BroadcastMessage("stopMove", SendMessageOptions.DontRequireReceiver);
                    // The member at the destination writes cCombineResult into its cell, so
                    // callers must set the result before calling.
                    if (desJew.transform.position == t.transform.position)
                    {

                        t.transform.DOMove(desJew.transform.position + new Vector3(0, 0.5f, 0), 1f);
                        SpriteRenderer sr = t.GetComponent<SpriteRenderer>();
                        if (sr) {
                            sr.color = new Color(1, 1, 1, 0.5f);
                            sr.sortingOrder = 1000;
                        }
                        GameObject.Destroy(t, 0.5f);

                        mapData[nx][ny] = cCombineResult;
                    }
                    else
                    {
                        t.transform.DOMove(desJew.transform.position, 0.2f).SetEase(Ease.InBack).SetLoops(1);
                        GameObject.Destroy(t, 0.2f);
                    }
                    //保险起见...
                    if (t.name != desJew.name)
                    {
                        mapData[nx][ny] = 0;
                    }
                    //消除了一个元素，但是并没有进行动画消除计算...
                    t.tag = "Untagged";
                    removeCGrid(nx, ny);
                }
            }
            // This counts list entries. When a chain merged more than one level, the target object
            // appears once per level.
            combineN = combineObjects.Count;
        }

        //重置
        combineObjects = new List<GameObject>();
        return combineN;
    }
    private void check4(int xx, int yy, int type)
    {
        // Queues each orthogonal neighbour that holds type and is not yet marked in checkedDic.
        // Bounds are checked before mapData is indexed, so edge cells look only inward.
        int n = 0;
        // TryGetValue leaves n at 0 for keys never seen, so 0 and a missing key both mean
        // unchecked. checkCombine writes 0 to reopen the target cell.
        checkedDic.TryGetValue(xx + "_" + yy, out n);
        if (n != 0)
        {
            return;
        }
        if (yy - 1 >= 0)
        {
            string ty = xx +"_"+(yy - 1).ToString();
            n = 0;
            checkedDic.TryGetValue(ty, out n);
            if (n== 0)
            {
                int wherebe = mapData[xx][yy - 1];
                if (wherebe == type)
                {
                    int[] arr = { xx, yy - 1 };
                    wait4check.Add(arr);
                }
            }
        }
        if (yy + 1 <= 5)
        {
            string ty = xx + "_" + (yy + 1).ToString();
            n = 0;
            checkedDic.TryGetValue(ty, out n);
            if (n == 0)
            {
                int wherebe = mapData[xx][yy + 1];
                if (wherebe == type)
                {
                    int[] arr = { xx, yy + 1 };
                    wait4check.Add(arr);
                }
            }
        }
        if (xx - 1 >= 0)
        {
            string ty = (xx - 1).ToString() + "_" + yy;
            n = 0;
            checkedDic.TryGetValue(ty, out n);
            if (n == 0)
            {
                int wherebe = mapData[xx - 1][yy];
                if (wherebe == type)
                {
                    int[] arr = { xx - 1, yy };
                    wait4check.Add(arr);
                }
            }
        }
        if (xx + 1 <= 5)
        {
            string ty = (xx + 1).ToString() + "_" + yy;
            n = 0;
            checkedDic.TryGetValue(ty, out n);
            if (n == 0)
            {
                int wherebe = mapData[xx + 1][yy];
                if (wherebe == type)
                {
                    int[] arr = { xx + 1, yy };
                    wait4check.Add(arr);
                }
            }
        }
        // The cell is marked only after its neighbours are queued. A cell reached twice before it
        // is processed can be queued twice, so checkCombine adds its object to jList only once.
        checkedDic[xx + "_" + yy] = 1;
    }

    bool checkDead(int xx, int yy, int type)
    {
        // True for any value below 1000. A value of 1000 or more is true only when every in-board
        // orthogonal neighbour is non-zero, and the board edge counts as blocked. Example: a 1001
        // in a corner needs only its two inner neighbours filled.
        bool b = true;
        //监测jew&怪
        if (type >= 1000)
        {
            if ((xx > 0 && mapData[xx - 1][yy] == 0)
                    || (xx < 5 && mapData[xx + 1][yy] == 0)
                    || (yy > 0 && mapData[xx][yy - 1] == 0)
                    || (yy < 5 && mapData[xx][yy + 1] == 0)) {
                b = false;
            }
        }
        return b;
    }

    public Vector3 setPos(GameObject g, int xx, int yy, bool normal = false)
    {
        // World centre of cell (xx, yy): x = (xx - 3) x w + w/2 and y = (3 - yy) x h + h/2 +
        // offset. With w = h = 0.512, cell (0, 0) lies at (-1.28, 1.792 + offset), where offset is
        // bg's y plus 0.1.
        float gapoffstx = (gridwidth - 0.64f) / 2f + 0.32f;
        float gapoffsty = (gridheight - 0.64f) / 2f + 0.32f;
        cameraOffstY = bg.transform.position.y + 0.1f;
        Vector3 m = new Vector3((xx - 6) * gridwidth + gridwidth*3, -gridheight * yy + gridheight * 3 + cameraOffstY, 0) + new Vector3(gapoffstx, gapoffsty, 0);
        // With normal false, it also renames g after the cell and clears cBlock; the calls in this
        // class pass true.
        if (!normal) {
            g.name = "jew_" + xx + "_" + yy;
            cBlock = string.Empty;
        }

        return m;
    }
    void setTutorText(){
    	// Sets the instruction for the current tutorStep, choosing the text by lang. Steps outside
    	// 1 to 9 leave the text unchanged.
    	switch(tutorStep){
    		case 1: if(lang  == "TIP_CN"){
    						tutorContext.text = "游戏中你扮演的是一个沙雕设计师。\n右上方框中显示的是你当前的物品。\n也就是一个一级沙雕。\n现在点击指示位置放下它。\n(屏幕其他区域暂时已锁定)";
    		      }else if(lang == "en"){
    		      		tutorContext.text = "Welcome to the quick tutorial. \n The frames on the top of screen \nshows your current item.\nCurrent choose is seedlings.\nNow touch the position \nwhere the finger is.\n(Other places were locked now)\n";
    		      }
    		      break;
    		case 2: if(lang == "TIP_CN"){
						tutorContext.text = "再次点击该位置，你会发现这个一级沙雕和邻近两个一级沙雕合成了一个二级沙雕。";
    		     }else if(lang == "en"){
    		     		tutorContext.text = "Touch the place again to confirm.\n After doing this.\nYou would see 3 same plants \nnearby combined together \nand upgrade to a new one.";
    		     }
    		     break;
    		case 3: if(lang == "TIP_CN"){
						tutorContext.text = "这一次，你手上的是一个二级沙雕，按照指示把它放在这里。";
    		     }else if(lang == "en"){
    		     		tutorContext.text = "Now touch here.\n The current choose is \na level 2 plant. \nPut it where the finger is.";
    		     }
    		     break;
    		case 4: if(lang == "TIP_CN"){
						tutorContext.text = "再次点击放下。\n看看能合成出什么新鲜玩意儿。";
    		     }else if(lang == "en"){
    		     		tutorContext.text = "Touch again to settle down. \nSee what new thing would \nbe created.";
    		     }
    		     break;
    		case 5: if(lang == "TIP_CN"){
		      			tutorContext.text = "糟糕，出现了一个爱捣乱的熊孩子！把他放在这里吧。。。";
    		     }else if(lang == "en"){
    		     		tutorContext.text ="Now you are holding an animal.\n Touch the screen as follows.";
    		     }
    		     break;
    		case 6: if(lang == "TIP_CN"){
						tutorContext.text ="现在再次点击确认放下。";
    		     }else if(lang == "en"){
    		     		tutorContext.text = "Now touch again.\n";
    		     }
    		     break;
    		case 7: if(lang == "TIP_CN"){
						tutorContext.text ="熊孩子被放下之后，会自己走来走去。现在这里又可以放东西了。";
    		     }else if(lang == "en"){
    		     		tutorContext.text = "You found the animal has\n walked a step. \n Now this place is empty again.";
    		     }
    		     break;
    		case 8: if(lang == "TIP_CN"){
						tutorContext.text ="现在再次点击确定放下\n再在这里放下一个熊孩子会怎样呢？";
    		     }else if(lang == "en"){
    		     		tutorContext.text = "Touch again to confirm. \n If we drop another animal here. \nWhat would happen then?";
    		     }
    		     break;
    		case 9: if(lang == "TIP_CN"){
						tutorContext.text ="当熊孩子被沙雕包围之后，就可以被我们埋在沙里！游戏目标就是一边建造最终沙雕，一边对抗熊孩子！\n(点击屏幕继续)";
    		     }else if(lang == "en"){
    		     		tutorContext.text = "Animals turned into tombs.\n They die because they\n have no way to move. \nSmall tombs can be combined\n into a big one. \nThen would be tresure boxes.\n The game is composing\n variety of things \ncontinuous. Quite easy,huh? \n (Touch screen to continue...)";
    		     }
    		     break;
    }
  }
}
