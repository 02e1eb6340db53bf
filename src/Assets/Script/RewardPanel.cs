/*
 * Shows one reward goal on a panel and lets it be claimed, reporting each claim to the reward
 * manager object by SendMessage. The setters are private and take '&'-joined strings, so from
 * outside they are reached only by SendMessage; SetRewardData must arrive last, after SetValue
 * and, for tiered goals, SetValueAccumulate and both reward arrays, because it draws the panel at
 * once.
 */
using UnityEngine;

public class RewardPanel : MonoBehaviour
{
    GameObject rewardManager;
    GameObject languageManager;
    string keyName;
    string keyNo;
    int attain;
    string value;
    bool accumulate;
    int goalStart;
    int goalEnd;
    string[] reward;
    string[] rewardType;
    RewardData rewardData;

    void SetRewardManager(GameObject obj)
    {
        rewardManager = obj;
    }

    void SetLanguageManager(GameObject obj)
    {
        languageManager = obj;
    }

    /// <summary>
    /// Needs four fields, name, number, attain count and current value: "star&amp;0&amp;2&amp;9"
    /// gives attain 2 and value "9"; fewer fields throw IndexOutOfRangeException and a non-numeric
    /// attain throws FormatException.
    /// </summary>
    void SetValue(string _value)
    {
        string[] _v = _value.Split('&');
        keyName = _v[0];
        keyNo = _v[1];
        attain = System.Convert.ToInt32(_v[2]);
        value = _v[3];
    }

    /// <summary>
    /// goalStart indexes the next tier in reward and rewardType and rises by one per claim; goalEnd
    /// is passed on unchanged.
    /// </summary>
    void SetValueAccumulate(string _data)
    {
        string[] _d = _data.Split('&');
        accumulate = true;
        goalStart = System.Convert.ToInt32(_d[0]);
        goalEnd = System.Convert.ToInt32(_d[1]);
    }

    void SetRewardArray(string _reward)
    {
        reward = _reward.Split('&');
    }

    void SetRewardTypeArray(string _rewardType)
    {
        rewardType = _rewardType.Split('&');
    }

    void SetRewardData(RewardData rData)
    {
        rewardData = rData;
        DisplayData();
    }

    void DisplayData()
    {
        transform.Find("LabelName").GetComponent<UILabel>().text = rewardData.name;
        transform.Find("LabelDescription").GetComponent<UILabel>().text = rewardData.description;
        transform.Find("LabelProgress").GetComponent<UILabel>().text = value + "/" + rewardData.goalScore.ToString();
        transform.Find("LabelAttain").GetComponent<UILabel>().text = attain > 0 ? attain.ToString() : string.Empty;
        // A tiered goal with something to claim shows the tier at goalStart instead of
        // rewardData's reward.
        if(accumulate && attain > 0)
            transform.Find("LabelReward").GetComponent<UILabel>().text = rewardType[goalStart] + " +" + reward[goalStart];
        else
            transform.Find("LabelReward").GetComponent<UILabel>().text = rewardData.rewardType + " +" + rewardData.reward.ToString();
        transform.Find("ButtonGetReward").GetComponent<UIButton>().isEnabled = attain > 0;
    }

    public void GetReward()
    {
        if(attain <= 0)
        {
            return;
        }
        // attain drops before the message, so a repeat claim reports the count left, e.g. 2 sends
        // 1; a tiered claim reads tier goalStart and then reports goalStart plus one.
        attain--;
        if(accumulate)
        {
            string _reward = rewardType[goalStart] + "&" + reward[goalStart];
            goalStart++;
            rewardManager.SendMessage("GetAccumulateReward", keyName + "&" + keyNo + "&" + goalStart.ToString() + "&" + goalEnd.ToString() + "&" + _reward);
        }
        else
        {
            rewardManager.SendMessage("GetRepeatReward", keyName + "&" + keyNo + "&" + attain.ToString() + "&" + value + "&" + rewardData.rewardType + "&" + rewardData.reward.ToString());
        }
        DisplayData();
    }
}
