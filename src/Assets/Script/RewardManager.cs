/*
 * Runs the reward screens of a Unity game and keeps their progress in SecurityPlayerPrefs under
 * string keys, with values stored as '&'-joined strings. Start builds a list of reward panels:
 * tiered "accumulate" goals fed from ProjectData totals, then repeatable goals fed from
 * per-session counters. Each panel calls back through SendMessage to the Get… methods to claim.
 * The same component also drives a timed ad reward, a constellation completion reward, a meteor
 * cooldown check and a seven-day login streak. All timers compare against currentDate, which a
 * one-second tick refreshes. Every reward finally goes through AddRewardData, which adds to the
 * stored totals and schedules a UI refresh.
 */
using UnityEngine;
using System.Collections;
using System.Security.Cryptography;
using System;
using System.Text;

public class RewardManager : MonoBehaviour
{
    /// <summary>
    /// Receives SendMessage calls for achievement buttons, popup colliders, reward tweens and
    /// property refreshes.
    /// </summary>
    public GameObject stageManager;
    public GameObject languageManager;
    /// <summary>
    /// Only ever messaged with DontRequireReceiver, so the target may lack the method.
    /// </summary>
    public GameObject gpgManager;
    
    public RewardData rGemAcquire;
    public RewardData rUseBomb;
    public RewardData rBossShooter;
    public RewardData rHonorableDeath;
    public RewardData rItemCollector;
    
    [Header("IngamePopup")]
    public GameObject popupReward;
    public GameObject panelGroup;
    public GameObject rewardPanelItem;
    public RewardData cashMob;
    /// <summary>
    /// Number of panels created so far. Panel n sits at y = -(n-1)*spacingPanel, so the third panel
    /// with spacing 126 lands at -252. Odd counts get a brighter button.
    /// </summary>
    int amountPanel;
    /// <summary>
    /// Number of claimable rewards shown on the popup badge. The panel builders add to it and each
    /// claim subtracts one.
    /// </summary>
    int sumAttainReward;
    
    [Header("OutgamePopup")]
    public GameObject popupTimeReward;
    public GameObject effectHaveReward;
    public GameObject effectGetReward;
    public Color repeatRewardPanelColor;
    public GameObject perfectGame;
    public GameObject popupPerfectGame;
    public GameObject buttonRandomRewardAd;
    public UILabel countdownRandomRewardAd;
    /// <summary>
    /// Ad rewards taken in the current day window, loaded from "countRandomReward". Twenty closes
    /// the window.
    /// </summary>
    int countRandomReward;
    /// <summary>
    /// Time of the last ad claim. The 20-minute countdown is measured from it.
    /// </summary>
    DateTime beforeTimeRandomRewardAd;

    public GameObject popupGetReward;
    
    /// <summary>
    /// Cached clock, refreshed each second by TimeTickTock. Every elapsed-time check in this class
    /// reads it, so it can lag the real time by up to a second.
    /// </summary>
    DateTime currentDate;
    /// <summary>
    /// Start of the login streak, read from "connectTime". CheckRandomRewardAd, CheckMeteorReward
    /// and CountTimeReward declare locals of the same name that hide this field.
    /// </summary>
    DateTime oldDate;
    TimeSpan difference;

    /// <summary>
    /// Streak day whose reward is next, read from "connectDay". It is incremented on each claim and
    /// reset to 1 when the streak breaks.
    /// </summary>
    int connectDay;
    public UILabel countTimeReward;
    GameObject countTimeRewardPopup;
    public Color todayColor;
    public Color passedColor;
    public Color getColor;

    public UILabel tempLog;
    /// <summary>
    /// Looked up in CheckTimeReward and updated every second by CountTimeReward, so CheckTimeReward
    /// must run first.
    /// </summary>
    UISlider sliderTimeRewardProgress;

    [Header("Game Data")]
    public RewardData[] starAcquire = new RewardData[1];
    public RewardData[] wingmanCollector = new RewardData[1];
    public RewardData[] fighterCollector = new RewardData[1];
    public RewardData[] superFighter = new RewardData[1];
    public RewardData[] wingmanUpgrade = new RewardData[1];
    public RewardData[] enemyDestroyer = new RewardData[1];
    public RewardData[] infinityHighScore = new RewardData[1];
    public RewardData[] highScore = new RewardData[1];
    public float spacingPanel = 126;

    [Header("Universe Conqueror Reward")]
    public RewardSimple[] universeConqueror = new RewardSimple[1];

    /// <summary>
    /// Type of the most recent reward added, or "none" before any. RefleshData forwards it as the
    /// argument of RewardTween.
    /// </summary>
    string tempType = "none";

    [Header("RandomReward")]
    public RewardSimple[] randomRewardAd = new RewardSimple[4];
    
    [Header("TimeReward")]
    public RewardData[] timeReward = new RewardData[1];

    void Awake()
    {
        // Set before Start so that CheckRandomRewardAd, called from Start, compares against a real
        // time rather than the default DateTime.
        currentDate = DateTime.Now;
        // Keeps currentDate current for the countdowns, which only read the field and never call
        // DateTime.Now themselves.
        InvokeRepeating("TimeTickTock", 1f, 1f);
    }
    
