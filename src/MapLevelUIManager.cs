/*
 * Drives the map scene's pop-ups, scene transitions and music. Awake plays the opening transition
 * and sets the starting visibility of the start pop-up, loading panel and HUD; Start initialises
 * the HUD and schedules a credits check. Opening the store disables the MapCamera component, and
 * each store open or close cross-fades the scene and store music over one second.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class MapLevelUIManager : TrickBehaviour2D
{
	public static MapLevelUIManager Instance;
	
	public GameObject StartLevelPopUp;
	public GameObject StorePopUp;
	public GameObject LoadingPanel;
	public GameObject MapHud;
	public GameObject OutOfCreditsPopUp;
	public GameObject PurchaseStatusPopUp;
	
	public SceneTransition SceneTransitionScreen;
	
	public AudioSource SceneMusic;
	public AudioSource StoreMusic;
	
	public Sprite HoverOn;
	public Sprite HoverOff;
	public Sprite UnblockOn;
	
	public Sprite BossHoverOn;
	public Sprite BossHoverOff;
	public Sprite BossUnblockOn;
	
	public override void Awake()
	{
		base.Awake();
		Instance = this;
		StartLevelPopUp.SetActive(false);
		LoadingPanel.SetActive(true);
		MapHud.SetActive(true);
		
		OpenScene();		
	}
            
    void Start()
    {
        MapHud.GetComponent<MapHudController>().Initialize();
		// Invoke finds the method by its name string, so renaming OpenOutOfCreditsPopUpIfNeeded
		// silently stops this check, which runs 2.5 s after Start.
		Invoke("OpenOutOfCreditsPopUpIfNeeded", 2.5f);
    }
	
	private void OpenOutOfCreditsPopUpIfNeeded()
	{
		// With infinite credits the pop-up is skipped; otherwise it opens only when the credit
		// count is exactly 0.
		if (InventoryManager.IsInfiniteCredits())
			return;
	
		if (InventoryManager.GetCredits().Equals(0))
		{
			OpenOutOfCreditsPopUp();
		}
	}
	
	public void OpenScene()
	{
		SceneTransitionScreen.gameObject.SetActive(true);
    	SceneTransitionScreen.CloseScene = false;
    	SceneTransitionScreen.DoTransition();
	}
	
	public void CloseScene(string nextSceneName)
	{
		SceneTransitionScreen.gameObject.SetActive(true);
		SceneTransitionScreen.CloseScene = true;
		// The next scene name is set before DoTransition starts the closing transition.
		SceneTransitionScreen.NextSceneToLoad = nextSceneName;        
		SceneTransitionScreen.DoTransition();
	}
	
	public void OpenStore()
	{
		MusicManager.Instance.PlayButtonPressedSound();
		// Disabling the component stops its Update, so the map can't be dragged behind the store.
		MapCamera.Instance.enabled = false;		
		var panelManager = StorePopUp.GetComponent<LevelPanelManager>();
		StorePopUp.SetActive(true);
		panelManager.OpenPanel();
		
		SetSceneVolumeGradually(1f, 0);
		SetStoreVolumeGradually(1f, 1);
	}
	
	public void CloseStore()
	{
		MusicManager.Instance.PlayButtonPressedSound();
		MapCamera.Instance.enabled = true;
		var panelManager = StorePopUp.GetComponent<LevelPanelManager>();
		panelManager.ClosePanel();
		
		SetSceneVolumeGradually(1f, 1);
		SetStoreVolumeGradually(1f, 0);
	}
	
	public void OpenPurchaseStatusPopUp(GlobalDeclarations.PurchaseResult result, Action<string> callback)
	{
		var panelManager = PurchaseStatusPopUp.GetComponent<LevelPanelManager>();
		var purchaseManager = PurchaseStatusPopUp.GetComponent<PurchaseResultDialog>();
		
		// The callback is attached and the status set before the panel opens.
		panelManager.CloseDialogCallback = callback;
		purchaseManager.SetStatus(result);
		
		PurchaseStatusPopUp.SetActive(true);
		panelManager.OpenPanel();
	}
	
	public void OpenOutOfCreditsPopUp()
	{
		MusicManager.Instance.PlayButtonPressedSound();
		var panelManager = OutOfCreditsPopUp.GetComponent<LevelPanelManager>();
		OutOfCreditsPopUp.SetActive(true);
		panelManager.OpenPanel();
	}
	
	public void CloseOutOfCreditsPopUp()
	{
		MusicManager.Instance.PlayButtonPressedSound();
		var panelManager = OutOfCreditsPopUp.GetComponent<LevelPanelManager>();
		panelManager.ClosePanel();
	}
	
	private void SetSceneVolumeGradually(float duration, float toVolume)
	{
		SceneMusic.DOFade(toVolume, duration);
	}
	
	private void SetStoreVolumeGradually(float duration, float toVolume)
	{
		StoreMusic.DOFade(toVolume, duration);
	}
}
