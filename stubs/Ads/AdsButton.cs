// Stand-in for the ads plugin's AdsButton component (RespawnBtn fetches it): no behaviour.
using UnityEngine;

public class AdsButton : MonoBehaviour
{
}
