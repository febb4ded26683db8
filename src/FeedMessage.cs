/*
 * Holds one feed post's type, id and fallback text; Message prefers the localized string for its
 * id over the stored text.
 */
using UnityEngine;
using LANTAVAN.Localization;

public class FeedMessage {

    private string _message;
    public FeedHandler.FeedType type;
    public int id;

	public FeedMessage(string feedMessage, FeedHandler.FeedType feedType, int feedId)
	{
		_message = feedMessage;
		type = feedType;
		id = feedId;
	}

    public string Message
    {
        get
        {
            // For id 12 the key is "toot12"; a null or empty result keeps the stored text.
            string _loc = LocalizationMediator.Localize("toot" + id);
            return string.IsNullOrEmpty(_loc) ? _message : _loc;
        }
        set
        {
            _message = value;
        }
    }

}
