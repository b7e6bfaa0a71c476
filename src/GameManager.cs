/*
 * Runs one brick-breaking stage: it builds a brick grid from Levels data, turns a drag into an aim
 * angle, fires a stream of pooled balls, and after every ball is back it shifts the bricks one row
 * down and feeds in the next level row. Vars.bricksArr is the shared grid indexed [column, row];
 * this class, the bricks themselves and the laser and bomb effects all read and clear it, while
 * brickArr holds only the bricks that must go for a clear. Control runs Update, then touchMove and
 * touchEnd, then shotBall and the shot coroutine. Balls report back through removeBall or inHole,
 * and the last one schedules resetShot, which moves rows and later calls moveBricks to allow the
 * next shot. Boosters, the undo snapshot, the continue and clear flows, the shop and the ad calls
 * are started by UI messages and share the isShot, isPause, isShop, isPuchase and gameEnd flags,
 * which gate input in Update.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SA.Common.Pattern;
using SA.Common.Models;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// When nonzero, touchMove replaces the angle aimed by the touch with this value, after
    /// clamping, so every shot goes in this fixed direction.
    /// </summary>
    public float aaa;
    /// <summary>
    /// Bricks that count toward clearing the stage. Types 11 to 16 and 25 are placed in the grid
    /// but never added here, so they neither block a clear nor affect the hp colour range in
    /// checkColor.
    /// </summary>
    List<GameObject> brickArr = new List<GameObject>();

    int gridX = 11;						// 가로방향 벽돌 갯수
    int gridY = 14;						// 세로방향 벽돌 갯수

    float startX = -325;			// 벽돌 시작 위치
    float startY = 310;				// 벽돌 시작 위치
    /// <summary>
    /// Running total shown in scoreTxt and passed to starObj; undo restores it from UNDO_DATA.
    /// </summary>
    private int score = 0;
    /// <summary>
    /// Grows by 10 for every brick destroyed and resets to zero at the start of each shot, so later
    /// bricks in one shot are worth more.
    /// </summary>
    private int combo = 0;

    public GameObject reviewPanel;
    public GameObject gamePanel;			// 게임패널
    public GameObject framePanel;
    public GameObject uipanel;               // ui패널
    public GameObject ballPrefab;
    public GameObject speedUp;
    public GameObject resultPanel;
    public GameObject pausePanel;
    public GameObject shopPanel;
    public GameObject danger;

    public GameObject bg;
    public GameObject brick_rect;
    public GameObject brick_tri_1;              //brick_tri -> 삼각형 블록임.		             1  2
    public GameObject brick_tri_2;              //계산해보면 예상하겠지만                        3  4 
    public GameObject brick_tri_3;              //1,2,3,4 ->삼각형 모양
    public GameObject brick_tri_4;

    public GameObject brick_item;
    public GameObject brick_obj;
    public GameObject scoreEff;
    public GameObject addBallPrefab;
    Vector2 touchPos = new Vector2(0, 0);

    /// <summary>
    /// Balls fired per shot. makeStage sets it from Levels.Instance.startBall, ballAdd raises it,
    /// and add30 raises it by 30 only for the next shot.
    /// </summary>
    int curBallCount = 50;
    /// <summary>
    /// Balls of the current shot still in flight; removeBall drops each one as it returns.
    /// </summary>
    List<BallScript> ballList = new List<BallScript>();
    public UILabel ballCountTxt;
    public UILabel scoreTxt;
    public UILabel stageTxt;
    public UILabel resetBallCount;
    public StarObj starObj;
    public GameObject[] popEffect;

    //Item
    public GameObject item_hpDown;
    public GameObject item_addBall;
    public GameObject item_powerUp;
    public GameObject callBallBtn;
    public GameObject undoBtn;
    public GameObject remailLine;

    /// <summary>
    /// Row of Levels.Instance.cubes that is next to come in at the top. It starts at
    /// Levels.Instance.startLine and drops by one each turn in moveBricks; zero means no hidden
    /// rows remain, which is one of the two conditions for a clear.
    /// </summary>
    int startLine;

    /// <summary>
    /// Scratch references shared by makeStage, makeMoreBlock and undo while building bricks; each
    /// is set back to null after one brick is placed.
    /// </summary>
    GameObject makeBrick;
    BRICK _makeBrick;
    int makeType = 0;
    int makeHp = 0;

    public GameObject point;    //슈팅 가이드 라인
    public GameObject ballPos;  //슈팅 위치 시작 공

    public GuideLine guide;

    /// <summary>
    /// Launch angle in degrees from the positive x axis, kept between 7 and 173 by touchMove and
    /// read by each ball in the shot coroutine.
    /// </summary>
    float shotAngle = 0;
    float px = 0;
    float py = 0;

    /// <summary>
    /// True from the moment a shot is fired until moveBricks runs after the row shift; while true,
    /// aiming and the boosters are locked, and callBall and undo are only allowed then.
    /// </summary>
    bool isShot = false;
    /// <summary>
    /// Handle of the running shot coroutine. It is null once the last ball has been fired, and
    /// removeBall waits for that before it schedules resetShot.
    /// </summary>
    Coroutine shotRoutine;

    /// <summary>
    /// Balls to fire in this shot, copied from curBallCount when the shot starts; firedBallCount
    /// counts how many have actually left so far.
    /// </summary>
    int shotBallCount = 0;
    Vector3 makeBallPos = new Vector3(0, 0, 0);
    int firedBallCount;
    GameObject makeBall;
    int speedUpTime;
    /// <summary>
    /// Balls that have come back in this shot; when it equals firedBallCount the turn can end.
    /// </summary>
    int removeBallCount;
    /// <summary>
    /// The first ball to come back. It marks where the next shot starts, later balls gather at it,
    /// and resetShot calls remove on it.
    /// </summary>
    GameObject firstBall;

    /// <summary>
    /// Extra-ball markers spawned by addBall during this shot; resetShot sends each one to the new
    /// launch spot.
    /// </summary>
    List<GameObject> addBallList = new List<GameObject>();
    int addBallNum;

    public UISprite itemEffect;
    bool isPowerUp = false;
    public GameObject hpDownEffect;
    /// <summary>
    /// Set while the +30 balls booster is active; resetShot takes the 30 balls back off after the
    /// shot, so the bonus lasts one turn.
    /// </summary>
    bool isAdd30 = false;

    public GameObject result_star;
    public GameObject result_continue;
    public GameObject result_fail;
    public UILabel gameResultTxt;
    /// <summary>
    /// Seconds left to accept a continue after game over. Update counts it down except while the
    /// shop is open, and reaching zero ends the game.
    /// </summary>
    float continueTimer = 0;
    /// <summary>
    /// How many continues were bought on this play; the cost is 50 + 50 * continueTime, so 50, then
    /// 100, then 150.
    /// </summary>
    int continueTime = 0;
    public UILabel continueCostTxt;
    public UISprite continueGauge;
    bool gameEnd = false;
    bool isClear;
    bool isPause = false;

    public UISprite dayImg;

    bool isShop = false;
    /// <summary>
    /// 1 shows the coin packs and 2 shows the item packs in shopInit.
    /// </summary>
    int shopType = 1;
    /// <summary>
    /// True while a store purchase is pending; Update ignores all input, even Escape, until
    /// closeResult clears it.
    /// </summary>
    bool isPuchase = false;

    public GameObject coinPanel;
    public GameObject packPanel;
    public GameObject shopResultPanel;

    public UISprite coinBtn;
    public UISprite packBtn;

    public UILabel resultTxt;
    public UILabel shopCoinTxt;
    public UILabel gameOverCoinTxt;

    /// <summary>
    /// Index of the pack being bought, taken from the button name in buyCoin or set to 9 for the
    /// double chance offer; puchaseComplete maps it to coins and items.
    /// </summary>
    int buyIdx = 0;
    bool isReview = false;

    /// <summary>
    /// Stage numbers of the first and second failures since the last clear. showContinuePanel uses
    /// them to offer the double chance pack once, on a second game over on the same stage;
    /// stageClear resets both to zero.
    /// </summary>
    int firstFailedStageNum = 0;
    int secondFailedStageNum = 0;

    public GameObject doubleChanceObj;
    public UILabel doubleChanceCostTxt;

    void Awake()
    {
        // A zero width means the shared values were never loaded in this run, so they are loaded
        // before anything below reads Vars.
        if (Vars.screenWid == 0)
        {
            LoadVars.Instance.Init();
        }

        Application.targetFrameRate = 60;
        // Published in Vars so other objects can send their results back to this manager.
        Vars.gameManager = gameObject.GetComponent<GameManager>();

        Vars.oneShotManager = null;				//벽돌 블럭을 관리하는 스크립트의 데이터를 null로 초기화함.
        Vars.classicManager = null;
        Vars.multiManager = null;

        // The background is stretched by the screen width ratio; the play and UI panels are also
        // shrunk when that ratio is under 0.9.
        bg.transform.localScale = new Vector3(Vars.screenWid, 1, 1);
        if (Vars.screenWid < 0.9f)
        {
            gamePanel.transform.localScale = new Vector3(Vars.screenWid, Vars.screenWid, 1);
            uipanel.transform.localScale = new Vector3(Vars.screenWid, Vars.screenWid, 1);
        }

        AndroidGoogleAnalytics.Instance.SendView("STAGE");
        reviewPanel.SetActive(false);
    }

    void Start()
    {
        // The object pool is set up first, because the shot coroutine takes balls from it.
        ObjectPool.Instance.init();
        setDay();
        loadStage();
        setItem();
    }

    void loadStage()
    {
        // Zero means no stage was picked, so stage 249 is loaded instead.
        if (Vars.selectStage == 0)
            Vars.selectStage = 249;

        Levels.Instance.Load(Vars.selectStage);
    }

    /// <summary>
    /// Resets all per-play state, closes every panel, stops any shot in progress and rebuilds the
    /// stage; replay calls it to restart the same level.
    /// </summary>
    void gameInit()
    {
        remailLine.SetActive(false);
        resultPanel.SetActive(false);
        pausePanel.SetActive(false);
        shopPanel.SetActive(false);
        danger.SetActive(false);

        continueTime = 0;
        gameOverCoinTxt.text = Vars.coin.ToString();
        isPause = false;
        Vars.pause = false;
        isClear = false;
        isPowerUp = false;
        isAdd30 = false;
        if (shotRoutine != null)
            StopCoroutine(shotRoutine);

        // Launch ball goes back to the centre of the bottom line, y -496, which is the height
        // every shot starts from.
        ballPos.transform.localPosition = new Vector2(0,-496);
        firstBall = null;

        gameEnd = false;
        isShot = false;
        guide.checkHide();
        combo = 0;
        score = 0;
        scoreTxt.text = score.ToString();

        makeStage();			// 스테이지 만들기

        starObj.set();
        // Power 1 is the normal ball strength; the power up booster sets 2.
        Vars.power=1;
        item_powerUp.GetComponent<UISprite>().color = Color.white;
        ballPos.GetComponent<UISprite>().color = ColorManager.ballColor[Vars.colorNum];
        item_addBall.GetComponent<UISprite>().color = Color.white;

        // Places the three booster buttons in their shown row at y -576 and the call and undo
        // buttons in their hidden row at y -776, the two heights used by btnShow and btnHide.
        item_powerUp.transform.localPosition = new Vector3(200,-576,0);
        item_hpDown.transform.localPosition = new Vector3(-200,-576,0);
        item_addBall.transform.localPosition = new Vector3(0,-576,0);
        callBallBtn.transform.localPosition = new Vector3(0,-776,0);
        undoBtn.transform.localPosition = new Vector3(284,-776,0);
        doubleChanceObj.SetActive(false);
    }

    /// <summary>
    /// Builds a fresh board: it clears the panel, resets time and the ball count, and then places
    /// Levels.Instance.showLine rows taken from the level data starting at startLine.
    /// </summary>
    void makeStage()
    {
        // Counted on every build, including replays; replay and nextStage compare it with
        // thresholds before choosing between an interstitial and a banner.
        Vars.playTime++;
        foreach (Transform GoChild in gamePanel.transform)		// 현재 있는 객체  삭제
        {
            Destroy(GoChild.gameObject);

        }

        // Cancels any pending speed up, resetShot or moveBricks call left from a previous play.
        CancelInvoke();

        resetBallCount.enabled = false;

        Time.timeScale = Vars.startTimeScale;
        // Physics step of 0.008 seconds, that is 125 physics updates per second.
        Time.fixedDeltaTime = 0.008f;

        curBallCount = Levels.Instance.startBall;

        stageTxt.text = "L   E   V   E   L   " + Vars.selectStage.ToString();
        brickArr = new List<GameObject>();
        Vars.bricksArr = new BRICK[gridX, gridY];

        for (int i = 0; i < gridX; i++)
        {
            for (int j = 0; j < gridY; j++)
            {
                Vars.bricksArr[i, j] = null;
            }
        }

        ballCountTxt.text = "x   " + curBallCount.ToString();

        startLine = Levels.Instance.startLine;

        // Level cells hold type * 1000 + hp, so 2015 becomes type 2, which is brick_tri_1, with 15
        // hp. Zero means an empty cell. Column i is placed at x = -325 + 65 * i, so column 10 sits
        // at 325, and grid row j at y = 310 - 65 * j.
        for (int i = 0; i < gridX; i++)								// 한줄
        {
            for (int j = 0; j < Levels.Instance.showLine; j++)			// 몇줄
            {

                // Level row startLine + j is drawn as grid row j. For example, with startLine 5
                // and showLine 8, rows 5 to 12 are shown, and the next turn brings row 4 in at the
                // top.
                if (Levels.Instance.cubes[i, startLine + j] > 0)
                {
                    makeType = Levels.Instance.cubes[i, startLine + j] / 1000;
                    makeHp = Levels.Instance.cubes[i, startLine + j] % 1000;

                    if (makeType == 1)
                        makeBrick = NGUITools.AddChild(gamePanel, brick_rect);
                    else if (makeType == 2)
                        makeBrick = NGUITools.AddChild(gamePanel, brick_tri_1);
                    else if (makeType == 3)
                        makeBrick = NGUITools.AddChild(gamePanel, brick_tri_2);
                    else if (makeType == 4)
                        makeBrick = NGUITools.AddChild(gamePanel, brick_tri_3);
                    else if (makeType == 5)
                        makeBrick = NGUITools.AddChild(gamePanel, brick_tri_4);
                    else if (makeType > 10 && makeType < 20)
                        makeBrick = NGUITools.AddChild(gamePanel, brick_item);
                    else if (makeType > 20 && makeType < 30)
                        makeBrick = NGUITools.AddChild(gamePanel, brick_obj);

                    makeBrick.transform.localPosition = new Vector2(startX + i * 65, startY - j * 65);
                    makeBrick.name = "BRICK_" + i + "," + j;


                    _makeBrick = makeBrick.GetComponent<BRICK>();
                    _makeBrick.setHp(makeHp);
                    // The brick keeps its full type code as its item type, and its grid
                    // coordinates so that removeBrick and gameContinue can clear its cell later.
                    _makeBrick.setItem(makeType);
                    _makeBrick.x = i;
                    _makeBrick.y = j;

                    Vars.bricksArr[i, j] = _makeBrick;

                    // These item and object types are kept in the grid but left out of brickArr,
                    // so the stage can be cleared while they remain.
                    if (makeType == 11 || makeType == 12 || makeType == 13 || makeType == 14 || makeType == 15 || makeType == 16 || makeType == 25)
                    {

                    }
                    else
                    {
                        brickArr.Add(makeBrick);
                    }

                    makeBrick = null;
                    _makeBrick = null;
                }
            }
        }



        checkColor();
        System.GC.Collect();
        AudioManager.Instance.Play(Vars.soundSource.getSnd("snd_gameSet"), 1.0f);

        // Review prompt check runs on every build where checkPlay is a multiple of 15; showReview
        // itself only ever opens once.
        if (Vars.checkPlay % 15 == 0)
        {
            showReview();
        }

        // The line label shows how many level rows are still hidden above the board.
        if (startLine == 0)
        {
            remailLine.SetActive(false);
        }
        else
        {
            remailLine.SetActive(true);
            remailLine.GetComponent<UILabel>().text = "L i n e    :  " + startLine;
        }

    }

    void startBgm()
    {
    }

    /// <summary>
    /// Spawns the level row at startLine into grid row 0 with the entry animation, after moveBricks
    /// has lowered startLine and resetShot has shifted the board down one row.
    /// </summary>
    void makeMoreBlock()
    {
        for (int i = 0; i < gridX; i++)								// 한줄
        {
            // Only one pass, j = 0, so every new brick goes to grid row 0 at y 310.
            for (int j = 0; j < 1; j++)			// 몇줄
            {

                if (Levels.Instance.cubes[i, startLine] > 0)
                {
                    makeType = Levels.Instance.cubes[i, startLine + j] / 1000;
                    makeHp = Levels.Instance.cubes[i, startLine + j] % 1000;

                    if (makeType == 1)
                        makeBrick = NGUITools.AddChild(gamePanel, brick_rect);
                    else if (makeType == 2)
                        makeBrick = NGUITools.AddChild(gamePanel, brick_tri_1);
                    else if (makeType == 3)
                        makeBrick = NGUITools.AddChild(gamePanel, brick_tri_2);
                    else if (makeType == 4)
                        makeBrick = NGUITools.AddChild(gamePanel, brick_tri_3);
                    else if (makeType == 5)
                        makeBrick = NGUITools.AddChild(gamePanel, brick_tri_4);
                    else if (makeType > 10 && makeType < 20)
                        makeBrick = NGUITools.AddChild(gamePanel, brick_item);
                    else if (makeType > 20 && makeType < 30)
                        makeBrick = NGUITools.AddChild(gamePanel, brick_obj);

                    makeBrick.transform.localPosition = new Vector2(startX + i * 65, startY - j * 65);
                    makeBrick.name = "BRICK_" + i + "," + j;


                    _makeBrick = makeBrick.GetComponent<BRICK>();
                    _makeBrick.setHp(makeHp);
                    _makeBrick.setItem(makeType);
                    _makeBrick.x = i;
                    _makeBrick.y = j;

                    Vars.bricksArr[i, j] = _makeBrick;

                    if (makeType == 11 || makeType == 12 || makeType == 13 || makeType == 14 || makeType == 15 || makeType == 16 || makeType == 25)
                    {

                    }
                    else
                    {

                        brickArr.Add(makeBrick);

                        
                    }
                    _makeBrick.brickAnim.Play("BRICK_IN");
                    makeBrick = null;
                    _makeBrick = null;

                }


            }


        }
        checkColor();

        if (startLine == 0)
        {
            remailLine.SetActive(false);
        }
        else
        {
            remailLine.SetActive(true);
            remailLine.GetComponent<UILabel>().text = "L i n e    :  " + startLine;
        }
    }

    /// <summary>
    /// Finds the lowest and highest hp among counting bricks and stores them as
    /// ColorManager.startNum and endNum, with zero meaning not set yet; then it rebuilds the
    /// palette and recolours each brick. For hp values 5, 12 and 3, startNum ends at 3 and endNum
    /// at 12.
    /// </summary>
    void checkColor()
    {
        ColorManager.startNum = 0;
        ColorManager.endNum = 0;
        ColorManager.makeColor();

        for (int i = 0; i < brickArr.Count; i++)
        {
            int hp = brickArr[i].GetComponent<BRICK>().hp;
            if (ColorManager.startNum == 0)
            {
                ColorManager.startNum = hp;
            }
            else if (ColorManager.startNum > hp)
            {
                ColorManager.startNum = hp;
            }

            if (ColorManager.endNum == 0)
            {
                ColorManager.endNum = hp;
            }
            else if (ColorManager.endNum < hp)
            {
                ColorManager.endNum = hp;
            }
        }

        ColorManager.makeColor();

        for (int i = 0; i < brickArr.Count; i++)
        {
            brickArr[i].GetComponent<BRICK>().setColor();
        }
    }

    void Update()
    {
		// Continue countdown stops while the shop is open so that buying coins does not use up the
		// time.
		if(continueTimer>0 && !isShop){
			continueTimer-=Time.deltaTime;
			checkContinueGuage();
		}

        // Escape handles the top layer first: a pending purchase blocks it, then it closes the
        // shop, ends or leaves a finished game, closes the review prompt, or toggles pause.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (isPuchase)
                return;
            if (isShop)
            {
                closeShop();

            }
            else if (gameEnd)
            {
                if (continueTimer > 0)
                {
                    continueClose();
                }
                else
                {
                    home();
                }
            }
            else if (isReview)
            {
                isReview = false;
                reviewPanel.SetActive(false);
            }
            else if (isPause)
            {
                resume();
            }
            else
            {
                pause();
            }
        }
        // Aim and fire are ignored whenever any modal state is active.
        if (gameEnd)
            return;
        if (isShop)
            return;
        if (isPuchase)
            return;
        if (isPause)
            return;
        if (isReview)
            return;

        // On release the aim is updated to the release point before firing, so the shot uses the
        // last angle shown.
        if (Input.GetMouseButtonUp(0))
        {
            touchPos.x = Input.mousePosition.x;
            touchPos.y = Input.mousePosition.y;

            touchMove(touchPos);
            touchEnd(touchPos);
        }

        if (Input.GetMouseButton(0))
        {
            touchPos.x = Input.mousePosition.x;
            touchPos.y = Input.mousePosition.y;

            touchMove(touchPos);
        }
    }

    /// <summary>
    /// Maps screen pixels to the 720 by 1280 layout. On a 1080 by 1920 screen with a width ratio of
    /// 1, a touch at the right edge gives px = 540 * (720 / 1080) = 360, and one at the top gives
    /// py = 960 * (1280 / 1920) = 640.
    /// </summary>
    private void touchMove(Vector2 touchPos)
    {
        px = (touchPos.x - Screen.width / 2) * (720f * Vars.screenWid / Screen.width);
        py = (touchPos.y - Screen.height / 2) * (1280f / Screen.height);

        point.transform.localPosition = new Vector2(px, py);


        if (!isShot)
        {
            // The aim only updates when the touch is above the launch ball and below y 410;
            // otherwise the guide keeps its last angle.
            if (point.transform.localPosition.y > ballPos.transform.localPosition.y)
            {
                if (point.transform.localPosition.y < 410)
                {
                    // Angle from the launch ball to the touch, clamped to 7 through 173 degrees so
                    // that a shot is never close to flat along the floor.
                    shotAngle = Mathf.Rad2Deg * Mathf.Atan2(py - ballPos.transform.localPosition.y, px - ballPos.transform.localPosition.x);

                    shotAngle = Mathf.Clamp(shotAngle, 7, 173);

                    if (aaa != 0)
                    {
                        shotAngle = aaa;
                    }
                    guide.checkShow();
                    guide.setAngle(shotAngle, ballPos.transform.localPosition.x);

                }
            }
        }
    }

    /// <summary>
    /// Fires only if the release point lies in the same band touchMove accepts, above the launch
    /// ball and below 410; releasing outside it cancels the shot.
    /// </summary>
    private void touchEnd(Vector2 touchPos)
    {
        py = (touchPos.y - Screen.height / 2) * (1280f / Screen.height);

        if (point.transform.localPosition.y > ballPos.transform.localPosition.y)
        {
            if (point.transform.localPosition.y < 410)
            {
                shotBall();
            }
        }
    }

    /// <summary>
    /// The isShot check prevents a second shot from starting while one is already in progress.
    /// </summary>
    void shotBall()
    {
        if (isShot)
            return;

        isShot = true;
        guide.checkHide();



        shotRoutine = StartCoroutine(shot());

    }

    /// <summary>
    /// Fires the shot: it swaps the booster buttons for the call and undo buttons, snapshots the
    /// board for undo, then takes balls from the pool one at a time, Vars.timeStep seconds apart,
    /// all with the same angle.
    /// </summary>
    IEnumerator shot()
    {
        btnHide(item_powerUp);
        btnHide(item_hpDown);
        btnHide( item_addBall);
        btnShow(callBallBtn);
        btnShow(undoBtn);

        combo = 0;
        firedBallCount = 0;
        shotBallCount = curBallCount;

        // Snapshot is taken before any ball leaves, so undo brings back the board as it was when
        // the shot began.
        makeUndoData();

        removeBallCount = 0;
        ballList = new List<BallScript>();
        addBallList = new List<GameObject>();

        firstBall = null;

        makeBallPos = ballPos.transform.localPosition;
        for (int i = 0; i < shotBallCount; i++)
        {



            // Firing stops while the game is paused and continues from the same ball afterwards.
            while (isPause)
            {
                yield return new WaitForSeconds(0.01f);

            }

            makeBall = ObjectPool.Instance.popBall();
            makeBall.name = "BALL_" + i;
            makeBall.transform.localPosition = makeBallPos;
            makeBall.GetComponent<BallScript>().setVelocity(shotAngle);
            ballList.Add(makeBall.GetComponent<BallScript>());

            // Counter shows the balls still waiting to be fired.
            ballCountTxt.text = "x   " + (curBallCount - (i + 1)).ToString();
            // Power 2, set by the power up booster, makes the fired balls red.
            if (Vars.power == 2)
            {
                makeBall.GetComponent<UISprite>().color = Color.red;
            }
            else
            {
                makeBall.GetComponent<UISprite>().color = ColorManager.ballColor[Vars.colorNum];
            }

            firedBallCount++;
            yield return new WaitForSeconds(Vars.timeStep);

        }
        // After the last ball is fired the launch ball is moved off screen, to y 2000, until
        // resetShot puts it at the landing spot.
        ballPos.transform.localPosition = new Vector2(ballPos.transform.localPosition.x, 2000);
        speedUpTime = 0;
        // Invoke counts scaled time, so multiplying by Time.timeScale makes the first speed up
        // come about 3 real seconds after the last ball is fired.
        Invoke("showSpeedUp", 3 * Time.timeScale);
        shotRoutine = null;
        makeBall = null;
    }

    /// <summary>
    /// Speeds up a long shot in two steps: the first call sets firstSpeedUpTimeScale and schedules
    /// a second call about 4 real seconds later, that call sets secondSpeedUpTimeScale, and any
    /// later call returns at once.
    /// </summary>
    void showSpeedUp()
    {
        if (speedUpTime == 2)
            return;

        speedUp.GetComponent<UISprite>().enabled = true;
        speedUp.GetComponent<Animation>().Play("SpeedUp");

        speedUpTime++;
        if (speedUpTime == 1)
        {
            Time.timeScale = Vars.firstSpeedUpTimeScale;
            Invoke("showSpeedUp", 4 * Time.timeScale);

        }
        else if (speedUpTime == 2)
        {
            Time.timeScale = Vars.secondSpeedUpTimeScale;
        }

    }

    /// <summary>
    /// Ends a turn after every ball is back: it resets the one-turn boosters, moves the launch ball
    /// to where the first ball landed, then opens item bricks, removes used ones and shifts the
    /// rest one row down, and finally schedules moveBricks.
    /// </summary>
    void resetShot()
    {
        Time.timeScale = Vars.startTimeScale;
        if (!isClear)
        {
            btnShow(item_powerUp);
            btnShow(item_hpDown);
            btnShow(item_addBall);
        }
        btnHide(callBallBtn);
        btnHide(undoBtn);

        if (isPowerUp)
        {
            isPowerUp = false;
            Vars.power = 1;
            item_powerUp.GetComponent<UISprite>().color = Color.white;
            ballPos.GetComponent<UISprite>().color = ColorManager.ballColor[Vars.colorNum];

        }

        if (isAdd30)
        {
            isAdd30 = false;
            // Takes back the 30 balls add30 gave, so a 50 ball stack with the bonus fires 80 and
            // returns to 50.
            curBallCount -= 30;
            item_addBall.GetComponent<UISprite>().color = Color.white;
        }

        Vars.power = 1;
        CancelInvoke();
        resetBallCount.enabled = false;
        // firstBall is always set here, because resetShot is only scheduled from removeBall after
        // at least one ball has come back.
        ballPos.transform.localPosition = new Vector2(firstBall.transform.localPosition.x, -496);

        ballCountTxt.text = "x   " + curBallCount.ToString();

        bool isDanger = false;
      
        danger.SetActive(false);
        firstBall.SendMessage("remove");



        if (isClear)
        {
            StartCoroutine(stageClear());
        }
        else
        {
            // Rows are scanned from the bottom up, so a brick moved to y + 1 lies in a row already
            // processed and moves only once per turn.
            for (int x = 0; x < gridX; x++)
            {
                for (int y = gridY - 1; y >= 0; y--)
                {
                    if (Vars.bricksArr[x, y] != null)
                    {
                        // 아이템 벽돌 열기
                        if (Vars.bricksArr[x, y].type == 22 || Vars.bricksArr[x, y].type == 26)
                        {
                            Vars.bricksArr[x, y].setOpen();
                        }

                        if (Vars.bricksArr[x, y].isUsed)
                        {
                            removeItem(Vars.bricksArr[x, y].gameObject);
                            Vars.bricksArr[x, y] = null;
                            
                        }
                        else
                        {
                            if (Vars.bricksArr[x, y + 1] == null)
                            {
                                // Types 24, 25 and 26 never move down.
                                if (Vars.bricksArr[x, y].type == 24 || Vars.bricksArr[x, y].type == 25 || Vars.bricksArr[x, y].type == 26)
                                {

                                }
                                else
                                {
                                    // A brick leaving row 10 sets the danger warning; one that
                                    // reaches row 12 ends the game.
                                    if (Vars.bricksArr[x, y].y == 10)
                                    {

                                        isDanger = true;
                                    }
                                    Vars.bricksArr[x, y].move();
                                    Vars.bricksArr[x, y + 1] = Vars.bricksArr[x, y];
                                    Vars.bricksArr[x, y + 1].y++;
                                    Vars.bricksArr[x, y] = null;

                                   
                                    if (Vars.bricksArr[x, y + 1].y == 12)
                                    {
                                        gameOver();
                                    }
                                }

                            }
                        }
                    }
                }
            }
            
        }
        if(isDanger)
            danger.SetActive(true);
        // Extra-ball markers collected this shot travel to the new launch position.
        for (int i = 0; i < addBallList.Count; i++)
        {
            if (!isClear)
            {
                AudioManager.Instance.Play(Vars.soundSource.getSnd("snd_shotSet"), 0.2f);
                addBallList[i].SendMessage("getMove", ballPos.transform.localPosition);
            }
        }

        // Scaled by Time.timeScale, like the other delays, so the wait is about half a real
        // second.
        Invoke("moveBricks", 0.5f * Time.timeScale);

        System.GC.Collect();
    }



    /// <summary>
    /// Re-enables shooting, then either brings in the next hidden level row or, when none remain,
    /// only recolours the board.
    /// </summary>
    void moveBricks()
    {
        isShot = false;
        if (startLine > 0)
        {
            startLine--;
            makeMoreBlock();
        }
        else
        {
            checkColor();
        }

    }

    /// <summary>
    /// Called for each ball that lands. The first becomes the landing spot and shows the returned
    /// count; every later ball is sent to it. When all fired balls are back and firing has
    /// finished, resetShot is scheduled 0.3 real seconds later.
    /// </summary>
    public void removeBall(GameObject ballObj)
    {
        removeBallCount++;
        ballList.Remove(ballObj.GetComponent<BallScript>());

        if (firstBall == null)
        {
            resetBallCount.enabled = true;
            resetBallCount.transform.localPosition = new Vector3(ballObj.transform.localPosition.x, resetBallCount.transform.localPosition.y, 0);
            firstBall = ballObj;
        }
        else
        {
            ballObj.GetComponent<BallScript>().move(firstBall.transform.localPosition);

        }

        resetBallCount.text = "x   " + removeBallCount;

        if (removeBallCount == firedBallCount)
        {

            // While the shot coroutine is still running, the turn is not ended here even if all
            // balls fired so far are back.
            if (shotRoutine == null)
            {
                CancelInvoke();
                Invoke("resetShot", 0.3f * Time.timeScale);
            }
        }
    }

    /// <summary>
    /// Ball that fell into a hole is placed at the landing spot, or at the launch ball if none has
    /// landed yet, and then counted as returned.
    /// </summary>
    public void inHole(GameObject ballObj)
    {
        if (firstBall == null)
        {
            ballObj.transform.localPosition = ballPos.transform.localPosition;
        }
        else
        {
            ballObj.transform.localPosition = firstBall.transform.localPosition;
        }
        removeBall(ballObj);
    }

    /// <summary>
    /// Clears the brick's grid cell, plays the pop effect in the current colour set and awards the
    /// combo. Example: three bricks in one shot add 10, 20 and 30, for 60 points.
    /// </summary>
    public void removeBrick(GameObject obj)
    {
        BRICK brick = obj.GetComponent<BRICK>();

        Vars.bricksArr[brick.x, brick.y] = null;

        GameObject effectObj = NGUITools.AddChild(gamePanel, popEffect[Vars.colorNum]);
        effectObj.transform.localPosition = obj.transform.localPosition;



        brickArr.Remove(obj);
        // Stage is marked cleared only when no counting brick is left and no level rows are still
        // hidden; resetShot then starts stageClear.
        if (brickArr.Count == 0 && startLine == 0)
        {
            isClear = true;
        }

        combo += 10;
        score+=combo;
        scoreTxt.text = score.ToString();

        starObj.getScore(score);


        GameObject makeObj = NGUITools.AddChild(gamePanel, scoreEff);
        makeObj.transform.localPosition = obj.transform.localPosition;
        makeObj.SendMessage("setScore", combo);


        Destroy(obj);
    }

    public void removeItem(GameObject obj)
    {
        Destroy(obj);
    }

    /// <summary>
    /// Stops any further firing and sends every ball in flight to the landing spot, or to the
    /// launch x on the bottom line if no ball has landed yet.
    /// </summary>
    public void callBall()
    {
        if (!isShot)
            return;

        AudioManager.Instance.Play(Vars.soundSource.getSnd("snd_call"), 1.0f);


        if (shotRoutine != null)
        {
            StopCoroutine(shotRoutine);
            shotRoutine = null;


        }

        for (int i = 0; i < ballList.Count; i++)
        {
            if (firstBall != null)
            {
                ballList[i].callHome(firstBall.transform.localPosition);
            }
            else
            {
                ballList[i].callHome(new Vector3(ballPos.transform.localPosition.x, -496, 0));
            }
        }
    }

    /// <summary>
    /// Drops an extra-ball marker where the item was hit; resetShot sends it to the launch spot.
    /// </summary>
    public void addBall(GameObject obj)
    {
        GameObject go = NGUITools.AddChild(gamePanel, addBallPrefab);
        go.transform.localPosition = obj.transform.localPosition;
        addBallList.Add(go);

        addBallNum++;
    }

    public void ballAdd()
    {
        curBallCount++;
        ballCountTxt.text = "x   " + curBallCount.ToString();
    }

    /// <summary>
    /// Deals one hit to every brick in grid row y, across all columns.
    /// </summary>
    public void Lazer_V(int y)
    {
        for (int i = 0; i < gridX; i++)
        {
            if (Vars.bricksArr[i, y] != null)
            {
                Vars.bricksArr[i, y].remove(1);
            }
        }
    }

    /// <summary>
    /// Deals one hit to every brick in column x, through all rows.
    /// </summary>
    public void Lazer_H(int x)
    {
        for (int i = 0; i < gridY; i++)
        {
            if (Vars.bricksArr[x, i] != null)
            {
                 Vars.bricksArr[x, i].remove(1);
            }
        }

    }

    /// <summary>
    /// Collects the bricks in the 3 by 3 block around (x, y), cut off at column 0, column 10 and
    /// row 0, and deals each one hit. Unity objects test false when null, so empty cells are
    /// skipped. All targets are gathered before any hit is dealt, so the checks read the grid as it
    /// was when the bomb went off.
    /// </summary>
    public void bomb(int x, int y)
    {
        List<BRICK> removeBrick = new List<BRICK>();
        if (x == 0)
        {
            if (y == 0)
            {
                if (Vars.bricksArr[x, y])
                    removeBrick.Add(Vars.bricksArr[x, y]);
                if (Vars.bricksArr[x, y + 1])
                    removeBrick.Add(Vars.bricksArr[x, y + 1]);
                if (Vars.bricksArr[x + 1, y])
                    removeBrick.Add(Vars.bricksArr[x + 1, y]);
                if (Vars.bricksArr[x + 1, y + 1])
                    removeBrick.Add(Vars.bricksArr[x + 1, y + 1]);
            }
            else
            {
                if (Vars.bricksArr[x, y - 1])
                    removeBrick.Add(Vars.bricksArr[x, y - 1]);
                if (Vars.bricksArr[x, y])
                    removeBrick.Add(Vars.bricksArr[x, y]);
                if (Vars.bricksArr[x, y + 1])
                    removeBrick.Add(Vars.bricksArr[x, y + 1]);
                if (Vars.bricksArr[x + 1, y - 1])
                    removeBrick.Add(Vars.bricksArr[x + 1, y - 1]);
                if (Vars.bricksArr[x + 1, y])
                    removeBrick.Add(Vars.bricksArr[x + 1, y]);
                if (Vars.bricksArr[x + 1, y + 1])
                    removeBrick.Add(Vars.bricksArr[x + 1, y + 1]);
            }
        }
        else if (x == 10)
        {
            if (y == 0)
            {
                if (Vars.bricksArr[x, y])
                    removeBrick.Add(Vars.bricksArr[x, y]);
                if (Vars.bricksArr[x, y + 1])
                    removeBrick.Add(Vars.bricksArr[x, y + 1]);
                if (Vars.bricksArr[x - 1, y])
                    removeBrick.Add(Vars.bricksArr[x - 1, y]);
                if (Vars.bricksArr[x - 1, y + 1])
                    removeBrick.Add(Vars.bricksArr[x - 1, y + 1]);
            }
            else
            {
                if (Vars.bricksArr[x, y - 1])
                    removeBrick.Add(Vars.bricksArr[x, y - 1]);
                if (Vars.bricksArr[x, y])
                    removeBrick.Add(Vars.bricksArr[x, y]);
                if (Vars.bricksArr[x, y + 1])
                    removeBrick.Add(Vars.bricksArr[x, y + 1]);
                if (Vars.bricksArr[x - 1, y - 1])
                    removeBrick.Add(Vars.bricksArr[x - 1, y - 1]);
                if (Vars.bricksArr[x - 1, y])
                    removeBrick.Add(Vars.bricksArr[x - 1, y]);
                if (Vars.bricksArr[x - 1, y + 1])
                    removeBrick.Add(Vars.bricksArr[x - 1, y + 1]);
            }
        }
        else
        {
            if (y == 0)
            {
                if (Vars.bricksArr[x - 1, y])
                    removeBrick.Add(Vars.bricksArr[x - 1, y]);
                if (Vars.bricksArr[x - 1, y + 1])
                    removeBrick.Add(Vars.bricksArr[x - 1, y + 1]);
                if (Vars.bricksArr[x, y])
                    removeBrick.Add(Vars.bricksArr[x, y]);
                if (Vars.bricksArr[x, y + 1])
                    removeBrick.Add(Vars.bricksArr[x, y + 1]);
                if (Vars.bricksArr[x + 1, y])
                    removeBrick.Add(Vars.bricksArr[x + 1, y]);
                if (Vars.bricksArr[x + 1, y + 1])
                    removeBrick.Add(Vars.bricksArr[x + 1, y + 1]);
            }
            else
            {
                if (Vars.bricksArr[x - 1, y - 1])
                    removeBrick.Add(Vars.bricksArr[x - 1, y - 1]);
                if (Vars.bricksArr[x - 1, y])
                    removeBrick.Add(Vars.bricksArr[x - 1, y]);
                if (Vars.bricksArr[x - 1, y + 1])
                    removeBrick.Add(Vars.bricksArr[x - 1, y + 1]);
                if (Vars.bricksArr[x, y - 1])
                    removeBrick.Add(Vars.bricksArr[x, y - 1]);
                if (Vars.bricksArr[x, y])
                    removeBrick.Add(Vars.bricksArr[x, y]);
                if (Vars.bricksArr[x, y + 1])
                    removeBrick.Add(Vars.bricksArr[x, y + 1]);
                if (Vars.bricksArr[x + 1, y - 1])
                    removeBrick.Add(Vars.bricksArr[x + 1, y - 1]);
                if (Vars.bricksArr[x + 1, y])
                    removeBrick.Add(Vars.bricksArr[x + 1, y]);
                if (Vars.bricksArr[x + 1, y + 1])
                    removeBrick.Add(Vars.bricksArr[x + 1, y + 1]);
            }
        }

        for (int i = 0; i < removeBrick.Count; i++)
        {
            removeBrick[i].remove(1);
        }

    }

    /// <summary>
    /// Power up booster: it uses a stored charge, or else 100 coins, or else opens the shop. It
    /// doubles ball power for the next shot only, because resetShot sets it back.
    /// </summary>
    void powerUp(GameObject obj)
    {
        if (isShot)
            return;
        AudioManager.Instance.Play(Vars.soundSource.getSnd("snd_btn"), 1.0f);
        // A second press in the same turn plays the click sound but charges nothing.
        if (isPowerUp)
            return;
        if (Vars.powerUp > 0)
        {
            Vars.powerUp--;
            PlayerPrefs.SetInt("powerUp", Vars.powerUp);
            setItem();
        }
        else if (Vars.coin >= 100)
        {
            Vars.coin -= 100;
            PlayerPrefs.SetInt("coin", Vars.coin);
            LoadVars.Instance.useCoin();
        }
        else
        {
            shopInit();
            return;
        }
        
        isPowerUp = true;
        Vars.power = 2;
        obj.GetComponent<UISprite>().color = Color.gray;
        ballPos.GetComponent<UISprite>().color = Color.red;
        itemEffect.color = Color.red;
        itemEffect.GetComponent<Animation>().Play("addBall");
        AndroidGoogleAnalytics.Instance.SendEvent("USE ITEM ", "STAGE", "POWER UP", 1);
    }

    /// <summary>
    /// Cuts every counting brick's hp at once by a third, but by at least 3. Example: hp 30 loses
    /// 10 and keeps 20, hp 7 loses 3 and keeps 4, hp 2 drops to -1 and is removed.
    /// </summary>
    void hpDown()
    {
        if (isShot)
            return;
        AudioManager.Instance.Play(Vars.soundSource.getSnd("snd_btn"), 1.0f);
        if (Vars.hpDown > 0)
        {
            Vars.hpDown--;
            PlayerPrefs.SetInt("hpDown", Vars.hpDown);
            setItem();
        }
        else if (Vars.coin >= 100)
        {
            Vars.coin -= 100;
            PlayerPrefs.SetInt("coin", Vars.coin);
            LoadVars.Instance.useCoin();
        }
        else
        {
            shopInit();
            return;
        }
        

        NGUITools.AddChild(framePanel, hpDownEffect);

        int lastArrNum = brickArr.Count;
        // Destroyed bricks are gathered first and removed after the loop, because removeBrick
        // takes them out of brickArr, the list being looped over.
        List<GameObject> removeBrickArr = new List<GameObject>();
        for (int i = 0; i < lastArrNum; i++)
        {
            int down = brickArr[i].GetComponent<BRICK>().hp / 3;
            if (down < 3)
                down = 3;
            brickArr[i].GetComponent<BRICK>().hp -= down;
            brickArr[i].GetComponent<BRICK>().hpTxt.text = brickArr[i].GetComponent<BRICK>().hp.ToString();

            brickArr[i].GetComponent<BRICK>().setColor();
            if (brickArr[i].GetComponent<BRICK>().hp <= 0)
            {

                removeBrickArr.Add(brickArr[i]);
            }


        }
        foreach (GameObject removeObj in removeBrickArr)
        {
            removeBrick(removeObj);
        }

        // The booster can clear the stage by itself, so the clear check runs here as well as in
        // resetShot.
        if (brickArr.Count == 0 && startLine == 0)
        {
            isClear = true;
            StartCoroutine(stageClear());
        }
        gamePanel.GetComponent<Animation>().Play("hpDown");
        AndroidGoogleAnalytics.Instance.SendEvent("USE ITEM ", "STAGE", "HP DOWN", 1);
    }

    /// <summary>
    /// +30 balls booster: it uses a stored charge, or 100 coins, or opens the shop, and only once
    /// per turn.
    /// </summary>
    void add30(GameObject obj)
    {
        if (isShot)
            return;
        AudioManager.Instance.Play(Vars.soundSource.getSnd("snd_btn"), 1.0f);
        if (isAdd30)
            return;
        if (Vars.addBall > 0)
        {
            Vars.addBall--;
            PlayerPrefs.SetInt("addBall", Vars.addBall);
            setItem();
        }
        else if (Vars.coin >= 100)
        {
            Vars.coin -= 100;
            PlayerPrefs.SetInt("coin", Vars.coin);
            LoadVars.Instance.useCoin();
        }
        else
        {
            shopInit();
            return;
        }
        isAdd30 = true;
        curBallCount += 30;

        ballCountTxt.text = "x   " + curBallCount.ToString();

        obj.GetComponent<UISprite>().color = Color.gray;
        itemEffect.color = Color.white;
        itemEffect.GetComponent<Animation>().Play("addBall");

        AndroidGoogleAnalytics.Instance.SendEvent("USE ITEM ", "STAGE", "PLUS BALL", 1);
    }

    /// <summary>
    /// Stores the ball count, the score and every grid cell encoded as type * 1000 + hp, zero
    /// meaning empty. Opened item and bomb bricks are saved as types 23 and 27, so they stay open
    /// when rebuilt.
    /// </summary>
    void makeUndoData()
    {
        UNDO_DATA.ballCount = shotBallCount;
        UNDO_DATA.score = score;

        UNDO_DATA.undoBrick = new int[gridX, gridY];

        for (int i = 0; i < gridX; i++)
        {
            for (int j = 0; j < gridY; j++)
            {
                if (Vars.bricksArr[i, j] != null)
                {
                    int type = Vars.bricksArr[i, j].type;          //타입을 설정해줌.
                    if (type == 22 && Vars.bricksArr[i, j].isOpen)      //아이템 블럭 
                    {
                        type = 23;
                    }
                    if (type == 26 && Vars.bricksArr[i, j].isOpen)       //폭발 블럭
                    {
                        type = 27;
                    }

                    UNDO_DATA.undoBrick[i, j] = type * 1000 + Vars.bricksArr[i, j].hp;
                }
                else
                {
                    UNDO_DATA.undoBrick[i, j] = 0;
                }
            }
        }
    }

    /// <summary>
    /// Rewinds the current shot: it costs a stored undo or 50 coins, and with neither it pauses and
    /// opens the shop. It then removes the balls in flight and the extra-ball markers, restores the
    /// score, and rebuilds every brick from UNDO_DATA at the grid rows saved before the shot.
    /// </summary>
    void undo()
    {
        if (!isShot)
            return;


        if (Vars.undo > 0)
        {
            Vars.undo--;
            PlayerPrefs.SetInt("undo", Vars.undo);
            setItem();
            AndroidGoogleAnalytics.Instance.SendEvent("UNDO_free", Vars.selectStage.ToString(), "1", 1);
        }
        else if (Vars.coin >= 50)
        {
            Vars.coin -= 50;
            PlayerPrefs.SetInt("coin", Vars.coin);
            AndroidGoogleAnalytics.Instance.SendEvent("UNDO", Vars.selectStage.ToString(), "1", 1);

            LoadVars.Instance.useCoin();
        }
        else
        {
            // Setting pause here makes closeShop reopen the pause panel when the shop is closed.
            Vars.pause = true;
            isPause = true;
            shopInit();
            return;
        }
        AudioManager.Instance.Play(Vars.soundSource.getSnd("snd_call"), 1.0f);
        if (shotRoutine != null)
        {
            StopCoroutine(shotRoutine);
            shotRoutine = null;


        }

        for (int i = 0; i < ballList.Count; i++)
        {
            ballList[i].remove();
        }

        firstBall = null;
        isClear = false;
        score = UNDO_DATA.score;
        scoreTxt.text = score.ToString();
        starObj.set();
        starObj.getScore(score);

        Time.timeScale = Vars.startTimeScale;

        btnShow(item_powerUp);
        btnShow(item_hpDown);
        btnShow( item_addBall);
        btnHide( callBallBtn);
        btnHide( undoBtn);


        CancelInvoke();

        resetBallCount.enabled = false;
        // Launch ball returns to where the undone shot started.
        ballPos.transform.localPosition = makeBallPos;

        ballCountTxt.text = "x   " + curBallCount.ToString();



        danger.SetActive(false);

        for (int i = 0; i < addBallList.Count; i++)
        {
            Destroy(addBallList[i]);
        }



        // Every child of the play panel goes, including effects and pooled balls under it, before
        // the board is rebuilt.
        foreach (Transform GoChild in gamePanel.transform)
        {
            Destroy(GoChild.gameObject);

        }

        brickArr = new List<GameObject>();
        Vars.bricksArr = new BRICK[gridX, gridY];

        for (int i = 0; i < gridX; i++)
        {
            for (int j = 0; j < gridY; j++)
            {
                Vars.bricksArr[i, j] = null;
            }
        }


        for (int i = 0; i < gridX; i++)
        {
            for (int j = 0; j < gridY; j++)
            {

                if (UNDO_DATA.undoBrick[i,j]>0)
                {
                    makeType = UNDO_DATA.undoBrick[i, j] / 1000;
                    makeHp = UNDO_DATA.undoBrick[i, j] % 1000;

                    if (makeType == 1)
                        makeBrick = NGUITools.AddChild(gamePanel, brick_rect);
                    else if (makeType == 2)
                        makeBrick = NGUITools.AddChild(gamePanel, brick_tri_1);
                    else if (makeType == 3)
                        makeBrick = NGUITools.AddChild(gamePanel, brick_tri_2);
                    else if (makeType == 4)
                        makeBrick = NGUITools.AddChild(gamePanel, brick_tri_3);
                    else if (makeType == 5)
                        makeBrick = NGUITools.AddChild(gamePanel, brick_tri_4);
                    else if (makeType > 10 && makeType < 20)
                        makeBrick = NGUITools.AddChild(gamePanel, brick_item);
                    else if (makeType > 20 && makeType < 30)
                        makeBrick = NGUITools.AddChild(gamePanel, brick_obj);

                    makeBrick.transform.localPosition = new Vector2(startX + i * 65, startY - j * 65);
                    makeBrick.name = "BRICK_" + i + "," + j;

                   
                    _makeBrick = makeBrick.GetComponent<BRICK>();
                    _makeBrick.setHp(makeHp);
                    _makeBrick.setItem(makeType);
                    _makeBrick.x = i;
                    _makeBrick.y = j;

                    Vars.bricksArr[i, j] = _makeBrick;

                    // Same counting rule as in makeStage, so the restored brickArr matches the
                    // restored grid.
                    if (makeType == 11 || makeType == 12 || makeType == 13 || makeType == 14 || makeType == 15 || makeType == 16 || makeType == 25)
                    {

                    }
                    else
                    {
                        brickArr.Add(makeBrick);
                    }

                    makeBrick = null;
                    _makeBrick = null;
                }

            }
        }
        checkColor();
        isShot = false;
        System.GC.Collect();
    }


    /// <summary>
    /// Snaps the button to the shown row at y -576, then slides it 200 units down to -776 over 0.3
    /// seconds. Any older tween is destroyed first so that only one tween drives the button.
    /// </summary>
    void btnHide(GameObject btn)
    {

        btn.transform.localPosition = new Vector3(btn.transform.localPosition.x, -576, 0);
        if (btn.GetComponent<TweenPosition>())
            Destroy(btn.GetComponent<TweenPosition>());

         TweenPosition tween = btn.AddComponent<TweenPosition>();
         tween.from = btn.transform.localPosition;
         tween.to = btn.transform.localPosition+new Vector3(0,-200,0);
         tween.duration = 0.3f;
         tween.enabled = true;


    }

    /// <summary>
    /// Mirror of btnHide: it snaps the button to -776 and slides it up to -576.
    /// </summary>
    void btnShow(GameObject btn)
    {

        btn.transform.localPosition = new Vector3(btn.transform.localPosition.x, -776, 0);
        if (btn.GetComponent<TweenPosition>())
            Destroy(btn.GetComponent<TweenPosition>());

         TweenPosition tween = btn.AddComponent<TweenPosition>();
         tween.from = btn.transform.localPosition;
         tween.to = btn.transform.localPosition+new Vector3(0,200,0);
         tween.duration = 0.3f;
         tween.enabled = true;


    }

    /// <summary>
    /// Runs once per loss: a second call while the game is already over returns. It opens the
    /// continue panel about a second later and starts a 10 second countdown at the current continue
    /// price.
    /// </summary>
    void gameOver()
    {
        if (gameEnd)
            return;
        Time.timeScale = Vars.startTimeScale;
        gameEnd = true;
        gameResultTxt.text = "R     E     S     U     L     T";

        Invoke("showContinuePanel", 1f * Time.timeScale);

        result_star.SetActive(false);
        result_fail.SetActive(false);
        result_continue.SetActive(true);
        continueGauge.fillAmount = 1.0f;
		// First continue costs 50 coins, the second 100, the third 150.
		int cost = 50+50*continueTime;
        continueCostTxt.text =cost.ToString ();
        continueTimer=10;
    }

    void showContinuePanel()
    {
        AdMobManager.Instance.bannerShow_1();
        AudioManager.Instance.Play(Vars.soundSource.getSnd("snd_continue"), 0.2f);
        resultPanel.SetActive(true);
        // Double chance offer appears only on a second game over on the same stage, with the
        // second failure slot still empty.
        if (firstFailedStageNum == Vars.selectStage && secondFailedStageNum == 0)
        {
            viewDoubleChance();
        }
    }

    /// <summary>
    /// Charges the continue price and restarts play through gameContinue; without enough coins it
    /// opens the shop instead.
    /// </summary>
    void continueGame()
    {
        AudioManager.Instance.Play(Vars.soundSource.getSnd("snd_btn"), 1.0f);
        int cost = 50 + 50 * continueTime;
        if (Vars.coin >= cost)
        {
            Vars.coin -= cost;
            PlayerPrefs.SetInt("coin", Vars.coin);
            checkCoin();
            continueTime++;
            StartCoroutine(gameContinue());
            AndroidGoogleAnalytics.Instance.SendEvent("CONTINUE", "STAGE", Vars.selectStage.ToString() + "_" + cost.ToString(), 1);
            LoadVars.Instance.useCoin();
        }
        else
        {
            shopInit();
        }
    }

    void checkContinueGuage()
    {
        // Gauge drains as the countdown runs; at zero the continue offer closes as a loss.
        continueGauge.fillAmount = continueTimer / 7;

        if (continueTimer <= 0)
        {
            continueClose();
        }
    }

    void closeContinuePanel()
    {
        AudioManager.Instance.Play(Vars.soundSource.getSnd("snd_btn"), 1.0f);
        continueClose();
    }

    /// <summary>
    /// Turns the continue panel into the failed result and records the failure. Example: losing
    /// stage 40 sets the first slot to 40; losing stage 40 again shows the offer in
    /// showContinuePanel, and this call then fills the second slot, so no further offers appear
    /// until a clear.
    /// </summary>
    void continueClose(){
        AudioManager.Instance.Play(Vars.soundSource.getSnd("snd_gameOver"),1);
		continueTimer = 0;
		gameResultTxt.text = "L   E   V   E   L      " + Vars.selectStage.ToString();
		result_star.SetActive(false);
		result_fail.SetActive(true);
		result_continue.SetActive(false);
		AdMobManager.Instance.bannerShow_2();


        AndroidGoogleAnalytics.Instance.SendEvent("STAGE RESULT", Vars.selectStage.ToString(), "FAILED ", 1);


        if (firstFailedStageNum == 0)
        {
            firstFailedStageNum = Vars.selectStage;
        }
        else if (secondFailedStageNum == 0)
        {

            secondFailedStageNum = Vars.selectStage;

        }
	}

    /// <summary>
    /// Clears every brick from row 10 downwards, both counted and uncounted ones, then gives play
    /// back after a second unless that removal cleared the stage.
    /// </summary>
    IEnumerator gameContinue()
    {
        AdMobManager.Instance.bannerShow_1();
		continueTimer = 0;
		resultPanel.SetActive(false);
        yield return new WaitForSeconds(0.5f);
        List<GameObject> continueRemoveArr = new List<GameObject>();
        for (int i = 0; i < brickArr.Count; i++)
        {
            if (brickArr[i].GetComponent<BRICK>().y >= 10)
            {
                continueRemoveArr.Add(brickArr[i]);
                BRICK cBrick = brickArr[i].GetComponent<BRICK>();
                Vars.bricksArr[cBrick.x, cBrick.y] = null;

            }
        }

        // A second pass clears cells that are not in brickArr, such as item bricks, which the
        // first loop cannot reach.
        for (int x = 0; x < gridX; x++)
        {
            for (int y = 10; y < gridY; y++)
            {
                if (Vars.bricksArr[x, y] != null)
                {
                    Destroy(Vars.bricksArr[x, y].gameObject);
                    Vars.bricksArr[x, y] = null;
                }
            }
        }

        for (int i = 0; i < continueRemoveArr.Count; i++)
        {
            GameObject effectObj = NGUITools.AddChild(gamePanel, popEffect[Vars.colorNum]);
            effectObj.transform.localPosition = continueRemoveArr[i].transform.localPosition;
            brickArr.Remove(continueRemoveArr[i]);
            Destroy(continueRemoveArr[i]);
            // Removing the bottom rows can empty the board, in which case the stage clear starts
            // here.
            if (brickArr.Count == 0 && startLine == 0)
            {
                isClear = true;
                StartCoroutine(stageClear());
            }
        }
        danger.SetActive(false);
        if (isClear)
            yield break;

        yield return new WaitForSeconds(1f);
        gameEnd = false;
        isShot = false;
    }

    /// <summary>
    /// Shows the clear result: it resets the failure record, reports achievements 0 to 4 for stages
    /// 10, 30, 100, 150 and 200, saves the star count and reveals the stars one at a time.
    /// </summary>
    IEnumerator stageClear()
    {

		firstFailedStageNum = 0;
		secondFailedStageNum = 0;

		if(Vars.selectStage==10){
			NativeManager.Instance.achivementComplete(0);
		}else if(Vars.selectStage==30){
			NativeManager.Instance.achivementComplete(1);
		}else if(Vars.selectStage==100){
			NativeManager.Instance.achivementComplete(2);
		}else if(Vars.selectStage==150){
			NativeManager.Instance.achivementComplete(3);
		}else if(Vars.selectStage==200){
			NativeManager.Instance.achivementComplete(4);
		}


        AudioManager.Instance.Play(Vars.soundSource.getSnd("snd_win"), 1.0f);

        gameResultTxt.text = "L   E   V   E   L      " + Vars.selectStage.ToString();

        Time.timeScale = Vars.startTimeScale;
        gameEnd = true;
		ballPos.transform.localPosition=new Vector2(ballPos.transform.localPosition.x,2000);
		// isShot stays true so the board cannot be aimed at behind the result panel.
		isShot=true;
		yield return new WaitForSeconds(0.1f * Time.timeScale);
        if (Vars.selectStage == 10 || Vars.selectStage == 30 || Vars.selectStage == 100 || Vars.selectStage == 150 || Vars.selectStage == 200)
        {
            // First clear of an achievement stage, with no stars saved yet for it, shows the
            // result without a banner.
            if (Vars.starArr[Vars.selectStage - 1] == 0)
            {

                showResultPanelWithoutAds();

            }
            else
            {
                showResultPanel();
            }
        }
        else
        {
            showResultPanel();
        }
		result_star.SetActive(true);
		result_star.transform.Find("star_1").GetComponent<UISprite>().enabled=false;
		result_star.transform.Find("star_2").GetComponent<UISprite>().enabled=false;
		result_star.transform.Find("star_3").GetComponent<UISprite>().enabled=false;
		
        // On the highest unlocked stage the next button is dimmed and its collider turned off.
        if (Vars.maxStage == Vars.selectStage)
        {

            result_star.transform.Find("next").GetComponent<UISprite>().alpha = 0.5f;
            result_star.transform.Find("next").GetComponent<BoxCollider>().enabled = false;
        }
        result_continue.SetActive(false);
		result_fail.SetActive(false);


        AndroidGoogleAnalytics.Instance.SendEvent("STAGE RESULT", Vars.selectStage.ToString(), "CLEAR ", 1);
        yield return new WaitForSeconds(0.3f);

        // starObj.getStar(score) decides both the saved stars and how many are revealed: more than
        // 0 shows one, more than 1 shows two, more than 2 shows three.
        LoadVars.Instance.saveStar(starObj.getStar(score));

        if (starObj.getStar(score) > 0)
        {
			result_star.transform.Find("star_1").GetComponent<UISprite>().enabled=true;
			result_star.transform.Find("star_1").GetComponent<Animation>().Play("StarEff");
            yield return new WaitForSeconds(0.3f);
        }

        if (starObj.getStar(score) > 1)
        {
			result_star.transform.Find("star_2").GetComponent<UISprite>().enabled=true;
			result_star.transform.Find("star_2").GetComponent<Animation>().Play("StarEff");
            yield return new WaitForSeconds(0.3f);
        }

        if (starObj.getStar(score) > 2)
        {
			result_star.transform.Find("star_3").GetComponent<UISprite>().enabled=true;
			result_star.transform.Find("star_3").GetComponent<Animation>().Play("StarEff");
            yield return new WaitForSeconds(0.3f);
        }
       
    }

    void showResultPanel()
    {
        AdMobManager.Instance.bannerShow_2();
      
        resultPanel.SetActive(true);
    }

    void showResultPanelWithoutAds()
    {

        resultPanel.SetActive(true);
    }

    /// <summary>
    /// Restarts the same level, with an interstitial once playTime reaches a threshold set by stage
    /// band: 4 up to stage 10, 3 up to 30, 2 up to 150, and 1 after that. Otherwise only a banner
    /// is shown. For example, a third play of stage 25 shows an interstitial.
    /// </summary>
    void replay()
    {
        
        if (Vars.selectStage <= 10)
        {
            if (Vars.playTime >= 4)
            {
                AdMobManager.Instance.ShowInterstitialAd();
            }
            else
            {
                AdMobManager.Instance.bannerShow_1();
            }

        }
        else if (Vars.selectStage <= 30)
        {
            if (Vars.playTime >= 3)
            {
                AdMobManager.Instance.ShowInterstitialAd();
            }
            else
            {
                AdMobManager.Instance.bannerShow_1();
            }
        }
        else if (Vars.selectStage <= 150)
        {
            if (Vars.playTime >= 2)
            {
                AdMobManager.Instance.ShowInterstitialAd();
            }
            else
            {
                AdMobManager.Instance.bannerShow_1();
            }
        }
        else
        {
            if (Vars.playTime >= 1)
            {
                AdMobManager.Instance.ShowInterstitialAd();
            }
            else
            {
                AdMobManager.Instance.bannerShow_1();
            }
        }

        AudioManager.Instance.Play(Vars.soundSource.getSnd("snd_btn"), 1.0f);
        // Unlike the other delayed calls, this one is not multiplied by Time.timeScale.
        Invoke("gameInit", 0.5f);
    }
    /// <summary>
    /// Same ad rule as replay; it then moves to the next stage number and loads it.
    /// </summary>
    void nextStage()
    {
        if (Vars.selectStage <= 10)
        {
            if (Vars.playTime >= 4)
            {
                AdMobManager.Instance.ShowInterstitialAd();
            }
            else
            {
                AdMobManager.Instance.bannerShow_1();
            }
            
        }
        else if (Vars.selectStage <= 30)
        {
            if (Vars.playTime >= 3)
            {
                AdMobManager.Instance.ShowInterstitialAd();
            }
            else
            {
                AdMobManager.Instance.bannerShow_1();
            }
        }
		else if(Vars.selectStage<=150)
        {
			if (Vars.playTime >= 2)
            {
                AdMobManager.Instance.ShowInterstitialAd();
            }
            else
            {
                AdMobManager.Instance.bannerShow_1();
            }
        }else{
			if (Vars.playTime >= 1)
            {
                AdMobManager.Instance.ShowInterstitialAd();
            }
            else
            {
                AdMobManager.Instance.bannerShow_1();
            }
        }

        AudioManager.Instance.Play(Vars.soundSource.getSnd("snd_btn"), 1.0f);
        Vars.selectStage++;
        Invoke("loadStage", 0.5f * Time.timeScale);
        // Feeds the review check in makeStage, which fires when the count is a multiple of 15.
        Vars.checkPlay++;
       
    }
    /// <summary>
    /// Button handlers for pause, resume and home play the click sound and then call the real
    /// action about 0.1 real seconds later.
    /// </summary>
    void pauseGame()
    {
        AudioManager.Instance.Play(Vars.soundSource.getSnd("snd_btn"), 1.0f);
        Invoke("pause", 0.1f * Time.timeScale);
    }
    void resumeGame()
    {
        AudioManager.Instance.Play(Vars.soundSource.getSnd("snd_btn"), 1.0f);
        Invoke("resume", 0.1f * Time.timeScale);
    }

    void goHome()
    {
        
        AudioManager.Instance.Play(Vars.soundSource.getSnd("snd_btn"), 1.0f);
        Invoke("home", 0.1f * Time.timeScale);
    }

    /// <summary>
    /// Ignored after game over and while the shop is open; Vars.pause is also set so the shot
    /// coroutine holds firing.
    /// </summary>
    void pause()
    {
        if (gameEnd)
            return;
        if (isShop)
            return;
        AdMobManager.Instance.bannerShow_2();
        Vars.pause = true;
        isPause = true;
        pausePanel.SetActive(true);
    }

    void resume()
    {
        AdMobManager.Instance.bannerShow_1();
        Vars.pause = false;
        isPause = false;
        pausePanel.SetActive(false);
    }

    /// <summary>
    /// Shows an interstitial and returns to the stage select scene.
    /// </summary>
    void home(){

		AdMobManager.Instance.ShowInterstitialAd();
        SceneManager.LoadScene("STAGE");
    }

   /// <summary>
   /// Moves to the next colour set, wrapping to 0 after the last one in ColorManager.minColor,
   /// saves it, and recolours the bricks, the launch ball and the balls in flight.
   /// </summary>
   void changeDay(){
       AudioManager.Instance.Play(Vars.soundSource.getSnd("snd_btn"), 1.0f);
		Vars.colorNum++;
		if(Vars.colorNum==ColorManager.minColor.Length){
			Vars.colorNum=0;
		}
		PlayerPrefs.SetInt("colorNum",Vars.colorNum);
		ColorManager.makeColor();
		for(int i=0;i<brickArr.Count;i++){
			brickArr[i].GetComponent<BRICK>().setColor();
		}

        setDay();


        ballPos.GetComponent<UISprite>().color = ColorManager.ballColor[Vars.colorNum];
        for(int i=0;i<ballList.Count;i++){
            ballList[i].GetComponent<UISprite>().color=ColorManager.ballColor[Vars.colorNum];
        }
	}
    void setDay()
    {


    }

    /// <summary>
    /// For each booster and for undo, a stored count shows as "xN" with the coin icon hidden; with
    /// no stock the price is shown next to the coin icon instead, 100 for boosters and 50 for undo.
    /// </summary>
    void setItem()
    {
        if (Vars.hpDown > 0)
        {
            item_hpDown.transform.Find("coinImg").GetComponent<UISprite>().enabled = false;
            item_hpDown.transform.Find("itemCountTxt").GetComponent<UILabel>().text = "x" + Vars.hpDown;
            item_hpDown.transform.Find("itemCountTxt").transform.localPosition = new Vector3(0, -29, 0);
        }
        else
        {
            item_hpDown.transform.Find("coinImg").GetComponent<UISprite>().enabled = true;
            item_hpDown.transform.Find("itemCountTxt").GetComponent<UILabel>().text = "100";
            item_hpDown.transform.Find("itemCountTxt").transform.localPosition = new Vector3(15, -29, 0);
        }

        if (Vars.addBall > 0)
        {
            item_addBall.transform.Find("coinImg").GetComponent<UISprite>().enabled = false;
            item_addBall.transform.Find("itemCountTxt").GetComponent<UILabel>().text = "x" + Vars.addBall;
            item_addBall.transform.Find("itemCountTxt").transform.localPosition = new Vector3(0, -29, 0);
        }
        else
        {
            item_addBall.transform.Find("coinImg").GetComponent<UISprite>().enabled = true;
            item_addBall.transform.Find("itemCountTxt").GetComponent<UILabel>().text = "100";
            item_addBall.transform.Find("itemCountTxt").transform.localPosition = new Vector3(15, -29, 0);
        }

        if (Vars.powerUp > 0)
        {
            item_powerUp.transform.Find("coinImg").GetComponent<UISprite>().enabled = false;
            item_powerUp.transform.Find("itemCountTxt").GetComponent<UILabel>().text = "x" + Vars.powerUp;
            item_powerUp.transform.Find("itemCountTxt").transform.localPosition = new Vector3(0, -29, 0);
        }
        else
        {
            item_powerUp.transform.Find("coinImg").GetComponent<UISprite>().enabled = true;
            item_powerUp.transform.Find("itemCountTxt").GetComponent<UILabel>().text = "100";
            item_powerUp.transform.Find("itemCountTxt").transform.localPosition = new Vector3(15, -29, 0);
        }

        if (Vars.undo > 0)
        {
            undoBtn.transform.Find("coinImg").GetComponent<UISprite>().enabled = false;
            undoBtn.transform.Find("itemCountTxt").GetComponent<UILabel>().text = "x" + Vars.undo;
            undoBtn.transform.Find("itemCountTxt").transform.localPosition = new Vector3(0, -29, 0);
        }
        else
        {
            undoBtn.transform.Find("coinImg").GetComponent<UISprite>().enabled = true;
            undoBtn.transform.Find("itemCountTxt").GetComponent<UILabel>().text = "50";
            undoBtn.transform.Find("itemCountTxt").transform.localPosition = new Vector3(15, -29, 0);
        }
    }

    void shopOpen()
    {
        AudioManager.Instance.Play(Vars.soundSource.getSnd("snd_btn"), 1.0f);
        shopInit();

    }

    /// <summary>
    /// Opens the shop on the current tab: tab 1 fills six coin pack prices from Vars.iapCost[0] to
    /// [5], and tab 2 fills the two item packs from [6] and [7].
    /// </summary>
    void shopInit()
    {
        isShop = true;
        shopPanel.SetActive(true);

        if (shopType == 1)
        {
            coinBtn.color = Color.white;
            packBtn.color = Color.gray;
            coinPanel.SetActive(true);
            packPanel.SetActive(false);
            GameObject.Find("buyBtn_1_cost").GetComponent<UILabel>().text = Vars.iapCost[0];
            GameObject.Find("buyBtn_2_cost").GetComponent<UILabel>().text = Vars.iapCost[1];
            GameObject.Find("buyBtn_3_cost").GetComponent<UILabel>().text = Vars.iapCost[2];
            GameObject.Find("buyBtn_4_cost").GetComponent<UILabel>().text = Vars.iapCost[3];
            GameObject.Find("buyBtn_5_cost").GetComponent<UILabel>().text = Vars.iapCost[4];
            GameObject.Find("buyBtn_6_cost").GetComponent<UILabel>().text = Vars.iapCost[5];
        }
        else if (shopType == 2)
        {
            coinBtn.color = Color.gray;
            packBtn.color = Color.white;
            coinPanel.SetActive(false);
            packPanel.SetActive(true);
            GameObject.Find("buyBtn_7_cost").GetComponent<UILabel>().text = Vars.iapCost[6];
            GameObject.Find("buyBtn_8_cost").GetComponent<UILabel>().text = Vars.iapCost[7];
        }
		checkCoin();
        shopResultPanel.SetActive(false);
    }

    void setCoin()
    {
        AudioManager.Instance.Play(Vars.soundSource.getSnd("snd_btn"), 1.0f);
        if (shopType == 1)
        {
            //no action
        }
        else
        {
            shopType = 1;
            shopInit();
        }
    }

    void setPack()
    {
        AudioManager.Instance.Play(Vars.soundSource.getSnd("snd_btn"), 1.0f);

        if (shopType == 2)
        {
            //no action
        }
        else
        {
            shopType = 2;
            shopInit();
        }
    }

    /// <summary>
    /// If play was paused, such as by an undo with too few coins, closing the shop brings back the
    /// pause panel.
    /// </summary>
    void closeShop()
    {
        AudioManager.Instance.Play(Vars.soundSource.getSnd("snd_btn"), 1.0f);
        isShop = false;
        shopPanel.SetActive(false);
        if (Vars.pause)
        {
            pauseGame();
        }

    }

	/// <summary>
	/// Pack index is the eighth character of the button name, so a button named "buyBtn_3" buys
	/// pack 3. isPuchase locks input until closeResult runs.
	/// </summary>
	void buyCoin(GameObject obj){
        AudioManager.Instance.Play(Vars.soundSource.getSnd("snd_btn"), 1.0f);
		buyIdx = int.Parse(obj.name.Substring (7,1));
        isPuchase = true;
        NativeManager.Instance.Puchase(buyIdx, gameObject);
	}

    /// <summary>
    /// Pays out the pending pack: packs 1 to 6 give coins only, 7 and 8 also give 3 or 15 of each
    /// booster, and 9 is also saved so the double chance offer never shows again.
    /// </summary>
    void puchaseComplete()
    {
        AudioManager.Instance.Play(Vars.soundSource.getSnd("snd_shopResult"), 1f);
        int point=0;
        switch(buyIdx){
            case 1:
                point = 300;
                break;
            case 2:
                point = 550;
                break;
            case 3:
                point = 1150;
                break;
            case 4:
                point = 3600;
                break;
            case 5:
                point = 6250;
                break;
            case 6:
                point = 15000;
                break;
            case 7:
                point = 500;
                break;
            case 8:
                point = 2000;
                break;
            case 9:
                point = 2300;
                PlayerPrefs.SetInt("buyDouble", 1);
                break;
        }

        Vars.coin += point;
        PlayerPrefs.SetInt("coin", Vars.coin);
        checkCoin();

        if (buyIdx == 7)
        {
            Vars.addBall += 3;
            Vars.hpDown += 3;
            Vars.powerUp += 3;
            PlayerPrefs.SetInt("hpDown", Vars.hpDown);
            PlayerPrefs.SetInt("powerUp", Vars.powerUp);
            PlayerPrefs.SetInt("addBall", Vars.addBall);
            setItem();
        }
        else if (buyIdx == 8)
        {
            Vars.addBall += 15;
            Vars.hpDown += 15;
            Vars.powerUp += 15;
            PlayerPrefs.SetInt("hpDown", Vars.hpDown);
            PlayerPrefs.SetInt("powerUp", Vars.powerUp);
            PlayerPrefs.SetInt("addBall", Vars.addBall);
            setItem();
        }

        doubleChanceObj.SetActive(false);
        shopResultPanel.SetActive(true);
        resultTxt.text = "PUCHASE\nCOMPLETED!!";
        Invoke("closeResult", 2f);
    }

    void puchaseFailed()
    {
        doubleChanceObj.SetActive(false);
        AudioManager.Instance.Play(Vars.soundSource.getSnd("snd_shopResult"), 1f);
        shopResultPanel.SetActive(true);
        resultTxt.text = "PUCHASE\nFAILED!!\n\nTRY AGAIN";
        Invoke("closeResult", 2f);
    }

    void puchaseCancel()
    {
        doubleChanceObj.SetActive(false);
        AudioManager.Instance.Play(Vars.soundSource.getSnd("snd_shopResult"), 1f);
        shopResultPanel.SetActive(true);
        resultTxt.text = "PUCHASE\nCANCEL!!";
        Invoke("closeResult", 2f);
    }

    /// <summary>
    /// Runs 2 seconds after any purchase result; it hides the message and unlocks input.
    /// </summary>
    void closeResult()
    {
        shopResultPanel.SetActive(false);
        isPuchase = false;
        buyIdx = 0;
    }

	void checkCoin(){

		shopCoinTxt.text=Vars.coin.ToString ();
		gameOverCoinTxt.text=Vars.coin.ToString ();

	}

    /// <summary>
    /// Review prompt opens only once per install; the saved flag is set as soon as it is shown.
    /// </summary>
    void showReview()
    {
        int isReviewInt = PlayerPrefs.GetInt("review");
        if (isReviewInt > 0)
        {
            return;
        }
        PlayerPrefs.SetInt("review",1);
        isReview=true;
        reviewPanel.SetActive (true);
    }

    void closeReview(){
        
        reviewPanel.SetActive (false);
        isReview = false;
    }

    /// <summary>
    /// Saves the flag and opens the store page after closing the prompt.
    /// </summary>
    void reviewYes(){
        PlayerPrefs.SetInt("review",1);
        Invoke ("closeReview", 0.3f);
        Application.OpenURL ("market://details?id=com.lormelin.brick2");
    }

    void reviewNo(){
        Invoke("closeReview", 0.3f);
    }

    /// <summary>
    /// Shows the double chance pack offer unless it was already bought, the stage is below 20, or
    /// it has been shown 5 times; the show count is saved across sessions.
    /// </summary>
    void viewDoubleChance()
    {

		 int count= PlayerPrefs.GetInt("viewDoubleCount");
		 int useDouble = PlayerPrefs.GetInt("buyDouble");
        if (useDouble > 0)
        {
            return;
        }
        if (Vars.selectStage < 20)
        {
            return;
        }
        if (count >= 5)
        {
            return;
        }
        count++;
        
		 PlayerPrefs.SetInt("viewDoubleCount",count);

        doubleChanceObj.SetActive(true);
        doubleChanceCostTxt.text = Vars.iapCost[8];
        doubleChanceObj.transform.localScale = new Vector3(0, 0, 1);
        doubleChanceObj.GetComponent<Animation>().Play("doubleChance");
    }

	/// <summary>
	/// Opens the shop behind the offer, then asks the native layer to buy pack 9; puchaseComplete
	/// gives the result.
	/// </summary>
	void buyDoubleChance(){
        shopInit();
        AudioManager.Instance.Play(Vars.soundSource.getSnd("snd_btn"), 1.0f);
		buyIdx = 9;
		isPuchase = true;
        NativeManager.Instance.Puchase(9, gameObject);

	}

    /// <summary>
    /// Starts an Android share intent with a fixed title and message.
    /// </summary>
    void share()
    {
        AndroidSocialGate.StartShareIntent("BRICKS BREAK ACE", "https://play.google.com/store/apps/details?id=com.lormelin.brick2", string.Empty);
    }
}
