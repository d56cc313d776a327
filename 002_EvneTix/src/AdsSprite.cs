using UnityEngine;
using UnityEngine.UI;
#if UNITY_EDITOR
using UnityEditor;
#endif
[ExecuteInEditMode]
public class AdsSprite : MonoBehaviour
{
    #region enum et propriete
    public PluginProps.AdUserPos position
    {
        get
        {
            return PluginScript.Instance.listAds[indexPubPluginScript].position;
        }
    }

    public PluginProps.AdUserType type
    {
        get
        {
            return PluginScript.Instance.listAds[indexPubPluginScript].type;
        }
    }
    #endregion

    public RectTransform rectTr;
    public LayoutElement layoutElement;
    public Canvas canvas;

    public bool useForBG;

    public bool declancherPub = true;
    public int margin = 10;

    //id de la pub dans PluginScript/PluginProps
    public int indexPubPluginScript = -1;

#region base
    public void OnDisable()
    {
        if (indexPubPluginScript != -1 && PluginScript.Instance && declancherPub)
            PluginScript.Instance.hidePub(indexPubPluginScript);
    }

    public void OnEnable()
    {
        if (PluginScript.Instance.pub == false)
            gameObject.SetActive(false);
        else if (indexPubPluginScript != -1 && declancherPub)
            PluginScript.Instance.showPub(indexPubPluginScript, 0, 0);
        if (indexPubPluginScript != -1)
            Size();
    }

    void Size()
    {
        bool square = type == PluginProps.AdUserType.SQUARE;
        float width = !square ? (!Utils.isTablet ? 320 : 1024) : 300f;
        float height = !square ? (!Utils.isTablet ? 50f : 90f) : 250f;

        if (square && AndroidPlugin.Adskit.UseHeader)
            height += 20f;

        if (rectTr == null) rectTr = GetComponent<RectTransform>();
        if (layoutElement == null) layoutElement = GetComponent<LayoutElement>();
        if (layoutElement == null) layoutElement = gameObject.AddComponent<LayoutElement>();

        var canvasScaler = canvas.GetComponent<CanvasScaler>();
        float logWidth, logHeight, logWidthLogHeight;
        logHeight = Screen.height / canvasScaler.referenceResolution.y;
        logWidth = Screen.width / canvasScaler.referenceResolution.x;
        logWidthLogHeight = 0;
        switch (canvasScaler.screenMatchMode)
        {
            case CanvasScaler.ScreenMatchMode.Expand:
                logWidthLogHeight = Mathf.Min(logHeight, logWidth);
                break;
            case CanvasScaler.ScreenMatchMode.Shrink:
                logWidthLogHeight = Mathf.Max(logHeight, logWidth);
                break;
            case CanvasScaler.ScreenMatchMode.MatchWidthOrHeight:
                logWidthLogHeight = Mathf.Exp(Mathf.Lerp(Mathf.Log(logWidth), Mathf.Log(logHeight), canvasScaler.matchWidthOrHeight));
                break;
        }

        var dpi = PluginScript.Instance.dpi();
        float scaleWidth = width * dpi / 160;
        float scaleHeight = height * dpi / 160;

        switch (position)
        {
            case PluginProps.AdUserPos.TOPLEFT:
            case PluginProps.AdUserPos.TOPRIGHT:
            case PluginProps.AdUserPos.BOTTOMLEFT:
            case PluginProps.AdUserPos.BOTTOMRIGHT:
            case PluginProps.AdUserPos.TOP:
            case PluginProps.AdUserPos.BOTTOM:
                scaleHeight += margin;
                break;
            case PluginProps.AdUserPos.LEFT:
            case PluginProps.AdUserPos.RIGHT:
            case PluginProps.AdUserPos.CENTER:
                scaleHeight += margin * 2;
                break;
        }
        switch (position)
        {
            case PluginProps.AdUserPos.TOPLEFT:
            case PluginProps.AdUserPos.TOPRIGHT:
            case PluginProps.AdUserPos.BOTTOMLEFT:
            case PluginProps.AdUserPos.BOTTOMRIGHT:
            case PluginProps.AdUserPos.LEFT:
            case PluginProps.AdUserPos.RIGHT:
                scaleWidth += margin;
                break;
            case PluginProps.AdUserPos.TOP:
            case PluginProps.AdUserPos.BOTTOM:
            case PluginProps.AdUserPos.CENTER:
                scaleWidth += margin * 2;
                break;
        }
        if (logWidthLogHeight == 0)
            return;
        float scaceWidthfixed = scaleWidth / logWidthLogHeight;
        if (useForBG) scaceWidthfixed = Screen.width / logWidthLogHeight;
        rectTr.localPosition = Vector2.zero;
        rectTr.sizeDelta = new Vector2(scaceWidthfixed, scaleHeight / logWidthLogHeight);
        layoutElement.minHeight = scaleHeight / logWidthLogHeight;
        layoutElement.minWidth = scaceWidthfixed;
        layoutElement.preferredHeight = scaleHeight / logWidthLogHeight;
        layoutElement.preferredWidth = scaceWidthfixed;
#region position
        switch (position)
        {
            case PluginProps.AdUserPos.TOPLEFT:
                rectTr.anchorMax = rectTr.anchorMin = rectTr.pivot = new Vector2(0f, 1f);
                break;
            case PluginProps.AdUserPos.TOP:
                rectTr.anchorMax = rectTr.anchorMin = rectTr.pivot = new Vector2(0.5f, 1f);
                break;
            case PluginProps.AdUserPos.TOPRIGHT:
                rectTr.anchorMax = rectTr.anchorMin = rectTr.pivot = new Vector2(1f, 1f);
                break;
            case PluginProps.AdUserPos.LEFT:
                rectTr.anchorMax = rectTr.anchorMin = rectTr.pivot = new Vector2(0f, 0.5f);
                break;
            case PluginProps.AdUserPos.CENTER:
                rectTr.anchorMax = rectTr.anchorMin = rectTr.pivot = new Vector2(0.5f, 0.5f);
                break;
            case PluginProps.AdUserPos.RIGHT:
                rectTr.anchorMax = rectTr.anchorMin = rectTr.pivot = new Vector2(1f, 0.5f);
                break;
            case PluginProps.AdUserPos.BOTTOMLEFT:
                rectTr.anchorMax = rectTr.anchorMin = rectTr.pivot = new Vector2(0f, 0f);
                break;
            case PluginProps.AdUserPos.BOTTOM:
                rectTr.anchorMax = rectTr.anchorMin = rectTr.pivot = new Vector2(0.5f, 0f);
                break;
            case PluginProps.AdUserPos.BOTTOMRIGHT:
                rectTr.anchorMax = rectTr.anchorMin = rectTr.pivot = new Vector2(1f, 0f);
                break;
        }
#endregion
        rectTr.anchoredPosition = Vector2.zero;
    }
#endregion
}
