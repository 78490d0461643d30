/*
 * Shared game helpers behind one singleton: time formatting, asset path lookup, gold, diamond and
 * energy changes, a yes/no tip dialog, queued pickup text, background music and sound effects, and
 * SDK payment. The currency and energy methods read and write GameDataCenter's user data and save
 * the data file after each successful change. When a balance is short, the spend methods open the
 * gift panel instead of deducting. ShowTip stores a callback in actFun, which ClickYes or ClickNo
 * later calls with 0 or 1. GoToSDKPay stores the purchase and its callbacks in fields that
 * GetPayItem or GetPayFailes use when the SDK reports back.
 */
using System;
using System.Collections.Generic;
using AppUtility;
using Model;
using UnityEngine;
using System.IO;

namespace AppUtility
{
internal class GlobolFun : Singleton<GlobolFun>
{
	/// <summary>
    /// 将服务器时间格式转化为客户端时间格式返回
	/// </summary>
	public long SeverTimeToClientTime(long time)
	{
		// The input is in milliseconds; multiplying by 10000 turns it into 100-nanosecond ticks,
		// so 1500 ms becomes 15,000,000 ticks.
		long ticks = time*10000;
		// The base is the Unix epoch shifted eight hours forward, so the result is a tick count
		// for a UTC+8 clock rather than UTC.
		return ticks+new DateTime(1970, 1, 1, 8, 0, 0).Ticks;
	}

	/// <summary>
    /// 将秒转化为时间格式显示
	/// </summary>
    public string SecondTimeToString(int second)
    {
        string str = string.Empty;
        int hour;
        // Worked examples: 3725 gives min 62, which becomes hour 1 and min 2, so the result is
        // "1:2:05"; 125 gives "2:05". Only seconds are zero-padded, never minutes.
        int min = second / 60;
        // The comparison is strict: exactly 3600 seconds leaves min at 60 and yields "60:00".
        if (min > 60)
        {
            hour = min / 60;
            min %= 60;
            str = hour.ToString() + ":";
        }
        
        str += min.ToString() + ":";
        int s = second%60;
        if (s < 10)
        {
            str += "0" + s.ToString();
        }else
        {
            str += s.ToString();
        }
        return str;
    }

    /// <summary>
    /// 查看persistentDataPath目录下是否存在该文件如果不存在设定为streamingAssets目录下
    /// </summary>
    public string GetFilePathStreamAssetOrPersistent(string path)
    {
        // path is appended as it is, so it must start with a separator. With no copy in
        // persistentDataPath, a jar:file URL into the package's assets folder is built, which is
        // the Android layout for StreamingAssets.
        if (!File.Exists(Application.persistentDataPath + path))
        {
            path = "jar:file://" + Application.dataPath + "!/assets" + path;
        }
        else
        {
            path = Application.persistentDataPath + path;
            path = "file://" + path;
        }
        return path;
    }

	//松果使用事件
	public Action<int> actFun;

	#region
	public void SetScencBgSpeed(int timesScale)
	{
        // This multiplies, so calls compound: a scale of 1 followed by two calls with 2 gives 4.
        // ResetScencBgSpeed assigns instead.
        Singleton<GameDataCenter>.GetInstance().sceneSpeedScale *= timesScale;
	}

	public void ResetScencBgSpeed( int timesScale = 1)
	{
        Singleton<GameDataCenter>.GetInstance().sceneSpeedScale = timesScale;
	}

    public void SetTime(float t)
    {
        // The float is truncated, so 9.8 shows as 9.
        GameUICommon.UI_LAYER_4000.FindChild("Time/Lable").GetComponent<UILabel>().text = ((int)t).ToString();
    }
	#endregion

	#region 资源消耗
	public void SetTopUIData()
	{
        // Refreshes the diamond, energy and gold displays only while the top bar is open. The
        // currency methods here do not call it themselves.
        if (Singleton<GameUIMgr>.GetInstance().GetUI(UINameID.UI_NAME_TOPUI) != null)
        {
            TopUI topUI = Singleton<GameUIMgr>.GetInstance().GetUI(UINameID.UI_NAME_TOPUI) as TopUI;
            if (topUI != null)
            {
                topUI.SetDiamon();
                topUI.SetEnergy();
		        topUI.SetGold();
            }
        }
	}

