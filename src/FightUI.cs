/*
 * Runs the in-fight HUD: blood bars, score, timer, box count, buff icons with countdowns, player
 * and pet skill buttons with cooldown fills, a fading black screen for skill use, and a pause
 * panel. LoadObject requests the HUD prefab and four helper assets, and LoadUICallBack calls Init
 * once all of them have arrived. Init caches the widgets and wires the button listeners. Game code
 * then pushes state in through the Set methods, while Update ticks buff timers and cooldowns only
 * while the player is moving. Pausing sets Time.timeScale to 0, which also freezes every
 * Time.deltaTime-based timer here.
 */
using UnityEngine;
using System.Collections.Generic;
using GameEnitity;
using Model;
using AppUtility;
using TelsaRen;

public class FightUI : UIBass
{
    UIProgressBar m_PlayerBloodBar;
    UIProgressBar m_BossBloodBar;
    UILabel m_PointLabel;
    UILabel m_CountTimeLabel;
    UILabel m_BoxCount;
    Transform m_SkillDes;

    Transform m_buffParentTrans;
    UIWidget m_buffSliderBackground;
    Transform m_BossTex;

    /// <summary>
    /// Active buff icons with their remaining seconds. SetBuff adds them, and Update counts them
    /// down and removes them.
    /// </summary>
    List<FightUIBuff> buffList;

    /// <summary>
    /// Button for the item-consuming player skill. Its cdTime only counts down while it is
    /// positive.
    /// </summary>
    SkillButton m_PlayerSkill;
    /// <summary>
    /// Three pet skill slots. SetPet binds each slot to a pet id, and clicks are matched to slots
    /// through the object names 0, 1 and 2.
    /// </summary>
    List<SkillButton> m_skillButtonList;

	UISprite m_blackScreen;

	/// <summary>
	/// Drives the black screen fade in Update. START fades it in, and END fades it out and then
	/// returns the state to NULL.
	/// </summary>
	FightUIScreenType m_screenType;

	public FightUIScreenType mScreenType
	{
		set
		{
			if(m_screenType == FightUIScreenType.FIGHT_UI_SCREEN_END && value == FightUIScreenType.FIGHT_UI_SCREEN_START)
			{

			}
			if(m_screenType != value)
			{
				m_screenType = value;
				if(m_screenType == FightUIScreenType.FIGHT_UI_SCREEN_START)
				{

				}
			}
		}
		get
		{
			return m_screenType;
		}
	}

    Transform m_StopUI;
    UILabel m_playerSkillCountLabel;

    public override void LoadObject()
    {
        base.LoadObject();
        // First load: requests the HUD and four helper assets, and every request reports back
        // through LoadUICallBack.
        if (m_UITrans == null)
        {
            LoadUIData data = new LoadUIData();
            data.packName = "UIFight";
            data.name = "FightUI";
            data.LoadUICallBack = LoadUICallBack;
            BundleMgr.Instance.LoadUI(data);
            LoadUIData fightUIBuffData = new LoadUIData();
            fightUIBuffData.packName = "UIFight";
            fightUIBuffData.name = "FightUIBuffIcon";
            fightUIBuffData.LoadUICallBack = LoadUICallBack;
            BundleMgr.Instance.LoadUI(fightUIBuffData);

			LoadUIData blackData = new LoadUIData();
			blackData.packName = "UIFight";
			blackData.name = "FightUIBlackScreen";
			blackData.LoadUICallBack = LoadUICallBack;
			BundleMgr.Instance.LoadUI(blackData);

            LoadUIData buffIconData = new LoadUIData();
            buffIconData.packName = "UIFight";
            buffIconData.name = "BuffIcon";
            buffIconData.LoadUICallBack = LoadUICallBack;
            BundleMgr.Instance.LoadUI(buffIconData);

            LoadUIData iconData = new LoadUIData();
            iconData.packName = "IconPrefab";
            iconData.name = "IconPrefab";
            iconData.LoadUICallBack = LoadUICallBack;
            BundleMgr.Instance.LoadUI(iconData);


        }else
        {
            // The HUD already exists, so Init is not rerun. Only the level data for the current
            // level type is reloaded.
            if (LevelMgr.GetInstance().curLevelType == LevelType.LEVEL_INFINITE)
            {
                FileMgr.GetInstance().GetinfinityData();
            }else
            {
                FileMgr.GetInstance().GetLevelData(LevelMgr.GetInstance().mCurLevel);
            }


        }
    }

