/*
 * On enable, spawns the current region's chef prefab under chefSpawn and shifts it by its win
 * offset. When the chef has a clip to play, it is animated and a random localized description is
 * shown.
 */
using LANTAVAN.Localization;
using UnityEngine;
using UnityEngine.UI;

public class WinStripChefSpawn : MonoBehaviour
{
    public Transform chefSpawn;
    public Text descriptionText;
    public string[] descriptionKeys;
    public GameObject passport;
    
    private void OnEnable()
    {
        // The level index divided by levels per region picks the chef; for example, index 45 with
        // 20 levels per region gives region 2.
        int levelIndex = Mathf.FloorToInt(MatchMediator.CurrentLevelIndex / LANTAVAN.Server.Constants.LEVELS_PER_REGION);
        GameObject chefTip = (GameObject)Object.Instantiate(Resources.Load(ChapterMediator.GetChefString(levelIndex)));
        chefTip.transform.SetParent(chefSpawn, false);

        TipAnimator chefAnimator = chefTip.GetComponent<TipAnimator>();
        RectTransform tipRect = chefTip.GetComponent<RectTransform>();
        tipRect.localPosition = new Vector3(tipRect.localPosition.x + chefAnimator.winOffset, tipRect.localPosition.y);

        string clip = chefAnimator.GetRandomClip();
        if (clip == string.Empty)
        {
            // With no clip, the chef is hidden and the description text is left unchanged.
            chefTip.SetActive(false);
        }
        else
        {
            if (passport != null)
            {
                passport.transform.SetParent(chefAnimator.spawnPos, false);
                chefAnimator.PlayPassportClip();
            }
            else
            {
                chefAnimator.InitAnimation(clip, true);
            }
            
            // descriptionKeys must not be empty; the integer Random.Range excludes its upper
            // bound, so every key can be picked.
            descriptionText.text = LocalizationMediator.Localize(descriptionKeys[Random.Range(0, descriptionKeys.Length)]);
        }
    }
}