	public void AddGold(int num)
	{
		// Negative amounts are rejected, so this method cannot subtract; CutGold is the spending
		// path.
		if(num<0)
		{
			Debug.LogError("AddGold error");
			return;
		}
        Singleton<GameDataCenter>.GetInstance().gUserData.glod += num;
        // Each change is written to disk at once.
        Singleton<FileMgr>.GetInstance().SaveDataFile();
	}

	public bool CutGold(int num, Action act=null)
	{
		if(num<0)
		{
			Debug.LogError("CutGold error");
			return false;
		}
        // A balance equal to the cost passes: 10 gold with num 10 leaves 0.
        if (Singleton<GameDataCenter>.GetInstance().gUserData.glod < num)
        {
            // On a shortfall nothing is deducted. The gift panel opens with mode 12, act is handed
            // to it as its callback, and false is returned so the caller does not go ahead.
            if (act != null)
            {
                Gift GiftUI = Singleton<GameUIMgr>.GetInstance().GetUI(UINameID.UI_NAME_GIFT) as Gift;
                if (GiftUI != null)
                {
                    GiftUI.SetActive(false, 12, () => { act(); });
                    act = null;
                }
            }
            else
            {
                Gift GiftUI = Singleton<GameUIMgr>.GetInstance().GetUI(UINameID.UI_NAME_GIFT) as Gift;
                if (GiftUI != null)
                {
                    GiftUI.SetActive(false, 12, null);
                }
            }
            
			return false;
		}
        Singleton<GameDataCenter>.GetInstance().gUserData.glod -= num;
        Singleton<FileMgr>.GetInstance().SaveDataFile();

		return true;
	}

	public void AddDiamon(int num)
	{
		if(num<0)
		{
			Debug.LogError("AddDiamon error");
			return;
		}
        Singleton<GameDataCenter>.GetInstance().gUserData.money += num;
        Singleton<FileMgr>.GetInstance().SaveDataFile();
	}
	
	/// <summary>
	/// Follows the same flow as CutGold but on the money field, and passes act to the gift panel
	/// directly.
	/// </summary>
	public bool CutDiamon(int num, Action act=null)
	{
		if(num<0)
		{
			Debug.LogError("CutDiamon error");
			return false;
		}
        if (Singleton<GameDataCenter>.GetInstance().gUserData.money < num)
        {
            if (act != null)
            {
                Gift GiftUI = Singleton<GameUIMgr>.GetInstance().GetUI(UINameID.UI_NAME_GIFT) as Gift;
                if (GiftUI != null)
                {
                    GiftUI.SetActive(false, 12, act);
                    act = null;
                }
            }
            else
            {
                Gift GiftUI = Singleton<GameUIMgr>.GetInstance().GetUI(UINameID.UI_NAME_GIFT) as Gift;
                if (GiftUI != null)
                {
                    GiftUI.SetActive(false, 12, null);
                }
            }
            return false;
        }
        Singleton<GameDataCenter>.GetInstance().gUserData.money -= num;
        Singleton<FileMgr>.GetInstance().SaveDataFile();

		return true;
	}

	/// <summary>
	/// 增加体力 体力最大值是5
	/// </summary>
	/// <param name="num">增加的体力</param>
	/// <param name="isBuy">是否是购买体力，购买体力的话没有体力上限</param>
	public void AddEnergy(int num, bool isBuy)
	{
		if(num<0)
		{
			Debug.LogError("AddEnergy error");
			return;
		}

		// Purchased energy skips the cap, so energy can go above 5 this way.
		if (isBuy)
		{
            Singleton<GameDataCenter>.GetInstance().gUserData.energy += num;
            Singleton<FileMgr>.GetInstance().SaveDataFile();
            return;
		}

		//--现在体力最大为5--//
        if (Singleton<GameDataCenter>.GetInstance().gUserData.energy + num < 6)	//不是购买体力无法增加到6
		{
            Singleton<GameDataCenter>.GetInstance().gUserData.energy += num;
            Singleton<FileMgr>.GetInstance().SaveDataFile();

			return;
		}
        // If purchases have already raised energy to 6 or more, neither branch runs, and the value
        // stays unchanged with no save.
        if (Singleton<GameDataCenter>.GetInstance().gUserData.energy < 6)	//不是购买体力可以将能量补到5
		{
            Singleton<GameDataCenter>.GetInstance().gUserData.energy = 5;
            Singleton<FileMgr>.GetInstance().SaveDataFile();

			return;
		}
		//--现在体力最大为5--//
	}