    void LoadUICallBack(LoadUIData data)
    {
        // The HUD prefab is instantiated inactive under layer 3000. Every other asset is stored by
        // name in m_objList, where Init, SetPet and SetBuff later instantiate it.
        if (data.name == "FightUI")
        {
            GameObject uiObject = Instantiate(data.ob) as GameObject;
            uiObject.SetActive(false);
            uiObject.name = data.name;
            uiObject.transform.parent = GameUICommon.UI_LAYER_3000;
            this.mUITrans = uiObject.transform;

            LoadingUI loadingUI = GameUIMgr.GetInstance().GetUI(UINameID.UI_NAME_LOADING) as LoadingUI;
            if (loadingUI != null)
            {
                loadingUI.SetLoadingString(GlobolStatic.LOAD_FIGHT_PERFAB);
                loadingUI.SetLoadingVaule(0.1f);
            }
        }else
        {
            m_objList.Add(data.name, data.ob);

            LoadingUI loadingUI = GameUIMgr.GetInstance().GetUI(UINameID.UI_NAME_LOADING) as LoadingUI;
            if (loadingUI != null)
            {
                loadingUI.SetLoadingString(GlobolStatic.LOAD_FIGHT_UI);
                loadingUI.SetLoadingVaule(0.05f);
            }
        }

        // Init runs once the HUD root exists and all four helper assets are stored (a count of 4
        // passes the > 3 test), whichever of them arrives last.
        if (m_objList.Count > 3 && m_UITrans != null)
        {
            Init();
        }
    }

