/*
 * Manages game audio through one shared controller: a pool of effect AudioSources added to one
 * object, a single music source, and clip lookup by name that searches commonClips before
 * stateClips. Init must run once before playback; it seeds the PlayerPrefs mute and volume keys,
 * builds the pool and copies the global group clips into commonClips. Effects either go through a
 * single source with PlayOneShot or rotate through the pool, which skips sources that loop or are
 * held in playThrough. Names kept for a short time in oneInstance block repeats, and coroutines
 * drive the delays and the music fades. Each loaded package replaces the state clips and groups,
 * and an AudioGroup holds one group's clip names.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AudioController : MonoBehaviour {
    /// <summary>
    /// Cached controller, filled by the Instance getter.
    /// </summary>
    private static AudioController _instance;
    [SerializeField]
    private GameObject _effectObject;
    /// <summary>
    /// Pooled effect sources; index 0 is the only source used on the PlayOneShot path.
    /// </summary>
    private List<AudioSource> effectSources = new List<AudioSource>();
    public List<AudioGroup> audioGroups = new List<AudioGroup>();
    public List<AudioClip> stateClips = new List<AudioClip>();
    /// <summary>
    /// Init appends every global group clip here, so this must hold a list before Init runs.
    /// </summary>
    public List<AudioClip> commonClips;
    public SoundPackage.SoundPackageGroup[] globalAudioGroups;
    /// <summary>
    /// Used by Init, and only takes effect when _playOneShot is false.
    /// </summary>
    private int _poolSize = 50;

    public AudioSource musicSource;
    /// <summary>
    /// Round-robin position, advanced before each read: with 4 sources it goes 0 to 1 on the first
    /// pick; with one source 1 &gt;= 1 resets it to 0.
    /// </summary>
    private int _poolIndex = 0;
    public float musicVolume = 0.3f;
    public float soundFXVolume = 1.0f;
    /// <summary>
    /// When true the pool holds one source, and the string PlaySound mixes every effect into it
    /// with PlayOneShot.
    /// </summary>
    public bool _playOneShot = true;
    public bool musicMuted = false;
    public bool soundMuted = false;
    /// <summary>
    /// Clip names that are blocked from playing again until RestrictSecondSound's wait ends.
    /// </summary>
    private List<string> oneInstance = new List<string>();
    /// <summary>
    /// Sources that ReturnAvailableAudioSource passes over until FinishSound's wait ends.
    /// </summary>
    private List<AudioSource> playThrough = new List<AudioSource>();
    private bool _isInit = false;
    /// <summary>
    /// Handle kept so that CancelConditionalMusicSwitch can stop a pending switch.
    /// </summary>
    private Coroutine _conditionalMusicPlay;

    /// <summary>
    /// Lookup order is the cached field, then a scene search, then a Resources prefab named
    /// "AudioController" that is instantiated and kept across scene loads; the result is null when
    /// none of these exists.
    /// </summary>
    public static AudioController Instance {
        get {
            if (_instance != null) {
                return _instance;
            }
            _instance = FindObjectOfType (typeof(AudioController)) as AudioController;
            if (_instance != null) {
                return _instance;
            }
            AudioController prefab = Resources.Load<AudioController> ("AudioController");
            if (prefab == null) {
                return _instance;
            }
            _instance = Instantiate (prefab);
            DontDestroyOnLoad (_instance);
            return _instance;
        }
    }

    /// <summary>
    /// Guarded by _isInit, so a repeated call does nothing.
    /// </summary>
    public void Init() {
        if (_isInit) {
            return;
        }
        _isInit = true;
        // Defaults are written only when a key is missing, so saved choices survive; the music
        // default of 0.8 replaces the field's 0.3.
        if (!PlayerPrefs.HasKey ("SoundMute")) {
            PlayerPrefs.SetInt ("SoundMute", 0);
        }
        if (!PlayerPrefs.HasKey ("MusicMute")) {
            PlayerPrefs.SetInt ("MusicMute", 0);
        }
        if (!PlayerPrefs.HasKey ("MusicVolume")) {
            PlayerPrefs.SetFloat ("MusicVolume", 0.8f);
        }
        if (!PlayerPrefs.HasKey ("SoundVolume")) {
            PlayerPrefs.SetFloat ("SoundVolume", 1);
        }
        
        // A stored value of 1 means muted; any other value starts the music.
        if (PlayerPrefs.GetInt ("MusicMute") == 1) {
            //mute
            musicSource.Stop();
            musicMuted = true;
        } else {
            musicSource.Play ();
            musicMuted = false;
        }
        if (PlayerPrefs.GetInt ("SoundMute") == 1) {
            soundMuted = true;
        } else {
            soundMuted = false;
        }
        musicVolume = PlayerPrefs.GetFloat ("MusicVolume");
        soundFXVolume = PlayerPrefs.GetFloat ("SoundVolume");

        DontDestroyOnLoad (this.gameObject);

        // The pool must exist before ChangeSoundVolume runs, because that call writes the volume
        // onto each pooled source.
        CreateSoundPool (_poolSize);

        // Both calls also write the loaded values back to PlayerPrefs unchanged.
        ChangeSoundVolume (soundFXVolume);
        ChangeMusicVolume (musicVolume);

        // After this, clips from the global groups can be found by name through GetClip.
        AddGlobalSoundGroupSounds();
    }

    /// <summary>
    /// In one-shot mode num is ignored and a single source is added; each call appends to the
    /// existing pool.
    /// </summary>
    public void CreateSoundPool(int num) {
        if (_playOneShot) {
            effectSources.Add (AddSource ());
        } else {
            for (int i = 0; i < num; i++) {
                effectSources.Add (AddSource ());
            }
        }
    }

    AudioSource AddSource() {
        // playOnAwake is turned off so a new component stays silent until it is picked.
        AudioSource source = _effectObject.AddComponent<AudioSource>();
        source.playOnAwake = false;
        return source;
    }

    /// <summary>
    /// Replaces the state lists with new ones and detaches clips from pooled sources; commonClips
    /// stays as it is, so the global clips remain.
    /// </summary>
    public void ClearAudioState() {
        if (stateClips.Count > 0) {
            stateClips = new List<AudioClip>();
        }
        if (audioGroups.Count > 0) {
            audioGroups = new List<AudioGroup>();
        }
        for (int i=0;i<effectSources.Count;i++){
            effectSources[i].clip = null;
        }
    }

    public void AddStateClip(AudioClip clip) {
        stateClips.Add (clip);
    }

    public void AddStateClips(List<AudioClip> clips) {
        for (int i=0;i<clips.Count;i++){
            stateClips.Add(clips[i]);
        }
    }

    public void LoadNewStateClips(List<AudioClip> clips) {
        ClearAudioState();
        AddStateClips (clips);
    }

    /// <summary>
    /// Plays the given clip directly, with no name lookup; it returns null when sound is muted or
    /// the clip's name is blocked.
    /// </summary>
    public AudioSource PlayUnCachedSound(AudioClip clip, float pitch = 1, bool oneInstance = false) {
        AudioSource source = null;

        if (soundMuted) {
            return null;
        }
        
        if (oneInstance) {
            if (SoundRestricted(clip.name)) {
                return null;
            }
            // The block lasts clip.length seconds, so the same clip cannot start again until it
            // would have finished.
            StartCoroutine(RestrictSecondSound(clip.name, clip.length));
            source = ReturnAvailableAudioSource();
            // The picked source may still be playing another clip, so it is stopped before its
            // clip is replaced.
            source.Stop();
            source.pitch = pitch;
            source.clip = clip;
            source.Play();
        } else {
            StartCoroutine(RestrictSecondSound(clip.name, clip.length));
            source = ReturnAvailableAudioSource();
            source.Stop();
            source.pitch = pitch;
            source.clip = clip;
            source.Play();
        }
        return source;
    }

    /// <summary>
    /// _playOneShot selects the path. On the one-shot path only clip, oneInstance and soundFXVolume
    /// take effect, while pitch, soundDelay, overrideVolume, muteMusic and playThrough are used
    /// only by the pool path.
    /// </summary>
    public AudioSource PlaySound(string clip, float pitch = 1, bool oneInstance = false, float delay = 0.1f, float soundDelay = 0.0f, float overrideVolume = 1, bool muteMusic = false, bool playThrough = false, float muteMusicDelay = 0.2f) {
      
        if (soundMuted) {
            return null;
        }
        AudioSource source;
        if (_playOneShot)
        {
            if (oneInstance)
            {
            if (SoundRestricted(clip)) {
                return null;
            }
                    // The name is blocked for delay seconds (0.1 by default), not for the clip's
                    // length.
                    StartCoroutine(RestrictSecondSound(clip, delay));
            }
            source = effectSources[0];
            AudioClip cl = GetClip(clip);
            if (cl != null)
            {
                // PlayOneShot mixes into source 0 without replacing its clip, and that source is
                // returned even when no clip was found.
                source.PlayOneShot(cl, soundFXVolume);
            }
            return source;
        }
        else {
            // On the pool path the name check and the block apply on every call, whatever
            // oneInstance says.
            if (SoundRestricted(clip)) {
                return null;
            }
            StartCoroutine(RestrictSecondSound(clip, delay));
            source = ReturnAvailableAudioSource();
            source.Stop();
            source.pitch = pitch;
            AudioClip cl = GetClip(clip);
            if (cl == null) {
                Debug.Log ("Couldn't find clip " + clip);
                return null;
            }
            if (playThrough) {
                // Holds this source out of the rotation for the clip's length so later picks do
                // not cut it off.
                StartCoroutine(FinishSound(source, cl.length));
            }
            if (muteMusic) {
                // Here muteMusicDelay is the fade time in seconds, passed in as fadeSpeed.
                StartCoroutine(MuteMusicForSound(cl.length, muteMusicDelay));
            }
            source.clip = cl;
            
            //source is being overridden presently due to large audio clips
            if (overrideVolume != 1) {
                source.volume = overrideVolume;
            } else {
                source.volume = soundFXVolume;
            }
            // Playback starts soundDelay seconds later in a coroutine, so the returned source has
            // not started yet.
            StartCoroutine(DelayPlaySound(source, soundDelay));
            return source;
        }
    }

    /// <summary>
    /// Fades the music to 0 over fadeSpeed seconds, holds for muteDuration, then fades it back.
    /// With fadeSpeed 0.2 at 60 fps each frame adds about 0.083, so each fade takes about 12
    /// frames.
    /// </summary>
    IEnumerator MuteMusicForSound(float muteDuration, float fadeSpeed) {
        float muteSpeed = fadeSpeed;
        float startVolume = musicVolume;
        float index = 0f;
        while(index < 1f)
        {
            index += (Time.deltaTime * (1f / muteSpeed));
            musicSource.volume = Mathf.Lerp(startVolume, 0f, index);
            yield return null;
        }
        yield return new WaitForSeconds(muteDuration);
        index = 0f;
        while(index < 1f)
        {
            index += (Time.deltaTime * (1f / muteSpeed));
            // The fade back reads musicVolume again, so a volume change made during the hold is
            // used as the target.
            musicSource.volume = Mathf.Lerp(0f, musicVolume, index);
            yield return null;
        }
    }

    public void SetConditionalMusicSwitch(float delay, string clipName, float playDelay = 0, float fadeTime = 0) {
        _conditionalMusicPlay = StartCoroutine(ConditionalMusicSwitch(delay, clipName, playDelay, fadeTime));
    }

    /// <summary>
    /// ChangeMusic takes its arguments as (name, fadeTime, playDelay), which is why they are
    /// reordered here.
    /// </summary>
    IEnumerator ConditionalMusicSwitch(float delay, string clipName, float playDelay, float fadeTime) {
        yield return new WaitForSeconds (delay);
        ChangeMusic (clipName, fadeTime, playDelay);
        // Cleared after the switch fires so that a later Cancel has nothing to stop.
        _conditionalMusicPlay = null;
    }

    public void CancelConditionalMusicSwitch() {
        if (_conditionalMusicPlay != null) {
            StopCoroutine (_conditionalMusicPlay);
        }
        _conditionalMusicPlay = null;
    }

    IEnumerator DelayPlaySound(AudioSource src, float delay = 0) {
        yield return new WaitForSeconds (delay);
        src.Play();
    }

    /// <summary>
    /// commonClips is searched before stateClips, so a common clip wins when both share a name;
    /// null entries are skipped and the result is null when nothing matches.
    /// </summary>
    private AudioClip GetClip (string clip) {
        bool clipFound = false;
        for (int i = 0; i < commonClips.Count; i++) {
            if (commonClips [i] != null && commonClips [i].name == clip) {
                return commonClips [i];
            }
        }
        if (!clipFound) {
            for (int i = 0; i < stateClips.Count; i++) {
                if (stateClips[i] != null && stateClips [i].name == clip) {
                    return stateClips [i];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Matches only a pooled source whose assigned clip has this name and is playing; PlayOneShot
    /// does not assign the clip, so those sounds are not seen.
    /// </summary>
    bool CheckSoundPlaying(string clip) {
        for (int i = 0; i < effectSources.Count; i++) {
            if (effectSources[i].clip != null && clip == effectSources[i].clip.name && effectSources[i].isPlaying) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// With oneInstance set this checks actual playback instead of the oneInstance list. The lookup
    /// loops do not break, so the last match in a list is used.
    /// </summary>
    public AudioSource PlaySound (AudioClip clip, float pitch = 1, bool oneInstance = false) {
                
        if (soundMuted) {
            return null;
        }

        if (oneInstance) {
            if (CheckSoundPlaying (clip.name)) {
                return null;
            }
        }

        AudioSource source = ReturnAvailableAudioSource ();
        source.Stop ();
        source.pitch = pitch;
        bool clipFound = false;
        for (int i = 0; i < commonClips.Count; i++) {
            if (commonClips [i].name == clip.name) {
                clipFound = true;
                source.clip = commonClips [i];
            }
        }
        if (!clipFound) {
            for (int i = 0; i < stateClips.Count; i++) {
                if (stateClips [i].name == clip.name) {
                    clipFound = true;
                    source.clip = stateClips [i];
                }
            }
        }
        // An unknown clip is added to stateClips and played through the string overload with its
        // defaults, and null is returned even when that plays.
        if (!clipFound) {
            Debug.Log ("Clip not in state pool - adding and playing: " + clip.name);
            AddStateClip (clip);
            PlaySound (clip.name);
            return null;
        }

        source.Play ();
        return source;
    }

    /// <summary>
    /// Advances the shared round-robin index before it reads, so successive calls hand out
    /// different sources. If every source loops or is held for playthrough, it settles on the
    /// next one in rotation.
    /// </summary>
    AudioSource ReturnAvailableAudioSource() {
        _poolIndex++;
        if (_poolIndex >= effectSources.Count) {
            _poolIndex = 0;
        }
        AudioSource source = effectSources [_poolIndex];
        int tries = 0;
        // tries caps the search at the pool size. With 3 sources that are all busy the loop runs 3
        // times and ends on the index it first checked, which the caller then stops and reuses.
        while ((source.loop || CheckPlayThrough(source)) && tries < effectSources.Count) {
            tries++;
            _poolIndex++;
            if (_poolIndex >= effectSources.Count) {
                _poolIndex = 0;
            }
            source = effectSources [_poolIndex];
        }
        return source;
    }

    /// <summary>
    /// Setting loop makes ReturnAvailableAudioSource pass over this source until StopLoop clears
    /// it, so the caller should keep the returned source.
    /// </summary>
    public AudioSource PlayLoop (string name, float pitch = 1) {
        if (soundMuted) {
            return null;
        }
        AudioSource source = ReturnAvailableAudioSource ();
        source.Stop ();
        source.pitch = pitch;
        source.loop = true;
        source.volume = soundFXVolume;
        bool clipFound = false;
        for (int i = 0; i < commonClips.Count; i++) {
            if (commonClips [i].name == name) {
                clipFound = true;
                source.clip = commonClips [i];
            }
        }
        if (!clipFound) {
            for (int i = 0; i < stateClips.Count; i++) {
                if (stateClips [i].name == name) {
                    clipFound = true;
                    source.clip = stateClips [i];
                }
            }
        }

        if (!clipFound) {
            Debug.Log ("Couldn't find the clip: " + name);
            return null;
        }
        source.Play ();
        return source;
    }

    /// <summary>
    /// Clearing loop returns the source to the rotation; a null source is ignored.
    /// </summary>
    public void StopLoop (AudioSource source) {
        if (source == null) {
            return;
        }
        source.loop = false;
        source.Stop ();
    }

    public void AddAudioGroup (AudioGroup group) {
        audioGroups.Add (group);
    }

    /// <summary>
    /// State groups are searched first, and the global groups only when no state group matched;
    /// every group with that name plays one pick. delay is passed as PlaySound's restriction
    /// window, not as a playback delay.
    /// </summary>
    public void PlayRandomFromGroup (string group, float delay = 0) {
        if (soundMuted) {
            return;
        }
        bool foundGroup = false;
        for (int i = 0; i < audioGroups.Count; i++) {
            if (group == audioGroups [i].name) {

                // The integer Range excludes its maximum, so for 3 names it returns 0, 1 or 2.
                int randomInt = UnityEngine.Random.Range (0, audioGroups [i].clipName.Count);
                float d = delay;
                PlaySound (audioGroups [i].clipName [randomInt],1, true, d);
                foundGroup = true;
            }
        }

        if (!foundGroup) {
            for (int i = 0; i < globalAudioGroups.Length; i++) {
                if (group == globalAudioGroups [i].name) {
                    int randomInt = UnityEngine.Random.Range (0, globalAudioGroups [i].clips.Length);
                    float d = delay;
                    PlaySound (globalAudioGroups [i].clips[randomInt].name ,1, true, d);
                }
            }
        }
    }

    /// <summary>
    /// Flattens every global group into commonClips so its clips can be looked up by name.
    /// </summary>
    void AddGlobalSoundGroupSounds() {
        for (int i = 0; i < globalAudioGroups.Length; i++) {
            for (int j=0;j<globalAudioGroups[i].clips.Length;j++){
                commonClips.Add (globalAudioGroups [i].clips [j]);
            }
        }
    }

    /// <summary>
    /// Only pooled effect sources stop; music continues and looping sources keep their loop flag.
    /// </summary>
    public void StopAllSounds() {
        for (int i = 0; i < effectSources.Count; i++) {
            AudioSource source = effectSources [i];
            source.Stop ();
        }
    }

    public void ClearAllGroups() {
        audioGroups = new List<AudioGroup> ();
    }

    /// <summary>
    /// delay is passed on as the fade time; the call does nothing while music is muted or when the
    /// clip's name matches the current track.
    /// </summary>
    public void ChangeMusic (AudioClip music, float delay = 1) {
        if (musicMuted) {
            return;
        }
        if (music.name == musicSource.clip.name) {
            return;
        }

        StartCoroutine (MusicChangeCoroutine (music, delay));
    }

    /// <summary>
    /// The track must be found by GetClip, so it must be in commonClips or stateClips.
    /// </summary>
    public void ChangeMusic (string musicName, float fadeTime = 1.0f, float playDelay = 0) {
        AudioClip track = GetClip (musicName);
        if (track == null) {
            return;
        }
        if (musicMuted) {
            return;
        }
        if (track.name == musicSource.clip.name) {
            return;
        }
        StartCoroutine(MusicChangeCoroutine (track, fadeTime, playDelay));
    }

    public void ChangeMusicUsingClip(AudioClip music, float fadeTime = 1.0f, float playDelay = 0) {
        if (musicMuted) {
            return;
        }
        if (music.name == musicSource.clip.name) {
            return;
        }
        StartCoroutine(MusicChangeCoroutine(music, fadeTime, playDelay));
    }

    public AudioClip GetCurrentMusicClip() {
        return musicSource.clip;
    }

    /// <summary>
    /// Waits playDelay, fades out over fadeTime, swaps the clip and fades back to the volume
    /// captured after the wait. A fadeTime of 1 gives about 1 s out and 1 s in; 0 switches at once
    /// at the current volume.
    /// </summary>
    IEnumerator MusicChangeCoroutine(AudioClip music, float fadeTime = 1.0f, float playDelay = 0) {
        yield return new WaitForSeconds (playDelay);
        float startVolume = musicVolume;
        float index = 0f;

        if (fadeTime > 0) {
            while(index < 1f)
            {
                index += (Time.deltaTime * (1f / fadeTime));
                musicSource.volume = Mathf.Lerp(startVolume, 0f, index);
                yield return null;
            }
        }
        musicSource.Stop();
        musicSource.clip = music;
        index = 0f;
        musicSource.Play ();
        if (fadeTime > 0) {
            while(index < 1f)
            {
                index += (Time.deltaTime * (1f / fadeTime));
                musicSource.volume = Mathf.Lerp(0f, startVolume, index);
                yield return null;
            }
        }
    }

    /// <summary>
    /// ismute true skips PlayerPrefs, so a temporary change does not overwrite the saved volume.
    /// </summary>
    public void ChangeMusicVolume (float volume, bool ismute = false) {
        musicSource.volume = volume;
        if (!ismute) {
            PlayerPrefs.SetFloat ("MusicVolume", volume);
        }
        musicVolume = volume;
    }

    /// <summary>
    /// The one-shot path does not read the source volume; it passes soundFXVolume to PlayOneShot
    /// instead.
    /// </summary>
    public void ChangeSoundVolume (float volume, bool ismute = false) {

        for (int i = 0; i < effectSources.Count; i++) {
            effectSources [i].volume = volume;
        }
        if (!ismute) {
            PlayerPrefs.SetFloat ("SoundVolume", volume);
        }
        soundFXVolume = volume;
    }

    bool SoundRestricted (string sound) {
        for (int i = 0; i < oneInstance.Count; i++) {
            if (sound == oneInstance[i]) {
                return true;
            }
        }
        return false;

    }

    /// <summary>
    /// The toggle is decided by the stored preference, not by the musicMuted field.
    /// </summary>
    public void MuteMusicToggle() {
        if (PlayerPrefs.GetInt("MusicMute") == 0) {
            musicSource.Stop();
            PlayerPrefs.SetInt("MusicMute",1);
            musicMuted = true;
        }
        else {
            musicMuted = false;
            musicSource.Play();
            PlayerPrefs.SetInt("MusicMute",0);
        }
    }

    /// <summary>
    /// Muting stops pooled effects; unmuting does not replay anything.
    /// </summary>
    public void MuteSoundToggle () {
        if (PlayerPrefs.GetInt("SoundMute") == 0) {
            Debug.Log ("Trying to mute sound");
            StopAllSounds ();
            PlayerPrefs.SetInt("SoundMute",1);
            soundMuted = true;
        }
        else {
            Debug.Log ("Trying to unmute sound");
            soundMuted = false;
            PlayerPrefs.SetInt("SoundMute",0);
        }
    }

    /// <summary>
    /// Each call adds its own entry, and the name stays blocked until its wait ends.
    /// </summary>
    IEnumerator RestrictSecondSound(string sound, float delay) {
        oneInstance.Add (sound);
        yield return new WaitForSeconds (delay);
        RemoveFromInstanceLoop (sound);
    }

    void RemoveFromInstanceLoop(string sound) {
        for (int i = 0; i < oneInstance.Count; i++) {
            if (oneInstance [i] == sound) {
                oneInstance.RemoveAt (i);
            }
        }
    }

    IEnumerator FinishSound(AudioSource sound, float delay) {
        playThrough.Add (sound);
        yield return new WaitForSeconds (delay);
        RemoveFromPlayThroughLoop (sound);
    }

    void RemoveFromPlayThroughLoop(AudioSource sound) {
        for (int i = 0; i < playThrough.Count; i++) {
            if (playThrough [i] == sound) {
                playThrough.RemoveAt (i);
            }
        }
    }

    bool CheckPlayThrough(AudioSource src) {
        for (int i = 0; i < playThrough.Count; i++) {
            if (playThrough [i] == src) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Spreads the plays over time: 3 plays over 1.5 s gives a gap of 0.5, so plays start at 0, 0.5
    /// and 1.0 s. On the pool path each play blocks the name for 0.1 s, so with a smaller gap some
    /// plays return null.
    /// </summary>
    public void PlaySoundCount(string sound, int amount, float time) {
        if (soundMuted) {
            return;
        }
        float gap = time / amount;
        StartCoroutine (IterateSound (sound, amount, gap));
    }

    IEnumerator IterateSound(string sound, int amount, float delay) {
        int i = 0;
        while (i < amount) {
            i++;
            PlaySound (sound);
            yield return new WaitForSeconds (delay);
        }
    }

    /// <summary>
    /// Records whether music was playing when the pause began.
    /// </summary>
    private bool _soundOnUnPause = false;
    /// <summary>
    /// Pause uses musicMuted as a runtime flag without touching PlayerPrefs; resuming needs music
    /// to have played before the pause and the stored preference to be unmuted.
    /// </summary>
    public void Pause(bool pause) {
        if (pause) {
            _soundOnUnPause = !musicMuted;
            if (!musicMuted) {
                musicSource.Stop();
                musicMuted = true;
            }
        }
        else {
            if (_soundOnUnPause && musicMuted && PlayerPrefs.GetInt("MusicMute") == 0) {
                musicMuted = false;
                musicSource.Play();
            }
        }
    }
}

/// <summary>
/// A named group of clip names; a null list is replaced by an empty one.
/// </summary>
public class AudioGroup {
    public string name;
    public List<string> clipName;
    public AudioGroup (string groupName, List<string> clips) {
        name = groupName;
        clipName = clips;
        if (clipName == null) {
            clipName = new List<string> ();
        }
    }
}