	/// <summary>
	/// 扣除体力 并弹出对话框
	/// </summary>
	/// <param name="num">减少体力</param>
	public bool CutEnergy(int num, Action act=null)
	{
        // Holding at least one of item 5600060 makes the call succeed without spending energy.
        // This check runs before the negative-amount check.
        if (Singleton<GameDataCenter>.GetInstance().gUserData.GetItemByItemId(5600060) != null && Singleton<GameDataCenter>.GetInstance().gUserData.GetItemByItemId(5600060).count >= 1)
		{
			return true;
		}
		if(num<0)
		{
			Debug.LogError("CutEnergy error");
			return false;
		}
        if (Singleton<GameDataCenter>.GetInstance().gUserData.energy < num)
        {
            if (act != null)
            {
                Gift GiftUI = Singleton<GameUIMgr>.GetInstance().GetUI(UINameID.UI_NAME_GIFT) as Gift;
                if (GiftUI != null)
                {
                    // An energy shortage uses gift panel mode 14, not the 12 used for gold and
                    // diamonds.
                    GiftUI.SetActive(false, 14, () => { act(); });
                    act = null;
                }
            }
            else
            {
                Gift GiftUI = Singleton<GameUIMgr>.GetInstance().GetUI(UINameID.UI_NAME_GIFT) as Gift;
                if (GiftUI != null)
                {
                    GiftUI.SetActive(false, 14, null);
                }
            }
            return false;
        }
        Singleton<GameDataCenter>.GetInstance().gUserData.energy-= num;
        Singleton<FileMgr>.GetInstance().SaveDataFile();

		return true;
	}
	#endregion

	#region 提示窗
	public void ShowTip(string str, Action<int> act=null, int type=0)
	{
		actFun = act;
		Transform UITips = GameUICommon.UI_LAYER_6000.FindChild("UITips");
		// Type 0 shows both buttons side by side. Any other type hides the no button and centres
		// yes.
		if (type == 0)
		{
			UITips.FindChild("yes").localPosition = new Vector3(177, -108, 0);
			UITips.FindChild("no").localPosition = new Vector3(-177, -108, 0);
            UITips.FindChild("no").gameObject.SetActive(true);
		}else
		{
			UITips.FindChild("yes").localPosition = new Vector3(0, -108, 0);
            UITips.FindChild("no").gameObject.SetActive(false);			
		}
		
		UITips.FindChild("Text").GetComponent<UILabel>().text = str;
		// UIEventListener.Get attaches the listener when it is missing, so after the first call
		// this check is false and the handlers are not added twice.
		if (UITips.FindChild("yes").GetComponent<UIEventListener>() == null)
		{
			// The result handlers go on onPlay, while onClick only plays the button animation
			// through OnButtonPlay.
			UIEventListener.Get(UITips.FindChild("yes").gameObject).onPlay += ClickYes;
			UIEventListener.Get(UITips.FindChild("yes").gameObject).onClick += OnButtonPlay;
			UIEventListener.Get(UITips.FindChild("no").gameObject).onPlay += ClickNo;
			UIEventListener.Get(UITips.FindChild("no").gameObject).onClick += OnButtonPlay;
		}
		UITips.gameObject.SetActive(true);
		// Resetting before PlayForward replays the scale-in tween each time the tip opens.
		UITips.GetComponent<TweenScale>().ResetToBeginning();
		UITips.GetComponent<TweenScale>().PlayForward();
		
	}

	public UIFont font;
	#region 响应点击
	public void ClickYes(GameObject go)
	{
		if (actFun!=null)
			actFun(0);
		GameUICommon.UI_LAYER_6000.FindChild("UITips").gameObject.SetActive(false);
		// Clears the listener's isLock flag on the clicked button after the dialog closes.
		go.GetComponent<UIEventListener>().isLock =false;
	}