    public override void Init()
    {
        base.Init();

        m_PlayerBloodBar = this.m_UITrans.FindChild("TopLeft/PlayerBlood").GetComponent<UIProgressBar>();
        m_PlayerBloodBar.value = 1f;
        m_BossBloodBar = this.m_UITrans.FindChild("TopRight/Boss/Blood").GetComponent<UIProgressBar>();
        m_BossBloodBar.value = 0f;
        m_PointLabel = this.m_UITrans.FindChild("TopCenter/Point/Label").GetComponent<UILabel>();
        m_PointLabel.text = "0";
        m_CountTimeLabel = this.m_UITrans.FindChild("TopCenter/Time/Label").GetComponent<UILabel>();
        m_CountTimeLabel.text = "0:00";
        m_BoxCount = this.m_UITrans.FindChild("TopLeft/BoxCount").GetComponent<UILabel>();
        m_BoxCount.text = "0";
        m_SkillDes = this.m_UITrans.FindChild("SkillDes");
        
        // The box counter only shows in infinite levels.
        m_BoxCount.gameObject.SetActive(LevelMgr.GetInstance().curLevelType == LevelType.LEVEL_INFINITE);
        m_BossTex = this.m_UITrans.FindChild("TopRight/Boss/Pos");
        buffList = new List<FightUIBuff>();

        // The pause button runs OnButtonPlay on click and LevelStop when its onPlay fires.
        UIEventListener.Get(m_UITrans.FindChild("TopRight/Button").gameObject).onClick += OnButtonPlay;
        UIEventListener.Get(m_UITrans.FindChild("TopRight/Button").gameObject).onPlay += LevelStop;

		m_PlayerSkill = new SkillButton();
		m_PlayerSkill.button = this.m_UITrans.FindChild("BottomRight/PlayerSkill");

		UIEventListener.Get(m_PlayerSkill.button.gameObject).onClick += OnButtonPlay;
		UIEventListener.Get(m_PlayerSkill.button.gameObject).onPlay += OnUsePlayerSkill;

		m_PlayerSkill.cdSprite = m_PlayerSkill.button.FindChild("Sprite").GetComponent<UISprite>();

		m_playerSkillCountLabel = this.m_UITrans.FindChild("BottomRight/PlayerSkill/Label").GetComponent<UILabel>();
		// The label shows the count of item 5600010, which is the charge OnUsePlayerSkill spends.
		// It shows 0 when the user has none.
		GameItemData skillItemData = GameDataCenter.GetInstance().gUserData.GetItemByItemId(5600010);
		if(skillItemData != null)
		{
			m_playerSkillCountLabel.text = skillItemData.count.ToString();
		}else
		{
			m_playerSkillCountLabel.text = "0";
		}

        // Pet slots start hidden, and SetPet fills and shows them.
        m_skillButtonList = new List<SkillButton>();
        SkillButton button1 = new SkillButton();
        button1.button = this.m_UITrans.FindChild("BottomRight/PetSkill/0");
        button1.cdSprite = button1.button.FindChild("Sprite").GetComponent<UISprite>();
		button1.button.gameObject.SetActive(false);
        UIEventListener.Get(button1.button.gameObject).onClick += OnButtonPlay;
        UIEventListener.Get(button1.button.gameObject).onPlay += OnUseSkill;
        m_skillButtonList.Add(button1);

        SkillButton button2 = new SkillButton();
        button2.button = this.m_UITrans.FindChild("BottomRight/PetSkill/1");
        button2.cdSprite = button2.button.FindChild("Sprite").GetComponent<UISprite>();
		button2.button.gameObject.SetActive(false);
        UIEventListener.Get(button2.button.gameObject).onClick += OnButtonPlay;
        UIEventListener.Get(button2.button.gameObject).onPlay += OnUseSkill;
        m_skillButtonList.Add(button2);

        SkillButton button3 = new SkillButton();
        button3.button = this.m_UITrans.FindChild("BottomRight/PetSkill/2");
        button3.cdSprite = button3.button.FindChild("Sprite").GetComponent<UISprite>();
		button3.button.gameObject.SetActive(false);
        UIEventListener.Get(button3.button.gameObject).onClick += OnButtonPlay;
        UIEventListener.Get(button3.button.gameObject).onPlay += OnUseSkill;
        m_skillButtonList.Add(button3);
        
        m_buffParentTrans = this.m_UITrans.FindChild("BottomLeft/BuffTime");

		// The black screen goes under UI_LAYER_1000, outside the HUD root, at a fixed local
		// position. It starts fully transparent.
		GameObject blackScreen = NGUITools.AddChild(GameUICommon.UI_LAYER_1000.gameObject, (GameObject)m_objList["FightUIBlackScreen"]);
		blackScreen.transform.localPosition = new Vector3(454f, 224f);
		m_blackScreen = blackScreen.GetComponent<UISprite>();
		m_blackScreen.alpha = 0f;

		mScreenType = FightUIScreenType.FIGHT_UI_SCREEN_NULL;

        if (LevelMgr.GetInstance().curLevelType == LevelType.LEVEL_INFINITE)
        {
            FileMgr.GetInstance().GetinfinityData();
        }else
        {
            FileMgr.GetInstance().GetLevelData(LevelMgr.GetInstance().mCurLevel);
        }

        // The pause panel starts hidden. Continue and Close both resume through LevelContinue, and
        // Out leaves through LevelOut.
        m_StopUI = m_UITrans.FindChild("Center/FightUIStop");
        m_StopUI.gameObject.SetActive(false);

        UIEventListener.Get(m_StopUI.FindChild("OutButton").gameObject).onClick += LevelOut;
        UIEventListener.Get(m_StopUI.FindChild("ContinueButton").gameObject).onClick += LevelContinue;
        UIEventListener.Get(m_StopUI.FindChild("CloseButton").gameObject).onClick += LevelContinue;
    }

    public override void Show()
    {
        base.Show();
    }

    public override void ShowEnd()
    {
        base.ShowEnd();
    }

    public override void Hide()
    {
        base.Hide();
    }

    public override void Release()
    {
        base.Release();
		// Destroys the black screen, which was parented under UI_LAYER_1000 rather than m_UITrans.
		GameObject.Destroy(m_blackScreen.gameObject);
        BundleMgr.Instance.UnloadBundle("UIFight", "UIFight");
        BundleMgr.Instance.UnloadBundle("UIFight", "UIFight");
        BundleMgr.Instance.UnloadBundle("UIFight", "UIFight");
        BundleMgr.Instance.UnloadBundle("IconPrefab", "IconPrefab");
        BundleMgr.Instance.DisposeAssets();

        // Switches the background music back to the Main track.
        GlobolFun.GetInstance().SetBgMusic("Main");
    }