    void Start()
    {
        // The delays below order the work. Accumulate panels are built at 0.1 s and repeat panels
        // at 0.2 s, so their counts are added up before RefleshData fills the badge at 0.4 s. The
        // popup is then hidden at 0.5 s.
        amountPanel = 0;
        sumAttainReward = 0;
        CheckRandomRewardAd();
        Invoke("SetAccumulateReward", 0.1f);
        Invoke("SetRepeatReward", 0.2f);
        Invoke("RefleshData", 0.4f);
        Invoke("OffPopupReward", 0.5f);
        // Keeps the popup off screen while it is still active during the first half second.
        popupReward.transform.localPosition = new Vector3(0, -2000, 0);

        SetTimeReward();

        popupTimeReward.SetActive(false);
        popupGetReward.SetActive(false);
        effectHaveReward.SetActive(false);
    }
    
    void OffPopupReward()
    {
        popupReward.SetActive(false);
        // Sent after the popup is hidden, once panel building has finished.
        stageManager.SendMessage("ButtonOnAchievement");
    }
    
    void RefleshData()
    {
        // Shows the badge effect and number only when at least one reward is claimable. Otherwise
        // the label is cleared.
        if(sumAttainReward > 0)
        {
            effectHaveReward.SetActive(true);
            popupReward.transform.Find("lbAttainAmount").GetComponent<UILabel>().text = sumAttainReward.ToString();
        }
        else
        {
            effectHaveReward.SetActive(false);
            popupReward.transform.Find("lbAttainAmount").GetComponent<UILabel>().text = string.Empty;
        }
        stageManager.SendMessage("RewardTween", tempType);
        stageManager.SendMessage("SetProperty");
    }

    void SetAccumulateReward()
    {
        // Each call pairs a prefs key ("ra0" to "ra7") with its tier table and the player's
        // current total. Every call that passes its check adds one panel.
        CreateAccumulateReward("ra0", starAcquire, System.Convert.ToUInt32(ProjectData.starSum));
        int _totalWingman = 0;
        for(int i=0; i<ProjectData.wingmanLevel.Length; i++)
        {
            if(ProjectData.wingmanLevel[i] > 0)
            {
                _totalWingman++;
            }
        }
        CreateAccumulateReward("ra1", wingmanCollector, System.Convert.ToUInt32(_totalWingman));

        // Integer division, so the rate is 0 only while fewer than 3 games have been played. Only
        // then is UnlockAchievement sent, with the wingman count as its argument.
        uint _rate = ProjectData.countPlayGame / 3;
        if(_rate == 0)
            gpgManager.SendMessage("UnlockAchievement", _totalWingman, SendMessageOptions.DontRequireReceiver);

        int _totalFighter = 0;
        for(int i=0; i<ProjectData.fighterLevel.Length; i++)
        {
            if(ProjectData.fighterLevel[i] > 0)
            {
                _totalFighter++;
            }
        }
        CreateAccumulateReward("ra2", fighterCollector, System.Convert.ToUInt32(_totalFighter));
        
        CreateAccumulateReward("ra3", superFighter, System.Convert.ToUInt32(ProjectData.reinforceFighter));
        
        CreateAccumulateReward("ra4", wingmanUpgrade, System.Convert.ToUInt32(ProjectData.reinforceWingman));
        
        CreateAccumulateReward("ra5", enemyDestroyer, ProjectData.removeEnemies);
        
        CreateAccumulateReward("ra6", infinityHighScore, ProjectData.highScoreInfinity);
        
        CreateAccumulateReward("ra7", highScore, ProjectData.scoreSum);
    }
    
