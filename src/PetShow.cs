/*
 * Runs a pet gallery screen. It loads its UI bundle and pet assets, then lets the player browse
 * pets one at a time, buy one with diamonds or gold, and upgrade an owned pet by spending pieces.
 * LoadObject queues bundle loads and counts them in m_loadObjectCount, and LoadUICallBack stores
 * each asset in m_objList and calls Init when that count reaches zero. Init builds the screen and
 * calls SetPet, whose loads finish in LoadPetCallBack, which creates the pet's instances and
 * emitters and fires them. ChangePet, driven by arrows or drags, moves m_selectIndex one step,
 * reusing built instances or loading the next pet lazily, while SetDetail and SetShowDetail fill
 * labels from the level table.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using TelsaRen;

public class PetShow : UIBass
{
    /// <summary>
    /// Gallery panel: holds the enlarged, draggable pet copies under its Point child, plus the
    /// arrows, the PointList indicators, the level sprites and the description labels.
    /// </summary>
    Transform playerShowTrans;
    /// <summary>
    /// Detail panel with prices, buy and upgrade buttons, piece progress and current and next-level
    /// stats; its PlayerList child is cached in playerList.
    /// </summary>
    Transform playerDetailTrans;
    /// <summary>
    /// One pet instance per pet loaded so far, appended in index order by LoadPetCallBack, so child
    /// i belongs to module index i; ChangePet compares childCount with the new index to decide
    /// whether a load is needed.
    /// </summary>
    Transform playerList;
    /// <summary>
    /// Upgrade panel with now and next pet copies; Init moves it out from under the screen root, so
    /// Release has to put it back.
    /// </summary>
    Transform playerUpdateTrans;

    /// <summary>
    /// Module id of the shown pet, refreshed by SetDetail, SetShowDetail, SetPet and
    /// LoadPetCallBack; Upgrade reads this field instead of recomputing it from the index.
    /// </summary>
    int curMoudleId;

    /// <summary>
    /// Index into GetPetMoudleIDs of the pet on screen; it also indexes the children of PlayerList,
    /// Point, now and next, and emitterList, because each completed pet load appends one entry to
    /// each of them.
    /// </summary>
    int m_selectIndex;
    int mSelectIndex
    {
        get { return m_selectIndex; }
        set { m_selectIndex = value; }
    }
        
    /// <summary>
    /// Upgrade effect, hidden in Init and switched off then on by Upgrade.
    /// </summary>
    Transform advanceEffect;
    /// <summary>
    /// One list of emitters per loaded pet, in the same order as PlayerList's children; created in
    /// LoadObject before any pet load so LoadPetCallBack can append to it.
    /// </summary>
    List<List<BaseEmitter>> emitterList;

    /// <summary>
    /// Runs from LoadUICallBack once every asset queued by LoadObject is stored in m_objList, so
    /// the UIShowPet and IconPrefab lookups succeed.
    /// </summary>
    public override void Init()
    {
        base.Init();
        
        m_selectIndex = 0;

        // The screen is created inactive and shown through Show() only after its children are
        // found and the first pet load is queued.
        GameObject go = GameObject.Instantiate(m_objList["UIShowPet"]) as GameObject;
        go.SetActive(false);
        go.name = "UIShowPet";
        go.transform.parent = GameUICommon.UI_LAYER_1000;
        
        mUITrans = go.transform;
        
        playerDetailTrans = mUITrans.FindChild("Player/PlayerDetail");
        playerShowTrans = mUITrans.FindChild("Player/PlayerShow");
        playerList = playerDetailTrans.FindChild("PlayerList");
        playerUpdateTrans = mUITrans.FindChild("Player/PlayerUpdate");
        
        advanceEffect = playerShowTrans.FindChild("Effect/advanceEffect");
        advanceEffect.gameObject.SetActive(false);
        
        // Moved from under the screen root onto UI_LAYER_3000 at (480, 320, 0); Release reparents
        // it back under m_UITrans.
        playerUpdateTrans.parent = GameUICommon.UI_LAYER_3000;
        playerUpdateTrans.localPosition = new Vector3(480, 320, 0);

        //初始化点点
        for (int i = 0, count = AppUtility.Singleton<Model.FileMgr>.GetInstance().GetPetMoudleIDs().Count; i < count; i++)
        {
            // For indices 0 to 6 the point must already exist in the prefab under its index name;
            // from index 7 on, point 1 is cloned and renamed to i so the lookup below finds it.
            // With 9 pets, points 7 and 8 are cloned.
            if (i > 6)
            {
                GameObject point = GameObject.Instantiate(playerShowTrans.FindChild("PointList/1").gameObject) as GameObject;
                point.transform.parent = playerShowTrans.FindChild("PointList");
                point.transform.localPosition = new Vector3(-50, 0, 0);
                point.transform.localScale = Vector3.one;
                point.SetActive(true);
                point.name = i.ToString();
            }

            playerShowTrans.FindChild("PointList/" + i.ToString()).gameObject.SetActive(true);

            // The grid is laid out again after each point is activated or added.
            playerShowTrans.FindChild("PointList").GetComponent<UIGrid>().Reposition();
        }

        // Queues the loads for the pet at index 0; its instances only appear later, in
        // LoadPetCallBack.
        SetPet();

        Show();

        //接管topui
        TopUI top = (TopUI)AppUtility.Singleton<GameUIMgr>.GetInstance().GetUI(UINameID.UI_NAME_TOPUI);
        top.GoToPetUICallBack();
        top.SetBackButtonActive(false);

        // Destroys the UI that was shown before this one, after the top bar has been taken over.
        AppUtility.Singleton<GameUIMgr>.GetInstance().Destroy(AppUtility.Singleton<GameUIMgr>.GetInstance().lastUI);

        playerDetailTrans.gameObject.SetActive(true);
        playerShowTrans.gameObject.SetActive(true);
        playerUpdateTrans.gameObject.SetActive(false);

        //注册按钮
        UIEventListener.Get(playerShowTrans.FindChild("LeftArrow").gameObject).onPlay += ChangeClick;
        UIEventListener.Get(playerShowTrans.FindChild("LeftArrow").gameObject).onClick += OnButtonPlay;
        UIEventListener.Get(playerShowTrans.FindChild("RightArrow").gameObject).onPlay += ChangeClick;
        UIEventListener.Get(playerShowTrans.FindChild("RightArrow").gameObject).onClick += OnButtonPlay;
        UIEventListener.Get(playerDetailTrans.FindChild("buyDiamond").gameObject).onPlay += Buy;
        UIEventListener.Get(playerDetailTrans.FindChild("buyDiamond").gameObject).onClick += OnButtonPlay;
        UIEventListener.Get(playerDetailTrans.FindChild("buyGold").gameObject).onPlay += Buy;
        UIEventListener.Get(playerDetailTrans.FindChild("buyGold").gameObject).onClick += OnButtonPlay;
        UIEventListener.Get(playerDetailTrans.FindChild("upgrade").gameObject).onPlay += Upgrade;
        UIEventListener.Get(playerDetailTrans.FindChild("upgrade").gameObject).onClick += OnButtonPlay;

        playerDetailTrans.GetComponent<Animator>().Play("PetDetail");
        playerShowTrans.GetComponent<Animator>().Play("Pet");
        // The first pet is selected, so there is nothing to move back to.
        playerShowTrans.FindChild("LeftArrow").gameObject.SetActive(false);
    }

    /// <summary>
    /// Queues the screen and icon bundles plus the assets of the first pet in GetAllPet's
    /// enumeration, counting each request in m_loadObjectCount. The loop breaks after one pet, so
    /// every other pet is loaded later by SetPet. Nothing is queued when m_UITrans is already set.
    /// </summary>
    public override void LoadObject()
    {
        base.LoadObject();
        if (m_UITrans == null)
        {
            emitterList = new List<List<BaseEmitter>>();
            //load ui package
            LoadUIData data = new LoadUIData();
            data.packName = "UIShowPet";
            data.name = "UIShowPet";
            data.LoadUICallBack = LoadUICallBack;
            TelsaRen.BundleMgr.Instance.LoadUI(data);
            m_loadObjectCount++;

            LoadUIData iconData = new LoadUIData();
            iconData.packName = "IconPrefab";
            iconData.name = "IconPrefab";
            iconData.LoadUICallBack = LoadUICallBack;
            TelsaRen.BundleMgr.Instance.LoadUI(iconData);
            m_loadObjectCount++;

            Dictionary<int, Model.PetDto> allPet = AppUtility.Singleton<Model.FileMgr>.GetInstance().GetAllPet();
            Model.ResourceDto resource;

            //load pet
            foreach (Model.PetDto item in allPet.Values)
            {
                resource = AppUtility.Singleton<Model.FileMgr>.GetInstance().GetResourceData(item.resId);
                LoadUIData petdata = new LoadUIData();
                petdata.packName = resource.packName;
                petdata.name = resource.name;
                petdata.LoadUICallBack = LoadUICallBack;
                TelsaRen.BundleMgr.Instance.LoadUI(petdata);
                m_loadObjectCount++;

                // Each bulletList entry has one emitter asset and any number of bullet assets, all
                // needed in m_objList before SettingBullet can build the emitter.
                for (int i = 0; i < item.bulletList.Count; i++)
                {
                    resource = AppUtility.Singleton<Model.FileMgr>.GetInstance().GetResourceData(item.bulletList[i].emitterId);
                    LoadUIData emitterData = new LoadUIData();
                    emitterData.packName = resource.packName;
                    // Emitter prefabs are loaded by the resource name and stored under it plus '_'
                    // so they cannot collide with a bullet or pet asset of the same name in
                    // m_objList; LoadPetCallBack looks them up with the same suffix.
                    emitterData.name = resource.name;
                    emitterData.LoadUICallBack = d => { d.name += '_'; LoadUICallBack(d); };
                    TelsaRen.BundleMgr.Instance.LoadUI(emitterData);
                    m_loadObjectCount++;

                    List<int> bullets = item.bulletList[i].bulletIds;
                    for (int j = 0; j < bullets.Count; j++)
                    {
                        resource = AppUtility.Singleton<Model.FileMgr>.GetInstance().GetResourceData(bullets[j]);
                        LoadUIData bulletData = new LoadUIData();
                        bulletData.packName = resource.packName;
                        bulletData.name = resource.name;
                        bulletData.LoadUICallBack = LoadUICallBack;
                        TelsaRen.BundleMgr.Instance.LoadUI(bulletData);
                        m_loadObjectCount++;
                    }
                }

                break;
            }

            
        }

    }

    /// <summary>
    /// Completion handler for LoadObject's requests: a name already in m_objList keeps its first
    /// asset, and the count reaching zero starts Init.
    /// </summary>
    void LoadUICallBack(LoadUIData data)
    {
        m_loadObjectCount--;
        if (!m_objList.ContainsKey(data.name))
        {
            m_objList.Add(data.name, data.ob);
        }

        if (m_loadObjectCount == 0)
        {
            Init();
        }
    }

    /// <summary>
    /// Moves the selection one step, hiding the outgoing pet's instances and clearing its bullets,
    /// then showing or loading the incoming one and refreshing the detail text.
    /// </summary>
    void ChangePet(bool nextPet)
    {
        if (nextPet)
        {
            // Does nothing at the last index. The right arrow hides when stepping onto the last
            // index: with 5 pets, leaving index 3 hides it, since 3 equals 5 - 2.
            if (m_selectIndex != AppUtility.Singleton<Model.FileMgr>.GetInstance().GetPetMoudleIDs().Count - 1)
            {
                playerShowTrans.FindChild("RightArrow").gameObject.SetActive(m_selectIndex != AppUtility.Singleton<Model.FileMgr>.GetInstance().GetPetMoudleIDs().Count - 2);
                playerShowTrans.FindChild("LeftArrow").gameObject.SetActive(true);

                //隐藏
                playerList.GetChild(m_selectIndex).gameObject.SetActive(false);
                playerShowTrans.FindChild("Point").GetChild(m_selectIndex).gameObject.SetActive(false);

                playerUpdateTrans.FindChild("now").GetChild(m_selectIndex).gameObject.SetActive(false);
                playerUpdateTrans.FindChild("next").GetChild(m_selectIndex).gameObject.SetActive(false);

                // Clears the bullets of every BaseEmitter, inactive ones included, under the first
                // child of the outgoing pet's root/pao0, so its shots do not stay on screen.
                int paoCount = playerList.GetChild(m_selectIndex).FindChild("root/pao0").childCount;
                for (int i = 0; i < paoCount; i++)
                {
                    BaseEmitter[] emitters = playerList.GetChild(m_selectIndex).FindChild("root/pao0").GetChild(0).
                        GetComponentsInChildren<BaseEmitter>(true);

                    foreach (var emitter in emitters)
                    {
                        emitter.DestroyAllBullet();
                    }
                }

                m_selectIndex += 1;

                // An index equal to childCount means this pet was never loaded: SetPet loads it,
                // and LoadPetCallBack appends its instances, selects its point and shoots.
                // Otherwise the existing instances are shown again and fired at once.
                if (m_selectIndex >= playerList.childCount)
                {
                    SetPet();
                }
                else
                {
                    playerList.GetChild(m_selectIndex).gameObject.SetActive(true);
                    playerShowTrans.FindChild("Point").GetChild(m_selectIndex).gameObject.SetActive(true);
                    playerShowTrans.FindChild("PointList/" + m_selectIndex).GetComponent<UIToggle>().value = true;
                    playerUpdateTrans.FindChild("now").GetChild(m_selectIndex).gameObject.SetActive(true);
                    playerUpdateTrans.FindChild("next").GetChild(m_selectIndex).gameObject.SetActive(true);
                    Shoot();
                }

                // SetDetail reads only tables and user data, so it can run before a lazy load
                // completes.
                SetDetail();

                playerShowTrans.GetComponent<Animator>().Play("describe");

            }
        }
        else
        {
            // Does nothing at index 0. Moving back always lands on an index that is already
            // loaded, so no load branch is needed; the left arrow hides when leaving index 1 for
            // 0.
            if (m_selectIndex != 0)
            {
                playerShowTrans.FindChild("RightArrow").gameObject.SetActive(true);
                playerShowTrans.FindChild("LeftArrow").gameObject.SetActive(m_selectIndex != 1);

                //隐藏
                playerList.GetChild(m_selectIndex).gameObject.SetActive(false);

                playerShowTrans.FindChild("Point").GetChild(m_selectIndex).gameObject.SetActive(false);

                playerUpdateTrans.FindChild("now").GetChild(m_selectIndex).gameObject.SetActive(false);
                playerUpdateTrans.FindChild("next").GetChild(m_selectIndex).gameObject.SetActive(false);

                int paoCount = playerList.GetChild(m_selectIndex).FindChild("root/pao0").childCount;
                for (int i = 0; i < paoCount; i++)
                {
                    BaseEmitter[] emitters = playerList.GetChild(m_selectIndex).FindChild("root/pao0").GetChild(0).
                        GetComponentsInChildren<BaseEmitter>(true);

                    foreach (var emitter in emitters)
                    {
                        emitter.DestroyAllBullet();
                    }
                }

                m_selectIndex -= 1;
                playerList.GetChild(m_selectIndex).gameObject.SetActive(true);

                playerShowTrans.FindChild("Point").GetChild(m_selectIndex).gameObject.SetActive(true);
                playerShowTrans.FindChild("PointList/" + m_selectIndex).GetComponent<UIToggle>().value = true;

                playerUpdateTrans.FindChild("now").GetChild(m_selectIndex).gameObject.SetActive(true);
                playerUpdateTrans.FindChild("next").GetChild(m_selectIndex).gameObject.SetActive(true);
                Shoot();

                SetDetail();

                playerShowTrans.GetComponent<Animator>().Play("describe");
            }
        }
    }

    /// <summary>
    /// Runs for each drag event the listener reports: positive x steps to the previous pet, zero or
    /// negative x to the next one.
    /// </summary>
    public void ObjectDrage(GameObject go, Vector2 delta)
    {
        if (delta.x > 0)
        {
            ChangePet(false);
        }
        else
        {
            ChangePet(true);
        }
    }

    /// <summary>
    /// Unlocks the arrow's listener before changing pets; any name other than LeftArrow counts as a
    /// step forward.
    /// </summary>
    public void ChangeClick(GameObject go)
    {
        go.GetComponent<UIEventListener>().isLock = false;
        ChangePet(go.name == "LeftArrow" ? false : true);
    }

    //判断玩家是否购买这个公主
    public PetData IsBuyPet(int moudleId)
    {
        foreach (var item in AppUtility.Singleton<Model.GameDataCenter>.GetInstance().gUserData.petList)
        {
            if (item.moudleID == moudleId)
                return item;
        }
        return null;
    }

    /// <summary>
    /// Fills the detail panel and description for the pet at mSelectIndex. Level rows are keyed
    /// pet.id * 100 + level, so pet 3 at level 2 reads row 302; an unowned pet is treated as level
    /// 1.
    /// </summary>
    void SetDetail()
    {
        curMoudleId = AppUtility.Singleton<Model.FileMgr>.GetInstance().GetPetMoudleIDs()[mSelectIndex];
        Model.PetDto pet = AppUtility.Singleton<Model.FileMgr>.GetInstance().GetPetData(curMoudleId);
        PetData userpet = IsBuyPet(curMoudleId);
        int curLevel = userpet == null ? 1 : IsBuyPet(curMoudleId).level;
        Model.PetLevelDto petlevel = AppUtility.Singleton<Model.FileMgr>.GetInstance().GetPetLevelData(pet.id * 100  + curLevel);
        Model.SkillDto skill = AppUtility.Singleton<Model.FileMgr>.GetInstance().GetSkillData(petlevel.skillID);

        // A missing piece item counts as 0 pieces.
        int partNum = AppUtility.Singleton<Model.GameDataCenter>.GetInstance().gUserData.GetItemByItemId((int)ITEM_ID.ITEM_Piece) == null ? 0 : AppUtility.Singleton<Model.GameDataCenter>.GetInstance().gUserData.GetItemByItemId((int)ITEM_ID.ITEM_Piece).count;

        // Not owned: each buy button shows only when its price is nonzero, and the bar targets 5
        // pieces, so 3 pieces gives 0.6 and the label 3/5.
        if (userpet == null)
        {
            playerDetailTrans.FindChild("buyDiamond").gameObject.SetActive(pet.money != 0);
            // Buy parses this label back into the price, so it must hold a plain integer.
            playerDetailTrans.FindChild("buyDiamond/Label").GetComponent<UILabel>().text = pet.money.ToString();

            playerDetailTrans.FindChild("buyGold").gameObject.SetActive(pet.gold != 0);
            playerDetailTrans.FindChild("buyGold/Label").GetComponent<UILabel>().text = pet.gold.ToString();

            playerDetailTrans.FindChild("upgrade").gameObject.SetActive(false);

            playerDetailTrans.FindChild("Progress").gameObject.SetActive(true);
            playerDetailTrans.FindChild("Progress").GetComponent<UISlider>().value = partNum / 5.0f;
            playerDetailTrans.FindChild("Progress/Label").GetComponent<UILabel>().text = partNum.ToString() + "/5";
        }
        else
        {
            playerDetailTrans.FindChild("buyDiamond").gameObject.SetActive(false);

            
            playerDetailTrans.FindChild("buyGold").gameObject.SetActive(false);

            playerDetailTrans.FindChild("upgrade").gameObject.SetActive(true);
            
            playerDetailTrans.FindChild("Progress").gameObject.SetActive(true);
            // Owned: the target is level * 5 pieces, the amount Upgrade deducts; at level 2 with 7
            // pieces the bar is 0.7 and the label reads 7/10.
            playerDetailTrans.FindChild("Progress").GetComponent<UISlider>().value = partNum / (userpet.level * 5.0f);
            playerDetailTrans.FindChild("Progress/Label").GetComponent<UILabel>().text = partNum.ToString() + "/" + (userpet.level * 5.0f).ToString();
        }

        // No row for the next level means the pet is at its top level, so upgrade and progress are
        // hidden whichever branch ran above.
        if (AppUtility.Singleton<Model.FileMgr>.GetInstance().GetPetLevelData(pet.id * 100 + curLevel + 1) == null)
        {
            playerDetailTrans.FindChild("upgrade").gameObject.SetActive(false);
            playerDetailTrans.FindChild("Progress").gameObject.SetActive(false);
        }

        {
            //显示图片
            GameObject iconPrefab = m_objList["IconPrefab"] as GameObject;
            // The atlas comes from the IconPrefab asset and is assigned only while petcon has
            // none, that is, on first use; the piece sprite name is set on every call.
            if (playerDetailTrans.FindChild("Progress/petcon").GetComponent<UISprite>().atlas == null)
            {
                playerDetailTrans.FindChild("Progress/incon").GetComponent<UISprite>().atlas = iconPrefab.transform.FindChild("Sprite").GetComponent<UISprite>().atlas;
                playerDetailTrans.FindChild("Progress/incon").GetComponent<UISprite>().spriteName = "ui_chongwujineng";
                playerDetailTrans.FindChild("Progress/petcon").GetComponent<UISprite>().atlas = iconPrefab.transform.FindChild("Sprite").GetComponent<UISprite>().atlas;
            }
            playerDetailTrans.FindChild("Progress/petcon").GetComponent<UISprite>().spriteName = "s" + (int)ITEM_ID.ITEM_Piece;
        }

        playerShowTrans.FindChild("Descripe/Name").GetComponent<UILabel>().text = pet.name;
        playerShowTrans.FindChild("Descripe/Descibe").GetComponent<UILabel>().text = pet.description;
        playerShowTrans.FindChild("Descripe/Specail").GetComponent<UILabel>().text = skill.describe;

        //公主属性
        playerDetailTrans.FindChild("Specail").GetComponent<UILabel>().text = skill.describe;
        playerDetailTrans.FindChild("AddScore").GetComponent<UILabel>().text = (petlevel.addPoint * 100) + "%";
        playerDetailTrans.FindChild("Attack").GetComponent<UILabel>().text = petlevel.attack.ToString();

        //新ui公主信息
        playerShowTrans.FindChild("name").GetComponent<UILabel>().text = pet.name;
        playerShowTrans.FindChild("desBg/descripe").GetComponent<UILabel>().text = pet.description;

        // Seven level indicators: those up to the current level use s1 and the rest s2, so level 3
        // lights 1 to 3 and any level from 7 up lights all of them.
        for (int i = 1; i <= 7; i++)
        {
            playerShowTrans.FindChild("level/" + i.ToString()).GetComponent<UISprite>().spriteName = i <= curLevel ? "s1" : "s2";
        }


        // Next-level column, showing -- in each field when no row exists for level + 1.
        curLevel = curLevel + 1;
        Model.PetLevelDto next = AppUtility.Singleton<Model.FileMgr>.GetInstance().GetPetLevelData(pet.id * 100 + curLevel);
        //公主属性
        if (next != null)
        {
            skill = AppUtility.Singleton<Model.FileMgr>.GetInstance().GetSkillData(next.skillID);
            playerDetailTrans.FindChild("Specail2").GetComponent<UILabel>().text = skill.describe;
            playerDetailTrans.FindChild("AddScore2").GetComponent<UILabel>().text = (next.addPoint * 100) + "%";
            playerDetailTrans.FindChild("Attack2").GetComponent<UILabel>().text = next.attack.ToString();
        }
        else
        {
            playerDetailTrans.FindChild("Specail2").GetComponent<UILabel>().text = "--";
            playerDetailTrans.FindChild("AddScore2").GetComponent<UILabel>().text = "--";
            playerDetailTrans.FindChild("Attack2").GetComponent<UILabel>().text = "--";
        }
    }

    /// <summary>
    /// Fills the update panel with current stats on the left and next-level stats on the right.
    /// When a next-level row exists its values go in the right column and the upgrade collider is
    /// disabled; when none exists the right column repeats the current stats and the collider stays
    /// enabled. Level2 always shows current level plus one.
    /// </summary>
    void SetShowDetail()
    {
        curMoudleId = AppUtility.Singleton<Model.FileMgr>.GetInstance().GetPetMoudleIDs()[mSelectIndex];
        Model.PetDto pet = AppUtility.Singleton<Model.FileMgr>.GetInstance().GetPetData(curMoudleId);
        PetData userpet = IsBuyPet(curMoudleId);
        int curLevel = userpet == null ? 1 : IsBuyPet(curMoudleId).level;
        Model.PetLevelDto petlevel = AppUtility.Singleton<Model.FileMgr>.GetInstance().GetPetLevelData(pet.id * 100 + curLevel);
        Model.SkillDto skill = AppUtility.Singleton<Model.FileMgr>.GetInstance().GetSkillData(petlevel.skillID);

        playerUpdateTrans.FindChild("Specail").GetComponent<UILabel>().text = skill.describe;
        playerUpdateTrans.FindChild("AddScore").GetComponent<UILabel>().text = (petlevel.addPoint * 100) + "%";
        playerUpdateTrans.FindChild("Attack").GetComponent<UILabel>().text = petlevel.attack.ToString();

        curLevel = curLevel + 1;
        Model.PetLevelDto next = AppUtility.Singleton<Model.FileMgr>.GetInstance().GetPetLevelData(pet.id * 100 + curLevel);

        playerUpdateTrans.FindChild("upgrade").gameObject.GetComponent<BoxCollider2D>().enabled = true;
        if (next != null)
        {
            petlevel = next;
            skill = AppUtility.Singleton<Model.FileMgr>.GetInstance().GetSkillData(next.skillID);
            playerUpdateTrans.FindChild("upgrade").gameObject.GetComponent<BoxCollider2D>().enabled = false;
        }
        //公主属性
        playerUpdateTrans.FindChild("Specail2").GetComponent<UILabel>().text = skill.describe;
        playerUpdateTrans.FindChild("AddScore2").GetComponent<UILabel>().text = (petlevel.addPoint * 100) + "%";
        playerUpdateTrans.FindChild("Attack2").GetComponent<UILabel>().text = petlevel.attack.ToString();
        playerUpdateTrans.FindChild("Level2").GetComponent<UILabel>().text = curLevel.ToString();
    }

    /// <summary>
    /// Queues the pet, emitter and bullet assets for the pet at mSelectIndex with LoadPetCallBack
    /// as handler, adding the same '_' suffix to emitter names as LoadObject. Assets already in
    /// m_objList, such as the first pet's, are requested again but not stored twice.
    /// </summary>
    void SetPet()
    {
        curMoudleId = AppUtility.Singleton<Model.FileMgr>.GetInstance().GetPetMoudleIDs()[mSelectIndex];
        Model.PetDto pet = AppUtility.Singleton<Model.FileMgr>.GetInstance().GetPetData(curMoudleId);
        Model.ResourceDto resource = AppUtility.Singleton<Model.FileMgr>.GetInstance().GetResourceData(pet.resId);

        LoadUIData data = new LoadUIData();
        data.packName = resource.packName;
        data.name = resource.name;
        data.LoadUICallBack = LoadPetCallBack;
        TelsaRen.BundleMgr.Instance.LoadUI(data);
        m_loadObjectCount++;


        for (int i = 0; i < pet.bulletList.Count; i++)
        {
            resource = AppUtility.Singleton<Model.FileMgr>.GetInstance().GetResourceData(pet.bulletList[i].emitterId);
            LoadUIData emitterData = new LoadUIData();
            emitterData.packName = resource.packName;
            emitterData.name = resource.name;
            emitterData.LoadUICallBack = d => { d.name += '_'; LoadPetCallBack(d); };
            TelsaRen.BundleMgr.Instance.LoadUI(emitterData);
            m_loadObjectCount++;

            List<int> bullets = pet.bulletList[i].bulletIds;
            for (int j = 0; j <bullets.Count; j++)
            {
                resource = AppUtility.Singleton<Model.FileMgr>.GetInstance().GetResourceData(bullets[j]);
                LoadUIData bulletData = new LoadUIData();
                bulletData.packName = resource.packName;
                bulletData.name = resource.name;
                bulletData.LoadUICallBack = LoadPetCallBack;
                TelsaRen.BundleMgr.Instance.LoadUI(bulletData);
                m_loadObjectCount++;
            }
        }
    }

    /// <summary>
    /// Stores each asset and, once m_loadObjectCount reaches zero, builds four copies of the pet:
    /// one in PlayerList carrying the emitter, one enlarged and draggable under Point, and one each
    /// under the update panel's now and next.
    /// </summary>
    void LoadPetCallBack(LoadUIData data)
    {
        m_loadObjectCount--;
        if (!m_objList.ContainsKey(data.name))
        {
            m_objList.Add(data.name, data.ob);
        }

        if (m_loadObjectCount == 0)
        {
            // The index is read at completion, so the copies go to whichever pet is selected at
            // that moment.
            curMoudleId = AppUtility.Singleton<Model.FileMgr>.GetInstance().GetPetMoudleIDs()[mSelectIndex];
            Model.PetDto pet = AppUtility.Singleton<Model.FileMgr>.GetInstance().GetPetData(curMoudleId);
            Model.ResourceDto petresource = AppUtility.Singleton<Model.FileMgr>.GetInstance().GetResourceData(pet.resId);

            playerShowTrans.FindChild("PointList/" + mSelectIndex.ToString()).GetComponent<UIToggle>().value = true;

            //initpet
            UnityEngine.Object petAsset = m_objList[petresource.name];
            GameObject petObject = GameObject.Instantiate(petAsset) as GameObject;
            petObject.transform.parent = playerList;
            petObject.transform.localPosition = Vector3.zero;

            petObject.transform.FindChild("root/creature").GetComponent<SkeletonAnimation>().state.SetAnimation(0, "stand", true);

            // Only the first bulletList entry is used for the preview emitter, looked up with the
            // '_' suffix added at load time.
            Model.ResourceDto bulletresource = AppUtility.Singleton<Model.FileMgr>.GetInstance().GetResourceData(pet.bulletList[0].emitterId);
            GameObject emitter = m_objList[bulletresource.name + '_'] as GameObject;
            emitter = GameObject.Instantiate(emitter) as GameObject;
            // GetChild(mSelectIndex) is the pet just added, because pets are appended in index
            // order.
            emitter.transform.parent = playerList.GetChild(mSelectIndex).FindChild(EnitityCommon.CREATURE_PAO + "0");
            emitter.transform.localPosition = Vector3.zero;
            // Scale copied from the pet so the emitter matches its size.
            emitter.transform.localScale = petObject.transform.localScale;
            //记住，生成在炮口的要往前挪一点，否则会被光效遮挡住
            emitter.transform.position -= new Vector3(0, 0, 0.1f);

            List<BaseEmitter> emitters = new List<BaseEmitter>();
            // SettingBullet fills emitters; appending the list keeps emitterList[mSelectIndex] as
            // this pet's entry for Shoot.
            EnitityCommon.SettingBullet(emitter, pet.bulletList[0], ref emitters, m_objList, null, 0.0f);

            emitterList.Add(emitters);


            petObject = GameObject.Instantiate(petAsset) as GameObject;
            petObject.transform.parent = playerShowTrans.FindChild("Point");
            petObject.transform.localPosition = Vector3.zero;
            // The gallery copy is three times the prefab's scale and gets a 400 by 200
            // BoxCollider2D so drags on it reach ObjectDrage.
            petObject.transform.localScale *= 3;
            petObject.transform.FindChild("root/creature").GetComponent<SkeletonAnimation>().state.SetAnimation(0, "stand", true);

            UIEventListener.Get(petObject).onDrag += ObjectDrage;
            BoxCollider2D box = petObject.AddComponent<BoxCollider2D>();
            box.size = new Vector3(400, 200);

            petObject = GameObject.Instantiate(petAsset) as GameObject;
            petObject.transform.parent = playerUpdateTrans.FindChild("now");
            petObject.transform.localPosition = Vector3.zero;
            petObject.transform.FindChild("root/creature").GetComponent<SkeletonAnimation>().state.SetAnimation(0, "stand", true);
            petObject.transform.FindChild("root/creature").GetComponent<SkeletonAnimation>().mSortOrder = 2;

            petObject = GameObject.Instantiate(petAsset) as GameObject;
            petObject.transform.parent = playerUpdateTrans.FindChild("next");
            petObject.transform.localPosition = Vector3.zero;
            petObject.transform.FindChild("root/creature").GetComponent<SkeletonAnimation>().state.SetAnimation(0, "stand", true);
            petObject.transform.FindChild("root/creature").GetComponent<SkeletonAnimation>().mSortOrder = 2;

            // Both run only once the copies and this pet's emitterList entry exist; Shoot indexes
            // emitterList by the selection.
            SetDetail();

            Shoot();
        }
    }

    /// <summary>
    /// Unloads the screen's bundle and moves the update panel back under m_UITrans from
    /// UI_LAYER_3000, then clears bullets and pooled objects through OnFight before the base
    /// release.
    /// </summary>
    public override void Release()
    {
		TelsaRen.BundleMgr.Instance.UnloadBundle("UIShowPet", "UIShowPet");
        playerUpdateTrans.parent = m_UITrans;

        OnFight();

        base.Release();
    }

    public override UINameID GetID()
    {
        return UINameID.UI_NAME_PET;
    }

    /// <summary>
    /// Hides the enlarged pet under Point, clears the bullets of emitters under its root/pao0, and
    /// destroys every child of the object named SpawnPool, walking from the last index down.
    /// </summary>
    void OnFight()
    {
        playerShowTrans.FindChild("Point").GetChild(mSelectIndex).gameObject.SetActive(false);

        int paoCount = playerShowTrans.FindChild("Point").GetChild(mSelectIndex).FindChild("root/pao0").childCount;
        for (int i = 0; i < paoCount; i++)
        {
            BaseEmitter[] emitters = playerShowTrans.FindChild("Point").GetChild(mSelectIndex).FindChild("root/pao0").GetChild(0).
                GetComponentsInChildren<BaseEmitter>(true);

            foreach (var emitter in emitters)
            {
                emitter.DestroyAllBullet();
            }
        }
    
        for (int i = (GameObject.Find("SpawnPool").transform.childCount - 1); i >= 0; i--)
        {
            GameObject.Destroy(GameObject.Find("SpawnPool").transform.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Returns to the main UI, passing false to LoadUI.
    /// </summary>
    public override void Back()
    {
        AppUtility.Singleton<GameUIMgr>.GetInstance().LoadUI(UINameID.UI_NAME_MAINUI, false);
    }

    //发射出飞刀
    public void Shoot()
    {
        foreach (BaseEmitter emitter in emitterList[m_selectIndex])
        {
            emitter.Shoot();
        }
    }

    //按状态获取状态图片
    string GetLevelSpriteName(int level)
    {
        if (level < 3)
        {
            return "ui_chwu" + (7 + level).ToString("00");
        }

        return "ui_chwu10";
    }

    /// <summary>
    /// Handles both buy buttons: the price is the number SetDetail wrote in the button's label, and
    /// the button name picks diamonds or gold. If the deduction fails the listener is unlocked and
    /// nothing else changes; otherwise a level-1 PetData is added, both panels are refreshed and
    /// the save file is written.
    /// </summary>
    void Buy(GameObject go)
    {
        int price = int.Parse(go.transform.FindChild("Label").GetComponent<UILabel>().text);
        UIEventListener ui = go.GetComponent<UIEventListener>();
        if (go.name == "buyDiamond")
        {
            if (!AppUtility.Singleton<AppUtility.GlobolFun>.GetInstance().CutDiamon(price))
            {
                ui.isLock = false;
                return;
            }
        }
        else
        {
            if (!AppUtility.Singleton<AppUtility.GlobolFun>.GetInstance().CutGold(price))
            {
                ui.isLock = false;
                return;
            }            
        }
        
        int curMoudleId = AppUtility.Singleton<Model.FileMgr>.GetInstance().GetPetMoudleIDs()[mSelectIndex];
        Model.PetDto pet = AppUtility.Singleton<Model.FileMgr>.GetInstance().GetPetData(curMoudleId);
        PetData petData = new PetData();
        petData.moudleID = pet.id;
        petData.level = 1;
        AppUtility.Singleton<Model.GameDataCenter>.GetInstance().gUserData.petList.Add(petData);

        SetDetail();
        SetShowDetail();
        AppUtility.Singleton<Model.FileMgr>.GetInstance().SaveDataFile();
        ui.isLock = false;
    }

    /// <summary>
    /// Upgrades the shown pet when a next-level row exists, spending level * 5 pieces: at level 2
    /// it deducts 10 pieces and moves to level 3. Without enough pieces, the Gift UI, if present,
    /// is hidden through SetActive with a callback that refreshes the progress bar and the top
    /// bar's currencies.
    /// </summary>
    public void Upgrade(GameObject go)
    {
        UIEventListener ui = go.GetComponent<UIEventListener>();
        Model.PetDto pet = AppUtility.Singleton<Model.FileMgr>.GetInstance().GetPetData(curMoudleId);
        PetData petData = AppUtility.Singleton<Model.GameDataCenter>.GetInstance().gUserData.GetPetInData(pet.id);
        Model.PetLevelDto lvdata = AppUtility.Singleton<Model.FileMgr>.GetInstance().GetPetLevelData(pet.id * 100 + petData.level);

        if (AppUtility.Singleton<Model.FileMgr>.GetInstance().GetPetLevelData(pet.id * 100 + petData.level + 1) != null)
        {
            if (AppUtility.Singleton<Model.GameDataCenter>.GetInstance().gUserData.CutItemCount((int)ITEM_ID.ITEM_Piece, petData.level * 5))
            {
                if (petData == null)
                {
                    AppUtility.Singleton<AppUtility.GlobolFun>.GetInstance().ShowTip(AppUtility.GlobolStatic.ChongWuWeiGouMai);
                    ui.isLock = false;
                    return;
                }


                // The fight number swaps the old level's attack for the new one, so an attack
                // going from 40 to 55 adds 15.
                AppUtility.Singleton<Model.GameDataCenter>.GetInstance().gfinghtNum -= lvdata.attack;
                petData.level = petData.level + 1;
                lvdata = AppUtility.Singleton<Model.FileMgr>.GetInstance().GetPetLevelData(pet.id * 100 + petData.level);
                AppUtility.Singleton<Model.GameDataCenter>.GetInstance().gfinghtNum += lvdata.attack;
                AppUtility.Singleton<Model.FileMgr>.GetInstance().SaveDataFile();

                // Switching the effect off before on re-triggers its activation even if it is
                // still active from an earlier upgrade.
                advanceEffect.gameObject.SetActive(false);
                advanceEffect.gameObject.SetActive(true);

                SetDetail();
                SetShowDetail();

                if (AppUtility.Singleton<Model.FileMgr>.GetInstance().GetPetLevelData(pet.id * 100 + petData.level + 1) == null)
                {
                    playerDetailTrans.FindChild("upgrade").gameObject.SetActive(false);
                    playerDetailTrans.FindChild("Progress").gameObject.SetActive(false);
                }

                // Recomputed against the new level's target, which is 15 pieces at level 3.
                int partNum = AppUtility.Singleton<Model.GameDataCenter>.GetInstance().gUserData.GetItemByItemId((int)ITEM_ID.ITEM_Piece) == null ? 0 : AppUtility.Singleton<Model.GameDataCenter>.GetInstance().gUserData.GetItemByItemId((int)ITEM_ID.ITEM_Piece).count;
                playerDetailTrans.FindChild("Progress").GetComponent<UISlider>().value = partNum / (petData.level * 5.0f);
                playerDetailTrans.FindChild("Progress/Label").GetComponent<UILabel>().text = partNum.ToString() + "/" + (petData.level * 5.0f).ToString();

                ui.isLock = false;
            }
            else
            {
                Gift giftUI = AppUtility.Singleton<GameUIMgr>.GetInstance().GetUI(UINameID.UI_NAME_GIFT) as Gift;
                TopUI topui = AppUtility.Singleton<GameUIMgr>.GetInstance().GetUI(UINameID.UI_NAME_TOPUI) as TopUI;
                if (giftUI != null)
                {
                    giftUI.SetActive(false, 10, () => {
                        int partNum = AppUtility.Singleton<Model.GameDataCenter>.GetInstance().gUserData.GetItemByItemId((int)ITEM_ID.ITEM_Piece) == null ? 0 : AppUtility.Singleton<Model.GameDataCenter>.GetInstance().gUserData.GetItemByItemId((int)ITEM_ID.ITEM_Piece).count;
                        playerDetailTrans.FindChild("Progress").GetComponent<UISlider>().value = partNum / (petData.level * 5.0f);
                        playerDetailTrans.FindChild("Progress/Label").GetComponent<UILabel>().text = partNum.ToString() + "/" + (petData.level * 5.0f).ToString();

                        topui.SetDiamon();
                        topui.SetGold();
                        topui.SetEnergy();
                    });
                }

                ui.isLock = false;
            }
        }
    }
}
