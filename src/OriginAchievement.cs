/*
 * Describes an achievement built from an XML element. The element supplies the grant id, event
 * name, a hero-stat flag and comma-separated parameter lists that are combined into EventParams
 * entries. Each Report overload first marks a state change and re-runs CheckIfCompleted. If that
 * completes the achievement, it is granted through OriginSDK, and the report is then forwarded to
 * the base class. Once completed, any further report returns at once, so the grant is sent at most
 * once per instance.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Linq;

public class OriginAchievement : SystemAchievement {

    public struct EventParams
    {
        public string name;
        public string type;
        public string value;
    }

    string Id;
    string eventName;
    string fieldName;
    bool isHeroStat;
    List<EventParams> eventParamList;

    public OriginAchievement(string key, XElement xe) : base(key)
    {
        // Only the presence of the herostat attribute matters; its value is never read.
        isHeroStat = (xe.Attribute("herostat") != null);

        eventName = xe.Attribute("eventName").Value;

        Id = xe.Attribute("id").Value;

        eventParamList = new List<EventParams>();

        // Without a fieldName attribute there are no names, and entries get only types and values.
        string[] names = new string[0];
        if(xe.Attribute("fieldName") != null)
        {
            names =  xe.Attribute("fieldName").Value.Split(',');
        }

        if (xe.Attribute("eventType") != null)
        {
            string[] types =  xe.Attribute("eventType").Value.Split(',');
            // Whenever eventType exists, eventValue is read alongside it.
            string[] values = xe.Attribute("eventValue").Value.Split(',');

            // The lists are padded to the longest one. With fieldName "a,b", eventType "int" and
            // eventValue "1,2,3", three entries result. The first is a/int/1, the second is b with
            // value 2 and no type, and the third has only value 3.
            int maxNumOfParams = Mathf.Max(names.Length, types.Length);
            maxNumOfParams = Mathf.Max(maxNumOfParams, values.Length);

            for (int i = 0; i < maxNumOfParams; i++)
            {
                EventParams ep = new EventParams();

                if (names.Length > i)
                    ep.name = names[i];
                if (types.Length > i)
                    ep.type = types[i];
                if (values.Length > i)
                    ep.value = values[i];
                eventParamList.Add(ep);
            }
        }

        // Applies the completion rule once, using whatever state the base constructor left.
        CheckIfCompleted();
    }

    public override void Report()
    {
        if (isCompleted)
            return;
        // Marking a change means a non-hero achievement completes on its first report and is
        // granted immediately. A hero stat is forced incomplete, so it is never granted here.
        stateChanged = true;
        CheckIfCompleted();
        if (isCompleted)
        {
            OriginSDK.GrantAchievement(Id);
        }
        base.Report();
    }

    public override void Report(float newVal)
    {
        // Same sequence as the parameterless overload. The new value reaches the base class only
        // after any grant.
        if (isCompleted)
            return;
        stateChanged = true;
        CheckIfCompleted();
        if (isCompleted)
        {
            OriginSDK.GrantAchievement(Id);
        }
        base.Report(newVal);
    }

    public override void Report(params string[] values)
    {
        // Same sequence again, with the string values forwarded to the base after the completion
        // check.
        if (isCompleted)
            return;
        stateChanged = true;
        CheckIfCompleted();
        if (isCompleted)
        {
            OriginSDK.GrantAchievement(Id);
        }
        base.Report(values);
    }

    /// <summary>
    /// Hero stats are forced incomplete. For other stats, a pending change completes the
    /// achievement and is consumed by clearing stateChanged.
    /// </summary>
    public override void CheckIfCompleted()
    {
        if (isHeroStat)
            isCompleted = false;
        else
        {
            if (stateChanged)
            {
                isCompleted = true;
                stateChanged = false;
            }
        }
    }
}
