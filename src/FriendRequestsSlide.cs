/*
 * A toggle row for one friend. Init stores the friend's name and id, shows the name and requests
 * the profile picture asynchronously. The picture is applied only if the slide and its image still
 * exist when it arrives. SetInteractable greys the panel when the row is disabled.
 */
using UnityEngine.UI;

public class FriendRequestsSlide : UiToggleSlide
{
    #region UI_COMPONENTS
    [UnityEngine.SerializeField]
    private Text _nameText;

    [UnityEngine.SerializeField]
    private Image _picImg;

    [UnityEngine.SerializeField]
    private Image _panel;
    #endregion UI_COMPONENTS

    public string Name { get; private set; }

    public string Id { get; private set; }

    public void Init(string name, string id, bool interactable)
    {
        Name = name;
        Id = id;
        _nameText.text = Name;

        // The callback may arrive after the slide is destroyed, so it checks this and _picImg
        // before assigning.
        FriendMediator.RetrieveProfilePicture(id, delegate (SocialModule.Result result, UnityEngine.Texture2D pic)
        {
            if (result.Succeeded
                && pic != null
                && this != null
                && _picImg != null)
            {
                _picImg.sprite = SpriteTools.SpriteFromTexture(pic);
            }
        });

        this.SetInteractable(interactable);
    }

    public override void SetInteractable(bool setOn)
    {
        if (!setOn)
        {
            // Only the disabled case sets a colour here.
            _panel.color = new UnityEngine.Color(0.75f, 0.75f, 0.75f, 1);
        }

        base.SetInteractable(setOn);
    }
}
