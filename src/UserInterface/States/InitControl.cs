/*
 * Runs the startup loading screen: a progress bar driven by a shared counter of finished startup
 * steps, and a separate panel for asset downloads. InitState sets loadsInProgress and
 * loadsFinished, then calls BeginLoad. The Load coroutine polls the counter each frame until every
 * step has finished, then initializes the asset library and moves to the title state half a second
 * after that completes. While a download runs, Update takes over the loading bar with download
 * progress and fills in the download panel.
 */
#region Using Statements
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;
using System.Collections.Generic;
using UserInterface.System;
using Mediators.Tutorial;
using LANTAVAN.AssetLibrary;
#endregion

namespace UserInterface.States
{
    public class InitControl : UiControl
    {
        [SerializeField]
        private Slider _loadingBar, _downloadBar;

        [SerializeField]
        private GameObject _loadingObj, _loadingTxt, _downloadObj;

        [SerializeField]
        private Text _downloadText, _downloadSegmentText;

        /// <summary>
        /// Public so InitState can set the total and count finished steps; Load polls them and
        /// never writes them.
        /// </summary>
        public int loadsInProgress, loadsFinished;

        private bool IsDownloading {  get { return AssetLibraryAssistant.IsDownloading; } }

        private float DownloadOverallProgress { get { return AssetLibraryAssistant.DownloadProgressOverall; } }

        private float DownloadSegmentProgress { get { return AssetLibraryAssistant.DownloadProgressSegment; } }

        private int DownloadSegmentsComplete { get { return AssetLibraryAssistant.DownloadSegmentsCompleted; } }

        private int DownloadSegmentsTotal { get { return AssetLibraryAssistant.DownloadSegmentsTotal; } }

        private string DownloadDescription { get { return AssetLibraryAssistant.DownloadDescription; } }

        public void BeginLoad()
        {
            StartCoroutine(Load());
        }

        #region Setters

        private void SetProgress(float amount)
        {
            _loadingBar.value = Mathf.Clamp01(amount);
        }

        private void SetDownload(float amount)
        {
            _downloadBar.value = Mathf.Clamp01(amount);
        }

        private void SetDownloadText()
        {
            _downloadText.text = DownloadDescription;
        }

        private void SetSegmentProgress()
        {
            // Shows segments as "completed / total", such as "2 / 5".
            _downloadSegmentText.text = string.Format("{0} / {1}", DownloadSegmentsComplete, DownloadSegmentsTotal);
        }

        #endregion

        #region Loading

        /// <summary>
        /// The loop only ends when loadsFinished reaches loadsInProgress, so a step that never
        /// reports keeps the screen here.
        /// </summary>
        private IEnumerator Load()
        {
            SetProgress(0.0f);

            int lastLoadsFinished = 0;

            while(loadsFinished < loadsInProgress)
            {
                yield return null;
                
                // The bar is redrawn only when the count rises, such as to 3 / 8 = 0.375.
                if(lastLoadsFinished < loadsFinished)
                {
                    lastLoadsFinished = loadsFinished;
                    SetProgress(((float)loadsFinished) / ((float)loadsInProgress));
                }
            }

            //Finished loading
            SetProgress(1.0f);
            // One frame with the bar at full is drawn before the asset library starts.
            yield return null;
            
            //We wait a moment to observe whether we need to check for downloads etc. 
            AssetLibraryAssistant.Initialize(delegate
            {
                // The state change waits for the asset library's callback and then another half
                // second.
                Coroutiner.WaitTimeThenAction(EndState, 0.5f);
            });
        }

        /// <summary>
        /// Wraps Coroutiner.AsyncWithTimeout and adds progress reporting. The progress callback
        /// moves the bar within the current step's share: with 3 of 8 done and the step at 0.5, the
        /// bar shows 0.375 + 0.0625 = 0.4375.
        /// </summary>
        public void AsyncWithTimeout<T>(Action<Action<T>> toCall, Action<bool,T> callback, int timeout)
        {
            Coroutiner.AsyncWithTimeout<T>(toCall, callback, timeout,
                delegate (float progress)
                {
                    // Unity's overloaded null check catches this screen being destroyed by the
                    // time a late progress report arrives.
                    if (this == null || gameObject == null || _loadingBar == null)
                    {
                        return;
                    }
                    SetProgress(((float)loadsFinished)/((float)loadsInProgress) + (progress/loadsInProgress));
                });
        }

        void Update()
        {
            UpdateDownload();
        }

        private void UpdateDownload()
        {
            // The panel is only ever switched on here, the first frame a download is seen.
            if(!_downloadObj.activeSelf && IsDownloading)
            {
                _downloadObj.SetActive(true);
            }

            if(IsDownloading)
            {
                // During a download the main bar shows the current segment and overrides the step
                // progress written by Load.
                SetProgress(DownloadSegmentProgress);
                SetDownload(DownloadOverallProgress);
                SetDownloadText();
                SetSegmentProgress();
            }
        }

        private void EndState()
        {
            StateMachine.LoadNewState(new TitleState());
        }

        public void DisableLoadingBar()
        {
            _loadingObj.SetActive(false);
            _loadingTxt.SetActive(false);
        }

        #endregion
    }
}
