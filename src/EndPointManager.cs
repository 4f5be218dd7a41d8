using UnityEngine;

/// <summary>
/// Sits on the camera's end point. A cleared wave moves the end point on while the camera has a
/// next position; with none left the stage is won.
/// </summary>
public class EndPointManager : MonoBehaviour {

    public static EndPointManager main;

    void Awake()
    {
        main = this;
    }

    public void CostEndPoint()
    {
        if (MainCamera.main.curPosIndex + 1 < MainCamera.main.pos.Length)
            MainCamera.main.UpdateEndPos();
        else
            GameManager._instance.OnGameWin();
    }
}
