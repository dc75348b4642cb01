/*
 * Contract for objects that receive a FloatValue's current number.
 */
using UnityEngine;

public interface IFloatValueListener{
    void Update(float val);
}