    /// <summary>
    /// Reads the stored record "name&amp;no&amp;goalStart&amp;goalEnd" and works out how many tiers
    /// of rData the currentValue has reached since goalStart. It saves the advanced goalEnd and
    /// builds one panel carrying the tier tables. The Int16 conversions require numeric fields
    /// within ±32767.
    /// </summary>
    void CreateAccumulateReward(string index, RewardData[] rData, uint currentValue)
    {
        string _data = GetData(index);

        string[] _s = _data.Split('&');
        string _keyName = _s[0];
        int _keyNo = System.Convert.ToInt16(_s[1]);
        int _goalStart = System.Convert.ToInt16(_s[2]);
        int _goalEnd = System.Convert.ToInt16(_s[3]);

        int _attain = 0;
        
        // Despite its name, this holds the player's current total and is passed to the panel as
        // the fourth field of SetValue.
        ulong reward = currentValue;
        bool _hit = false;
        
        // Each pass advances goalEnd by one while the next threshold is met, so one call can move
        // through at most rData.Length - goalStart tiers. Example with thresholds 10,20,30,40,50,
        // goalStart 0, goalEnd 1 and currentValue 25: goalEnd becomes 2, then 3, then stops
        // because 25 < 30.
        for(int i=_goalStart; i<rData.Length; i++)
        {
            if(_goalEnd < rData.Length)
            {
                if(currentValue >= System.Convert.ToUInt32(rData[_goalEnd-1].goalScore))
                {
                    _goalEnd++;
                }
            }
            else
            {
                if(currentValue >= System.Convert.ToUInt32(rData[_goalEnd-1].goalScore))
                {
                    if(_goalStart < _goalEnd)
                    {
                        _hit = true;
                    }
                }
            }
        }
        
        // In the example above, hit stays false and attain = 3 - 0 - 1 = 2, so two tiers are shown
        // as claimable. When the last tier is reached, the extra tier is included.
        if(_hit == false)
        {
            _attain = _goalEnd - _goalStart - 1;
        }
        else
        {
            _attain = _goalEnd - _goalStart;
        }

        // The panel is built and the record saved only while some tier remains unclaimed.
        if(_goalEnd < rData.Length || _goalStart < rData.Length)
        {
            amountPanel++;
            sumAttainReward = sumAttainReward + _attain;

            _data = _keyName + "&" + _keyNo.ToString() + "&" + _goalStart.ToString() + "&" + _goalEnd.ToString();
            SetData(index, _data);
        
            GameObject clone = (GameObject)Instantiate(rewardPanelItem);
            clone.transform.parent = panelGroup.transform;
            clone.transform.localScale = Vector3.one;
            clone.transform.localPosition = new Vector3(0, ((amountPanel-1)*-spacingPanel), 0);
            // Odd panels are brightened by 20%, so neighbouring rows alternate in shade.
            if(amountPanel%2 > 0)
            {
                clone.transform.Find("ButtonSelect").GetComponent<UISprite>().color *= 1.2f;
            }
            clone.SendMessage("SetRewardManager", this.gameObject, SendMessageOptions.DontRequireReceiver);
            clone.SendMessage("SetLanguageManager", languageManager, SendMessageOptions.DontRequireReceiver);
            // SetValue receives "name&no&attain&currentTotal", while SetValueAccumulate receives
            // the tier range separately.
            string _itemValue = _keyName + "&" + _keyNo.ToString() + "&" + _attain.ToString() + "&" + reward.ToString();
            clone.SendMessage("SetValue", _itemValue, SendMessageOptions.DontRequireReceiver);
            string _setData = _goalStart.ToString() + "&" + _goalEnd.ToString();
            clone.SendMessage("SetValueAccumulate", _setData, SendMessageOptions.DontRequireReceiver);
        
            string _reward = string.Empty;
            string _rewardType = string.Empty;
            // Flattens the tier table into two '&'-terminated strings, one of reward amounts and
            // one of reward types, in tier order.
            for(int i=0; i<rData.Length; i++)
            {
                _reward = _reward + rData[i].reward.ToString() + "&";
                _rewardType = _rewardType + rData[i].rewardType + "&";
            }
            clone.SendMessage("SetRewardArray", _reward, SendMessageOptions.DontRequireReceiver);
            clone.SendMessage("SetRewardTypeArray", _rewardType, SendMessageOptions.DontRequireReceiver);
            // goalEnd is at least 1 here whenever the loop above could read rData[goalEnd-1].
            clone.SendMessage("SetRewardData", rData[_goalEnd-1], SendMessageOptions.DontRequireReceiver);
        }
    }
    
    /// <summary>
    /// Called from a panel with "name&amp;no&amp;f2&amp;f3&amp;type&amp;value". The first four
    /// fields replace the stored record, and the last two are paid out.
    /// </summary>
    void GetAccumulateReward(string _reward)
    {
        sumAttainReward--;

        string[] _r = _reward.Split('&');
        // The prefs key is rebuilt by joining the first two fields. They must spell the key the
        // panel was created from, for example "ra" and "0" for "ra0".
        string _index = _r[0]+_r[1];
        string _setData = _r[0] + "&" + _r[1] + "&" + _r[2] + "&" + _r[3];
        SetData(_index, _setData);
        
        string _rType = _r[4];
        int _rValue = System.Convert.ToInt32(_r[5]);
        AddRewardData(_rType, _rValue);
    }
    
    void SetRepeatReward()
    {
        // Adds this session's counters to the stored repeat progress. The counters are zeroed
        // afterwards, so each session's counts are added only once.
        CreateRepeatReward("rr0", rGemAcquire, ProjectData.countGetGem);
        CreateRepeatReward("rr1", rUseBomb, ProjectData.countBomb);
        CreateRepeatReward("rr3", rBossShooter, ProjectData.destoriedBoss);
        CreateRepeatReward("rr4", rHonorableDeath, ProjectData.destoriedFighter);
        CreateRepeatReward("rr5", rItemCollector, ProjectData.countGetItem);
        
        ProjectData.countGetGem = 0;
        ProjectData.countBomb = 0;
        ProjectData.destroiedEnemy = 0;
        ProjectData.destoriedBoss = 0;
        ProjectData.destoriedFighter = 0;
        ProjectData.countGetItem = 0;
    }

