/*
 * Keeps a loading overlay alive across scene loads and fades its CanvasGroup in from Start. After
 * Hide is called, it fades the overlay out and destroys the object once alpha reaches zero.
 */
using UnityEngine;

public class LoadingScreen : MonoBehaviour
{
    public CanvasGroup CanvasGroup;
    public float FadeTimer;
    public bool FadeIn;

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
    void Start()
    {
        FadeTimer = 0f;
        FadeIn = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (FadeIn && CanvasGroup.alpha < 1)
        {
            FadeTimer += Time.deltaTime;
            if (FadeTimer > 2)
            {
                FadeTimer = 2;
            }
            // The step each frame is FadeTimer/2, so the fade speeds up over time; after 0.1
            // seconds each frame adds 0.05.
            CanvasGroup.alpha += (FadeTimer / 2);
        }
        else if (!FadeIn && CanvasGroup.alpha != 0)
        {
            FadeTimer -= Time.deltaTime;
            if (FadeTimer < 0)
            {
                FadeTimer = 0;
            }
            CanvasGroup.alpha -= (FadeTimer / 2);
            // When the timer hits 0, alpha is forced to exactly 0 so that the destroy check below
            // fires.
            if (FadeTimer == 0)
            {
                CanvasGroup.alpha = 0;
            }
        }

        if (!FadeIn && CanvasGroup.alpha == 0)
        {
            Destroy(gameObject);
        }
    }

    public void Hide()
    {
        FadeIn = false;
    }
}
