/*
 * Shows download progress in the upgrade popup. When the popup opens, it notifies the announce
 * assistant. Each frame it reads the latest message from the upgrade callback. When that message
 * starts with the "onDownloadChange: " prefix, the rest is deserialized into a DownloadChange and
 * drives the percentage text and the fill bar.
 */
using System.Collections;
using LANTAVAN.AssetLibrary;
using LANTAVAN.Server;
using LANTAVAN.Utilities;
using UnityEngine;
using LANTAVAN.Localization;
using UnityEngine.UI;

namespace UserInterface.Popups
{
	public class UpgradeControl : AnimatedPopupControl
	{

        [SerializeField]
        private Image _downloadImage;

        [SerializeField]
        private Text _downloadText;

        [SerializeField]
        private Text _downloadSegmentText;

        private DownloadChange _download;

        private Hashtable _dataHash;

        public override void BeginPopup()
        {
            base.BeginPopup();
            AnnounceAssistant.UpgradeShow();
        }

 
		private void Update()
		{
            DownloadChange(GLUpgrade.getCallback().message);
        }

        void DownloadChange(string msg)
        {
            // Messages without the prefix leave the display unchanged.
            if (!msg.Contains("onDownloadChange: "))
            {
                return;
            }
            msg = msg.Replace("onDownloadChange: ", string.Empty);
            _download = FileIO.Deserialize<DownloadChange>(msg);
            // Shown as a whole percentage, e.g. 30 of 120 gives 25%; a zero total shows 0%.
            bool hasTotal = _download.data.total > 0;
            _downloadSegmentText.text = hasTotal ? Mathf.Round(100 * _download.data.progress / _download.data.total) + "%" : "0%";
            // Same ratio as a 0–1 fraction for the image fill, e.g. 30 of 120 gives 0.25.
            _downloadImage.fillAmount = hasTotal ? _download.data.progress / _download.data.total : 0f;
        }

	}

    /// <summary>
    /// Payload shape of a download-change message: a code, a text message, and float progress and
    /// total values.
    /// </summary>
    public class DownloadChange
    {
        public int code;

        public string msg;

        public Downloadprogress data;
    }


    public class Downloadprogress
    {
        public float progress;

        public float total;
    }


}
