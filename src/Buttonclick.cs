using UnityEngine;
/// <summary>
/// 按钮的点击效果类，
/// 实例化声明：在绘制面板中对应按钮上添加 Buttonclick 脚本
/// 设置脚本中的两个变量  ying：按下时显示的图像
///                      normal： 常态显示的图像
/// 满足条件：按下按钮时 ying显示，normal隐藏；抬起时恢复
/// </summary>
public class Buttonclick : MonoBehaviour
{

    /// <summary>
    /// The ying.
    /// </summary>
    public GameObject ying, normal;

    /// <summary>
    /// The z.
    /// </summary>
    public bool z = true;

    /// <summary>
    /// 为true时，按下按钮后normal仍然显示
    /// </summary>
    public bool showNormalButtonWhenClick = false;

    /// <summary>
    /// The e.
    /// </summary>
    public bool e;

    /// <summary>
    /// Raises the mouse down event.
    /// 触发时间，鼠标按下的时候开启这个事件
    /// </summary>
    void OnMouseDown()
    {
        // While a dialog background is showing, buttons with z set get no pressed effect; while
        // Epanlf is on, only buttons with e set do.
        if (ShareClass.dialogBackground.activeSelf == true && z)
            return;
        if (ShareClass.Epanlf && !e)
            return;
        ying.SetActive(true);
        if (!showNormalButtonWhenClick)
        {
            normal.SetActive(false);
        }
    }

    /// <summary>
    /// Raises the mouse up event.
    /// 触发事件:鼠标抬起时，第一个值为false                   第二个值为true
    /// </summary>
    void OnMouseUp()
    {
        ying.SetActive(false);
        normal.SetActive(true);
    }
}