	public void ClickNo(GameObject go)
	{
        if (actFun != null)
			actFun(1);
		
		GameUICommon.UI_LAYER_6000.FindChild("UITips").gameObject.SetActive(false);
		go.GetComponent<UIEventListener>().isLock =false;
	}

	private void OnButtonPlay(GameObject go)
	{
		// The button must carry an Animator, which plays the shared GameUICommon.ANIM_BUTTON_NAME
		// state.
		Animator ani = go.GetComponent<Animator>();
		ani.Play(GameUICommon.ANIM_BUTTON_NAME);
	}
	#endregion
	#endregion

    /// <summary>
    /// 购买物品时的字符串
    /// </summary>
	public void AddGetText(string name,int count)
	{
		// Queues one line of the form name + "x" + count, e.g. count 3 gives "<name>x3". ShowText
		// shows every queued line and then empties the list.
		string timesStr = name + "x" + count.ToString();
		getTextList.Add(timesStr);
	}
    /// <summary>
    /// AddGetText fills this list and ShowText empties it.
    /// </summary>
    private List<string> getTextList = new List<string>();
    public void ShowText()
	{
		GameUICommon.UI_LAYER_6000.FindChild("ShowText/Label").GetComponent<UILabel>().text = string.Empty;
		GameUICommon.UI_LAYER_6000.FindChild("ShowText/Label").GetComponent<TweenPosition>().ResetToBeginning();
		string text = string.Empty;
		// Joins the lines with newlines; an empty list leaves the label empty.
		for (int i=0;i<getTextList.Count;i++)
		{
			if (i==0)
			{
				text = getTextList[i];
			}else
			{
				text = text+"\n"+getTextList[i];
			}
		}
		GameUICommon.UI_LAYER_6000.FindChild("ShowText/Label").GetComponent<UILabel>().text = text;
		// The tween's end height grows 30 units per line: three lines give 200 + 90 = 290.
		GameUICommon.UI_LAYER_6000.FindChild("ShowText/Label").GetComponent<TweenPosition>().to.y = 200 + getTextList.Count*30;
		// The list is cleared before the tween plays, so lines added afterwards form the next
		// batch.
		getTextList.Clear();
		GameUICommon.UI_LAYER_6000.FindChild("ShowText/Label").GetComponent<TweenPosition>().PlayForward();
	}
	
	#region 播放音乐
	public void SetBgMusic(string name)
	{
		AudioSource audioSource = Camera.main.gameObject.GetComponent<AudioSource>();
		// Clips load by name from Resources/Music. A missing clip is logged and the current clip
		// stays.
		AudioClip clip = Resources.Load("Music/"+name) as AudioClip;
		if(clip==null)
		{
			Debug.LogError("Muais Clip is null:"+name);
			return;
		}
		audioSource.clip=clip;
        // Plays when user data is not loaded yet or music is on. Otherwise the clip is set but
        // stays silent until PlayBgMusic.
        if (Singleton<GameDataCenter>.GetInstance().gUserData == null || Singleton<GameDataCenter>.GetInstance().gUserData.settingMusic)
		{
			audioSource.Play();
		}
	}
	
	public void PlayBgMusic()
	{
		AudioSource audioSource = Camera.main.gameObject.GetComponent<AudioSource>();
		if(audioSource!=null&&audioSource.clip!=null)
		{
			audioSource.Play();	
		} else
		{
			Debug.LogError("Play Bg Music Error");
			return;
		}
		
	}
	
	public void StopBgMusic()
	{
		AudioSource audioSource = Camera.main.gameObject.GetComponent<AudioSource>();
		if(audioSource!=null&&audioSource.clip!=null)
		{
			audioSource.Stop();	
		} else
		{
			Debug.LogError("Stop Bg Music Error");
			return;
		}
	}
	
