/*
 * Lets animation events run inspector-configured UnityEvents by name: AnimationCallback_Call looks
 * up the key and invokes the matching event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class AnimationCallback : MonoBehaviour
{
    [Serializable]
    public class CallbackPair
    {
        public string name;
        public UnityEvent onCallbackCall = new UnityEvent();
    }

    [SerializeField] private List<CallbackPair> callbackList;



    /// <summary>
    /// Built once from callbackList on first access, so later changes to that list are not seen.
    /// Duplicate names make Dictionary.Add throw ArgumentException.
    /// </summary>
    private Dictionary<string, UnityEvent> callbackDict_;
    public Dictionary<string, UnityEvent> callbackDict
    {
        get
        {
            if (callbackDict_ == null)
            {
                callbackDict_ = new Dictionary<string, UnityEvent>();
                foreach (var item in callbackList)
                {
                    callbackDict_.Add(item.name, item.onCallbackCall);
                }
            }
            return callbackDict_;
        }
    }

    public void AnimationCallback_Call(string callbackKey)
    {
        UnityEvent callback = null;
        // An unknown key only logs a warning; nothing is invoked and no exception is raised.
        if (callbackDict.TryGetValue(callbackKey, out callback))
        {
            callback.Invoke();
        }
        else
        {
            Debug.LogWarning("Can't find callback with key '" + callbackKey + "'");
        }
    }
}
