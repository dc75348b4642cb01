using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Component with no members. Attaching it adds no behaviour.
/// </summary>
public class UnityAdsExample : MonoBehaviour
{
}
