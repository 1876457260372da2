/*
 * Applies the DpiData bucket to the scene. SetupDpi sets the main camera's orthographic size and
 * the reference resolution of each assigned canvas scaler, and Start moves the money text down on
 * 18:9 screens.
 */
using UnityEngine;
using UnityEngine.UI;

public class DpiSystem : SingletonMono<DpiSystem> {

    //==================================================
    //參數
    //==================================================
    [SerializeField]
    private Camera CameraMain;
    
    [SerializeField]
    private CanvasScaler[] CanvasScalersAll;

    [SerializeField]
    private RectTransform RectTransformTextMoney;

    void Start() {
        SpecialDPIDo();
    }
    public void SetupDpi() {

        CameraMain.orthographicSize = DpiData.CameraSize();

        // Unassigned entries in the array are skipped.
        for (int i = 0; i < CanvasScalersAll.Length; i++) {
            if(CanvasScalersAll[i] != null){
                CanvasScalersAll[i].referenceResolution = DpiData.ScreenSize();
            }      
        }
    }

    /// <summary>
    /// On 18:9 the money text keeps its x position and drops 120 units. It reads DpiData.DPI, so
    /// that value must already be set when Start runs.
    /// </summary>
    void SpecialDPIDo(){
        //調整'房'顯示位置
        if(DpiData.DPI == DPI.DPI_18_9)
            RectTransformTextMoney.anchoredPosition = Vector2.right * RectTransformTextMoney.anchoredPosition.x + Vector2.up * (RectTransformTextMoney.anchoredPosition.y-120f);
    }
}
