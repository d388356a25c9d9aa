/*
 * Shows short on-screen messages that fade in, stay and fade out, stacked upward from the bottom
 * of the canvas. Show only logs and starts DoShow on the caller's MonoBehaviour. DoShow waits for
 * the end of the frame, builds a dark panel holding a wrapped Text, measures its height and starts
 * DisplayMessage, which animates the alpha and then destroys the panel. The shared counters
 * numToast and ymax let later toasts sit above the ones still showing, and are cleared only once
 * all of them have ended.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public static class MyToast
{
    /// <summary>
    /// numToast counts the live toasts. ymax is the total height, plus gaps, that the live toasts
    /// take up, and it becomes the next toast's bottom offset.
    /// </summary>
    static int numToast = 0;
    static float ymax = 0;

    public static void Show(MonoBehaviour aMonoBehaviour, string aText)
    {
        Debug.Log("MyToast ymax=" + ymax.ToString() + "   message=" + aText);
		aMonoBehaviour.StartCoroutine(DoShow(aMonoBehaviour, aText));
	}

    static IEnumerator DoShow(MonoBehaviour aMonoBehaviour, string aText)
    {
        yield return new WaitForEndOfFrame();

        // Requires a GameObject named "Canvas" with a Canvas component; the toast is built under
        // it.
        var acanvas = GameObject.Find("Canvas").GetComponent<Canvas>();		
        Debug.Log("MyToast: canvas.name = " + acanvas.name);
		// Margins and padding are multiplied by the canvas scaleFactor so they keep their screen
		// size.
		float aScale = acanvas.scaleFactor;
		float aMargin = 5 * aScale;
		float aMargin2 = 3 * aScale;
        float aPadding = 4 * aScale;

		var GToast = new GameObject("Toast");
        GToast.transform.SetParent(acanvas.transform, false);
		GToast.transform.SetAsLastSibling();
		var crect = acanvas.GetComponent<RectTransform>();
		Debug.Log(string.Format("MyToast: canvas rect size: {0} {1}", crect.rect.size.x, crect.rect.size.y));


		Image limg = GToast.AddComponent<Image>();
        limg.color = new Color(0.2f, 0.2f, 0.2f, 0.6f);
        limg.raycastTarget = false;
        // With raycasts off on both the Image and the CanvasGroup, clicks pass through the toast
        // to the UI below.
        var canvasGroup = GToast.AddComponent<CanvasGroup>();
        canvasGroup.interactable = false;
        canvasGroup.blocksRaycasts = false;

        RectTransform limgrt = GToast.GetComponent<RectTransform>();
		limgrt.SetAsLastSibling();
		limgrt.localScale = new Vector3(1, 1, 1);
		limgrt.localPosition.Set(0, 0, 0);
		limgrt.position = new Vector2(0, 0);
        limgrt.sizeDelta = new Vector2(0, 0);
        limgrt.anchoredPosition = new Vector2(0, 0);
        // The panel is anchored along the bottom edge and spans the full width less aMargin on
        // each side. Its bottom is raised by ymax so it clears the earlier toasts.
        limgrt.anchorMin = new Vector2(0, 0);
        limgrt.anchorMax = new Vector2(1, 0);
        limgrt.pivot = new Vector2(0.5f, 0);        
        limgrt.offsetMin = new Vector2(aMargin, aMargin + ymax);
        limgrt.offsetMax = new Vector2(-aMargin, -aMargin);
		Debug.Log(string.Format("MyToast: panel rect size: {0} {1}", limgrt.rect.size.x, limgrt.rect.size.y));


		Canvas.ForceUpdateCanvases();

        VerticalLayoutGroup layout = GToast.AddComponent<VerticalLayoutGroup>();
        // The cast truncates: a scale of 1.25 gives 4 * 1.25 = 5, but 1.3 gives 5.2 and becomes 5.
        layout.padding.left = (int)aPadding;
        layout.padding.right = (int)aPadding;
        layout.padding.top = (int)aPadding;
        layout.padding.bottom = (int)aPadding;
        layout.spacing.Equals(0);
        layout.childControlWidth = true;
        layout.childControlHeight = false;
        layout.childScaleWidth = false;
        layout.childScaleHeight = false;
        layout.childForceExpandWidth = true;
        layout.childForceExpandHeight = false;
        var layoutElement = GToast.AddComponent<LayoutElement>();
        layoutElement.minHeight = 1;
        var sizeFitter = GToast.AddComponent<ContentSizeFitter>();
        sizeFitter.horizontalFit = ContentSizeFitter.FitMode.Unconstrained;
        // The panel's height follows its layout's preferred height, which comes from the text plus
        // padding.
        sizeFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;

        GameObject GToastText = new GameObject("ToastText");
        GToastText.transform.SetParent(GToast.transform);
        GToastText.transform.SetAsLastSibling();
        GToastText.AddComponent<CanvasRenderer>();
        var textSizeFitter = GToastText.AddComponent<ContentSizeFitter>();
        textSizeFitter.horizontalFit = ContentSizeFitter.FitMode.Unconstrained;
        textSizeFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
        RectTransform ltextrt = GToastText.GetComponent<RectTransform>();
		ltextrt.localScale = new Vector3(1, 1, 1);
		ltextrt.localPosition.Set(0, 0, 0);
		ltextrt.SetAsLastSibling();
        ltextrt.pivot = new Vector2(0.5f, 0.5f);


		var ltext = GToastText.AddComponent<Text>();        
        ltext.text = aText;
        ltext.verticalOverflow = VerticalWrapMode.Overflow; //makes lines that are too long continue beyond box height					
        ltext.horizontalOverflow = HorizontalWrapMode.Wrap;
        ltext.alignment = TextAnchor.MiddleCenter;

		var afont = (Font)Resources.GetBuiltinResource(typeof(Font), "Arial.ttf");		
		ltext.supportRichText = true;
        ltext.font = afont;
        ltext.material = afont.material;
		ltext.fontSize = 14;
		ltext.color = new Color(1, 1, 1, 1);

 		// Forcing a canvas update and recomputing the vertical layout makes preferredHeight
 		// reflect the new text in this same frame.
 		Canvas.ForceUpdateCanvases();		

		layout.CalculateLayoutInputVertical();

		numToast++;
		// For example, at scale 1 the first toast's bottom sits at 5. If its preferred height is
		// 26, ymax becomes 29, so the next toast's bottom is at 34.
		ymax += layout.preferredHeight + aMargin2;
        aMonoBehaviour.StartCoroutine(DisplayMessage(GToast, limg, ltext));
    }

    /// <summary>
    /// Runs 100 steps of 0.05 s, about 5 s in all. Alpha rises over the first 5 steps (0, 0.2 …
    /// 0.8), stays at full strength, then falls from step 91 (0.9) to step 99 (0.1), scaling the
    /// original alphas.
    /// </summary>
    static IEnumerator DisplayMessage(GameObject aPanel, Image aImage, Text aText)
    {
        int i = 0;
        Color c1or = aImage.color;
        Color c2or = aText.color;
        while (i < 100)
        {
            float op;
            if (i < 5) op = ((float)i) / 5;
            else if (i > 90) op = ((float)(100 - i)) / 10;
            else op = 1;

            Color c1 = c1or;
            Color c2 = c2or;
            c1.a = c1or.a * op;
            c2.a = c2or.a * op;
            // The Image and Text may already be destroyed elsewhere, so updates are skipped then
            // while the timer keeps running.
            if (aImage != null && aText != null)
            {
                aImage.color = c1;
                aText.color = c2;
            }

            yield return new WaitForSeconds(0.05f);
            i++;
        }
        if (aPanel != null)
            Object.Destroy(aPanel);

        // ymax is reset only when no toast is left, so the stack offset keeps growing while toasts
        // overlap in time.
        numToast--;
        if (numToast == 0)
            ymax = 0;
    }
}