	public void SetSound(string name)
	{
        // Returns at once when sound is off, so no clip is loaded.
        if (!Singleton<GameDataCenter>.GetInstance().gUserData.settingSound)
		{
			return;
		}

		AudioSource audioSource = Camera.main.gameObject.GetComponent<AudioSource>(); 
		// Effects play from a pool of AudioSources on a child named "Sound" under the main camera,
		// which is created on first use.
		Transform soundRoot =Camera.main.transform.FindChild("Sound");
		if(soundRoot==null)
		{
			GameObject sound = new GameObject("Sound");
			sound.transform.parent = Camera.main.transform;
			sound.transform.localPosition = Vector3.zero;
			soundRoot = sound.transform;
		}
		AudioSource[] audioSourceList = soundRoot.GetComponents<AudioSource>();		
		AudioClip clip = Resources.Load("Music/"+name) as AudioClip;
		if(clip==null)
		{
			Debug.LogError("Muais Clip is null:"+name);
			return;
		}
		// The first source copies distance and rolloff settings from the camera's own AudioSource.
		// Sources added later keep their defaults.
		if(audioSourceList.Length==0)
		{
			audioSourceList = new AudioSource[1];
			audioSourceList[0] = soundRoot.gameObject.AddComponent<AudioSource>();
			//数量为0直接使用
			audioSourceList[0].clip = clip;
			audioSourceList[0].loop = false;
			audioSourceList[0].playOnAwake=false;
			audioSourceList[0].minDistance=audioSource.minDistance;
			audioSourceList[0].maxDistance=audioSource.maxDistance;
			audioSourceList[0].rolloffMode=audioSource.rolloffMode;
			audioSourceList[0].Play();
			return;
		}
		//判断声音是否存在
			foreach(AudioSource asc in audioSourceList)
			{
				if(asc.clip.name==clip.name&&asc.isPlaying)
				{
					return;
				}		
			}
			// Reuses the first idle source. Only when every source is busy is another one added,
			// so the pool grows to the largest number of overlapping effects.
			foreach(AudioSource asc in audioSourceList)
			{
				if(!asc.isPlaying)
				{
					asc.clip = clip;
					asc.loop = false;
					asc.playOnAwake=false;
					asc.Play();
					return;
				}
			}
		AudioSource newSource = soundRoot.gameObject.AddComponent<AudioSource>();
		newSource.clip = clip;
		newSource.loop = false;
		newSource.playOnAwake=false;
		newSource.Play();
		return;
	}
	#endregion

	#region 支付
    public Model.ShopDto PayShopDto;
    public System.Action PayAct;
    public System.Action FailAct;
	public void GoToSDKPay(ShopDto dto, System.Action SuccessAct, System.Action FailPayAct)
	{
		// These fields hold the pending purchase until the SDK reports back through GetPayItem or
		// GetPayFailes. Calling this again before then replaces them.
		PayShopDto = dto;
		PayAct = SuccessAct;
		FailAct = FailPayAct;

		// prise and sdkPayId are kept for the analytics events that GetPayItem sends.
		prise=dto.costcount;

		sdkPayId=dto.SdkProduceID;

		SDKPayData payDt = new SDKPayData ();
		payDt.productId=dto.SdkProduceID.ToString();
		payDt.subgjectName=dto.SdkProduceName;
		payDt.subjectDescribe=dto.SdkProduceDes;
		SDKMgr.ME.GoPay(payDt);
	}

	int prise;

	int sdkPayId;

	public void GetPayItem()
	{
        Debug.LogError("SDK onMessage PayHandle egame:GetItem");

		// Grants the purchase through the stored success callback before any analytics are sent.
		PayAct();

        Debug.LogError("SDK onMessage PayHandle egame:payACt");

		// Three Umeng events follow: one counting a paying account, one carrying the amount from
		// prise, and one carrying the product id.
		SDKMgr.ME.UmengEvent (UmengEventType.event_DailyPayAccount, null);

		Dictionary<string,string> dic1 = new Dictionary<string, string>();
		dic1.Add("amount",prise.ToString());

        Debug.LogError("sdk.me:" + SDKMgr.ME);

		SDKMgr.ME.UmengEvent (UmengEventType.event_DailyPayAmount, dic1);

		Dictionary<string,string> dic = new Dictionary<string, string>();
		dic.Add("sdkPayId",sdkPayId.ToString());

        Debug.LogError("sdk.me:" + SDKMgr.ME);

		SDKMgr.ME.UmengEvent (UmengEventType.event_ShopItemPay,dic);
	}

	public void GetPayFailes()
	{
		// Runs the failure callback stored by GoToSDKPay.
		FailAct();
	}

	#endregion
}
}
