using UnityEngine;

/// <summary>
/// Amazon's ads, which AdsManager can hold; this build shows none of them.
/// </summary>
public class AmazonAdsDemoWiz : MonoBehaviour {
}
