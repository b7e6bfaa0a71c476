/*
 * Builds the stage grid from saved star counts, marks a current stage, locks the rest and scrolls
 * the spring panel to the current row. StageBtn clicks come back to setStage, which stores the
 * stage number in Vars.selectStage and loads the game scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SelectStagePanel : MonoBehaviour 
{
	public GameObject btns;
	public GameObject btnPrefab;
	public GameObject bg;
	public SpringPanel spring;
	public UISprite dragBg;
	
	StageBtn[] stagebtns = new StageBtn[1];
	
	void Awake()
	{
		// A zero screen width means the shared values are not loaded yet, so they are loaded
		// before bg is stretched to that width.
		if(Vars.screenWid == 0)
		{
			LoadVars.Instance.Init();
		}
		bg.transform.localScale = new Vector3(Vars.screenWid,1,1);
	}
	
	void Start()
	{
		foreach(Transform child in btns.transform)
		{
			Destroy(child.gameObject);
		}
		
		if(Vars.isTest)
		{
			Vars.maxStage = Vars.testStage;
		}
		stagebtns = new StageBtn[Vars.maxStage];
		
		
		float firstX = -240;
		float firstY = 320;
		float moveX = 160;
		bool isMax = false;
		int idx = 0;
		
		for(int i = 0; i < Vars.maxStage; i++)
		{
			GameObject obj_;
			obj_ = NGUITools.AddChild(btns,btnPrefab);
			obj_.name = "STAGE " + (i+1).ToString();
			StageBtn stageBtn = obj_.GetComponent<StageBtn>();
			stageBtn.stageNum = i+1;
			
			stagebtns[i] = stageBtn;
			
			
			
			int star_ = 0;
			if(i < Vars.starArr.Length)
				star_ = Vars.starArr[i];
				
			
			// The first zero-star stage after a starred one becomes current, and idx records its
			// number; later zero-star stages stay locked until a starred stage resets isMax. For
			// stars 3,2,0,0, stage 3 is current and stage 4 is locked.
			if(star_ > 0)
			{
				isMax = false;
				stageBtn.stageSet(star_,false,false);
			}
			else if(!isMax)
			{
				isMax = true;
				idx = i+1;
				stageBtn.stageSet(star_,false,true);
			}
			else
				stageBtn.stageSet(star_,true,false);
			
			
			if(i >0 && i%4 == 0)
				firstY -= 170;
			
			// Stages sit in four columns 160 apart starting at x -240, and each fourth stage
			// starts a new row 170 lower.
			stageBtn.transform.localPosition = new Vector3(firstX + (i%4) * moveX,firstY,0);
		}
		
		dragBg.height = Vars.maxStage / 4 * 170;
		
		Debug.Log("totalY " + Vars.maxStage / 4 * 170);
		
		// With idx 9 this gives 2*170 = 340, and subtracting 20 for idx above 4 gives 320; the
		// result is then capped at the dragBg height minus 1020. With every stage starred, idx
		// stays 0 and (0-1)/4 truncates to 0.
		int totalY = (idx - 1) / 4 * 170;
		
		if(idx > 4)
			totalY -= 20;
			
		if(totalY > Vars.maxStage / 4 * 170 - 1020)
			totalY = Vars.maxStage / 4 * 170 - 1020;
		
			
		spring.target.y = totalY;
		spring.enabled = true;
	}
	
	void setStage(int stageNum)
	{
		AudioManager.Instance.PlayBounce(Vars.soundSource.getSnd("snd_btn"),1f);
		Vars.selectStage = stageNum;
		SceneManager.LoadScene("GAME");
	}
	
	void backMenu()
	{
		AudioManager.Instance.PlayBounce(Vars.soundSource.getSnd("snd_btn"),1f);
		SceneManager.LoadScene("TITLE");
	}
	
	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
			backMenu();
		
		
	}
	
}
