/*
 * Each frame, sizes the orthographic camera to fit the match field by whichever of width or height
 * needs more room. It also pins the camera position and scales the bottom anchor and background to
 * match the view size. On the first frame that has a field, it spawns the chapter background as a
 * child of the camera and takes over that background's anchors. At the same time it attaches the
 * PotBoil and ingredient bob objects, plus chef battle effects on quest levels.
 */
using UnityEngine;
using LANTAVAN.AssetLibrary;

public class MatchCamera : MonoBehaviour
{
    /// <summary>
    /// Static and shared across instances. It is filled lazily from this object's Camera and is not
    /// looked up again once set.
    /// </summary>
    public static Camera useCamera;

    [SerializeField]
    private Transform _cameraBottom;

    [SerializeField]
    private Transform _bgScale;

    // This is a concept prototype for someone else to add to.
    [SerializeField]
    private Animator _boosterFade;

    private bool _backgroundInit = false;
    public GameObject ingredientBob;

    public static MatchCamera Instance{ get; private set;}

    void Start()
    {
        Instance = this;
    }

    void Update()
    {
        // Automatically find.
        if (useCamera == null)
        {
            useCamera = GetComponent<Camera>();

            if (useCamera == null)
            {
                return;
            }
        }

        if (FieldAssistant.main == null)
        {
            return;
        }

        if (FieldAssistant.main.field == null)
        {
            return;
        }
        
        // Calculate the camera based on the field.
        float camSizeByWidth = (FieldAssistant.main.field.width * 0.37f) * Screen.height / Screen.width;
        float camSizeByHeight = FieldAssistant.main.field.height * 0.585f;

        float camSize = camSizeByWidth > camSizeByHeight ? camSizeByWidth : camSizeByHeight;

        useCamera.orthographicSize = camSize;
        transform.position = new Vector3(0.0f, -0.24f, -10.0f);
        LockObjects();
    }

    void LockObjects()
    {
        if (_cameraBottom != null)
        {
            // Keeps the bottom anchor on the lower edge of the view (-size) and scales it with the
            // zoom.
            _cameraBottom.localPosition = new Vector3(0, -useCamera.orthographicSize, 1);
            _cameraBottom.localScale = new Vector3(useCamera.orthographicSize, useCamera.orthographicSize, useCamera.orthographicSize);
        }

        if (_bgScale != null)
        {
            _bgScale.localScale = new Vector3(useCamera.orthographicSize, useCamera.orthographicSize, useCamera.orthographicSize);
        }

        if (!_backgroundInit)
        {
            // Load the background from the library.
            int chapter = Mathf.FloorToInt(MatchMediator.CurrentLevelIndex / LANTAVAN.Server.Constants.LEVELS_PER_REGION);
            chapter = Mathf.Min(chapter, ChapterMediator.GetChapterAmount() - 1);

            GameObject bg = AssetLibraryAssistant.Load<GameObject>(ChapterMediator.GetGameBackground(chapter));
            GameObject backdrop = Instantiate(bg, Vector3.zero, Quaternion.identity) as GameObject;

            backdrop.transform.SetParent(transform);
            backdrop.transform.localPosition = Vector3.zero; // Parent to camera.
            MatchBackgroundBuilder mbb = backdrop.GetComponent<MatchBackgroundBuilder>();
            // Replaces the serialized anchors with the spawned backdrop's own, so later frames
            // scale those instead.
            _cameraBottom = mbb.cameraBottom;
            _bgScale = mbb.backgroundScale;

            GameObject potBoil = GameObject.Instantiate(Resources.Load<GameObject>("PotBoil"));
            potBoil.transform.SetParent(mbb.splashSpawnPoint);
            potBoil.transform.localPosition = Vector3.zero;

            // Set so the backdrop, pot and bob are spawned only once per camera.
            _backgroundInit = true;

            GameObject bob = GameObject.Instantiate(ingredientBob);
            bob.transform.SetParent(mbb.ingredientBobSpawnPoint);
            bob.transform.localPosition = Vector3.zero;

            // Create background lightning strikes.
            if (MatchMediator.IsQuestLevel())
            {
                ChefBattleEffects.CreateEffects(true);
            }
        }
    }

    public void SetBoosterOverlay(bool isOn)
    {
        // Drives the animator's "Fade" bool. The Animator must be assigned.
        _boosterFade.SetBool("Fade", isOn);
    }
}
