/*
 * Keeps shared sportsbook state on a single object. A key-value store stamps each value with the
 * time it was set and sends "OnDataWatch" to watching game objects whenever a key is set, and at
 * once when a watcher is added for a key that already holds data. Answer callbacks keep receivers
 * per method name, and CallAnswerCallbacks sends each of them a response holding the args and
 * result. Sequence request lists track receivers per key and message the last one removed.
 * commObject resolves the communication object, or falls back to the Sequence singleton.
 */
using UnityEngine;
using System.Collections.Generic;
using DrareVo.Common;
using DrareVo.Network;

public class SportsBookModule : DrareVo.Common.ZalbeZa<SportsBookModule>
{
	MonoBehaviour _commObject;
    /// <summary>
    /// Each value is a dictionary holding "data" and "datetime", the local time when it was set.
    /// </summary>
    Dictionary<string, object> datamapEx = new Dictionary<string, object>();
    Dictionary<string, List<GameObject>> watchmap = new Dictionary<string, List<GameObject>>();

	public Dictionary<string, List<MonoBehaviour>> answerCallbacks = new Dictionary<string, List<MonoBehaviour>>();
    public Dictionary<string, object> runningRequestInfos = new Dictionary<string, object>(); //request singleton key runtime
    public Dictionary<string, List<MonoBehaviour>> SequenceRequestInfos = new Dictionary<string, List<MonoBehaviour>>(); //request singleton key runtime

    /// <summary>
    /// Notifies from a copy of the watcher list, so watchers removed during dispatch do not disturb
    /// the loop.
    /// </summary>
    public void SetData(string key, object data)
    {
        Dictionary<string, object> dataEx = new Dictionary<string, object>();
        dataEx["data"] = data;
        dataEx["datetime"] = System.DateTime.Now;
        
        datamapEx[key] = dataEx;
        List<GameObject> watchers;
		if( watchmap.TryGetValue(key, out watchers) ) {
			GameObject[] items = new GameObject[ watchers.Count ];
			watchers.CopyTo(items);
			for( int i=0; i < items.Length; i++ ) {
				GameObject watcher = items[i];
                SendWatchMessage(watcher, key, data);
			}
		}
    }
    
    /// <summary>
    /// timeout is in milliseconds, and 0 or less means no expiry. With a timeout of 500, data set
    /// 400 ms ago is returned, while data set 600 ms ago yields defaultData.
    /// </summary>
    public object GetData(string key, object defaultData = null, int timeout = -1)
    {
        if (datamapEx.ContainsKey(key))
        {
            Dictionary<string, object> dataEx = datamapEx[key] as Dictionary<string, object>;
            object data = dataEx["data"];
            if (timeout > 0)
            {
                System.DateTime dt = ((System.DateTime)dataEx["datetime"]).AddMilliseconds(timeout);
                if (System.DateTime.Now < dt)
                    return data;
            }
            else
                return data;
        }
        return defaultData;
    }
    
    /// <summary>
    /// Returns the wrapper dictionary with "data" and "datetime", not the bare value.
    /// </summary>
    public object GetDataEx(string key, object defaultData)
    {
        if (datamapEx.ContainsKey(key))
            return datamapEx[key];
        return defaultData;
    }

    /// <summary>
    /// Returns the wrapper too. Watchers are not notified and their registrations stay.
    /// </summary>
    public object RemoveDataEx(string key)
    {
        if (datamapEx.ContainsKey(key))
        {
            object removed = datamapEx[key];
            datamapEx.Remove(key);
            return removed;
        }
        return null;
    }

    /// <summary>
    /// The handler receives a KeyValuePair of key and data. If SendMessage throws, the watcher is
    /// dropped from that key's list.
    /// </summary>
    void SendWatchMessage(GameObject watcher, string key, object data)
    {
        try
        {
            watcher.SendMessage("OnDataWatch", new KeyValuePair<string, object>(key, data), SendMessageOptions.DontRequireReceiver);
        }
        catch (System.Exception)
        {
            List<GameObject> ret = watchmap[key];
            ret.Remove(watcher);
        }
    }
    
    /// <summary>
    /// Duplicates are allowed, so a watcher added twice gets each message twice.
    /// </summary>
    public void AddWatch(string key, GameObject watcher)
    {
        if (!watchmap.ContainsKey(key))
            watchmap[key] = new List<GameObject>();
        List<GameObject> ret = watchmap[key];
        ret.Add(watcher);
        
        if (datamapEx.ContainsKey(key))
        {
            Dictionary<string, object> dataEx = datamapEx[key] as Dictionary<string, object>;
            object data = dataEx["data"];
            SendWatchMessage(watcher, key, data);
        }
    }
    
