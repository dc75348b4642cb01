/*
 * Wraps a float that can be saved to and loaded from PlayerPrefs under prefName and pushes its
 * value to registered listeners. Setting value stores the number, saves it when prefName is not
 * empty, then calls Update on every listener; loading happens in the two-argument constructor or
 * in InitByPref.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class FloatListenersList : List<IFloatValueListener>{
    public FloatListenersList(){}
}

public class FloatValue{
    protected float value_;
    public FloatListenersList listeners;
    public string prefName = "";

    public FloatValue(){
        value_ = 0;
        listeners = new FloatListenersList();
    }

    /// <summary>
    /// A stored pref value takes priority over initValue, which is used only when the key is absent
    /// or prefName is empty.
    /// </summary>
    public FloatValue(string prefName, float initValue){
        this.prefName = prefName;

        if (!Load()){
            value_ = initValue;
        }
    
        listeners = new FloatListenersList();
    }

    public bool InitByPref(string prefName){
        this.prefName = prefName;

        // Listeners are notified only when a stored value was actually loaded.
        if (Load()){
            UpdateListeners();
            return true;
        }     

        return false;
    }

    public float value{
        get{
            return value_;
        }

        set{
            value_ = value;
            this.Save();
            UpdateListeners();
        }
    }

    /// <summary>
    /// A newly added listener is called once at once with the current value, so it never waits for
    /// the next change; a repeated add does nothing.
    /// </summary>
    public void AddListener(IFloatValueListener listener){
        if (!listeners.Contains(listener)){
            listeners.Add(listener);
            listener.Update(value_);
        }
    }

    public void RemoveListener(IFloatValueListener listener){
        this.listeners.RemoveAll( (IFloatValueListener lst) => { return lst == listener; } );
    }

    public void UpdateListeners()
    {
        foreach (var listener in listeners){
            listener.Update(this.value_);
        }
    }

    public bool Load(){
        // An empty prefName disables persistence, so Load returns false and value_ is left
        // untouched.
        if (prefName != "" && PlayerPrefs.HasKey(prefName)){
            value_ = PlayerPrefs.GetFloat(prefName);
            return true;
        }

        return false;        
    }

    public void Save(){
        if( prefName != "" ){
            PlayerPrefs.SetFloat(prefName, value_);
        }        
    }
}
