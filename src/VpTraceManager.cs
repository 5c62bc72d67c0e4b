/*
 * Shows one robot's visual program in the versus battle UI. It builds a grid of command icons for
 * the chosen player's robot, keeps a selection frame and a current-command sprite in step with the
 * robot's running position, and shows a trace message. Init waits frame by frame until the save
 * manager and both battle robots exist, then selects player 0. ButtonPl1 and ButtonPl2 switch
 * players through InitCommand, which clears the old icons, swaps mRobot and rebuilds the grid.
 */
using UnityEngine;
using System.Collections;

public class VpTraceManager : SingletonMonoBehaviour<VpTraceManager>
{
	public GameObject mCommandPrefab;
	
	private Transform mCommandPanel;
	private Transform mCommandSelect;
	
	private RobotCharacter mRobot;
	/// <summary>
	/// Last grid position the selection frame was moved to. UpdateCommandSelect compares against it
	/// to skip frames where nothing changed.
	/// </summary>
	private int mVpPosX;
	private int mVpPosY;
	private UI2DSprite mCommandMain;
	
	private UILabel mMessage;
	
	private VisualProgramInfoData mInfoData;

	// ボタン
	private int mPlayerIndex;
	/// <summary>
	/// Set by InitCommand. While true, both update methods return at once and no icons exist.
	/// </summary>
	private bool mSecret;
	private GameObject mButtonStart;
	private GameObject mButtonStop;
	private GameObject mButtonPl1;
	private GameObject mButtonPl2;

	// コマンドのタイプ
	private string[] mCmdTypeName =
{
		"",
		"ATTACK_",
		"CHECK_",
		"COUNT_",
		"DIRECTION_",
		"DISTANCE_",
		"MOVE_",
		"RANDOM_",
		"TURN_",
		"LINE_UD_",
		"LINE_LR_",
		"LINE_DR_",
		"LINE_DL_",
		"LINE_UL_",
		"LINE_UR_",
		"LINE_UDLR_",
		"LINE_UDL_",
		"LINE_UDR_",
		"CONNECT_IN_START",
		"CONNECT_IN_1",
		"CONNECT_IN_2",
		"CONNECT_IN_3",
		"CONNECT_IN_4",
		"CONNECT_OUT_START",
		"CONNECT_OUT_1",
		"CONNECT_OUT_2",
		"CONNECT_OUT_3",
		"CONNECT_OUT_4",

		""
	};

	/// <summary>
	/// Indexed by the sub1 value. Several values hold the same text, so they resolve to the same
	/// sprite piece.
	/// </summary>
	private string[] mCmdSub1Name =
	{
		"",
		"WPN1_",
		"WPN2_",
		"TIME_",
		"SLFE_",
		"SLFD_",
		"ENEE_",
		"ENED_",
		"WPN1_",
		"WPN2_",
		"_",
		"FRONT_",
		"FRR_",
		"BKR_",
		"BACK_",
		"BKL_",
		"FRL_",
		"ENMY_",
		"ATRB_",
		"ATBT_",
		"FWRD_",
		"BACK_",
		"DASH_",
		"_",
		"LEFT_",
		"RIGHT_",
		"Y",
		"N"
	};

	/// <summary>
	/// Indexed by the sub2 value. Repeated texts map different values onto one sprite piece.
	/// </summary>
	private string[] mCmdSub2Name =
{
		"",
		"USE",
		"0P",
		"10P",
		"20P",
		"30P",
		"40P",
		"50P",
		"60P",
		"70P",
		"80P",
		"90P",
		"1CNT",
		"2CNT",
		"3CNT",
		"4CNT",
		"5CNT",
		"6CNT",
		"7CNT",
		"8CNT",
		"9CNT",
		"ENMY",
		"THING",
		"ATRB",
		"ATBT",
		"1HEX",
		"2HEX",
		"3HEX",
		"4HEX",
		"5HEX",
		"6HEX",
		"7HEX",
		"8HEX",
		"1HEX",
		"2HEX",
		"3HEX",
		"4HEX",
		"5HEX",
		"6HEX",
		"13P",
		"25P",
		"38P",
		"50P",
		"63P",
		"75P",
		"88P",
		"100P",
		"1STEP",
		"2STEP",
		"3STEP",
		"4STEP",
		"5STEP",
		"RMV",
		"10P",
		"20P",
		"30P",
		"40P",
		"50P",
		"60P",
		"70P",
		"80P",
		"90P"
	};

	void Awake()
	{
		// Built in Awake so it exists before Start's coroutine can reach SetMessage.
		this.mInfoData = new VisualProgramInfoData();
		this.mInfoData.Init();
	}