    public void RemoveWatch(string key, GameObject gameobject)
    {
        if (!watchmap.ContainsKey(key))
            return;
        
        List<GameObject> ret = watchmap[key];
        ret.Remove( gameobject );
    }

    /// <summary>
    /// Drops every watcher for every key, but keeps the stored data.
    /// </summary>
    public void ClearWatch()
    {
        watchmap.Clear();
    }

	/// <summary>
	/// A cached or assigned value wins. When the singleton's object is inactive, null is returned
	/// without caching, so a later get tries again.
	/// </summary>
	public MonoBehaviour commObject
	{
		get {
			if( _commObject != null )
				return _commObject;
			if( NmZalderenMonoSingleton<Sequence>.Instance.gameObject.activeInHierarchy ) {
				_commObject = NmZalderenMonoSingleton<Sequence>.Instance as MonoBehaviour;
				return _commObject;
			}
			return null;
		}
        set
        {
            _commObject = value;
        }
	}

	/// <summary>
	/// The method name is both the key and the message sent to each receiver. Duplicates are
	/// allowed.
	/// </summary>
	public void AddAnswerCallback(MonoBehaviour receiver, string method)
	{
		if( answerCallbacks.ContainsKey(method) ) {
			List<MonoBehaviour> receivers = answerCallbacks[method];
			receivers.Add( receiver );
		} else {
			List<MonoBehaviour> receivers = new List<MonoBehaviour>();
			receivers.Add( receiver );
			answerCallbacks[method] = receivers;
		}
	}

	public void RemoveAnswerCallback(MonoBehaviour receiver, string method)
	{
		if( answerCallbacks.ContainsKey(method) ) {
			List<MonoBehaviour> receivers = answerCallbacks[method];
			receivers.Remove( receiver );
		}
	}

	/// <summary>
	/// The response holds "args" and "result". A copy of the list lets receivers register or
	/// unregister during dispatch, and a throwing receiver does not stop the rest.
	/// </summary>
	public void CallAnswerCallbacks(string method, object result, Dictionary<string, object> args)
	{
		if( answerCallbacks.ContainsKey(method) ) {
			List<MonoBehaviour> receivers = answerCallbacks[method];
			Dictionary<string, object> response = new Dictionary<string, object>();
			response["args"] = args;
			response["result"] = result;
			List<MonoBehaviour> items = new List<MonoBehaviour>(receivers);
			for( int i=0; i < items.Count; i++ ) {
				MonoBehaviour receiver = items[i];
				try
				{
					receiver.SendMessage( method, response, SendMessageOptions.DontRequireReceiver );
				}
				catch(System.Exception)
				{
				}
			}
		}
	}

    /// <summary>
    /// Invokes the delegate with success and result when it is non-null.
    /// </summary>
    public static void CallAnswerCallbacks2<T>(System.Action<bool, T> callbacks, bool success, T result, Dictionary<string, object> args)
    {

        if (callbacks != null)
        {
            callbacks(success, result);
        }

    }




	public void AddSequenceRequestInfo(MonoBehaviour receiver, string key)
	{
        if (SequenceRequestInfos.ContainsKey(key))
        {
            List<MonoBehaviour> receivers = SequenceRequestInfos[key];
            receivers.Add(receiver);
        }
        else
        {
            List<MonoBehaviour> receivers = new List<MonoBehaviour>();
            receivers.Add(receiver);
            SequenceRequestInfos[key] = receivers;
        }
	}

    /// <summary>
    /// When this removal empties the list, the removed receiver is sent a message named after the
    /// key with a null parameter. The empty list stays in the map.
    /// </summary>
    public void RemoveSequenceRequestInfo(MonoBehaviour receiver, string key)
    {
        if (SequenceRequestInfos.ContainsKey(key))
        {
            List<MonoBehaviour> receivers = SequenceRequestInfos[key];
            receivers.Remove(receiver);
            if (receivers.Count < 1)
            {
                receiver.SendMessage(key, null, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    /// <summary>
    /// True while any receiver remains under the key.
    /// </summary>
    public bool GetNextSequenceRequestInfo(string key)
    {
        if (SequenceRequestInfos.ContainsKey(key))
        {
            List<MonoBehaviour> receivers = SequenceRequestInfos[key];
            if (receivers.Count > 0)
            {
                return true;
            }
        }
        return false;
    }
}
