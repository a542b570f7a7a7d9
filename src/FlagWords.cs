using UnityEngine;
using EduUtils.Interface;
using EduUtils.TextUtils;
using Boomlagoon.JSON;
using UnityEngine.UI;

/// <summary>
/// Has no members; it only names the component.
/// </summary>
public class FlagWords : MonoBehaviour {



	
}