    /// <summary>
    /// Returns the bars and labels to their starting values and destroys every buff icon. The skill
    /// buttons and the pause panel are left as they are.
    /// </summary>
    public void Reset()
    {
        m_PlayerBloodBar.value = 1f;
        m_BossBloodBar.value = 0f;
        m_PointLabel.text = "0";
        m_CountTimeLabel.text = "0:00";

        for (int i = 0; i < buffList.Count; i++)
        {
            GameObject.Destroy(buffList[i].buffTran.gameObject);
        }
        buffList.Clear();

		m_blackScreen.alpha = 0f;
		mScreenType = FightUIScreenType.FIGHT_UI_SCREEN_NULL;
        
    }

    public override UINameID GetID()
    {
        return UINameID.UI_NAME_FIGHT;
    }

    public void Update()
    {
		// Alpha changes by 2 per second, so a full fade takes about 0.5 s. At 60 fps, each frame
		// adds about 0.033.
		if(mScreenType == FightUIScreenType.FIGHT_UI_SCREEN_START)
		{
			if(m_blackScreen.alpha < 1f)
			{
				m_blackScreen.alpha += Time.deltaTime * 2f;
			}
		}else if(mScreenType == FightUIScreenType.FIGHT_UI_SCREEN_END)
		{
			if(m_blackScreen.alpha > 0f)
			{
				m_blackScreen.alpha -= Time.deltaTime * 2f;
			}else
			{
				// Once the screen has faded out, END returns to NULL and the fade stops.
				mScreenType = FightUIScreenType.FIGHT_UI_SCREEN_NULL;
			}
		}
        
		Player player = EnitityMgr.GetInstance().GetPlayer();

        // Past this point, timers only advance while the player exists, is in the move state and
        // LevelMgr.canUpgrade is true. Otherwise buffs and cooldowns hold still.
        if (player == null || player.mStateMachine.GetState() != AIStateType.AI_STATE_MOVE || LevelMgr.GetInstance().canUpgrade == false)
        {
            return;
        }

		// Shared pet cooldown, which OnUseSkill checks before firing any pet skill.
		if(LevelMgr.GetInstance().mPetTotalCoolDown > 0f)
		{
			LevelMgr.GetInstance().mPetTotalCoolDown -= Time.deltaTime;
		}
        
        if (buffList != null)
        {
            // Walks backwards so that RemoveAt does not skip the next entry.
            for (int i = buffList.Count - 1; i >= 0; i-- )
            {
                buffList[i].time -= Time.deltaTime;
                // The countdown number and sprite only show in the last five seconds. For example,
                // a time of 3.7 shows 3, and 0.4 shows 0 until the time drops below zero.
                if (buffList[i].time >= 5)
                {
                    continue;
                }
                if (buffList[i].time < 0f)
                {
                    // The parent is read before destruction so its grid can close the gap
                    // afterwards.
                    Transform trans = buffList[i].buffTran.parent;
                    NGUITools.Destroy(buffList[i].buffTran.gameObject);
                    buffList.RemoveAt(i);
                    trans.GetComponent<UIGrid>().Reposition();
                }else
                {
                    int curTime = (int)buffList[i].time;
                    buffList[i].buffTran.FindChild("Label").GetComponent<UILabel>().text = curTime.ToString();
                    buffList[i].buffTran.FindChild("Sprite").gameObject.SetActive(true);
                }
            }
        }

        if (m_skillButtonList != null)
        {
            if (m_skillButtonList.Count > 0)
            {
                for (int i = 0; i < m_skillButtonList.Count; i++)
                {
                    // Pet cooldowns fall every frame. The fill runs from 1 down to about 0 and
                    // stops updating once cdTime passes -0.1.
                    m_skillButtonList[i].cdTime -= Time.deltaTime;

					if(m_skillButtonList[i].cdTime > -0.1f)
					{
						m_skillButtonList[i].cdSprite.fillAmount = m_skillButtonList[i].cdTime / EnitityCommon.COMMON_CD_TIME;
					}
                }
            }
        }

		if(m_PlayerSkill != null)
		{
			// The player cooldown counts down only while positive, measured against the total that
			// OnUsePlayerSkill stored.
			if(m_PlayerSkill.cdTime > 0f)
			{
				m_PlayerSkill.cdTime -= Time.deltaTime;
				
				if(m_PlayerSkill.cdTime > -0.1f)
				{
					m_PlayerSkill.cdSprite.fillAmount = m_PlayerSkill.cdTime / m_PlayerSkill.totalCDTime;
				}
			}
		}


        
    }

