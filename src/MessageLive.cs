/*
 * One class plays two roles. A world-side trigger, while enabled, asks MessageLiveSystem for an
 * on-screen copy built from a prefab. That copy types its text out character by character over a
 * tinted background. Each frame the trigger feeds its text to the copy and places it on the canvas
 * over a point chosen by message type: its own position, a spot in front of the camera, or the
 * current Bakeneko.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessageLive : MonoBehaviour
{
    public string messageToDisplay;

    public bool isTrigger = true;

    public MessageType messageType;

    public Vector3 worldPos;

    RectTransform rt;

    MessageLive messScreenObj;

    public Image bgTransform;
    public Text text;

    /// <summary>
    /// Typing state used on the copy: the full text it was last given, the characters shown so far,
    /// and the countdown to the next character.
    /// </summary>
    string txtbk = "";
    int charIndex = 0;
    float timer;

    public Color colorBakeneko;

    public Color colorLiza;

    bool isDataText;

    public enum MessageType
    {
        standard,
        alien,
        bakeneko,
        liza,
        bakenekoInside,
    }

    private void OnEnable()
    {
        if (isTrigger)
        {
            MessageLiveSystem.ShowMessage(this);
        }
    }
    private void OnDisable()
    {
        if (isTrigger)
        {
            MessageLiveSystem.HideMessage(this);
        }
    }

    void Update()
    {
        if (isTrigger && messScreenObj)
        {
            messScreenObj.UpdateText(messageToDisplay);

            worldPos = transform.position;

            if (Camera.main == null)
            {
                return;
            }

            if (messageType == MessageType.liza)
            {
                // The liza and bakenekoInside types ignore the object's position and float 3 units
                // in front of the camera, slightly below centre, with bakenekoInside also shifted
                // slightly right.
                worldPos = Camera.main.transform.position + Camera.main.transform.forward * 3 + Camera.main.transform.up * -1.125f;
            }
            else if (messageType == MessageType.bakenekoInside)
            {
                worldPos = Camera.main.transform.position + Camera.main.transform.forward * 3 + Camera.main.transform.up * -0.85f + Camera.main.transform.right * 0.3f;
            }
            else if (messageType == MessageType.bakeneko)
            {
                if (BakenekoCurrent.currentBakeneko != null)
                    worldPos = BakenekoCurrent.currentBakeneko.transform.position;
            }


            Vector2 viewportPoint = Camera.main.WorldToViewportPoint(worldPos);

            RectTransform canvasRect = MessageLiveSystem.GetCanvasRect();

            Vector2 screenPoint = RectTransformUtility.WorldToScreenPoint(Camera.main, worldPos);

            screenPoint.x = screenPoint.x / Screen.width;
            screenPoint.y = screenPoint.y / Screen.height;

            float encontrado_W = canvasRect.sizeDelta.x;
            float encontrado_H = canvasRect.sizeDelta.y;

            Vector2 screenPos = new Vector2(viewportPoint.x * canvasRect.sizeDelta.x, viewportPoint.y * canvasRect.sizeDelta.y);
            // The copy is hidden when the point is behind the camera (dot ≤ 0).
            float dot = Vector3.Dot(Camera.main.transform.forward, (worldPos - Camera.main.transform.position).normalized);

            messScreenObj.gameObject.SetActive(dot > 0);
            // Anchored position relative to the canvas centre: on a 1600-wide canvas, a screen
            // fraction of 0.75 gives 1200 - 800 = 400.
            messScreenObj.SetAnchoredPosition(new Vector2(encontrado_W * screenPoint.x - encontrado_W / 2, screenPoint.y * encontrado_H - encontrado_H / 2));
            messScreenObj.UpdateBgBounds();
        }
    }

    /// <summary>
    /// Five UpdateText calls drain the typing timer by five frame times per frame, so text appears
    /// up to five times faster.
    /// </summary>
    internal void HurryUp()
    {
        if (messScreenObj)
        {
            messScreenObj.UpdateText(messageToDisplay);
            messScreenObj.UpdateText(messageToDisplay);
            messScreenObj.UpdateText(messageToDisplay);
            messScreenObj.UpdateText(messageToDisplay);
            messScreenObj.UpdateText(messageToDisplay);
        }
    }

    internal bool TextFillCompleted()
    {
        if (messScreenObj)
        {
            return messScreenObj.TextFillCompleted();
        }

        return (charIndex >= txtbk.Length);
    }

    private void SetAnchoredPosition(Vector2 screenpos)
    {
        if (!rt)
            rt = GetComponent<RectTransform>();

        rt.anchoredPosition = screenpos;
    }

    void UpdateText(string txt)
    {
        txtbk = txt;
        // Reveals one character per 0.037 s. Adding to the timer instead of resetting it carries
        // over the remainder, so at 60 fps a character appears about every 2 to 3 frames.
        if (charIndex < txt.Length)
        {
            timer -= Time.deltaTime;
            if (timer < 0)
            {
                timer += 0.037f;

                charIndex++;
                // Three spaces pad each side, and the background then copies the text rect's size.
                text.text = "   " + txt.Substring(0, charIndex) + "   ";
                UpdateBgBounds();
            }
        }
    }

    void UpdateBgBounds()
    {
        bgTransform.rectTransform.sizeDelta = text.rectTransform.sizeDelta;
    }

    internal void DestroyGameObject()
    {
        if (messScreenObj)
        {
            Destroy(messScreenObj.gameObject);
            messScreenObj = null;
        }
    }

    /// <summary>
    /// Builds the on-screen copy from the prefab under the system's object, keeping its local
    /// layout. It passes on this trigger's message type so the copy picks its colour.
    /// </summary>
    internal void CreateGameObject(GameObject messageRef, MessageLiveSystem instance)
    {
        GameObject newUi = Instantiate(messageRef);
        newUi.transform.SetParent(instance.transform, false);

        messScreenObj = newUi.GetComponent<MessageLive>();
        messScreenObj.messageType = messageType;

        messScreenObj.BootUp();

        newUi.SetActive(true);
    }

    /// <summary>
    /// Resets the copy's typing state. Types other than liza and the bakeneko variants keep the
    /// prefab's background colour.
    /// </summary>
    void BootUp()
    {
        if (messageType == MessageType.liza)
        {
            bgTransform.color = colorLiza;
        }
        else if (messageType == MessageType.bakeneko || messageType == MessageType.bakenekoInside)
        {
            bgTransform.color = colorBakeneko;
        }

        text.text = "";
        charIndex = 0;
        timer = 0;
    }

    public void BootUp(string text, MessageType messageType)
    {
        this.messageType = messageType;
        messageToDisplay = text;
        isTrigger = true;
        isDataText = true;
    }

    public static Vector3 GetScreenPosition(Camera mainCamera, Vector3 targetPosition)
    {
        return mainCamera.WorldToScreenPoint(targetPosition);
    }

    /// <summary>
    /// True only when the point is in front of the camera (z &gt; 0) and strictly inside the pixel
    /// bounds.
    /// </summary>
    public static bool IsTargetVisible(Vector3 screenPosition)
    {
        if (screenPosition.z > 0 && screenPosition.x > 0 && screenPosition.x < Screen.width)
        {
            if (screenPosition.y > 0 && screenPosition.y < Screen.height)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Moves a point onto the edge of a box of half-size screenBounds around screenCentre, and
    /// returns its direction in radians.
    /// </summary>
    public static void GetArrowIndicatorPositionAndAngle(ref Vector3 screenPosition, ref float angle, Vector3 screenCentre, Vector3 screenBounds)
    {
        screenPosition = screenPosition - screenCentre;

        if (screenPosition.z < 0)
        {
            screenPosition = screenPosition * -1;
        }

        angle = Mathf.Atan2(screenPosition.y, screenPosition.x);

        float tg = Mathf.Tan(angle);

        // Puts the point on the left or right edge along the angle, then slides it to the top or
        // bottom edge if that overshoots. With bounds (800, 450) at 45°, (800, 800) becomes (450,
        // 450).
        if (screenPosition.x > 0) screenPosition = new Vector3(screenBounds.x, screenBounds.x * tg, 0);
        else screenPosition = new Vector3(-screenBounds.x, -screenBounds.x * tg, 0);

        if (screenPosition.y > screenBounds.y) screenPosition = new Vector3(screenBounds.y / tg, screenBounds.y, 0);
        else if (screenPosition.y < -screenBounds.y) screenPosition = new Vector3(-screenBounds.y / tg, -screenBounds.y, 0);

        screenPosition = screenPosition + screenCentre;

    }
}
