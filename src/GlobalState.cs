using UnityEngine;

public class GlobalState : MonoBehaviour
{

    /// <summary>
    /// 不能每次开启声音
    /// 统一全局进行控制
    /// </summary>
    public static bool playMusic = true;
    /// <summary>
    /// Static, so these flags outlive scene loads.
    /// </summary>
    public static bool playEffect = true;

}
