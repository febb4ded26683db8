/*
 * Shows a download progress bar on the foreground canvas while asset library downloads run. The
 * instance is found in the scene, or created from the "Ui_RestaurantDownload" resource on first
 * use and then starts hidden. Show resets the text and, when visibility changes, resets the bar to
 * zero. Update then feeds the overall progress into the bar each frame and hides the panel once a
 * download it saw running has finished.
 */
using UnityEngine;
using UnityEngine.UI;
using LANTAVAN.AssetLibrary;
using LANTAVAN.Localization;

public class RestaurantDownload : MonoBehaviour
{
	private static RestaurantDownload _instance;

	#region attributes

	[SerializeField]
	private LerpCanvasGroup _canvasGroup;
	[SerializeField]
	private Slider _bar;
	[SerializeField]
	private Text _downloadText;
	
	/// <summary>
	/// Set once a download is seen running and cleared by Show, so a panel shown before downloading
	/// begins stays up until a download has started and ended.
	/// </summary>
	private bool _hadBeenDownloading;

	#endregion
	#region active properties

	/// <summary>
	/// Lazy singleton: returns the cached instance, else searches the scene, else instantiates the
	/// resource. It logs an error and returns null if the resource is missing or cannot be added.
	/// </summary>
	public static RestaurantDownload Instance
	{
		get
		{
			if(_instance != null)
			{
				return _instance;
			}
			
			// find one
			_instance = UnityEngine.Object.FindObjectOfType<RestaurantDownload>();
			if(_instance != null)
			{ 
				return _instance;
			}
			
			// none found, so then create a new one
			RestaurantDownload restaurantDownloader = UnityEngine.Resources.Load<RestaurantDownload>("Ui_RestaurantDownload");
			if(restaurantDownloader == null)
			{
				Debug.LogError("No restaurant downloader resource found!");
				return null;
			}
			
			_instance = UserInterface.System.MainCanvas.Add<RestaurantDownload>(restaurantDownloader, UserInterface.System.UiDepth.Foreground, "RestaurantDownload");
			if(_instance == null)
			{
				Debug.LogError("Restaurant downloader resource could not be added to the canvas!");
				return null;
			}
			
			// Only newly created instances are forced hidden; an instance found in the scene keeps
			// its current visibility.
			_instance._canvasGroup.SetVisibleInstant(false);
			return _instance;
		}
	}

	#endregion
	#region active methods

	public static void Show(bool isShown = true)
	{
		RestaurantDownload instance = RestaurantDownload.Instance;

		if(instance == null)
		{
			return;
		}

		instance._hadBeenDownloading = false;

		// Fills the localized format with 1 for both arguments.
		instance._downloadText.text = string.Format(LocalizationMediator.Localize("asyncDownloading"), 1, 1);
		// The bar resets only when visibility actually changes, so repeated Show(true) calls keep
		// the current progress.
		if(instance._canvasGroup.GetVisible() != isShown)
		{
			RestaurantDownload.SetProgress(0f);
		}
		instance._canvasGroup.SetVisible(isShown);
	}
	
	public static void SetProgress(float progress)
	{
		RestaurantDownload instance = RestaurantDownload.Instance;

		if(instance == null)
		{
			return;
		}

		// Clamped to 0..1; e.g. 1.4 shows a full bar.
		progress = Mathf.Clamp01(progress);
		instance._bar.value = progress;
	}

	#endregion
	#region passive properties
	
	private bool IsDownloading { get { return AssetLibraryAssistant.IsDownloading; } }
	private float DownloadOverallProgress { get { return AssetLibraryAssistant.DownloadProgressOverall; } }

	#endregion
	#region passive methods

	// Update is called once per frame
	void Update ()
	{
		// The flag is raised before the finished check, so the first frame with no download
		// running hides the panel; progress only updates while downloading.
		if(IsDownloading)
		{
			_hadBeenDownloading = true;
		}
		if(!IsDownloading && _hadBeenDownloading)
		{
			Show(false);
		}
		if(IsDownloading)
		{
			SetProgress(DownloadOverallProgress);
		}
	}

	#endregion
}
