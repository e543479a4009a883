using UnityEngine;

//重启游戏
public class ReStartApp:MonoBehaviour
{


}