	/**
	 * Use this for initialization
	 */
	void Start()
	{
		// These paths must match the child hierarchy. A missing child makes the chained call
		// throw.
		this.mCommandPanel = transform.FindChild("CommandPanel");
		this.mCommandSelect = mCommandPanel.FindChild("Select");
		this.mCommandMain = transform.FindChild("NowCommandPanel/Command").GetComponent<UI2DSprite>();

		this.mMessage = transform.FindChild("MessagePanel/Message").GetComponent<UILabel>();

		this.mButtonStart = transform.FindChild("ButtonPanel/VsButtonStart").gameObject;
		this.mButtonStop = transform.FindChild("ButtonPanel/VsButtonStop").gameObject;
		this.mButtonPl1 = transform.FindChild("ButtonPanel/VsButtonPl1").gameObject;
		this.mButtonPl2 = transform.FindChild("ButtonPanel/VsButtonPl2").gameObject;
		
		this.mVpPosX = 0;
		this.mVpPosY = 0;
		this.mSecret = false;

		StartInit();
	}

	/**
	 * コルーチンのスタート
	 */
	public void StartInit()
	{
		// Stopping by name first keeps a single Init loop running when StartInit is called again.
		StopCoroutine("Init");
		StartCoroutine("Init");
	}

	IEnumerator Init()
	{
		// Polls once per frame until InitCommand's own readiness checks would pass.
		for (; ; )
		{
			bool ready = true;
			if (SingletonMonoBehaviour<SaveManager>.Instance == null)
				ready = false;
			if (SingletonMonoBehaviour<VsBattleManager>.Instance == null)
				ready = false;
			else if (SingletonMonoBehaviour<VsBattleManager>.Instance.robotCharacter == null)
				ready = false;
			else if (SingletonMonoBehaviour<VsBattleManager>.Instance.robotCharacter[0] == null)
				ready = false;
			else if (SingletonMonoBehaviour<VsBattleManager>.Instance.robotCharacter[1] == null)
				ready = false;

			if (ready) break;
			yield return null;
		}

		// Shows the Stop button and selects player 0, since ButtonPl2 calls InitCommand(0).
		ButtonStart();
		ButtonPl2();
	}

	/**
	 * Update is called once per frame
	 */
	void Update()
	{
		// mRobot stays null until an InitCommand call succeeds, so selecting player 0 is retried
		// every frame.
		if (this.mRobot == null)
		{
			this.ButtonStart();
			this.ButtonPl2();
		}
		else
		{
			// コマンド選択枠の更新
			UpdateCommandSelect();

			// 現在のコマンドの更新
			UpdateCommandMain();
		}
	}

	/**
	 * 現在のコマンドの更新
	 */
	void UpdateCommandMain()
	{
		if (this.mRobot == null)
			return;

		if (this.mSecret)
			return;
		
		RoutineModule vp = this.mRobot.GetRoutineModule();
		VpPos vppos = vp.GetVpPos();
		int posX = vppos.GetPosX();
		int posY = vppos.GetPosY();
		// A position of (-1, -1) means there is no current command, so the sprite is cleared.
		if (posX == -1 && posY == -1)
		{
			this.mCommandMain.sprite2D = null;
			return;
		}
		
		int cmdType = (int)vp.GetCommandType(posX, posY);
		int cmdSub1 = (int)vp.GetCommandSub1(posX, posY);
		int cmdSub2 = (int)vp.GetCommandSub2(posX, posY);

		// A command value beyond its table's length throws IndexOutOfRangeException. An empty name
		// leaves the previous sprite in place.
		string name = mCmdTypeName[cmdType] + mCmdSub1Name[cmdSub1] + mCmdSub2Name[cmdSub2];
		if (name != string.Empty)
			this.mCommandMain.sprite2D = Resources.Load<Sprite>("VPT/" + name);
	}

	/**
	* コマンド選択枠の更新
	*/
	void UpdateCommandSelect()
	{
		if (this.mRobot == null)
			return;
		
		if (this.mSecret)
			return;
		
		RoutineModule vp = this.mRobot.GetRoutineModule();
		VpPos vppos = vp.GetVpPos();

		// 更新が無ければスルー
		if ((mVpPosX == vppos.GetPosX()) &&
			(mVpPosY == vppos.GetPosY()))
		{
			// Returning early avoids reassigning the frame position on every frame.
			return;
		}
		
		mVpPosX = vppos.GetPosX();
		mVpPosY = vppos.GetPosY();

		if (vppos.GetPosX() == -1 && vppos.GetPosY() == -1)
		{
			this.mCommandSelect.localPosition = new Vector3(0, 0, 1);
		}
		else
		{
			// Each cell is 28.5 units wide and 22 high, with y growing downward. Cell (2, 3) gives
			// (57, -66, 1), which matches where InitCommand places that icon.
			this.mCommandSelect.localPosition =
				new Vector3(vppos.GetPosX() * 28.5f, vppos.GetPosY() * -22, 1);
		}
	}

	/**
	 * ボタンストップ
	 */
	public void ButtonStart()
	{
		// Only swaps which of the two buttons is visible. Nothing else changes.
		this.mButtonStart.SetActive(false);
		this.mButtonStop.SetActive(true);
	}

	/**
	 * ボタンスタート
	 */
	public void ButtonStop()
	{
		this.mButtonStart.SetActive(true);
		this.mButtonStop.SetActive(false);
	}

	/**
	 * ボタンプレイヤー1
	 */
	public void ButtonPl1()
	{
		// Shows player 1's program and swaps which player button is visible.
		this.mButtonPl1.SetActive(false);
		this.mButtonPl2.SetActive(true);
		InitCommand(1);
	}

