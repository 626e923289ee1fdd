/*
 * Init accepts a call and does nothing, and the component holds no state.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Dordevel;
using Dordevel.Purchase;

public class TestOnMobileController : MonoBehaviour {
    public void Init() { }
}
