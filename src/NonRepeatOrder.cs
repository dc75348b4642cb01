/*
 * Hands out the integers min..max inclusive in a shuffled order, one at a time through Get and
 * Next. The order is built lazily on first use and rebuilt once its last entry is passed, and a
 * rebuilt order never starts with the value that ended the previous one when the range holds more
 * than one value.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

public class NonRepeatOrder{
    int min;
    int max = 3;
    List<int> order;
    int curr = -1;
    string prefName;

    public NonRepeatOrder(int min, int max, string prefName = null){
        this.min = min;
        this.max = max;
        this.prefName = prefName;
    }

    public int OrderLength(){
        return max + 1 - min;
    }

    public void MakeNewOrder(){
        // -1 marks that no previous order exists.
        int lastOrderVal = order != null ? ( order.Count > 0 ? order[order.Count - 1] : -1 ) : -1;
        List<int> temp = new List<int>(Math.Max(0, OrderLength()));
        order = new List<int>(Math.Max(0, OrderLength()));
        
        for( int i = min; i < max + 1; i++ ){
            temp.Add(i);
        }

        for (int i = 0; i < OrderLength(); i++){
            int randIndex;

            do{
                randIndex = UnityEngine.Random.Range(0, temp.Count);
            }
            while (OrderLength() > 1 && i == 0 && lastOrderVal != -1 && lastOrderVal == temp[randIndex]); // prevent selecting the same level that was last selected if different one exists

            order.Add(temp[randIndex]);
            temp.RemoveAt(randIndex);
        }

        curr = 0;
    }

    public int Get(){
        if (order == null){
            MakeNewOrder();
        }

        // An empty range (max below min) yields -1.
        if(order == null || order.Count <= 0){
            return -1;
        }

        return order[curr];        
    }
    
    public void Next(){
        if (order == null){
            MakeNewOrder();
        }

        // Past the last index, a fresh shuffle replaces the order and resets curr to 0.
        if (curr < OrderLength() - 1){
            curr++;
        }            
        else{
            MakeNewOrder();
        }
    }
}
