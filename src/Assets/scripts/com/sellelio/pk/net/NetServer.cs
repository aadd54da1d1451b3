/*
 * Fetches login data from a URL as a Unity coroutine. When the request succeeds, it parses the
 * JSON body with MiniJSON and logs the numeric fields it finds. The parsed values are only written
 * to the log and are not kept anywhere.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using MiniJSON;

namespace Assets.scripts.com.sellelio.pk.net
{
    class NetServer : MonoBehaviour
    {
        /// <summary>
        /// Must be run through StartCoroutine, since yielding the WWW suspends the coroutine until
        /// the download finishes or fails.
        /// </summary>
        public static IEnumerator GetLoginData(string url)
        {
            WWW www = new WWW(url);
            yield return www;
            // On a request error the body is never parsed, so InitLoginData runs only for a
            // completed response.
            if (www.error != null)
                Debug.Log("error is :" + www.error);
            else
            {
                Debug.Log(www.text);
                InitLoginData(www.text);
                Debug.Log(www.text);
                
            }
        }

        public static void InitLoginData(string strJson)
        {
            // Expects a top-level JSON object holding nested objects under items, challengeMission
            // and dailyMission; a missing key makes the indexer throw KeyNotFoundException, and a
            // non-object value leaves the as-cast result null.
            Dictionary<string, object> dict = Json.Deserialize(strJson) as Dictionary<string, object>;
            Dictionary<string, object> Items = dict["items"] as Dictionary<string, object>;
            Dictionary<string, object> Challenge = dict["challengeMission"] as Dictionary<string, object>;
            Dictionary<string, object> Daily = dict["dailyMission"] as Dictionary<string, object>;  
            // MiniJSON returns numbers as long or double, so Convert.ToInt32 narrows them and
            // throws OverflowException outside the int range.
            Debug.Log(Convert.ToInt32( dict["gold"]));
            Debug.Log(Convert.ToInt32(dict["diamond"]));
            Debug.Log(Convert.ToInt32(dict["power"]));

            Debug.Log(Convert.ToInt32(Items["item1"]));
            Debug.Log(Convert.ToInt32(Items["item2"]));
            Debug.Log(Convert.ToInt32(Items["item3"]));
            Debug.Log(Convert.ToInt32(Items["item4"]));
            Debug.Log(Convert.ToInt32(Items["item5"]));
            Debug.Log(Convert.ToInt32(Items["item6"]));

            Debug.Log(Convert.ToInt32(Challenge["mission"]));
            Debug.Log(Convert.ToInt32(Challenge["status"]));

            Debug.Log(Convert.ToInt32(Daily["mission"]));
            Debug.Log(Convert.ToInt32(Daily["status"]));

            Debug.Log(Convert.ToInt32(dict["loginRewardsDays"]) + 66);
            
        }
        
    }
}
