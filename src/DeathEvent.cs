/*
 * Forwards animation-event calls with an int argument to the injected AnimationController's
 * methods of the same names.
 */
using UnityEngine;
using Zenject;

public class DeathEvent : MonoBehaviour
{
    [Inject] private Controllers.AnimationController _animCon;

    public void HitMePlease(int num) { _animCon.HitMePlease(num); }
    public void MakeMeHurt(int num) { _animCon.MakeMeHurt(num); }
}