    /// <summary>
    /// The boss bar shows curNum / totalNum. For example, 30 of 120 gives 0.25.
    /// </summary>
    public void SetWaveData(float totalNum, float curNum)
    {
        m_BossBloodBar.value = curNum / totalNum;
    }

    public void SetPlayerPoint(int point)
    {
        m_PointLabel.text = point.ToString();
    }

    /// <summary>
    /// The fraction of a second is dropped before formatting.
    /// </summary>
    public void SetTime(float time)
    {
        m_CountTimeLabel.text = GlobolFun.GetInstance().SecondTimeToString((int)time);
    }

    public void SetBoxCount(int count)
    {
        m_BoxCount.text = count.ToString();
    }

    public void SetPlayerBlood(float blood)
    {
        m_PlayerBloodBar.value = blood;
    }

    /// <summary>
    /// An index beyond the three slots is ignored. Otherwise it builds the icon from the pet's
    /// module id through PetDto and ResourceDto, then shows the slot and repositions its grid.
    /// </summary>
    public void SetPet(int id, int index)
    {
        if (m_skillButtonList.Count > index)
        {
            m_skillButtonList[index].id = id;
            m_skillButtonList[index].index = index;

            GameObject petIcon = Instantiate(m_objList["IconPrefab"]) as GameObject;
            petIcon.transform.parent = m_skillButtonList[index].button;
            petIcon.transform.localPosition = Vector3.zero;
            UISprite background = petIcon.transform.FindChild("board").GetComponent<UISprite>();
            background.depth = 0;
            background.spriteName = "ui_chongwujineng";
            background.MakePixelPerfect();

            UISprite icon = petIcon.transform.FindChild("Sprite").GetComponent<UISprite>();
            icon.depth = 1;

            Pet pet = EnitityMgr.GetInstance().GetPet(id);
            PetDto petData = FileMgr.GetInstance().GetPetData(pet.GetData().m_MoudleId);
            ResourceDto resData = FileMgr.GetInstance().GetResourceData(petData.resId);
            icon.spriteName = resData.icon;
            icon.MakePixelPerfect();

            m_skillButtonList[index].button.gameObject.SetActive(true);
            m_skillButtonList[index].button.parent.GetComponent<UIGrid>().Reposition();
        }
    }

	/// <summary>
	/// Pause from the top-right button: removes player control and movement, sets the time scale to
	/// 0 and shows the pause panel.
	/// </summary>
	public void LevelStop(GameObject ob)
	{
        EnitityMgr.GetInstance().GetPlayer().mIsControling = false;
        EnitityMgr.GetInstance().GetPlayer().mIsCanMove = false;

        Time.timeScale = 0f;
        m_StopUI.gameObject.SetActive(true);
        UIEventListener stopEvent = m_UITrans.FindChild("TopRight/Button").GetComponent<UIEventListener>();
        stopEvent.isLock = false;
	}

    /// <summary>
    /// Pauses without the panel. OnUsePlayerSkill calls this before opening the gift UI.
    /// </summary>
    public void LevelStop()
    {
        EnitityMgr.GetInstance().GetPlayer().mIsControling = false;
        EnitityMgr.GetInstance().GetPlayer().mIsCanMove = false;

        Time.timeScale = 0f;
    }

	/// <summary>
	/// Restores movement and time and hides the panel. mIsControling is left false.
	/// </summary>
	public void LevelContinue(GameObject ob)
	{
        EnitityMgr.GetInstance().GetPlayer().mIsCanMove = true;

        Time.timeScale = 1f;
        m_StopUI.gameObject.SetActive(false);
        UIEventListener stopEvent = ob.GetComponent<UIEventListener>();
        stopEvent.isLock = false;
	}