	/**
	 * ボタンプレイヤー2
	 */
	public void ButtonPl2()
	{
		this.mButtonPl1.SetActive(true);
		this.mButtonPl2.SetActive(false);
		InitCommand(0);
	}

	/**
	 * どちらのコマンドを表示するか設定
	 */
	bool InitCommand(int playerIndex)
	{
		// Returns false with no state changed when a manager or either robot is missing. Update
		// then keeps retrying.
		if (SingletonMonoBehaviour<SaveManager>.Instance == null)
			return false;
		if (SingletonMonoBehaviour<VsBattleManager>.Instance == null)
			return false;
		if (SingletonMonoBehaviour<VsBattleManager>.Instance.robotCharacter == null)
			return false;
		if (SingletonMonoBehaviour<VsBattleManager>.Instance.robotCharacter[0] == null)
			return false;
		if (SingletonMonoBehaviour<VsBattleManager>.Instance.robotCharacter[1] == null)
			return false;
		
		int language = SingletonMonoBehaviour<SaveManager>.Instance.GetLanguage();
		
		// Destroy commands
		DeleteCommand();
		
		this.mPlayerIndex = playerIndex;
		// Old icons must be deleted before mRobot changes, because the grid is rebuilt from the
		// new robot.
		this.mRobot = SingletonMonoBehaviour<VsBattleManager>.Instance.robotCharacter[playerIndex];
		
		// A Friend robot-enable status marks the program as private: no icons are built and the
		// message reads PRIVATE.
		mSecret = SingletonMonoBehaviour<SaveManager>.Instance.GetRobotEnable(this.mRobot.GetRobotIndex()) ==
			(int)SaveManager.EnableStatus.Friend ? true : false;
		
		if (mSecret)
		{
			SetMessage(language);
			// Resets the frame to the origin and sets the cached position to match. The update
			// methods stay idle while private.
			this.mCommandSelect.localPosition = Vector3.zero;
			this.mVpPosX = 0;
			this.mVpPosY = 0;
			this.mCommandMain.sprite2D = null;
			return true;
		}
		
		RoutineModule vp = this.mRobot.GetRoutineModule();
		
		// Visits every cell of the MassNumX by MassNumY grid. Cells whose name is empty get no
		// icon.
		for (int x = 0; x < CommandInfo.MassNumX; x++)
		{
			for (int y = 0; y < CommandInfo.MassNumY; y++)
			{
				int cmdType = (int)vp.GetCommandType(x, y);
				int cmdSub1 = (int)vp.GetCommandSub1(x, y);
				int cmdSub2 = (int)vp.GetCommandSub2(x, y);
				
				string name = mCmdTypeName[cmdType] + mCmdSub1Name[cmdSub1] + mCmdSub2Name[cmdSub2];
				if (name != string.Empty)
				{
					// Icons are parented under the command panel, which is where DeleteCommand
					// looks for them.
					GameObject icon = NGUITools.AddChild(this.mCommandPanel.gameObject, this.mCommandPrefab);
					icon.GetComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite>("VPT/" + name);
					icon.transform.localPosition = new Vector3(x * 28.5f, y * -22.0f, 1);
				}
			}
		}
		
		// Moves the frame to the new robot's position, unless that equals the cached one.
		UpdateCommandSelect();
		SetMessage(language);
		return true;
	}

	/**
	 * メッセージの設定
	 */
	void SetMessage(int language)
	{
		// The private case takes priority. Otherwise the text comes from the robot's saved trace
		// error code and the chosen language.
		if (mSecret)
		{
			mMessage.text = "PRIVATE";
		}
		else if (this.mRobot == null)
		{
			mMessage.text = string.Empty;
		}
		else
		{
			int traceError = SingletonMonoBehaviour<SaveManager>.Instance.GetTraceError(this.mRobot.GetRobotIndex());
			mMessage.text = mInfoData.GetInfomationTrace(traceError, language);
		}
	}

	/**
	 * 言語の設定
	 */
	public void SetLanguage(BaseInfoData.Language language)
	{
		SetMessage((int)language);
	}

	/**
	 * 言語の設定(Sample用)
	 */
	public void SetLanguage(int language)
	{
		SetMessage(language);
	}

	/**
	 * 現在表示されているコマンドの削除
	 */
	public void DeleteCommand()
	{
		// GameObject.Destroy takes effect only at the end of the frame. So childCount and the
		// indices stay stable while this loop runs.
		for (int i = 0; i < this.mCommandPanel.childCount; i++)
		{
			Transform child = this.mCommandPanel.GetChild(i);
			// The selection frame is a child of the same panel and must survive every rebuild.
			if (child.name != "Select")
			{
				GameObject.Destroy(child.gameObject);
			}
		}
	}

	/**
	 * プレイヤーのインデックス取得
	 */
	public int GetPlayerIndex()
	{
		// Holds the index from the last InitCommand call that passed the readiness checks. It is 0
		// until then.
		return this.mPlayerIndex;
	}

}
