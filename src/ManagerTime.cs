/*
 * Controls Time.timeScale for pausing and slow motion. A destroyed gem starts slow motion: Update
 * lowers the scale to the target in unscaled time, holds it for the set duration, then resets it
 * to 1. Pause stores and restores the current scale. Each scene load resets the stored scale, and
 * ManagerScene calls ResetTimeScale after every load.
 */
using UnityEngine;

public class ManagerTime : MonoBehaviour
{
    public static ManagerTime instance;

    public bool isPaused;
    float savedTimeScale = 1f;

    bool isSlowMotionEnabled;
    [SerializeField]
    float slowMotionDuration = 2f;
    [SerializeField]
    float slowMotionTimeScale = 0.05f;
    [SerializeField]
    float distance;
    [SerializeField]
    float slowMotionSpeed;
    float timer;

    void Awake()
    {
        instance = this;
    }

    void OnEnable()
    {
        ManagerScene.OnLoaded += Loaded;

        Character.OnGemDestroyed += GemDestroyed;
    }

    void OnDisable()
    {
        ManagerScene.OnLoaded -= Loaded;

        Character.OnGemDestroyed -= GemDestroyed;
    }

    void GemDestroyed(Character character)
    {
        // At 60 frames per second, one step is about 0.0167 × 1000 = 16.7, which is larger than
        // the current scale. The first frame therefore snaps to 0.01, which then holds for one
        // real second.
        EnableSlowMotion(true, 0.01f, 1f, 1000f);
    }

    void Loaded()
    {
        savedTimeScale = 1f;
    }

    void Update()
    {
        if (!isPaused && isSlowMotionEnabled)
        {
            // Each frame subtracts the unscaled frame time multiplied by speed; a step that would
            // reach zero or below jumps straight to the target.
            if (Time.timeScale > slowMotionTimeScale)
            {
                if (Time.timeScale - Time.unscaledDeltaTime * slowMotionSpeed > 0)
                {
                    Time.timeScale -= Time.unscaledDeltaTime * slowMotionSpeed;
                }
                else
                {
                    Time.timeScale = slowMotionTimeScale;
                }
            }
            else
            {
                if (timer < slowMotionDuration)
                {
                    timer += Time.unscaledDeltaTime;
                }
                else
                {
                    timer = 0f;
                    isSlowMotionEnabled = false;
                    ResetTimeScale();
                }
            }
        }
    }

    public void EnableSlowMotion(bool isForced = false, float scale = 0.05f, float duration = 2f, float speed = 0f)
    {
        // A speed of 0 becomes the current frame time, so at 60 fps each frame lowers the scale by
        // about 0.0167 × 0.0167 ≈ 0.00028.
        if (speed == 0) speed = Time.unscaledDeltaTime;

        isSlowMotionEnabled = true;
        timer = 0f;
        slowMotionDuration = duration;
        slowMotionTimeScale = scale;
        slowMotionSpeed = speed;
    }

    public void Pause(bool value)
    {
        if (value)
        {
            isPaused = true;
            // Storing only a positive scale stops a second pause from saving 0 and leaving the
            // game frozen on resume.
            if (Time.timeScale > 0)
            {
                savedTimeScale = Time.timeScale;
            }
            Time.timeScale = 0;
        }
        else
        {
            isPaused = false;
            Time.timeScale = savedTimeScale;
        }
    }

    public void ResetTimeScale()
    {
        isPaused = false;
        Time.timeScale = 1f;
    }
}