    public void LevelContinue()
    {
        EnitityMgr.GetInstance().GetPlayer().mIsCanMove = true;

        Time.timeScale = 1f;
    }

    /// <summary>
    /// Callback from the gift UI: resumes play and refreshes the item 5600010 count label.
    /// </summary>
    public void BuyGiftFinish()
    {
        EnitityMgr.GetInstance().GetPlayer().mIsCanMove = true;

        Time.timeScale = 1f;

		GameItemData itemData = GameDataCenter.GetInstance().gUserData.GetItemByItemId(5600010);
		if(itemData != null)
		{
			if(itemData.count >= 0)
			{
				m_playerSkillCountLabel.text = itemData.count.ToString();
			}
		}

    }

    /// <summary>
    /// Stops the level state machine and clears the scene. It then loads the level UI for normal
    /// levels, or the top and main UIs for infinite mode.
    /// </summary>
    public void LevelOut(GameObject ob)
    {
        LevelMgr.GetInstance().mLevelMachine.ChangeState(null);
        LevelMgr.GetInstance().ClearScence();
       
        if (LevelMgr.GetInstance().curLevelType != LevelType.LEVEL_INFINITE)
        {
            GameUIMgr.GetInstance().LoadUI(UINameID.UI_NAME_LEVEL, false, false);
        }else
        {
            GameUIMgr.GetInstance().LoadUI(UINameID.UI_NAME_TOPUI, false, false);
            GameUIMgr.GetInstance().LoadUI(UINameID.UI_NAME_MAINUI, false, false);
        }
        UIEventListener stopEvent = ob.GetComponent<UIEventListener>();
        stopEvent.isLock = false;
    }

	public void OnUsePlayerSkill(GameObject ob)
	{
		Player player = EnitityMgr.GetInstance().GetPlayer();
		// Acts only while the player is in the move state.
		if(player.mStateMachine.mState.GetStateType() == AIStateType.AI_STATE_MOVE)
		{
			GameItemData itemData = GameDataCenter.GetInstance().gUserData.GetItemByItemId(5600010);
			// With a charge left and no cooldown, it spends one charge, starts the black screen
			// fade, starts the cooldown from the current player level's skill and switches to
			// PlayerUseSkillState. Pressing during the cooldown with charges left does nothing.
			if(itemData != null && itemData.count > 0)
			{
				if(m_PlayerSkill.cdTime <= 0f)
				{
					GameDataCenter.GetInstance().gUserData.CutItemCount(5600010, 1);
					if(itemData != null)
					{
						m_playerSkillCountLabel.text = itemData.count.ToString();
					}

					SetScreen(FightUIScreenType.FIGHT_UI_SCREEN_START);
					PlayerLVDto curPlayerLVDto = GameDataCenter.GetInstance().gUserData.GetcurPlayerLvCsvData();
					SkillDto skillDto = FileMgr.GetInstance().GetSkillData(curPlayerLVDto.skillId);
					float cdTime = skillDto.coolDown;
					m_PlayerSkill.cdTime = cdTime;
					m_PlayerSkill.totalCDTime = cdTime;
					m_PlayerSkill.cdSprite.fillAmount = 0f;
					player.mStateMachine.ChangeState(PlayerUseSkillState.Instance, player);
				}
			}else
			{
				// With no charges, it pauses and opens the gift UI, which calls BuyGiftFinish when
				// done.
				Gift gift = GameUIMgr.GetInstance().GetUI(UINameID.UI_NAME_GIFT) as Gift;
				if(gift != null)
				{
					LevelStop();
					gift.SetActive(false, 11,BuyGiftFinish);
				}
			}
		}
		// The listener lock is cleared on every path.
		UIEventListener buttonEvent = m_PlayerSkill.button.GetComponent<UIEventListener>();
		buttonEvent.isLock = false;
	}

