/*
 * Animates a transition camera's orthographic size to open or close a scene; in close mode it then
 * loads NextSceneToLoad, and in open mode it deactivates itself when done.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class SceneTransition : TrickBehaviour2D
{
    public static SceneTransition Instance;

    public Camera TransitionCamera;
    public bool CloseScene;
    public float TransitionDurationOpen;
    public float TransitionDurationClose;
    public string NextSceneToLoad;
    bool _doingTransition;

    public override void Awake()
    {
        base.Awake();
        Instance = this;
    }

    public void DoTransition()
    {
        // Repeated calls are ignored while a transition runs; in close mode the flag is never
        // cleared, so the scene load ends it.
        if (_doingTransition) return;
        _doingTransition = true;

        if (CloseScene)
        {
            MusicManager.Instance.PlayLiftOffSound();
            StartCoroutine(CloseSceneWithDelay(0.5f));
        }
        else
        {
            TransitionCamera.orthographicSize = 0.8f;
            // SetUpdate(true) makes the tween ignore Time.timeScale, so it runs while the game is
            // paused.
            TransitionCamera.DOOrthoSize(0.01f, TransitionDurationOpen).OnComplete(Disable).SetUpdate(true);
            // Invoke uses scaled time, so with TransitionDurationOpen at 2 the zoom starts 0.8 s
            // in.
            Invoke("StartCameraZoomIn", TransitionDurationOpen * 0.4f);
        }
    }

    void TransitionToScene()
    {
        SceneManager.LoadScene(NextSceneToLoad);
    }

    void StartCameraZoomIn()
    {
        CameraZoom.Instance.Initialize();
    }

    void Disable()
    {
        _doingTransition = false;
        if (!CloseScene)
        {
            gameObject.SetActive(false);
        }
    }

    IEnumerator CloseSceneWithDelay(float delay)
    {
        yield return new WaitForSecondsRealtime(delay);
        TransitionCamera.DOOrthoSize(0.8f, TransitionDurationClose).OnComplete(TransitionToScene).SetUpdate(true);
    }

}
