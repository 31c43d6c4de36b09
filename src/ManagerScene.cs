/*
 * Loads scenes behind a full-screen fade. LoadLevel fades the image to black and then starts the
 * asynchronous load. When Unity reports the scene loaded, it resets time, raises OnLoaded, and
 * fades back in after half a real second. Fades run on unscaled time, so pause or slow motion does
 * not stall them, and each fade-in picks a random tint color.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using System;
using System.Collections;


public class ManagerScene : MonoBehaviour
{
    public static ManagerScene instance;
    /// <summary>
    /// Raised after each scene load, once the time scale has been reset; the gameplay, UI and time
    /// managers rebuild their state from it.
    /// </summary>
    public static event Action OnLoaded;

    AsyncOperation async = null;

    [HideInInspector]
    public int currentSceneIndex;
    int nextSceneIndex;

    [SerializeField]
    Image fade;
    [SerializeField]
    float fadeTimeInSeconds;
    float fadeTimer;
    Color transparentColor = new Color(00, 00, 00, 0f);

    bool isLoading;
    bool isFadingFromBlack;
    bool isFadingToBlack;
    [SerializeField]
    SpriteRenderer tint;
    [SerializeField]
    float tintTransparency;
    bool hasLoadedMainMenu = false;
    public Canvas fadeCanvas;
    public Canvas demoCanvas;

    /// <summary>
    /// The fraction of the fade done: 0.5 s into a 2 s fade gives 0.25, and values above 1 end the
    /// fade.
    /// </summary>
    float fadeProgress
    {
        get { return fadeTimer / fadeTimeInSeconds; }
    }

    void Awake()
    {
        instance = this;
    }

    void OnEnable()
    {
        SceneManager.sceneLoaded += SceneLoaded;
    }

    void OnDisable()
    {
        SceneManager.sceneLoaded -= SceneLoaded;
    }

    void SceneLoaded(Scene scene, LoadSceneMode loadSceneMode)
    {
        async = null;
        isLoading = false;

        //запоминаем индекс загруженной сцены и с задержкой начинаем проявление из чёрного
        currentSceneIndex = scene.buildIndex;
        // StopAllCoroutines in LoadLevel cancels this delay if a new load starts within the half
        // second, so a fade-in cannot overlap a fade-out.
        StartCoroutine("FadeDelay");

        ManagerTime.instance.ResetTimeScale();

        if (OnLoaded != null) OnLoaded();
    }

    void Update()
    {
        #region Fades
        if (isFadingFromBlack || isFadingToBlack) fadeTimer += Time.unscaledDeltaTime;

        if (isFadingFromBlack)
        {
            if (fadeProgress <= 1)
            {
                fade.color = Color.Lerp(Color.black, transparentColor, fadeProgress);
            }
            else
            {
                fade.raycastTarget = false;
                isFadingFromBlack = false;
                fade.color = transparentColor;
                // Once the fade is fully clear, the demo canvas is placed above the fade canvas.
                if (demoCanvas.gameObject.activeSelf)
                {
                    fadeCanvas.sortingOrder = short.MaxValue - 2;
                    demoCanvas.sortingOrder = short.MaxValue - 1;
                }
            }
        }

        if (isFadingToBlack)
        {
            if (!ManagerGameplay.instance.isDemo) fade.raycastTarget = true;
            if (fadeProgress <= 1)
            {
                fade.color = Color.Lerp(transparentColor, Color.black, fadeProgress);
            }
            else
            {
                isFadingToBlack = false;
                fade.color = Color.black;
                async = SceneManager.LoadSceneAsync(nextSceneIndex);
            }
        }
        #endregion
    }

    IEnumerator FadeDelay()
    {
        yield return new WaitForSecondsRealtime(0.5f);
        StartFadingFromBlack();
    }

    /// <summary>
    /// A second request during a load is ignored until SceneLoaded clears isLoading.
    /// </summary>
    public void LoadLevel(int sceneIndex)
    {
        if (isLoading) return;
        isLoading = true;

        StopAllCoroutines();
        nextSceneIndex = sceneIndex;
        StartFadingToBlack();
    }

    void StartFadingToBlack()
    {
        fadeTimer = 0f;
        fade.color = transparentColor;
        isFadingToBlack = true;
    }

    void StartFadingFromBlack()
    {
        fadeTimer = 0f;
        fade.color = Color.black;
        isFadingFromBlack = true;
        SetTint();
    }

    void SetTint()
    {
        if (currentSceneIndex > 1)
        {
            // Alpha is given on a 0 to 255 scale, so 51 gives 0.2. Build indices 0 and 1 get a
            // fully transparent tint.
            tint.color = new Color(UnityEngine.Random.value, UnityEngine.Random.value, UnityEngine.Random.value, tintTransparency / 255f);
        }
        else
        {
            tint.color = new Color(UnityEngine.Random.value, UnityEngine.Random.value, UnityEngine.Random.value, 0f);
        }
    }
}