    public void OnUseSkill(GameObject ob)
    {
		// Nothing fires while the shared pet cooldown is positive.
		if(LevelMgr.GetInstance().mPetTotalCoolDown <= 0f)
		{
	        Player player = EnitityMgr.GetInstance().GetPlayer();
	        if (player.mStateMachine.mState.GetStateType() == AIStateType.AI_STATE_MOVE)
	        {
	            // Button object names are 0, 1 and 2, matching the index set in SetPet. A
	            // non-numeric name would make int.Parse throw.
	            int index = int.Parse(ob.name);
	            for (int i = 0; i < m_skillButtonList.Count; i++)
	            {
	                if (m_skillButtonList[i].index == index)
	                {
	                   Pet pet = EnitityMgr.GetInstance().GetPet(m_skillButtonList[i].id);
	                   if (pet != null)
	                   {
							SetScreen(FightUIScreenType.FIGHT_UI_SCREEN_START);
	                        pet.mAIMachine.ChangeState(PetSkillStartState.Instance, pet);
	                        // Using one pet skill puts all three slots on the common cooldown.
	                        for(int j = 0 ; j < m_skillButtonList.Count; j++)
	                        {
	                            m_skillButtonList[j].cdTime = EnitityCommon.COMMON_CD_TIME;
	                        }
	                   }
	                    
	                }
	            }
	        }
		}

        UIEventListener buttonEvent = ob.GetComponent<UIEventListener>();
        buttonEvent.isLock = false;
    }

    /// <summary>
    /// Hides every slot bound to this pet id and repositions the grid. The id stays stored on the
    /// button.
    /// </summary>
    public void DestroySkillButton(int id)
    {
        for (int i = 0; i < m_skillButtonList.Count; i++)
        {
            if (m_skillButtonList[i].id == id)
            {
                m_skillButtonList[i].button.gameObject.SetActive(false);
                m_skillButtonList[i].button.parent.GetComponent<UIGrid>().Reposition();
            }
        }
    }

    /// <summary>
    /// BuffDes.init resets its timer, so showing it again restarts the two-second display.
    /// </summary>
    public void SetShowBuffDes(string spriteName)
    {
        m_SkillDes.GetComponent<BuffDes>().spriteName = spriteName;
        m_SkillDes.GetComponent<BuffDes>().init();
        m_SkillDes.gameObject.SetActive(true);
    }

    public void SetBuff(int buff, float time)
    {
        for (int i = 0; i < buffList.Count; i++)
        {
            // A buff that is already shown gets its time refreshed, and its countdown stays hidden
            // until Update shows it again under five seconds.
            if (buffList[i].buffId == buff)
            {
                buffList[i].time = time;
                buffList[i].buffTran.FindChild("Label").GetComponent<UILabel>().text = string.Empty;
                buffList[i].buffTran.FindChild("Sprite").gameObject.SetActive(false);
                return;
            }
        }

        SkillDto skillDto = FileMgr.GetInstance().GetSkillData(buff);
        // Unknown skill ids add nothing.
        if (skillDto != null)
        {
            ResourceDto res = FileMgr.GetInstance().GetResourceData(skillDto.iconResId);
            GameObject buffObject = NGUITools.AddChild(m_buffParentTrans.gameObject, (GameObject)(m_objList["BuffIcon"]));
            UISprite icon = buffObject.transform.FindChild("FightUIBuffIcon").GetComponent<UISprite>();
            icon.spriteName = res.icon;
            icon.MakePixelPerfect();
            // Buff icons are shown at half scale.
            buffObject.transform.localScale = Vector3.one * 0.5f;
            buffObject.transform.FindChild("Label").GetComponent<UILabel>().text = string.Empty;
            buffObject.transform.FindChild("Sprite").gameObject.SetActive(false);
            buffObject.transform.parent.GetComponent<UIGrid>().Reposition();
            FightUIBuff buffData = new FightUIBuff();
            buffData.buffId = buff;
            buffData.time = time;
            buffData.buffTran = buffObject.transform;

            buffList.Add(buffData);
        }
    }

	/// <summary>
	/// A repeated type is ignored, so sending START while already fading in does not restart the
	/// fade. START sets alpha to 0 to fade in, and END sets it to 1 to fade out.
	/// </summary>
	public void SetScreen(FightUIScreenType type)
	{
		if(mScreenType != type)
		{
			mScreenType = type;
			if(mScreenType == FightUIScreenType.FIGHT_UI_SCREEN_START)
			{
				m_blackScreen.alpha = 0f;
			}else if(mScreenType == FightUIScreenType.FIGHT_UI_SCREEN_END)
			{
				m_blackScreen.alpha = 1f;
			}
		}
	}
}