    /// <summary>
    /// The record "name&amp;no&amp;attain&amp;amount" keeps whole completions in attain and the
    /// remainder in amount. Example: goalScore 50, stored attain 1 and amount 30, addValue 45. The
    /// amount becomes 75, attain becomes 2 and 25 is carried over.
    /// </summary>
    void CreateRepeatReward(string index, RewardData rData, int addValue)
    {
        amountPanel++;

        string _data = GetData(index);
        string[] _s = _data.Split('&');
        string _keyName = _s[0];
        int _keyNo = System.Convert.ToInt16(_s[1]);
        int _attain = System.Convert.ToInt16(_s[2]);
        int _amount = System.Convert.ToInt32(_s[3]);
        // With nothing to add, the record is not rewritten. The panel still shows the stored
        // record, and its attain still counts toward the badge.
        if(addValue > 0)
        {
            _amount = _amount + addValue;
            if(_amount >= rData.goalScore)
            {
                _attain = _attain + (_amount/rData.goalScore);
                _amount = _amount%rData.goalScore;
            }
            _data = _keyName + "&" + _keyNo.ToString() + "&" + _attain.ToString() + "&" + _amount.ToString();
            SetData(index, _data);
        }

        sumAttainReward = sumAttainReward + _attain;

        GameObject clone = (GameObject)Instantiate(rewardPanelItem);
        clone.transform.parent = panelGroup.transform;
        clone.transform.localScale = Vector3.one;
        clone.transform.localPosition = new Vector3(0, ((amountPanel-1)*-spacingPanel), 0);
        // Repeat panels take their own base colour before the odd-row brightening is applied.
        clone.transform.Find("ButtonSelect").GetComponent<UISprite>().color = repeatRewardPanelColor;
        if(amountPanel%2 > 0)
        {
            clone.transform.Find("ButtonSelect").GetComponent<UISprite>().color *= 1.2f;
        }
        clone.SendMessage("SetRewardManager", this.gameObject, SendMessageOptions.DontRequireReceiver);
        clone.SendMessage("SetLanguageManager", languageManager, SendMessageOptions.DontRequireReceiver);
        clone.SendMessage("SetValue", _data, SendMessageOptions.DontRequireReceiver);
        clone.SendMessage("SetRewardData", rData, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Same contract as GetAccumulateReward. The panel supplies the updated record plus the reward
    /// type and amount.
    /// </summary>
    void GetRepeatReward(string _reward)
    {
        sumAttainReward--;

        string[] _r = _reward.Split('&');
        string _index = _r[0]+_r[1];
        string _setData = _r[0] + "&" + _r[1] + "&" + _r[2] + "&" + _r[3];
        SetData(_index, _setData);
        
        string _rType = _r[4];
        int _rValue = System.Convert.ToInt32(_r[5]);
        AddRewardData(_rType, _rValue);
    }

    void RewardCashMob()
    {
        string _reward = cashMob.rewardType;
        int _rValue = cashMob.reward;
        // The trailing "&1" makes GetReward show the reward popup.
        _reward = _reward + "&" + _rValue.ToString() + "&1";
        GetReward(_reward);
    }

    public void PopupOpenReward()
    {
        // Ignored unless ProjectData.buttonClick is true. The same guard is used by the other
        // popup openers.
        if(!ProjectData.buttonClick) return;
        popupReward.SetActive(true);
        popupReward.SendMessage("ReplayTween", SendMessageOptions.DontRequireReceiver);
        stageManager.SendMessage("PopupOpenAmountCash", SendMessageOptions.DontRequireReceiver);
        stageManager.SendMessage("PopupCollider", true);
        SoundManager.instanceSoundManager.SendMessage("UiSoundPopup", "openNormal");
    }
    
    public void PopupCloseReward()
    {
        popupReward.SendMessage("ReverseTween", SendMessageOptions.DontRequireReceiver);
        stageManager.SendMessage("PopupCloseAmountCash", SendMessageOptions.DontRequireReceiver);
        stageManager.SendMessage("PopupCollider", false);
        SoundManager.instanceSoundManager.SendMessage("UiSoundPopup", "closeNormal");
    }

    /// <summary>
    /// Shows the completion reward of the selected constellation from
    /// "title&amp;attain&amp;goal&amp;accept". Every widget is first reset to its unfinished look,
    /// then switched according to the accept flag and progress.
    /// </summary>
    void SetConstellationReward(string _data)
    {
        // selectConstellation is 1-based, and universeConqueror is indexed from 0.
        int id = ProjectData.selectConstellation - 1;
        string[] _s = _data.Split('&');
        int goal = System.Convert.ToInt32(_s[2]);
        int attain = System.Convert.ToInt32(_s[1]);
        string accept = _s[3];
        perfectGame.GetComponent<UIButton>().enabled = true;
        perfectGame.transform.Find("EffectReward").gameObject.SetActive(false);
        perfectGame.transform.Find("LabelPerfect").gameObject.SetActive(false);
        perfectGame.transform.Find("SliderProgress").gameObject.GetComponent<UISlider>().alpha = 1;
        popupPerfectGame.transform.Find("ButtonGetReward").gameObject.SetActive(false);
        popupPerfectGame.transform.Find("gem").gameObject.SetActive(false);
        popupPerfectGame.transform.Find("fStone").gameObject.SetActive(false);
        popupPerfectGame.transform.Find("wStone").gameObject.SetActive(false);
        popupPerfectGame.transform.Find("cash").gameObject.SetActive(false);
        popupPerfectGame.transform.Find("SliderProgress").gameObject.GetComponent<UISlider>().alpha = 1;
        popupPerfectGame.transform.Find("LabelPerfect").gameObject.SetActive(false);

        string _scoreText = attain.ToString() + "/" + goal.ToString();

        perfectGame.transform.Find("LabelProgress").gameObject.GetComponent<UILabel>().text = _scoreText;
        // "0" means not yet taken. The sliders show attain/goal, for example 3/4 gives 0.75, and
        // the claim button appears only when attain equals goal. Any other value shows the
        // finished label and disables the button.
        if(accept == "0")
        {
            popupPerfectGame.transform.Find("LabelProgress").gameObject.GetComponent<UILabel>().text = _scoreText;
            float _progress = (float)attain/(float)goal;
            perfectGame.transform.Find("SliderProgress").gameObject.GetComponent<UISlider>().value = _progress;
            popupPerfectGame.transform.Find("SliderProgress").gameObject.GetComponent<UISlider>().value = _progress;
            if(attain == goal)
            {
                popupPerfectGame.transform.Find("ButtonGetReward").gameObject.SetActive(true);
                perfectGame.transform.Find("EffectReward").gameObject.SetActive(true);
                perfectGame.transform.Find("LabelPerfect").gameObject.SetActive(true);
                perfectGame.transform.Find("SliderProgress").gameObject.GetComponent<UISlider>().alpha = 0;
                popupPerfectGame.transform.Find("SliderProgress").gameObject.GetComponent<UISlider>().alpha = 0;
                popupPerfectGame.transform.Find("LabelPerfect").gameObject.SetActive(true);
            }
        }
        else
        {
            perfectGame.transform.Find("LabelPerfect").gameObject.SetActive(true);
            perfectGame.transform.Find("SliderProgress").gameObject.GetComponent<UISlider>().alpha = 0;
            perfectGame.GetComponent<UIButton>().enabled = false;
        }

        popupPerfectGame.transform.Find("LabelTitle").gameObject.GetComponent<UILabel>().text = _s[0];
        popupPerfectGame.transform.Find("LabelReward").gameObject.GetComponent<UILabel>().text = "+" + universeConqueror[id].reward.ToString("n0");
        // The reward type must match a child named gem, fStone, wStone or cash, which are the
        // icons hidden above.
        popupPerfectGame.transform.Find(universeConqueror[id].rewardType).gameObject.SetActive(true);
    }

    public void PopupOpenPerfectGame()
    {
        if(!ProjectData.buttonClick) return;
        popupPerfectGame.SetActive(true);
        popupPerfectGame.SendMessage("ReplayTween", SendMessageOptions.DontRequireReceiver);
        stageManager.SendMessage("PopupCollider", true);
        SoundManager.instanceSoundManager.SendMessage("UiSoundPopup", "openNormal");
    }

    public void PopupClosePerfectGame()
    {
        popupPerfectGame.SendMessage("ReverseTween", SendMessageOptions.DontRequireReceiver);
        stageManager.SendMessage("PopupCollider", false);
        SoundManager.instanceSoundManager.SendMessage("UiSoundPopup", "closeNormal");
    }

    /// <summary>
    /// Marks the selected constellation's reward as taken by storing "1" under "rc&lt;index&gt;",
    /// pays it, closes the popup and leaves a one-off effect on the button.
    /// </summary>
    public void GetConstellationReward()
    {
        int id = ProjectData.selectConstellation - 1;
        int _rValue = universeConqueror[id].reward;
        string _rType = universeConqueror[id].rewardType;
        
        string _data = "1";
        SetData("rc"+id.ToString(), _data);
        
        AddRewardData(_rType, _rValue);

        PopupClosePerfectGame();
        
        perfectGame.transform.Find("SliderProgress").gameObject.GetComponent<UISlider>().alpha = 0;
        perfectGame.GetComponent<UIButton>().enabled = false;
        perfectGame.transform.Find("EffectReward").gameObject.SetActive(false);
        
        GameObject eff = (GameObject)Instantiate(effectGetReward);
        eff.transform.parent = perfectGame.transform;
        eff.transform.localPosition = Vector3.zero;
        eff.transform.localScale = Vector3.one;

        SoundManager.instanceSoundManager.SendMessage("UiSoundReward", "getReward");       
    }

    /// <summary>
    /// Applies two limits to ad rewards: at most 20 claims per window of at least one day, and 20
    /// minutes between claims. The button starts disabled and is enabled only when both limits
    /// pass.
    /// </summary>
    void CheckRandomRewardAd()
    {
        buttonRandomRewardAd.GetComponent <UIButton>().isEnabled = false;
        buttonRandomRewardAd.transform.Find("rewardOn").gameObject.SetActive(false);

        long temp = System.Convert.ToInt64(GetData("dateRandomReward"));
        DateTime oldDate = DateTime.FromBinary(temp);
        TimeSpan difference = currentDate.Subtract(oldDate);
        // Whole days since the window began. The cast truncates, so 23 hours count as 0.
        int totalday = (int)difference.TotalDays;

        temp = System.Convert.ToInt64(GetData("timeRandomReward"));
        oldDate = DateTime.FromBinary(temp);
        beforeTimeRandomRewardAd = oldDate;
        difference = currentDate.Subtract(oldDate);
        int totalMinute = (int)difference.TotalMinutes;

        countRandomReward = System.Convert.ToInt16(GetData("countRandomReward"));

        CancelInvoke("CountRandomRewardAd");
        // The countdown is started before branching. Branches that need no countdown cancel it
        // again.
        InvokeRepeating("CountRandomRewardAd", 1f, 1f);
        
        // Once a day has passed, both timestamps move to now and the count is reset. The recursive
        // call then sees 0 days and 0 minutes, so it ends in the disabled branch with the
        // countdown running.
        if(totalday >= 1)
        {
            SetData("dateRandomReward", currentDate.ToBinary().ToString());
            SetData("timeRandomReward", currentDate.ToBinary().ToString());
            SetData("countRandomReward", "0");
            CancelInvoke("CountRandomRewardAd");
            countdownRandomRewardAd.text = string.Empty;
            CheckRandomRewardAd();
        }
        else
        {
            if(countRandomReward < 20)
            {
                if(totalMinute >= 20)
                {
                    buttonRandomRewardAd.GetComponent <UIButton>().isEnabled = true;
                    buttonRandomRewardAd.transform.Find("rewardOn").gameObject.SetActive(true);
                    CancelInvoke("CountRandomRewardAd");
                    countdownRandomRewardAd.text = string.Empty;
                }
                else
                {
                    buttonRandomRewardAd.GetComponent <UIButton>().isEnabled = false;
                }
            }
            else
            {
                // With 20 claims used, the ticker keeps running. Once 20 minutes have passed since
                // the last claim, CountRandomRewardAd calls this method every second, which is how
                // the daily reset is eventually applied.
                buttonRandomRewardAd.GetComponent <UIButton>().isEnabled = false;
            }
        }
    }

    void CountRandomRewardAd()
    {
        // Deadline is the last claim plus 20 minutes, shown as mm:ss while it lies in the future.
        DateTime oldDate = beforeTimeRandomRewardAd.AddMinutes(20);
        TimeSpan difference = oldDate.Subtract(currentDate);

        double temp = difference.TotalSeconds;
        if(temp > 0)
        {
            string _refStr = string.Format("{0:D2}:{1:D2}", difference.Minutes, difference.Seconds);
            countdownRandomRewardAd.text = _refStr;
        }
        else
        {
            // At or past the deadline, rechecks the limits, which may enable the button.
            CheckRandomRewardAd();
        }
    }

    /// <summary>
    /// Called after an ad reward is granted. It counts the claim and restarts the 20-minute wait
    /// from now.
    /// </summary>
    void ResetRandomRewardAd()
    {
        countRandomReward++;
        SetData("timeRandomReward", currentDate.ToBinary().ToString());
        SetData("countRandomReward", countRandomReward.ToString());
        CheckRandomRewardAd();
    }

    /// <summary>
    /// _rnd must be a valid index into randomRewardAd. The trailing "&amp;1" makes GetReward show
    /// the popup.
    /// </summary>
    public void GetRandomRewardAd(int _rnd)
    {
        string _reward = randomRewardAd[_rnd].rewardType;
        int _rValue = randomRewardAd[_rnd].reward;
        _reward = _reward + "&" + _rValue.ToString() + "&1";
        GetReward(_reward);
    }

    /// <summary>
    /// Returns true and restarts the cooldown when at least minuteCheck whole minutes have passed
    /// since "timeMeteorReward". For example, with minuteCheck 30, a stamp from 45 minutes ago
    /// yields true. Otherwise it returns false and leaves the stamp unchanged.
    /// </summary>
    public bool CheckMeteorReward(int minuteCheck)
    {
        bool reward = false;
        long temp = System.Convert.ToInt64(GetData("timeMeteorReward"));
        DateTime oldDate = DateTime.FromBinary(temp);
        TimeSpan difference = currentDate.Subtract(oldDate);
        int temp2 = (int)difference.TotalMinutes;
        if(temp2 >= minuteCheck)
        {
            reward = true;
            SetData("timeMeteorReward", currentDate.ToBinary().ToString());
        }
        return reward;
    }

    /// <summary>
    /// Takes "type&amp;amount&amp;showPopup". When the third field is positive, it shows only the
    /// icon named by the type with the formatted amount and reverses the popup after 2.4 s. The
    /// amount is added either way.
    /// </summary>
    void GetReward(string _reward)
    {
        string[] _r = _reward.Split('&');
        string _rType = _r[0];
        int _rValue = System.Convert.ToInt32(_r[1]);

        if(System.Convert.ToInt32(_r[2]) > 0)
        {
            popupGetReward.transform.Find("gem").gameObject.SetActive(false);
            popupGetReward.transform.Find("cash").gameObject.SetActive(false);
            popupGetReward.transform.Find("fStone").gameObject.SetActive(false);
            popupGetReward.transform.Find("wStone").gameObject.SetActive(false);
            popupGetReward.transform.Find(_rType).gameObject.SetActive(true);
            popupGetReward.transform.Find("amountReward").gameObject.GetComponent<UILabel>().text = "+ " + _rValue.ToString("n0");
            popupGetReward.SetActive(true);
            popupGetReward.SendMessage("ReplayTween", SendMessageOptions.DontRequireReceiver );
            Invoke("ClosePopupReward", 2.4f);
        }
        AddRewardData(_rType, _rValue);
    }

    void ClosePopupReward()
    {
        popupGetReward.SendMessage("ReverseTween", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// The effect is created without a parent, so its local position is also its world position.
    /// </summary>
    void GetRewardEffect(Vector3 v)
    {
        GameObject eff = (GameObject)Instantiate(effectGetReward);
        eff.transform.localPosition = v;
        eff.transform.localScale = Vector3.one;
    }

    void TimeTickTock()
    {
        currentDate = DateTime.Now;
    }

    /// <summary>
    /// Loads the streak state now and checks it 0.8 s later.
    /// </summary>
    void SetTimeReward()
    {
        GetOldTime();
        Invoke("CheckTimeReward", 0.8f);
    }

    /// <summary>
    /// Mode 0 restarts the streak at day 1 from now. Mode 1 only restamps the start time. Mode 2
    /// advances the day counter and saves it. Other values do nothing.
    /// </summary>
    void SetConnectData(int n)
    {
        // The key is the MD5 hash of a fixed UTF-8 string, the same derivation GetData and SetData
        // use.
        MD5 md5 = new MD5CryptoServiceProvider();
        byte[] sKey = md5.ComputeHash(Encoding.UTF8.GetBytes("PREFS_SECRET_KEY_PLACEHOLDER"));
    
        switch(n)
        {
            case 0:
                SecurityPlayerPrefs.SetString("connectTime", currentDate.ToBinary().ToString(), sKey);
                SecurityPlayerPrefs.SetString("connectDay", "1", sKey);
                break;
            case 1:
                SecurityPlayerPrefs.SetString("connectTime", currentDate.ToBinary().ToString(), sKey);
                break;
            case 2:
                connectDay++;
                SecurityPlayerPrefs.SetString("connectDay", connectDay.ToString(), sKey);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Fills oldDate and connectDay from prefs. The stored texts must parse as Int64 and Int16.
    /// </summary>
    void GetOldTime()
    {
        MD5 md5 = new MD5CryptoServiceProvider();
        byte[] sKey = md5.ComputeHash(Encoding.UTF8.GetBytes("PREFS_SECRET_KEY_PLACEHOLDER"));

        long temp = System.Convert.ToInt64(SecurityPlayerPrefs.GetString("connectTime", sKey));
        oldDate = DateTime.FromBinary(temp);
        connectDay = System.Convert.ToInt16(SecurityPlayerPrefs.GetString("connectDay", sKey));
    }

    /// <summary>
    /// Lays out the seven-day panels, then compares whole days since the streak start with
    /// connectDay. Fewer days shows a countdown, exactly connectDay days grants today's reward, and
    /// more resets the streak. Example with connectDay 2: 30 hours elapsed gives 1 (countdown), 50
    /// gives 2 (claim) and 75 gives 3 (reset).
    /// </summary>
    void CheckTimeReward()
    {
        countTimeRewardPopup = popupTimeReward.transform.Find("countTimeRewardPopup").gameObject;
        countTimeRewardPopup.transform.Find("glow").gameObject.SetActive(false);
        sliderTimeRewardProgress = countTimeRewardPopup.transform.Find("SliderProgress").gameObject.GetComponent<UISlider>();

        // Days 1 to 7 are shown. Any higher stored value restarts the streak.
        if(connectDay < 8)
        {
            // set reward script
            for(int i=0; i<timeReward.Length; i++)
            {
                string _rewardData = "RewardData"+(i+1).ToString();
                Transform rData = popupTimeReward.transform.Find(_rewardData).transform;
                rData.Find("name").GetComponent<UILabel>().text = timeReward[i].name;
                // Earlier days show as passed with their reward, the current day gets the glow
                // marker, and later days show a closed gift.
                if(i < connectDay - 1)
                {
                    rData.GetComponent<UISprite>().color = passedColor;
                    rData.transform.Find(timeReward[i].rewardType).gameObject.SetActive(true);
                    rData.Find("rewardAmount").GetComponent<UILabel>().text = "+" + timeReward[i].reward.ToString();
                }
                else if(i == connectDay - 1)
                {
                    rData.transform.Find("gift").gameObject.SetActive(true);
                    rData.transform.Find("gift").GetComponent<UISprite>().color = Color.white;
                    countTimeRewardPopup.transform.localPosition = rData.localPosition;
                    countTimeRewardPopup.transform.Find("glow").gameObject.SetActive(true);
                    rData.Find("name").GetComponent<UILabel>().color = Color.white;
                }
                else
                {
                    rData.transform.Find("gift").gameObject.SetActive(true);
                }
                // On day 7 the marker's slider sprite is given a height of 156.
                if(connectDay == 7)
                {
                    countTimeRewardPopup.transform.Find("SliderProgress").gameObject.GetComponent<UISprite>().height = 156;
                }
            }

            // check page
            difference = currentDate.Subtract(oldDate);
            int totalDay = (int)difference.TotalDays;

            int countDay1 = connectDay;
            int countDay2 = connectDay + 1;

            if(totalDay < countDay1)
            {
                InvokeRepeating("CountTimeReward", 0.2f, 1f);
            }
            else if(totalDay < countDay2)
            {
                CancelInvoke("CountTimeReward");
                countTimeReward.text = string.Empty;
                // StartCoroutine runs GetTimeReward up to its first yield, so it records
                // connectDay before SetConnectData(2) increments it. Swapping these two lines
                // would pay the next day's reward.
                StartCoroutine("GetTimeReward");
                SetConnectData(2);
            }
            else
            {
                CancelInvoke("CountTimeReward");
                countTimeReward.text = string.Empty;
                SetConnectData(0);
            }
        }
        else
        {
            SetConnectData(0);
        }
    }

    void CountTimeReward()
    {
        // The deadline is the streak start plus connectDay days, for example 48 hours after the
        // start when connectDay is 2.
        DateTime oldDate = this.oldDate.AddHours(24 * connectDay);
        TimeSpan difference = oldDate.Subtract(currentDate);
        string displayText = string.Format("{0:D2}:{1:D2}:{2:D2}", difference.Hours, difference.Minutes, difference.Seconds);
        countTimeRewardPopup.GetComponent<UILabel>().text = displayText;
        countTimeReward.text = "[ Day " + connectDay.ToString() + " ] " + displayText;

        double temp = difference.TotalSeconds;
        // Fills the slider over the last 24 hours. For example, 21600 s left gives
        // (86400-21600)/86400 = 0.75.
        float _progress = (86400f - (float)temp) / 86400f;
        sliderTimeRewardProgress.value = _progress;

        // Once the deadline passes, CheckTimeReward runs again and reaches the claim branch.
        if(temp < 0)
        {
            CancelInvoke("CountTimeReward");
            CheckTimeReward();
        }
    }

    /// <summary>
    /// Plays the claim sequence for day _no. It marks the panel at 0.5 s, pays at 1.4 s and resets
    /// the colour at 2.9 s, then closes at 3.9 s if still open. Opening is skipped when
    /// ProjectData.buttonClick is false.
    /// </summary>
    IEnumerator GetTimeReward()
    {
        int _no = connectDay;
        yield return new WaitForSeconds(0.5f);
        PopupOpenTimeReward();

        string _rData = "RewardData"+_no.ToString();
        Transform rewardData = popupTimeReward.transform.Find(_rData).transform;
        rewardData.GetComponent<UISprite>().color = getColor;
        rewardData.transform.Find(timeReward[_no-1].rewardType).gameObject.SetActive(true);
        rewardData.Find("rewardAmount").GetComponent<UILabel>().text = "+" + timeReward[_no-1].reward.ToString();
        rewardData.Find("name").GetComponent<UILabel>().color = Color.white;
        rewardData.transform.Find("gift").gameObject.SetActive(false);
        GameObject eff;

        yield return new WaitForSeconds(0.9f);
        // By this point connectDay has already been incremented by SetConnectData(2), so
        // connectDay-2 picks the same entry as _no-1.
        AddRewardData(timeReward[_no-1].rewardType, timeReward[connectDay-2].reward);
        // Completing day 7 also grants 5000 gems.
        if(_no == 7)
        {
            AddRewardData("gem", 5000);
        }

        eff = (GameObject)Instantiate(effectGetReward);
        eff.transform.parent = rewardData.parent.transform;
        Vector3 _posEff = new Vector3(rewardData.transform.Find(timeReward[_no-1].rewardType).transform.localPosition.x, rewardData.transform.localPosition.y, 0);
        eff.transform.localPosition = _posEff;
        eff.transform.localScale = Vector3.one;

        yield return new WaitForSeconds(1.5f);
        rewardData.GetComponent<UISprite>().color = todayColor;
        stageManager.SendMessage("SetProperty");
        // After day 7 has been claimed, connectDay is 8, so the streak restarts at day 1.
        if(connectDay > 7){ SetConnectData(0); }

        yield return new WaitForSeconds(1f);
        // Closes only if the popup's x scale shows it is still fully open, so a popup the player
        // already shrank is not reversed again.
        if(popupTimeReward.transform.localScale.x > 0.99f)
        {
            PopupCloseTimeReward();
        }
    }

    public void PopupOpenTimeReward()
    {
        if(!ProjectData.buttonClick) return;
        popupTimeReward.SetActive(true);
        popupTimeReward.SendMessage("ReplayTween", SendMessageOptions.DontRequireReceiver);
        
        // Toggles the collider only when its state differs, so opening over another popup does not
        // send a redundant message.
        if(stageManager.GetComponent<StageManager>().popupCollider.activeSelf == false)
        {
            stageManager.SendMessage("PopupCollider", true);
        }
        SoundManager.instanceSoundManager.SendMessage("UiSoundPopup", "openNormal");
    }
    
    public void PopupCloseTimeReward()
    {
        popupTimeReward.SendMessage("ReverseTween", SendMessageOptions.DontRequireReceiver);
        
        if(stageManager.GetComponent<StageManager>().popupCollider.activeSelf == true)
        {
            stageManager.SendMessage("PopupCollider", false);
        }
        SoundManager.instanceSoundManager.SendMessage("UiSoundPopup", "closeNormal");
    }
    
    void GetRewardForStar(string _reward)
    {
        string[] _r = _reward.Split('&');
        string _rType = _r[0];
        int _rValue = System.Convert.ToInt32(_r[1]);

        AddRewardData(_rType, _rValue);
    }

    /// <summary>
    /// Adds value to the stored total for gem, fStone, wStone or cash. It reads the total from
    /// prefs rather than ProjectData and writes the result to both. An unknown type adds nothing,
    /// but it still updates tempType, schedules the refresh and plays the sound.
    /// </summary>
    void AddRewardData(string type, int value)
    {
        int temp = 0;
        tempType = type;
        
        switch(type)
        {
            case "gem":
                temp = System.Convert.ToInt32(GetData("gemSum")); temp = temp + value;
                ProjectData.gemSum = temp;
                SetData("gemSum", temp.ToString());
                break;
            case "fStone":
                temp = System.Convert.ToInt32(GetData("fStoneSum")); temp = temp + value; 
                ProjectData.fStoneSum = temp;
                SetData("fStoneSum", temp.ToString());
                break;
            case "wStone":
                temp = System.Convert.ToInt32(GetData("wStoneSum")); temp = temp + value;
                ProjectData.wStoneSum = temp;
                SetData("wStoneSum", temp.ToString());
                break;
            case "cash":
                temp = System.Convert.ToInt32(GetData("cashSum")); temp = temp + value;
                ProjectData.cashSum = temp;
                SetData("cashSum", temp.ToString());
                break;
            default:
                break;
        }
        // The badge and property refresh are deferred by 0.1 s, so several rewards added in one
        // frame schedule one refresh each.
        Invoke("RefleshData", 0.1f);
        SoundManager.instanceSoundManager.SendMessage("UiSoundReward", "getReward");
    }
    
    /// <summary>
    /// Every stored value in this class passes through here or SetData as a string, with the hashed
    /// key recomputed on each call. Callers parse the text themselves.
    /// </summary>
    string GetData(string index)
    {
        MD5 md5 = new MD5CryptoServiceProvider();
        byte[] sKey = md5.ComputeHash(Encoding.UTF8.GetBytes("PREFS_SECRET_KEY_PLACEHOLDER"));
    
        string _data = SecurityPlayerPrefs.GetString(index, sKey);
        return _data;
    }
    
    void SetData(string index, string value)
    {
        MD5 md5 = new MD5CryptoServiceProvider();
        byte[] sKey = md5.ComputeHash(Encoding.UTF8.GetBytes("PREFS_SECRET_KEY_PLACEHOLDER"));
    
        SecurityPlayerPrefs.SetString(index, value, sKey);
    }
}
